/*
 * Draws a grid cell that shows its formatted value as text. When the cell is selected in an
 * editable column, it also draws a small "..." push button at the cell's right edge. The hover
 * state is worked out during painting from the cursor position, so mouse moves over a selected
 * cell trigger a repaint. A press on the hovered button marks it pushed, and the next release
 * raises CellContentClick. The Return key on a selected cell raises the same event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace
    WeldaRel
{
    public class DataGridViewLabelButtonCell : DataGridViewCell
    {
        /// <summary>
        /// Formatted values are declared as strings, but Paint still calls ToString on whatever it
        /// receives.
        /// </summary>
        public override Type FormattedValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object Clone()
        {
            return base.Clone();
        }

        /// <summary>
        /// Set by a press that begins while the last paint drew the button hot, and cleared on
        /// release, enter or leave.
        /// </summary>
        private bool _pushed;
        /// <summary>
        /// Written only by DrawTextAndButton from the cursor position, so it reflects the last
        /// paint rather than the current mouse event.
        /// </summary>
        private bool _hovered;

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only a selected cell shows the button, so only then does a move need a repaint to
            // update the hot state.
            if (Selected)
            {
                DataGridView?.InvalidateCell(this);
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            // Both flags start over when the mouse crosses the cell edge, so a press begun
            // elsewhere cannot be released here as a click.
            _pushed = false;
            _hovered = false;
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            _pushed = false;
            _hovered = false;
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A press counts only if the last paint found the cursor over the button. Clearing
            // _hovered makes the next paint draw the pressed state instead of the hot one.
            if (_hovered)
            {
                _pushed = true;
                _hovered = false;
            }
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The click fires on release only for a press that started on the button; where the
            // release happens is not checked.
            if (_pushed)
            {
                _pushed = false;
                RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
            }
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            // Return on a selected cell raises the same event as a mouse click, before the grid's
            // own key handling runs.
            if (e.KeyCode == Keys.Return)
            {
                if (Selected)
                {
                    RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
                }
            }
            base.OnKeyDown(e, rowIndex);
        }

        /// <summary>
        /// The base class paints everything except the content foreground. Then the background is
        /// filled with the selection or normal back colour and the border is drawn. The text comes
        /// last, in one of three forms: selected in a read-only column as plain selected text,
        /// selected and editable as text plus button, and unselected as normal text.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            //override Paint to draw selecting button

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            // first paint the borders and background of the cell
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                {
                    using (Brush cellBackground = new SolidBrush(cellStyle.SelectionBackColor))
                    {
                        graphics.FillRectangle(cellBackground, cellBounds);
                    }
                }
                else
                {
                    using (Brush cellBackground = new SolidBrush(cellStyle.BackColor))
                    {
                        graphics.FillRectangle(cellBackground, cellBounds);
                    }
                }
            }

            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // then draw the editing part of the cell
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                if (OwningColumn.ReadOnly)
                {
                    DrawTextSelected(graphics, cellBounds, formattedValue, cellStyle);
                }
                else
                {
                    DrawTextAndButton(graphics, cellBounds, formattedValue, cellStyle);
                }
            }
            else
            {
                DrawText(graphics, cellBounds, formattedValue, cellStyle);
            }
        }

        private void DrawTextSelected(Graphics gr, Rectangle bounds, object formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue.ToString(), style.Font,
                bounds, style.SelectionForeColor, style.SelectionBackColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        private void DrawText(Graphics gr, Rectangle bounds, object formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue.ToString(), style.Font,
               bounds, style.ForeColor, style.BackColor,
               TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        private void DrawTextAndButton(Graphics gr, Rectangle bounds, object formattedValue, DataGridViewCellStyle style)
        {
            // The right 20 pixels are kept for the button; for a 100 by 22 cell at the origin, the
            // text gets width 80.
            Rectangle textBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width - 20, bounds.Height);
            TextRenderer.DrawText(gr, formattedValue.ToString(), style.Font,
                textBounds, style.SelectionForeColor, style.SelectionBackColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            // An 18 by 18 button sits 20 pixels in from the right and is centred vertically; for
            // that 100 by 22 cell, its top-left lands at (80, 2).
            Rectangle buttonBounds = new Rectangle(bounds.Left + bounds.Width - 20, bounds.Top + bounds.Height / 2 - 9, 18, 18);
            if (_pushed)
            {
                ButtonRenderer.DrawButton(gr, buttonBounds, "...", style.Font, false, PushButtonState.Pressed);
            }
            else
            {
                // Cursor.Position is in screen coordinates; converting it to grid client
                // coordinates matches cellBounds, which Paint receives relative to the grid.
                _hovered = buttonBounds.Contains(DataGridView.PointToClient(Cursor.Position));
                if (_hovered)
                {
                    ButtonRenderer.DrawButton(gr, buttonBounds, "...", style.Font, false, PushButtonState.Hot);
                }
                else
                {
                    ButtonRenderer.DrawButton(gr, buttonBounds, "...", style.Font, false, PushButtonState.Normal);
                }
            }
        }
    }
}
