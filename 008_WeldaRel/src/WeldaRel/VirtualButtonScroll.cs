/*
 * Draws an arrow button for the four ArrowDirection values. It uses the visual-style scroll bar
 * arrow for the current direction and state, or falls back to a classic button with a text arrow.
 * ScrollControlsContainer sets Direction when it changes orientation, and the setter repaints.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButtonScroll : VirtualButtonBase
    {
        private ArrowDirection _direct;
        private void SetDirection(ArrowDirection value) {
            this._direct = value;
            this.Invalidate();
        }
        /// <summary>
        /// First checks that the left-normal arrow is defined in the current theme; null means the
        /// caller must use the classic fallback. Within each direction, disabled wins over pressed,
        /// then hovered, then normal.
        /// </summary>
        private VisualStyleRenderer GetRenderer()
        {
            VisualStyleElement el = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
            if (!VisualStyleRenderer.IsElementDefined(el)){
                return null;
            }
            if (this.Direction == ArrowDirection.Left){
                if (!this.Enabled){
                    el = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
                }
                else if (base.Pushed){
                    el = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
                }
                else if (base.Hovered){
                    el = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
                }
                else{
                    el = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
                }
            }
            else if (this.Direction == ArrowDirection.Right){
                if (!this.Enabled){
                    el = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
                }
                else if (base.Pushed){
                    el = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
                }
                else if (base.Hovered){
                    el = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
                }
                else{
                    el = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
                }
            }
            else if (this.Direction == ArrowDirection.Up)
            {
                if (!this.Enabled)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
                }
                else if (base.Pushed)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
                }
                else if (base.Hovered)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
                }
                else
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
                }
            }
            else if (this.Direction == ArrowDirection.Down)
            {
                if (!this.Enabled)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
                }
                else if (base.Pushed)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
                }
                else if (base.Hovered)
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
                }
                else
                {
                    el = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
                }
            }
            return new VisualStyleRenderer(el);
        }
        /// <summary>
        /// Left and any unmatched direction fall through to "&lt;".
        /// </summary>
        private string GetText() {
            string text = "<";
            if (Direction == ArrowDirection.Up)
            {
                text = "^";
            }
            else if (Direction == ArrowDirection.Down)
            {
                text = "V";
            }
            else if (Direction == ArrowDirection.Right)
            {
                text = ">";
            }
            return text;
        }

        /// <summary>
        /// The fallback writes the arrow into Text on each paint so that DrawText has the arrow
        /// character to draw.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            VisualStyleRenderer renderer = this.GetRenderer();
            if (renderer == null)
            {
                base.OnPaintBackground(pevent);
                this.Text = this.GetText();
                this.DrawButton(pevent.Graphics, this.ClientRectangle);
                this.DrawText(pevent.Graphics, this.ClientRectangle, 2, HorizontalAlignment.Center);
            }
            else {
                renderer.DrawBackground(pevent.Graphics, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size));
            }
        }
        public ArrowDirection Direction {
            get
            {
                return this._direct;
            }
            set
            {
                this.SetDirection(value);
            }
        }
        public VirtualButtonScroll() : base() { }
    }
}
