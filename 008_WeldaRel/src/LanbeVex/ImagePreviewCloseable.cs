/*
 * A preview tile made of a header button with a close glyph, a picture and a caption label. Its
 * own mouse events and those of its child controls feed checkHovered, which tracks hover for the
 * whole tile. Selected is shown on the header as selected-or-hovered. Clicks on the picture, label
 * or header raise Clicked, and the header's close button raises Closing.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LanbeVex
{
    public partial class ImagePreviewCloseable : UserControl
    {
        public ImagePreviewCloseable()
        {
            InitializeComponent();
            bitButtonCloseable1.DisableEnterLeaveEvents = true;
        }

        /// <summary>
        /// True while the mouse is over the tile or any of its children; it selects the background
        /// colours and feeds the header's Selected state.
        /// </summary>
        private bool _hovered;
        private bool _selected;

        public event EventHandler Closing;

        /// <summary>
        /// With a colour set, the tile is filled with the hover or unselected colours and framed,
        /// and so is the picture box; without one, a frame in system colours appears only while
        /// hovered. Pens and brushes are disposed after each paint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ColorSet != null)
            {
                Pen p;
                SolidBrush b;
                if (_hovered)
                {
                    p = new Pen(ColorSet.HoverColorBorder);
                    b = new SolidBrush(ColorSet.HoverColorLight);

                }
                else
                {
                    p = new Pen(ColorSet.UnselectedColorBorder);
                    b = new SolidBrush(ColorSet.UnselectedColorLight);
                }
                e.Graphics.FillRectangle(b, new Rectangle(0, 0, Width, Height));
                e.Graphics.DrawRectangle(p, new Rectangle(0, 0, Width - 1, Height - 1));
                e.Graphics.DrawRectangle(p, pictureBox1.Bounds);
                p.Dispose();
                b.Dispose();
            }
            else
            {
                base.OnPaintBackground(e);
                if (_hovered)
                {

                    Pen p = new Pen(SystemColors.ControlDark);
                    SolidBrush b = new SolidBrush(SystemColors.ControlLight);
                    e.Graphics.FillRectangle(b, new Rectangle(0, 0, Width, Height));
                    e.Graphics.DrawRectangle(p, new Rectangle(0, 0, Width - 1, Height - 1));
                    e.Graphics.DrawRectangle(p, pictureBox1.Bounds);
                    p.Dispose();
                    b.Dispose();
                }
            }
        }

        /// <summary>
        /// Example for a 197×183 tile with a 22-high header: the label starts at 122, the picture
        /// is at (5, 27) with size 187×90, and the label is 56 high.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            SuspendLayout();
            var margin = 5;

            label1.Top = (Height / 3) * 2;
            pictureBox1.Top = bitButtonCloseable1.Height + margin;
            pictureBox1.Left = margin;
            pictureBox1.Width = Width - margin * 2;
            pictureBox1.Height = label1.Top - bitButtonCloseable1.Height - margin * 2;
            label1.Left = margin;
            label1.Width = pictureBox1.Width;
            label1.Height = Height - label1.Top - margin;
            ResumeLayout();
        }

        public bool Selected
        {
            // The getter returns the header's state, so it also reads true while the tile is only
            // hovered.
            get { return bitButtonCloseable1.Selected; }
            set
            {
                _selected = value;
                bitButtonCloseable1.Selected = _selected || _hovered;
            }
        }

        public string Caption
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public Image Image
        {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }

        public Image IconImage
        {
            get { return bitButtonCloseable1.Image; }
            set { bitButtonCloseable1.Image = value; }
        }

        public string IconCaption
        {
            get { return bitButtonCloseable1.Caption; }
            set { bitButtonCloseable1.Caption = value; }
        }

        public bool Closeable
        {
            get { return bitButtonCloseable1.CloseButtonVisible; }
            set { bitButtonCloseable1.CloseButtonVisible = value; }
        }

        public GradientColorSet ColorSet
        {
            get { return bitButtonCloseable1.ColorSet; }
            set { bitButtonCloseable1.ColorSet = value; }
        }

        /// <summary>
        /// Acts only on a change, so repeated hover events from child controls do not repaint
        /// again; the header shows selected while the tile is hovered or selected.
        /// </summary>
        private void checkHovered(bool value)
        {
            if (_hovered != value)
            {
                _hovered = value;
                Invalidate();
                bitButtonCloseable1.Selected = _hovered || _selected;
            }
        }

        /// <summary>
        /// Forwards the header's close click as Closing; the tile does not remove itself.
        /// </summary>
        private void bitButtonCloseable1_CloseButtonClick(object sender, EventArgs e)
        {
            if (Closing != null)
            {
                Closing(this, new EventArgs());
            }
        }

        public event EventHandler Clicked;

        private void raiseClickedEvent()
        {
            if (Clicked != null)
            {
                Clicked(this, new EventArgs());
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            raiseClickedEvent();
        }

        private void label1_Click(object sender, EventArgs e)
        {
            raiseClickedEvent();
        }

        private void bitButtonCloseable1_Click(object sender, EventArgs e)
        {
            raiseClickedEvent();
        }


        private void ImagePreviewCloseable_Click(object sender, EventArgs e)
        {
            raiseClickedEvent();
        }

        private void label1_MouseHover(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void ImagePreviewCloseable_MouseHover(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void bitButtonCloseable1_MouseHover(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        /// <summary>
        /// Enter and leave on the tile itself and on each child are all routed to checkHovered, so
        /// moving between children changes hover state as each child fires its events.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            checkHovered(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            checkHovered(false);
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            checkHovered(false);
        }

        private void label1_MouseEnter(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            checkHovered(false);
        }

        private void bitButtonCloseable1_MouseEnter(object sender, EventArgs e)
        {
            checkHovered(true);
        }

        private void bitButtonCloseable1_MouseLeave(object sender, EventArgs e)
        {
            checkHovered(false);
        }
    }
}
