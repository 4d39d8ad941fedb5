/*
 * Draws a close button. With visual styles on, it uses the system window close glyph for the
 * disabled, pressed, hot or normal state; otherwise it draws a classic button with the text "X".
 * Painting happens in OnPaintBackground, driven by the state flags from VirtualButtonBase.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class VirtualButtonClose:VirtualButtonBase
    {
        /// <summary>
        /// Follows the same priority as GetState (disabled, pressed, hovered), but ignores the
        /// checked flag.
        /// </summary>
        private VisualStyleRenderer GetCloseButtonRender() {
            if (!this.Enabled)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Disabled);
            }
            else if (base.Pushed)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Pressed);
            }
            else if (base.Hovered)
            {
                return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Hot);
            }
            return new VisualStyleRenderer(VisualStyleElement.Window.CloseButton.Normal);
        }
        public VirtualButtonClose()
        {
            this.Text = "X";
        }
        protected override void OnPaintBackground(PaintEventArgs e) {
            if (Application.RenderWithVisualStyles) {
                this.GetCloseButtonRender().DrawBackground(e.Graphics, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size));
            }
            else {
                base.OnPaintBackground(e);
                this.DrawButton(e.Graphics, this.ClientRectangle);
                this.DrawText(e.Graphics, this.ClientRectangle, 2, HorizontalAlignment.Center);
            }
        }
    }
}
