/*
 * A tab-shaped button that paints with TabRenderer when tab visual styles are supported, and with
 * ButtonRenderer otherwise. A VirtualButtonClose child sits at its right edge and is repositioned
 * on every resize. It is visible only while AllowClose is true, and its click raises Closing so
 * the owner can remove the tab. The paint state comes from Enabled, Checked, Pushed and Hovered,
 * and the width is never allowed below 48 px.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButtonTab : VirtualButtonBase
    {
        private Image _image;
        private bool _allowClose;

        private readonly VirtualButtonClose _closeButton;

        /// <summary>
        /// Maps button state to a tab state in priority order. Disabled wins over everything, then
        /// Checked or Pushed both draw as Selected, then Hovered draws as Hot.
        /// </summary>
        private TabItemState GetTabState()
        {
            if (Enabled == false) return TabItemState.Disabled;
            if (Checked) return TabItemState.Selected;
            if (Pushed == true) return TabItemState.Selected;
            if (Hovered == true) return TabItemState.Hot;
            return TabItemState.Normal;
        }

        /// <summary>
        /// Chooses where the image goes. Tabs shorter than 4 px get a 4x4 square at the origin. An
        /// image that fits with more than 4 px to spare keeps its own size and is centred
        /// vertically. Anything else gets a square of Height - 4 at (2, 2). For example, Height 27
        /// with a 16 px image gives top (27 - 16) / 2 = 5.
        /// </summary>
        private Rectangle GetImageRectangle()
        {
            if (Height < 4)
                return new Rectangle(0, 0, 4, 4);
            else if (Image != null && Image.Height < Height - 4)
            {
                var top = (Height - Image.Height)/2;
                return new Rectangle(2, top, Image.Width, Image.Height);
            }
            return new Rectangle(2, 2, Height - 4, Height - 4);
        }

        private void AddCloseButton()
        {
            Controls.Add(_closeButton);

            ResetCloseButton();

            _closeButton.Click +=CloseButton_Click;
        }

        void ResetCloseButton()
        {
            _closeButton.Height = 14;
            _closeButton.Width = 14;
            // Centres the 14 px button vertically and leaves half its width (7 px) free at the
            // right edge; a 75 x 27 tab puts it at Left 54, Top 6.
            _closeButton.Top = (Height/2) - (_closeButton.Height/2);
            _closeButton.Left = Width - _closeButton.Width - (_closeButton.Width/2);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (Closing != null)
                Closing(this, new EventArgs());
        }

        public VirtualButtonTab()
        {
            // The close button is created here, before AllowClose can change its visibility.
            _closeButton = new VirtualButtonClose();

            AddCloseButton();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            if (TabRenderer.IsSupported )
            {
                if (Image == null)
                {
                    TabRenderer.DrawTabItem(pevent.Graphics, ClientRectangle, Text, Font, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter, false, GetTabState());                  
                }
                else
                {
                    var rectleft = GetImageRectangle();
                    // The text area runs from the right of the image to 2 px short of the right
                    // edge.
                    var rectright = new Rectangle(rectleft.Right, 0, ClientRectangle.Width - rectleft.Right - 2, ClientRectangle.Height);

                    // While the close button is shown, the text area shrinks by its width less 4,
                    // so the caption stops before the button.
                    if (AllowClose) rectright.Width -= (_closeButton.Width - 4);

                    // This DrawTabItem overload draws no caption, so DrawText then writes the text
                    // into rectright.
                    TabRenderer.DrawTabItem(pevent.Graphics, ClientRectangle, Image, rectleft, false , GetTabState());
                    DrawText(pevent.Graphics, rectright, 2, HorizontalAlignment.Left, true);

                }
                // Returning here means the button-style drawing below runs only when tab visual
                // styles are unsupported.
                return;
            }

            if (Image == null)
            {
                ButtonRenderer.DrawButton(pevent.Graphics, ClientRectangle, Text, Font, TextFormatFlags.EndEllipsis, false, GetState());                
            }
            else
            {
                ButtonRenderer.DrawButton(pevent.Graphics, ClientRectangle, Text, Font, TextFormatFlags.EndEllipsis, Image, GetImageRectangle(), false, GetState());              
            }            
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            ResetCloseButton();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height,BoundsSpecified specified)
        {
            // Enforces a 48 px minimum width whatever the caller requests.
            if (width < 48) width = 48;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                // Repaints because the image changes where the icon and text are drawn.
                Invalidate();
            }
        }

        public bool AllowClose
        {
            get { return _allowClose; }
            set
            {
                _allowClose = value;
                // The paint code also reads this flag to narrow the text area.
                _closeButton.Visible = _allowClose;
            }
        }

        public event EventHandler Closing;   

        public int GetPreferedWidth()
        {
            // Returns the measured text width, truncated, plus 48; a caption measuring 80.6 px
            // gives 128. An empty caption gives 48, the same as the minimum enforced in
            // SetBoundsCore.
            using (var g = CreateGraphics())
                return (int)(g.MeasureString(Text, Font).Width) + 48;
        }

    }
}
