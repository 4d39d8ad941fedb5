using System.Drawing;
using System.Drawing.Drawing2D;

namespace LanbeVex
{
    /// <summary>
    /// Colours of the LanbeVex controls for the selected, hovered and unselected states, and the
    /// painting of buttons and tabs with them: a gradient from the light to the dark colour inside
    /// a border. A pressed control takes the selected colours with the gradient turned over.
    /// </summary>
    public class GradientColorSet
    {
        public GradientColorSet()
        {
            SelectedColorLight = Color.FromArgb(255, 232, 166);
            SelectedColorDark = Color.FromArgb(255, 196, 88);
            SelectedColorBorder = Color.FromArgb(194, 138, 48);
            SelectedColorText = Color.Black;

            HoverColorLight = Color.FromArgb(255, 250, 224);
            HoverColorDark = Color.FromArgb(255, 229, 150);
            HoverColorBorder = Color.FromArgb(219, 206, 153);
            HoverColorText = Color.Black;

            UnselectedColorLight = Color.FromArgb(233, 241, 252);
            UnselectedColorDark = Color.FromArgb(187, 210, 240);
            UnselectedColorBorder = Color.FromArgb(110, 148, 200);
            UnselectedColorText = Color.FromArgb(21, 66, 139);

            DisableColorText = Color.FromArgb(141, 141, 141);
            FormColor = Color.FromArgb(214, 228, 245);
            FormTopBackColor = Color.FromArgb(191, 211, 238);
        }

        public Color SelectedColorLight { get; set; }
        public Color SelectedColorDark { get; set; }
        public Color SelectedColorBorder { get; set; }
        public Color SelectedColorText { get; set; }

        public Color HoverColorLight { get; set; }
        public Color HoverColorDark { get; set; }
        public Color HoverColorBorder { get; set; }
        public Color HoverColorText { get; set; }

        public Color UnselectedColorLight { get; set; }
        public Color UnselectedColorDark { get; set; }
        public Color UnselectedColorBorder { get; set; }
        public Color UnselectedColorText { get; set; }

        public Color DisableColorText { get; set; }

        /// <summary>
        /// Background of forms and editors.
        /// </summary>
        public Color FormColor { get; set; }

        /// <summary>
        /// Background of tab headers and strips at the top of a form.
        /// </summary>
        public Color FormTopBackColor { get; set; }

        public GradientColorSet Clone()
        {
            GradientColorSet result = new GradientColorSet();
            CopyTo(result);
            return result;
        }

        public void CopyTo(GradientColorSet target)
        {
            target.SelectedColorLight = SelectedColorLight;
            target.SelectedColorDark = SelectedColorDark;
            target.SelectedColorBorder = SelectedColorBorder;
            target.SelectedColorText = SelectedColorText;
            target.HoverColorLight = HoverColorLight;
            target.HoverColorDark = HoverColorDark;
            target.HoverColorBorder = HoverColorBorder;
            target.HoverColorText = HoverColorText;
            target.UnselectedColorLight = UnselectedColorLight;
            target.UnselectedColorDark = UnselectedColorDark;
            target.UnselectedColorBorder = UnselectedColorBorder;
            target.UnselectedColorText = UnselectedColorText;
            target.DisableColorText = DisableColorText;
            target.FormColor = FormColor;
            target.FormTopBackColor = FormTopBackColor;
        }

        /// <summary>
        /// A square-cornered gradient rectangle.
        /// </summary>
        public void Paint(Graphics g, Rectangle rect, bool selected, bool hovered, bool down)
        {
            paintState(g, rect, selected, hovered, down, 0, false);
        }

        public void PaintButton(Graphics g, Rectangle rect, bool selected, bool hovered, bool down)
        {
            paintState(g, rect, selected, hovered, down, 2, false);
        }

        /// <summary>
        /// A flat button in the dark colour of its state, corners rounded by radius.
        /// </summary>
        public void PaintSolidButton(Graphics g, Rectangle rect, bool selected, bool hovered, bool down, int radius)
        {
            Color light, dark, border;
            getStateColors(selected, hovered, down, out light, out dark, out border);
            GraphicUtils.RenderSolidRectangle(g, rect, light, dark, border, radius);
        }

        /// <summary>
        /// A tab: top corners rounded by radius and no bottom line under the selected tab, so it
        /// joins the page below it.
        /// </summary>
        public void PaintTab(Graphics g, Rectangle rect, bool selected, bool hovered, bool down, int radius)
        {
            paintState(g, rect, selected, hovered, down, radius, true);
            if (selected && rect.Width > 2)
            {
                using (Pen pen = new Pen(SelectedColorDark))
                {
                    g.DrawLine(pen, rect.Left + 1, rect.Bottom, rect.Right - 1, rect.Bottom);
                }
            }
        }

        /// <summary>
        /// A pale button of the unselected colours, framed in the disabled text colour.
        /// </summary>
        public void PaintDisabled(Graphics g, Rectangle rect)
        {
            Color light = UnselectedColorLight;
            Color dark = blend(UnselectedColorLight, UnselectedColorDark);
            paintGradient(g, rect, light, dark, DisableColorText, 2, false);
        }

        private void paintState(Graphics g, Rectangle rect, bool selected, bool hovered, bool down, int radius, bool topCornersOnly)
        {
            Color light, dark, border;
            getStateColors(selected, hovered, down, out light, out dark, out border);
            if (down)
            {
                paintGradient(g, rect, dark, light, border, radius, topCornersOnly);
            }
            else
            {
                paintGradient(g, rect, light, dark, border, radius, topCornersOnly);
            }
        }

        private void getStateColors(bool selected, bool hovered, bool down, out Color light, out Color dark, out Color border)
        {
            if (selected || down)
            {
                light = SelectedColorLight;
                dark = SelectedColorDark;
                border = SelectedColorBorder;
            }
            else if (hovered)
            {
                light = HoverColorLight;
                dark = HoverColorDark;
                border = HoverColorBorder;
            }
            else
            {
                light = UnselectedColorLight;
                dark = UnselectedColorDark;
                border = UnselectedColorBorder;
            }
        }

        /// <summary>
        /// Fills the shape with a top-to-bottom gradient from colorTop to colorBottom, then draws
        /// its border.
        /// </summary>
        private static void paintGradient(Graphics g, Rectangle rect, Color colorTop, Color colorBottom, Color colorBorder, int radius, bool topCornersOnly)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            SmoothingMode mode = g.SmoothingMode;
            if (radius > 0)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
            }
            // The brush is one pixel taller than the shape so the gradient does not wrap round
            // onto its last line.
            Rectangle brushRect = new Rectangle(rect.X, rect.Y, rect.Width + 1, rect.Height + 1);
            using (GraphicsPath path = GraphicUtils.GetRoundedRectanglePath(rect, radius, topCornersOnly))
            using (LinearGradientBrush brush = new LinearGradientBrush(brushRect, colorTop, colorBottom, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(colorBorder))
            {
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
            g.SmoothingMode = mode;
        }

        private static Color blend(Color first, Color second)
        {
            return Color.FromArgb((first.A + second.A) / 2, (first.R + second.R) / 2, (first.G + second.G) / 2, (first.B + second.B) / 2);
        }
    }
}
