/*
 * Paints a push button itself on top of the hover, press and check state tracked by
 * VirtualButtonBase. It can show text, an image or both, and swaps to a second image while
 * checked. OnPaint chooses between plain label drawing in the normal state and the system button
 * look, then lays out the image and text by hand. Width can follow the text each time it changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButton : VirtualButtonBase
    {
        /// <summary>
        /// No initializer or static constructor sets this, so it keeps its default of zero. Every
        /// inner-spacing term in the layout math below is therefore currently zero.
        /// </summary>
        private static readonly int INNER_SPACE;
        private System.Drawing.ContentAlignment _allign = System.Drawing.ContentAlignment.MiddleLeft;
        private bool _autoWidth = false;
        private bool _normalAsLabel = false;
        private Color _selectedBorderColor = SystemColors.WindowText;
        private Image _image;
        private Image _imageChecked;
        private void SetImage(Image value) {
            _image = value;
            this.Invalidate();
        }
        private void SetImageChecked(Image value) {
            _imageChecked = value;
            this.Invalidate();
        }
        /// <summary>
        /// Adds the measured text width, the horizontal margin and inner spacing on both sides,
        /// plus the image width and one more inner space when an image is set. With text 40 wide,
        /// margins of 3 and a 16 pixel image, the result is 40 + 6 + 16 = 62.
        /// </summary>
        private int RequiedWidth()
        {
            int w = TextRenderer.MeasureText(this.Text, this.Font).Width + this.Margin.Horizontal + (INNER_SPACE * 2);
            if (this.Image != null){
                w += this.Image.Width + INNER_SPACE;
            }
            return w;
        }
        /// <summary>
        /// Alignment applies only when the measured text fits the zone between the inner spaces;
        /// otherwise the text starts at the left inset. Example: with the button 100 wide and text
        /// 40 wide, centring gives X = 50 - 20 = 30 and right alignment gives X = 60. The text is
        /// centred vertically on the control's height, not on the rectangle's.
        /// </summary>
        private void DrawText(Graphics g, Rectangle parentRect) {
            SizeF tSize = g.MeasureString(this.Text, this.Font);
            int tWidth = (int)tSize.Width;
            Rectangle r = parentRect;
            r.X += INNER_SPACE;
            r.Width -= INNER_SPACE * 2;
            int zoneWidth = parentRect.Width - (INNER_SPACE * 2);
            if (tWidth <= zoneWidth){
                if (this._allign == System.Drawing.ContentAlignment.MiddleCenter){
                    r.X = zoneWidth / 2 - (int)(tSize.Width / 2) + INNER_SPACE;
                    r.Width = zoneWidth - r.X;
                }
                else if (this._allign == System.Drawing.ContentAlignment.MiddleRight){
                    r.X = zoneWidth - (int)tSize.Width;
                    r.Width = (int)tSize.Width;
                }
            }            
            int height = (int)tSize.Height;
            r.Y = this.Height / 2 - height / 2;            
            using (Brush b = new SolidBrush(this.ForeColor)){
                g.DrawString(this.Text, this.Font, b, r);
            }
        }
        /// <summary>
        /// The image normally sits at the inner offset and is stretched to the client height minus
        /// the insets. With ImageFixedSize it keeps its natural size and is centred vertically, and
        /// also horizontally when there is no visible text. The text starts at the image's right
        /// edge.
        /// </summary>
        private void DrawImageAndText(Graphics g, Rectangle parentRect, Image img) {
            Rectangle r = parentRect;
            r.X += INNER_SPACE;
            r.Y += INNER_SPACE;
            r.Height -= INNER_SPACE * 2;
            r.Width = img.Width + INNER_SPACE;
            if (this.ImageFixedSize){
                r.Height = img.Height;
                r.Width = img.Width;
                r.Y = (parentRect.Height - r.Height) / 2;
                if (string.IsNullOrWhiteSpace(this.Text)){
                    r.X = (parentRect.Width - r.Width) / 2;
                }
            }
            Rectangle tr = parentRect;
            tr.X = r.Right;
            tr.Width = parentRect.Width - (INNER_SPACE * 3) - r.Width;
            int height = (int)g.MeasureString(Text, Font).Height;
            tr.Y = this.Height / 2 - height / 2;
            g.DrawImage(img, r);
            using (Brush b = new SolidBrush(this.ForeColor)){
                g.DrawString(this.Text, this.Font, b, tr);
            }
        }
        /// <summary>
        /// Returns null whenever Image is unset, even if ImageChecked is set. The checked image is
        /// used only when checking is enabled and the button is checked.
        /// </summary>
        private Image GetImageToDraw() {
            if (this.Image == null){
                return null;
            }
            if (this.UseChecking && this.Checked && this.ImageChecked != null){
                return this.ImageChecked;
            }
            return this.Image;
        }

        public VirtualButton() : base() { }
        public VirtualButton(Control parentControl, string text) : base(parentControl, text) { }
        public Image Image {
            get
            {
                return this._image;
            }
            set
            {
                SetImage(value);
            }
        }
        public Image ImageChecked
        {
            get
            {
                return this._imageChecked;
            }
            set
            {
                SetImageChecked(value);
            }
        }
        public Color SelectedFrameColor {
            get {
                return _selectedBorderColor;
            }
            set {
                this._selectedBorderColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Only takes effect on the next text change; setting it does not resize the button.
        /// </summary>
        public bool AutoWidth {
            get
            {
                return this._autoWidth;
            }
            set {
                this._autoWidth = value;
            }
        }
        /// <summary>
        /// When true, the button draws no button chrome in the Normal state, so it looks like a
        /// label until hovered, pressed or checked.
        /// </summary>
        public bool NormalAsLabel {
            get {
                return this._normalAsLabel;
            }
            set {
                this._normalAsLabel = value;
            }
        }
        /// <summary>
        /// Only MiddleCenter and MiddleRight change where DrawText places the text; any other value
        /// keeps it at the left. Setting this does not repaint.
        /// </summary>
        public System.Drawing.ContentAlignment ContentAlignment {
            get
            {
                return this._allign;
            }
            set {
                this._allign = value;
            }
        }
        /// <summary>
        /// The checks run in a set order. The label look comes first, then an image-only button
        /// with the image centred through ButtonRenderer, then text-only, then image with text. The
        /// last two draw the system button first and then their own content on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            PushButtonState s = this.GetState();
            Image img = this.GetImageToDraw();
            if (s == PushButtonState.Normal && this.NormalAsLabel){
                if (img == null){
                    this.DrawText(e.Graphics, this.ClientRectangle);
                    return;
                }
                this.DrawImageAndText(e.Graphics, this.ClientRectangle, img);
                return;
            }
            if (string.IsNullOrEmpty(Text)){
                if (img == null){
                    ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, false, s);
                    return;
                }
                Rectangle rect = new Rectangle(new Point(0, 0), img.Size);
                rect.X = this.ClientRectangle.Width / 2 - this.Image.Size.Width / 2;
                rect.Y = this.ClientRectangle.Height / 2 - this.Image.Size.Height / 2;
                ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, img, rect, false, s);
                return;
            }
            if (img == null){
                ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, false, s);
                this.DrawText(e.Graphics, this.ClientRectangle);
                return;
            }
            ButtonRenderer.DrawButton(e.Graphics, this.ClientRectangle, false, s);
            this.DrawImageAndText(e.Graphics, this.ClientRectangle, img);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (this.AutoWidth)
            {
                this.Width = this.RequiedWidth();
            }
        }
        /// <summary>
        /// Exposes the same width calculation used by AutoWidth, so callers can size the button
        /// without changing its text.
        /// </summary>
        public int GetRequiedWidth()
        {
            return this.RequiedWidth();
        }
        public bool ImageFixedSize { get; set; }
    }
}
