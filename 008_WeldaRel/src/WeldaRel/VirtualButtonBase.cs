/*
 * Serves as the base for the owner-drawn buttons. It tracks hover and left-button press from mouse
 * events, and can flip a checked flag on each completed click. GetState turns those flags into a
 * PushButtonState that subclasses use when painting. Helpers draw text, a centred image or a
 * system button in that state, and a CheckedChanged event fires after each toggle by click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButtonBase : Control
    {
        private readonly IContainer components;
        private bool _hovered = false;
        private bool _pushed = false;
        private bool _checked = false;
        private bool _useChecking = false;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Disabled wins over pressed, pressed over hovered, and hovered over checked. A checked
        /// toggle therefore shows as pressed only while the mouse is away and the button is not
        /// held down.
        /// </summary>
        protected internal virtual PushButtonState GetState()
        {
            if (!this.Enabled)
            {
                return PushButtonState.Disabled;
            }
            else if (this._pushed)
            {
                return PushButtonState.Pressed;
            }
            else if (this._hovered)
            {
                return PushButtonState.Hot;
            }
            else if (this._useChecking && this._checked) {
                return PushButtonState.Pressed;
            }
            return PushButtonState.Normal;
        }
        /// <summary>
        /// The default constructor turns on resize redraw and user painting. The (parent, text)
        /// constructor sets double buffering instead and leaves those styles unset.
        /// </summary>
        public VirtualButtonBase()
        {
            this.components = new Container();
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }
        public VirtualButtonBase(Control parent, string text)
            : base(parent, text)
        {
            this.components = new Container();
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Enter and hover both mark the button as hovered. Invalidate runs only when the flag
        /// actually changes, which avoids repainting on every hover event.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            if (!this._hovered)
            {
                this._hovered = true;
                this.Invalidate();
            }
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            if (this._hovered)
            {
                this._hovered = false;
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            if (!this._hovered)
            {
                this._hovered = true;
                this.Invalidate();
            }
            base.OnMouseHover(e);
        }
        /// <summary>
        /// Only the left button presses the control; other buttons pass straight to the base
        /// handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left &&
                !this._pushed)
            {
                this._pushed = true;
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Releasing the left button after a press clears the pressed state. If checking is
        /// enabled, it also flips Checked and raises CheckedChanged before the repaint is queued.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left &&
                this._pushed)
            {
                this._pushed = false;
                if (this._useChecking) {
                    this._checked = !this._checked;
                    this.AfterCheckCLick();
                }
                this.Invalidate();
            }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Insets the rectangle by innerSpace on all four sides. For example, 100x30 with an
        /// innerSpace of 2 becomes 96x26 at (2,2). Text is always vertically centred with NoPrefix,
        /// so '&amp;' is drawn literally. The end ellipsis is applied only for left alignment.
        /// </summary>
        protected internal void DrawText(Graphics g, Rectangle parentRect, int innerSpace, HorizontalAlignment align, bool endElipsis) {
            Rectangle r = parentRect;
            r.X += innerSpace;
            r.Width -= innerSpace * 2;
            r.Y += innerSpace;
            r.Height -= innerSpace * 2;
            if (align == HorizontalAlignment.Left){
                if (endElipsis){
                    TextRenderer.DrawText(g, this.Text, this.Font, r, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                }
                else{
                    TextRenderer.DrawText(g, this.Text, this.Font, r, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
                }                
            }
            else if (align == HorizontalAlignment.Right){
                TextRenderer.DrawText(g, this.Text, this.Font, r, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            }
            else{
                TextRenderer.DrawText(g, this.Text, this.Font, r, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
            }
        }
        protected internal void DrawText(Graphics g, Rectangle parentRect, int innerSpace, HorizontalAlignment align) {
            this.DrawText(g, parentRect, innerSpace, align, false);
        }                
        /// <summary>
        /// Does nothing for a null image. The size is clamped to the rectangle only to compute the
        /// centring offset. The image is drawn at its natural size at a point measured from the
        /// graphics origin, using only the rectangle's width and height.
        /// </summary>
        protected internal void DrawImageCenter(Graphics g, Image img, Rectangle parentRect) {
            if (img == null) {
                return;
            }
            int imgWidth = img.Width;
            int imgHeight = img.Height;
            if (imgWidth > parentRect.Width) {
                imgWidth = parentRect.Width;
            }
            if (imgHeight > parentRect.Height) {
                imgHeight = parentRect.Height;
            }
            g.DrawImage(img, new Point((parentRect.Width - imgWidth) / 2, (parentRect.Height - imgHeight) / 2));
        }
        protected internal void DrawButton(Graphics g, Rectangle rect) {
            ButtonRenderer.DrawButton(g, rect, this.GetState());
        }
        /// <summary>
        /// Called only from a click toggle. Setting Checked directly does not raise CheckedChanged.
        /// </summary>
        protected virtual void AfterCheckCLick() {
            if (this.CheckedChanged != null) {
                this.CheckedChanged(this, new EventArgs());
            }
        }

        public bool Hovered
        {
            get { return _hovered; }
        }
        public bool Pushed
        {
            get { return _pushed; }
        }
        public bool Checked
        {
            get
            {
                return this._checked;
            }
            set
            {
                this._checked = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Only changes how future clicks behave; it does not repaint.
        /// </summary>
        public bool UseChecking {
            get
            {
                return this._useChecking;
            }
            set
            {
                this._useChecking = value;
            }
        }
        public event EventHandler CheckedChanged;

    }
}
