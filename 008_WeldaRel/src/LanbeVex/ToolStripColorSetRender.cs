/*
 * Replaces three renderer steps when ColorSet is set, painting the strip background, its border
 * and highlighted buttons from the set. Each step falls back to the base renderer when ColorSet is
 * null. ColorSet can be assigned later, and each paint reads it again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Paints a ToolStrip with a GradientColorSet: the strip in FormTopBackColor and its buttons
    /// as the set's buttons. Without a set it paints as the professional renderer does.
    /// </summary>
    public class ToolStripColorSetRender : ToolStripProfessionalRenderer
    {
        public GradientColorSet ColorSet { get; set; }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (ColorSet == null)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }
            // The whole affected area is filled with FormTopBackColor.
            GraphicUtils.RenderRectangle(e.Graphics, e.AffectedBounds, ColorSet.FormTopBackColor);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (ColorSet == null)
            {
                base.OnRenderToolStripBorder(e);
                return;
            }
            // Only a bottom line is drawn, in the set's unselected border color.
            Rectangle r = e.AffectedBounds;
            using (Pen pen = new Pen(ColorSet.UnselectedColorBorder))
            {
                // Bottom - 1 is the last pixel row inside the bounds.
                e.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
            }
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton button = e.Item as ToolStripButton;
            bool isChecked = button != null && button.Checked;
            // Buttons that are not hovered, pressed or checked are left to the base renderer. Only
            // a ToolStripButton can count as checked.
            if (ColorSet == null || !(e.Item.Selected || e.Item.Pressed || isChecked))
            {
                base.OnRenderButtonBackground(e);
                return;
            }
            // The rectangle is in item coordinates and one pixel smaller, so an outline drawn on
            // it stays inside the item.
            Rectangle r = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
            if (e.Item.Enabled)
            {
                ColorSet.PaintButton(e.Graphics, r, isChecked, e.Item.Selected, e.Item.Pressed);
            }
            else
            {
                // A disabled item that is still highlighted or checked gets the set's disabled
                // paint instead.
                ColorSet.PaintDisabled(e.Graphics, r);
            }
        }
    }
}
