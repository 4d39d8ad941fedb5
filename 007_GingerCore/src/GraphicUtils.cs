using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GingerCore
{
    /// <summary>
    /// Painting of grid cells: empty cells in place of buttons, images in cells and on buttons.
    /// </summary>
    public static class GraphicUtils
    {
        /// <summary>
        /// Paints the cell's background and border only; with showSelection a selected cell gets
        /// the selection colour.
        /// </summary>
        public static void DrawEmptyCell(DataGridView grid, DataGridViewCellPaintingEventArgs e, bool showSelection)
        {
            bool selected = showSelection && (e.State & DataGridViewElementStates.Selected) != 0;
            Color back = selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;
            using (Brush brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);
            }
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            e.Handled = true;
        }

        /// <summary>
        /// Paints the cell as usual without its content and puts the image in its centre.
        /// </summary>
        public static void DrawImageCell(DataGridView grid, Image image, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
            DrawImageCentered(e.Graphics, image, e.CellBounds);
            e.Handled = true;
        }

        /// <summary>
        /// Paints a button cell with the image in place of its text.
        /// </summary>
        public static void DrawImageOnButtonCell(DataGridView grid, Image image, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            Rectangle button = Rectangle.Inflate(e.CellBounds, -2, -2);
            ButtonRenderer.DrawButton(e.Graphics, button, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            DrawImageCentered(e.Graphics, image, button);
            e.Handled = true;
        }

        /// <summary>
        /// A copy of the image scaled to the size; null for no image.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            if (image == null)
            {
                return null;
            }
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }

        private static void DrawImageCentered(Graphics g, Image image, Rectangle bounds)
        {
            if (image == null)
            {
                return;
            }
            int width = System.Math.Min(image.Width, bounds.Width);
            int height = System.Math.Min(image.Height, bounds.Height);
            g.DrawImage(image, bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
        }
    }
}
