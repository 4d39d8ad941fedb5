/*
 * A Panel that can draw its background as a system tab page, with a line in the window colour
 * across the top row. When visual styles are unsupported, only the base background is drawn. With
 * the option off, the client rectangle is passed to GraphicUtils.RenderRectangle with the button
 * highlight colour.
 */
using System.Windows.Forms;
using System.Drawing;

namespace LanbeVex
{
    public class TabPanel : Panel
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (DrawAsSystemTabPage)
            {
                if (TabRenderer.IsSupported)
                {
                    TabRenderer.DrawTabPage(e.Graphics, ClientRectangle);
                    using (Pen p = new Pen(SystemColors.Window))
                    {
                        e.Graphics.DrawLine(p, new Point(0, 0), new Point(ClientRectangle.Width, 0));
                    }
                }
            }
            else
            {
                GraphicUtils.RenderRectangle(e.Graphics, ClientRectangle, SystemColors.ButtonHighlight); 
            }
        }

        public bool DrawAsSystemTabPage { get; set; }
    }
}
