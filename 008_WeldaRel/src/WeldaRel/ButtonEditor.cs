/*
 * A composite control that draws a single line of text inside a text-box-style frame and puts up
 * to three buttons (select, add, dismiss) flush against its right edge. SetButtonPosition places
 * the visible buttons from right to left, and GetButtonLeft later reads the leftmost visible one
 * so that painting stops the frame and text short of the buttons. The shared _hovered flag is set
 * by the mouse events of both the control and the select button. It picks the frame's visual state
 * and, with LinkedText, the underlined font and hover colour. Mouse clicks, the F4, Insert and
 * Delete keys and the Raise methods all end in the three public click events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    /// <summary>
    /// This  control is used internally to show a grid item in edit mode. Don not use it elsewhere
    /// </summary>
    public class ButtonEditor : UserControl
    {
        /// <summary>
        /// Gap in pixels between neighbouring buttons, and the inset of the painted frame from the
        /// control's border.
        /// </summary>
        private readonly int _spacing = 1;//Up-down margin and up-down margin

        public ButtonEditor()
        {
            InitializeComponent();
            // A throwaway TextBox gives the default single-line size for the current font. The
            // minimum size adds the spacing on each side, so a 20-pixel-high TextBox gives a
            // 22-pixel minimum height.
            TextBox txt = new TextBox();//Just used for border width calculation
            MinimumSize = new Size(txt.Width + _spacing * 2, txt.Height + _spacing * 2);
            txt.Dispose();//Not used anymore
            // Hooked on both the control and btnSelect so the keyboard shortcuts work whichever of
            // them has focus.
            KeyDown += ButtonEditor_KeyDown;
            btnSelect.KeyDown += ButtonEditor_KeyDown;
            ReadOnly = false;
            SetButtonPosition();
            ResetToolTips();
            // Built once from the font at construction time, so it is used for the hovered link
            // text.
            _linkFont=new Font(Font,FontStyle.Underline);
        }


        #region Private Helper Functions

        //Below function set left of control starting from the right-side. All buttons are right aligned
        private void SetButtonPosition()
        {
            // Running left edge. Dismiss is rightmost, select goes to its left, and add goes
            // leftmost. For example, with Width 312, dismiss 38 wide sits at 273, select 39 wide
            // at 273-39-1=233, and add 44 wide at 233-44-1=188.
            int left = Width - Margin.Right;
                        
            if (AllowDismiss)
            {
                btnDismiss.Left = Width - btnDismiss.Width - _spacing;
                // Each button spans the full height, and the right anchor keeps it on the right
                // edge when the control is resized.
                SetTopAndHeight(btnDismiss);
                btnDismiss.Anchor = AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
                left = btnDismiss.Left;
            }

            if (AllowSelect)
            {
                btnSelect.Margin = new Padding(0);
                btnSelect.Left = left - btnSelect.Width - (_spacing);
                SetTopAndHeight(btnSelect);
                btnSelect.Anchor = AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
                left = btnSelect.Left;
            }

            if (AllowAdd)
            {
                btnAdd.Left = left - btnAdd.Width - _spacing;
                SetTopAndHeight(btnAdd);
                btnAdd.Anchor=AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
                left = btnAdd.Left;
            }
            // The frame width depends on the new leftmost button, so the control is repainted.
            Invalidate();
        }


        private void SetTopAndHeight(Control c)
        {
            c.Top = 0;
            c.Height = Height;
        }

        /// <summary>
        /// Checked in the order add, select, dismiss because layout places add leftmost. The result
        /// is one spacing left of that button, or Width - Margin.Right when no button is visible.
        /// </summary>
        private int GetButtonLeft()
        {
            int left = Width - Margin.Right;

            if (btnAdd.Visible)
            {
                left = btnAdd.Left - _spacing;
            }
            else if (btnSelect.Visible)
            {
                left = btnSelect.Left - _spacing;
            }
            else if (btnDismiss.Visible)
            {
                left = btnDismiss.Left - _spacing;
            }

            return left;

        }


        private void ResetToolTips()
        {
            ttp.SetToolTip(btnAdd, ToolTipAdd);
            ttp.SetToolTip(btnSelect, ToolTipSelect);
            ttp.SetToolTip(btnDismiss, ToolTipDismiss);
        }

        private TextBoxState GetState()
        {
            // Hover takes priority over select-button focus when choosing the TextBoxRenderer
            // state.
            if (_hovered)
            {
                return TextBoxState.Hot;
            }
            else if (btnSelect.Focused)
            {
                return TextBoxState.Selected;
            }
            else
            {
                return TextBoxState.Normal;
            }
        }

        #endregion


        #region Public Properties

        private bool _drawAsTextBox=true;
        private Color _linkColor=SystemColors.HotTrack;
        #endregion

        #region Public Events

        public event EventHandler ButtonSelectClick;

        public event EventHandler ButtonAddClick;

        public event EventHandler ButtonDismissClick;

        #endregion

        #region Public Methods

        public string DisplayText
        {
            get
            { return _text; }

            set
            {
                _text = value;
                Invalidate();
            }
        }

        public bool ReadOnly
        {
            // Read-only is stored only as the select button's Enabled flag. The add and dismiss
            // buttons stay usable, and F4 checks this flag before raising a select click.
            get { return !btnSelect.Enabled; }
            set
            {           
                btnSelect.Enabled = !(value);
            }
        }

        public bool DrawRect
        {
            get { return _drawAsTextBox; }
            set 
            { 
                _drawAsTextBox = value;
                Invalidate();
            }
        }

        /// <summary>
        /// These call the private click handlers directly, so the events fire with this control as
        /// sender even when the matching button is disabled or hidden.
        /// </summary>
        public void RaiseButtonClick()
        {
            BtnSelect_Click(this, new EventArgs());
        }

        public void RaiseAddButtonClick()
        {
            BtnAdd_Click(this, new EventArgs());
        }

        public void RaiseDismissButtonClick()
        {
            BtnDismiss_Click(this, new EventArgs());
        }

        internal int PreferedHeight()
        {
            // The TextBox is briefly made a child so that it inherits this control's font. It is
            // then removed and disposed after its height is read.
            TextBox tr = new TextBox();
            Controls.Add(tr);
            int h = tr.Height;
            Controls.Remove(tr);
            tr.Dispose();
            return h;
        }

        internal Button Button
        {
            get { return btnSelect; }
        }

        internal VirtualButton ButtonAdd
        {
            get { return btnAdd; }
        }

        internal VirtualButton ButtonDismiss
        {
            get { return btnDismiss; }
        }

        public void ResetLayout()
        {
            SetButtonPosition();
        }

        public bool AllowAdd
        {
            // Button visibility is the only storage for this flag, and the setter lays the buttons
            // out again.
            get { return btnAdd.Visible; }
            set
            {
                btnAdd.Visible = value;
                SetButtonPosition();
            }
        }

        public bool AllowDismiss
        {
            get { return btnDismiss.Visible; }
            set
            {
                btnDismiss.Visible = value;
                SetButtonPosition();
            }
        }

        public bool AllowSelect
        {
            get { return btnSelect.Visible; }
            set
            {
                btnSelect.Visible = value; 
                SetButtonPosition();
            }
        }

       

        /// <summary>
        /// When true and hovered, OnPaint draws the text underlined in HoveredColor.
        /// </summary>
        public bool LinkedText { get; set; } = false;

        public Color HoveredColor
        {
            get
            {
                return _linkColor;
            }
            // No repaint here; the colour takes effect on the next paint.
            set
            {
                _linkColor = value;
            }
        }

        private string _toolTipAdd;
        private string _toolTipSelect;
        private string _toolTipDismiss;

        public string ToolTipAdd
        {
            get { return _toolTipAdd; }
            // Each tooltip setter registers all three tooltips again.
            set { _toolTipAdd = value; ResetToolTips(); }
        }

        public string ToolTipSelect
        {
            get { return _toolTipSelect; }
            set { _toolTipSelect = value; ResetToolTips(); }
        }

        public string ToolTipDismiss
        {
            get { return _toolTipDismiss; }
            set { _toolTipDismiss = value; ResetToolTips(); }
        }
        #endregion




        #region Events

        private void BtnDismiss_Click(object sender, EventArgs e)
        {
            ButtonDismissClick?.Invoke(this, new EventArgs());
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            ButtonAddClick?.Invoke(this, new EventArgs());
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            ButtonSelectClick?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Moving the pointer from the control onto the select button raises the control's
        /// MouseLeave. These handlers set _hovered back so the frame stays in its hot state.
        /// </summary>
        private void btnSelect_MouseEnter(object sender, EventArgs e)
        {
            _hovered = true;
            Invalidate();
        }

        private void btnSelect_MouseHover(object sender, EventArgs e)
        {
            _hovered = true;
            Invalidate();
        }

        private void btnSelect_MouseLeave(object sender, EventArgs e)
        {
            _hovered = false;
            Invalidate();
        }

        #endregion
        #region Virtual methods overrides

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Repaints only when the state actually changes.
            if (!_hovered)
            {
                _hovered = true;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _hovered = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            
            base.OnMouseLeave(e);
            _hovered = false;
            Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Child buttons report Visible as false while this control is hidden, so the Allow
            // checks skip them. Layout is run again once the control is shown.
            if (Visible)
            {
                SetButtonPosition();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {           
            base.OnPaintBackground(e);
            if (_drawAsTextBox)
            {
                // The frame is inset by the spacing and stops before the leftmost button. With add
                // at 188, GetButtonLeft is 187 and the frame is 185 wide.
                Rectangle r = new Rectangle(_spacing, _spacing, GetButtonLeft() - _spacing * 2, Height - _spacing * 2);
                if (TextBoxRenderer.IsSupported)
                {
                    TextBoxRenderer.DrawTextBox(e.Graphics, r, GetState());
                }
                else
                {
                    // When visual styles are unavailable, a plain shadow-coloured rectangle is
                    // drawn instead.
                    Pen p = new Pen(SystemColors.ButtonShadow);
                    e.Graphics.DrawRectangle(p, r);
                    p.Dispose();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The text is clipped to the left of the buttons and drawn on one line, vertically
            // centred and ending in an ellipsis when it is too long.
            Rectangle r = new Rectangle(Margin.Left, Margin.Top, GetButtonLeft(), Height - Margin.Horizontal);
            // Only linked text reacts to hover: it switches to the underlined font and link
            // colour. In every other case the normal font and ForeColor are used.
            if (LinkedText)
            {
                if(_hovered)
                {                   
                    TextRenderer.DrawText(e.Graphics, DisplayText, _linkFont, r, _linkColor, SystemColors.Window, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, ForeColor, SystemColors.Window, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
                return;
            }
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, ForeColor, SystemColors.Window, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        protected override void OnResize(EventArgs e) 
        { 
            base.OnResize(e);
            // The frame width follows the control's size, so it must be repainted. The buttons
            // follow on their own through their anchors.
            Invalidate();
        }

        private void KeyDownHandler(KeyEventArgs keyArg)
        {
            // F4 raises select only when that button is visible and not read-only. Insert and
            // Delete raise add and dismiss when those buttons are visible. Other keys are ignored.
            if (keyArg.KeyCode == Keys.F4)
            {
                if (AllowSelect && !ReadOnly)
                {
                    RaiseButtonClick();
                }
            }
            else if (keyArg.KeyCode == Keys.Insert)
            {
                if (AllowAdd)
                {
                    RaiseAddButtonClick();
                }

            }
            else if (keyArg.KeyCode == Keys.Delete)
            {
                if (AllowDismiss)
                {
                    RaiseDismissButtonClick();
                }

            }
        }
        #endregion

        private void ButtonEditor_KeyDown(object sender, KeyEventArgs e)
        {
            KeyDownHandler(e);
        }

        #region IDispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // The link font was created by this control in its constructor, so it is disposed
                // here along with the designer components.
                _linkFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(ButtonEditor));
            this.btnSelect = new Button();
            this.btnDismiss = new VirtualButton();
            this.btnAdd = new VirtualButton();
            this.ttp = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Image = ((System.Drawing.Image)(manager.GetObject("btnSelect.Image")));
            this.btnSelect.Location = new System.Drawing.Point(226, 0);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(39, 21);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            this.btnSelect.MouseEnter += new System.EventHandler(this.btnSelect_MouseEnter);
            this.btnSelect.MouseLeave += new System.EventHandler(this.btnSelect_MouseLeave);
            this.btnSelect.MouseHover += new System.EventHandler(this.btnSelect_MouseHover);
            // 
            // btnDismiss
            // 
            this.btnDismiss.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDismiss.AutoWidth = false;
            this.btnDismiss.Checked = false;
            this.btnDismiss.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDismiss.Image = null;
            this.btnDismiss.Location = new System.Drawing.Point(271, 0);
            this.btnDismiss.Name = "btnDismiss";
            this.btnDismiss.NormalAsLabel = false;
            this.btnDismiss.SelectedFrameColor = System.Drawing.SystemColors.WindowText;
            this.btnDismiss.Size = new System.Drawing.Size(38, 21);
            this.btnDismiss.TabIndex = 5;
            this.btnDismiss.Text = "0";
            this.btnDismiss.UseChecking = false;
            this.btnDismiss.Click += new System.EventHandler(this.BtnDismiss_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.AutoWidth = false;
            this.btnAdd.Checked = false;
            this.btnAdd.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnAdd.Image = null;
            this.btnAdd.Location = new System.Drawing.Point(176, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.NormalAsLabel = false;
            this.btnAdd.SelectedFrameColor = System.Drawing.SystemColors.WindowText;
            this.btnAdd.Size = new System.Drawing.Size(44, 21);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "+";
            this.btnAdd.UseChecking = false;
            this.btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // ttp
            // 
            this.ttp.ShowAlways = true;
            // 
            // ButtonEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDismiss);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSelect);
            this.Name = "ButtonEditor";
            this.Size = new System.Drawing.Size(312, 21);
            this.ResumeLayout(false);

        }



        #endregion

        private System.ComponentModel.IContainer components;
        private Button btnSelect;
        private VirtualButton btnAdd;
        private VirtualButton btnDismiss;
        /// <summary>
        /// Shared by the control's and the select button's mouse handlers, and read by GetState and
        /// OnPaint.
        /// </summary>
        private bool _hovered;
        private ToolTip ttp;
        /// <summary>
        /// Stays null until DisplayText is set.
        /// </summary>
        private string _text;
        private Font _linkFont;
        #endregion
    }
}
