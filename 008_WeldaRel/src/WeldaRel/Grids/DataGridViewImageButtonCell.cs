/*
 * Paints a button cell with its column's image on top. With no image the stock button is drawn.
 * Otherwise the button is drawn without its value, and the image is either centred alone or placed
 * at the left with a caption beside it. The caption is the column's Text when
 * UseColumnTextForButtonValue is set, and the formatted value otherwise. A blank column text or a
 * null value gives the image alone.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class DataGridViewImageButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// Centres the image at its natural size. For a 16x16 image in a 100x24 cell at (0,0), x =
        /// (100-16)/2 = 42 and y = (24-16)/2 = 4.
        /// </summary>
        private void DrawImage(Graphics graphics, Image image, Rectangle cellBounds)
        {
            int imageWidth = image.Width;
            int imageHeight = image.Height;

            int x = cellBounds.Left + (cellBounds.Width - imageWidth) / 2;
            int y = cellBounds.Top + (cellBounds.Height - imageHeight) / 2;

            graphics.DrawImage(image, new Rectangle(x, y, imageWidth, imageHeight));
        }
        /// <summary>
        /// The image sits 2 pixels from the left edge and is centred vertically. The text box
        /// starts at image width plus 4 to leave a 2-pixel gap, so a 16-pixel image in a 100-wide
        /// cell gives a box at Left+20 that is 80 wide. Overlong text ends in an ellipsis.
        /// </summary>
        private void DrawImageAndText(Graphics graphics, Image image, string text, Rectangle cellBounds, DataGridViewCellStyle cellStyle)
        {
            int imageWidth = image.Width;
            int imageHeight = image.Height;

            int x = cellBounds.Left + 2;
            int y = cellBounds.Top + (cellBounds.Height - imageHeight) / 2;

            graphics.DrawImage(image, new Rectangle(x, y, imageWidth, imageHeight));

            Rectangle cellTextBounds = cellBounds;
            cellTextBounds.X = cellTextBounds.Left + imageWidth + 4;
            cellTextBounds.Width = cellTextBounds.Width - imageWidth - 4;
            // Draw the cell value (text)
            using (SolidBrush textBrush = new SolidBrush(cellStyle.ForeColor))
            {
                TextRenderer.DrawText(graphics, text, cellStyle.Font, cellTextBounds, cellStyle.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            }
        }


        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue,
                                      string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Image == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
            else
            {
                // Null value and formatted value make the base draw only the button face and
                // border, so its own text does not sit under the image.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, null, null, errorText, cellStyle, advancedBorderStyle, paintParts);
                DataGridViewButtonColumn buttonColumn = (DataGridViewButtonColumn)OwningColumn;
                if (buttonColumn.UseColumnTextForButtonValue)
                {
                    if (string.IsNullOrWhiteSpace(buttonColumn.Text))
                    {
                        DrawImage(graphics, Image, cellBounds);
                    }
                    else
                    {
                        DrawImageAndText(graphics, Image, buttonColumn.Text, cellBounds, cellStyle);
                    }                    
                }
                else
                {
                    if (formattedValue == null)
                    {
                        DrawImage(graphics, Image, cellBounds);
                    }
                    else
                    {
                        DrawImageAndText(graphics, Image, formattedValue.ToString(), cellBounds, cellStyle);
                    }                    
                }
            }
        }

        /// <summary>
        /// The image is not stored per cell: every read goes to the owning column, so one Image
        /// serves the whole column.
        /// </summary>
        public Image Image
        {
            get
            {
                return ((DataGridViewImageButtonColumn)OwningColumn).Image;
            }
        }
    }
}
