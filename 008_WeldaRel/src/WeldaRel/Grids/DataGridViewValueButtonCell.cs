/*
 * Hides the button in rows whose value counts as empty. IsEmptyValue decides emptiness from the
 * value and the flags of the owning column. GetContentBounds returns an empty rectangle for such
 * rows, so they have no content area to click. Paint draws only the background and border in place
 * of the button. A value that is not empty goes to the base button cell unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    /// <summary>
    /// Button cell whose face shows the cell value. A cell without a value (null, and DBNull or
    /// empty text when the DataGridViewValueButtonColumn says so) shows no button and takes no
    /// clicks.
    /// </summary>
    public class DataGridViewValueButtonCell : DataGridViewButtonCell
    {
        private bool IsEmptyValue(object value)
        {
            if (value == null)
            {
                return true;
            }
            // Without a DataGridViewValueButtonColumn as owner, only null counts as empty, so a
            // plain button column still shows a button for DBNull and for empty text.
            DataGridViewValueButtonColumn column = OwningColumn as DataGridViewValueButtonColumn;
            if (column == null)
            {
                return false;
            }
            if (value is DBNull)
            {
                return column.EmptyIfDBNull;
            }
            // The value is turned to text first: with EmptyIfTextEmpty set, "" is empty while "0"
            // or " " is not.
            return column.EmptyIfTextEmpty && string.IsNullOrEmpty(Convert.ToString(value));
        }

        protected override Rectangle GetContentBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            // A negative row index skips the value lookup and takes the base bounds.
            if (rowIndex >= 0 && IsEmptyValue(GetValue(rowIndex)))
            {
                return Rectangle.Empty;
            }
            return base.GetContentBounds(graphics, cellStyle, rowIndex);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue,
                                      string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!IsEmptyValue(value))
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                // A selected empty cell uses the selection color, so it still matches the rest of
                // a selected row.
                bool selected = (elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
                using (Brush brush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
        }
    }
}
