/*
 * A custom grid cell that draws, left to right with 2-pixel gaps, an optional "+"/"-" push button,
 * an icon and a text label, each vertically centred in the cell. Paint asks the owning
 * GingerDataObjectTreeListGridView for the row's DataGridViewExpandableColumnValue, which gives
 * the expand state, the image and the display text. Mouse enter, move and leave invalidate the
 * cell, so Paint checks again whether the cursor is over the button and stores Hot or Normal in
 * _pustState. OnMouseDown reads that stored state, so a click expands or collapses only if a
 * repaint has already marked the button hot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class DataGridViewExpandableCell : DataGridViewCell
    {
        /// <summary>
        /// Side length in pixels of both the button square and the icon square; half of it is
        /// subtracted from the cell's vertical middle to centre them.
        /// </summary>
        int btnBound = 18;
        /// <summary>
        /// Written by Paint and read by OnMouseDown and PaintButton, so the hover result of the
        /// last paint decides whether the next click counts.
        /// </summary>
        System.Windows.Forms.VisualStyles.PushButtonState _pustState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;

        /// <summary>
        /// With bounds at top 10 and height 24, top = 10 + 12 - 9 = 13, giving (2, 13, 18, 18) for
        /// a cell at x 0. A hidden button keeps its position but has zero width, so the icon moves
        /// left.
        /// </summary>
        Rectangle GetButtonRectangle(Rectangle bounds)
        {
            if (((DataGridViewExpandableColumn)OwningColumn).HideExpandButton)
                return new Rectangle(bounds.Left + 2, bounds.Top + bounds.Height / 2 - btnBound / 2, 0, btnBound);
            return new Rectangle(bounds.Left + 2, bounds.Top + bounds.Height / 2 - btnBound / 2, btnBound, btnBound);            
        }

        /// <summary>
        /// Placed 2 pixels right of the button. In the example above the button ends at x 20, so
        /// the icon square starts at 22, or at 4 when the button is hidden.
        /// </summary>
        Rectangle GetIconRectangle(Rectangle bounds)
        {
            int r = GetButtonRectangle(bounds).Right;
            return new Rectangle(GetButtonRectangle(bounds).Right + 2, bounds.Top + bounds.Height / 2 - btnBound / 2, btnBound, btnBound);
        }

        /// <summary>
        /// Takes the rest of the cell from 2 pixels past the icon at full height. In the example
        /// left = 22 + 18 + 2 = 42, so the width is bounds.Right - 42.
        /// </summary>
        Rectangle GetLabelRectangle(Rectangle bounds)
        {
            var left = GetIconRectangle(bounds).Right + 2;
            return new Rectangle(left, bounds.Top, bounds.Right - left, bounds.Height);
        }

        void RaiseExpandClickInGrid()
        {
            ((GingerDataObjectsGridView)DataGridView).PerfomExpandCollapse(OwningRow.Index);
        }

        /// <summary>
        /// Draws "-" for expanded and "+" for collapsed; notExpandable rows get no button at all.
        /// </summary>
        void PaintButton(Graphics gr, Rectangle cellBounds, DataGridViewExpandableCellState expandState, DataGridViewCellStyle style)
        {
            if (((DataGridViewExpandableColumn)OwningColumn).HideExpandButton)
                return;

            if(expandState == DataGridViewExpandableCellState.expanded)
                ButtonRenderer.DrawButton(gr, GetButtonRectangle(cellBounds), "-", style.Font, false, _pustState);
            else if(expandState == DataGridViewExpandableCellState.collapsed)
                ButtonRenderer.DrawButton(gr, GetButtonRectangle(cellBounds), "+", style.Font, false, _pustState);
        }
 
        /// <summary>
        /// Draws the image at its own size, centred in the icon square. A 16x16 image in the
        /// 18-pixel square gets a 1-pixel offset on each side; a larger image gets a negative
        /// offset and spills past the square.
        /// </summary>
        private void PaintIcon(Graphics graphics, Rectangle cellBounds, Image image)
        {
            if (image == null) return;

            int iWidth = image.Width;
            int iHeight = image.Height;
            Rectangle rectHolder = GetIconRectangle(cellBounds);
            int left = rectHolder.Left + (rectHolder.Width - iWidth) / 2;
            int top = rectHolder.Top + (rectHolder.Height - iHeight) / 2;
            graphics.DrawImage(image, new Rectangle(left, top, iWidth, iHeight));
        }

        /// <summary>
        /// The base formatting turns the cell value into a string, which the fallback path in Paint
        /// draws through formattedValue.ToString().
        /// </summary>
        public override System.Type FormattedValueType
        {
            get
            {
                return typeof(string);
            }
        }

        /// <summary>
        /// EndEllipsis cuts long text with "..." at the label's right edge; VerticalCenter lines it
        /// up with the button and icon.
        /// </summary>
        void DrawText(Graphics gr, Rectangle bounds, string formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue, style.Font, bounds, style.ForeColor, style.BackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Same as DrawText, but uses the selection colours so the text stays readable on the
        /// selected background.
        /// </summary>
        void DrawTextSelected(Graphics gr, Rectangle bounds, string formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue, style.Font, bounds, style.SelectionForeColor, style.SelectionBackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds,
            Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // The base draws everything except the content foreground, which this method draws
            // itself.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            // A null value leaves only what the base drew.
            if (value == null)
                return;

            // Overrride the Background to not use the MS code
            // Purpose to use same backcolor even if row is invalid because of validation rules, we want to show the validation error icon
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                {
                    using (Brush cellBackground =
                        new SolidBrush(cellStyle.SelectionBackColor))
                    {
                        graphics.FillRectangle(cellBackground, cellBounds);
                    }
                }
                else
                {
                    using (Brush cellBackground =
                        new SolidBrush(cellStyle.BackColor))
                    {
                        graphics.FillRectangle(cellBackground, cellBounds);
                    }
                }
            }

            // The border is drawn again after the background fill, because the fill would
            // otherwise cover the border the base drew.
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // The cast requires the owning grid to be a GingerDataObjectTreeListGridView.
            DataGridViewExpandableColumnValue cVal = ((GingerDataObjectTreeListGridView)DataGridView).GetSingleColumnValue(rowIndex);           
            if (cVal == null)
            {
                DrawText(graphics, cellBounds, formattedValue.ToString(), cellStyle);
                return;
            }
            
            // The cursor is changed to grid client coordinates before the test. A hidden button
            // has zero width, and Rectangle.Contains is false for it, so it never turns Hot and a
            // click never expands.
            if (GetButtonRectangle(cellBounds).Contains(this.DataGridView.PointToClient(Cursor.Position)))
                _pustState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
            else
                _pustState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;

            PaintButton(graphics, cellBounds, cVal.ExpandState, cellStyle);
            PaintIcon(graphics, cellBounds, cVal.Image);

            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                DrawTextSelected(graphics, GetLabelRectangle(cellBounds), cVal.ToDisplayValue(), cellStyle);
            else
                DrawText(graphics, GetLabelRectangle(cellBounds), cVal.ToDisplayValue(), cellStyle);

        }

        /// <summary>
        /// Each invalidation makes Paint run again, which recomputes _pustState from the cursor
        /// position.
        /// </summary>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            DataGridView?.InvalidateCell(this);
        }

        /// <summary>
        /// The click acts only if the last paint marked the button Hot. The state is set to Pressed
        /// before the grid is asked to expand or collapse this row.
        /// </summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_pustState == System.Windows.Forms.VisualStyles.PushButtonState.Hot)
            {
                _pustState = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
                RaiseExpandClickInGrid();
            }
        }



    }
}
