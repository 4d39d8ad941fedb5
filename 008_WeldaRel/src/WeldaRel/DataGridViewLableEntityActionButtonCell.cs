/*
 * Draws a grid cell that shows its value as text. When the cell is selected in an editable column,
 * up to three square buttons appear at its right edge: "+", "..." and "X". Which buttons appear is
 * set by the owning column's AllowNew, AllowSelect and AllowDismiss flags. Painting works out
 * which button is under the cursor and stores it in Action, and a mouse release then raises
 * CellContentClick while that value is set. Insert, Return and Backspace raise the same event with
 * Action set to the matching value for the length of the call only, so handlers must read Action
 * inside the event.
 */
using GingerCore;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WeldaRel
{
    public class DataGridViewLableEntityActionButtonCell : DataGridViewCell
    {
        /// <summary>
        /// Pixel gap used when stacking the buttons leftward from the cell's right edge.
        /// </summary>
        private static int BUTTON_MARGIN = 1;

        /// <summary>
        /// Set by a press while a button is under the cursor and cleared on every release; it only
        /// changes how the hot button is drawn.
        /// </summary>
        private bool _pushed;

        /// <summary>
        /// The button the last paint found under the cursor, or None; CellContentClick handlers
        /// read it through Action.
        /// </summary>
        private EntityAction _action = EntityAction.None;
        public EntityAction Action
        {
            get
            {
                return _action;
            }
        }

        public override Type FormattedValueType
        {
            get
            {
                // The formatted value is kept as an object and turned into text with
                // ValueUtils.ValueToString at paint time.
                return typeof(object);
            }
        }

        public override object Clone()
        {
            return base.Clone();
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);

            // update button state when mouse is moving
            // but update only if cell is selected
            if (Selected)
            {
                DataGridView?.InvalidateCell(this);
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            // Resetting on enter and leave stops a button detected by an earlier paint from being
            // reported by a later release.
            _action = EntityAction.None;
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            _action = EntityAction.None;
            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);

            // button has capture now
            // save to the state that button is pushed
            if (_action != EntityAction.None)
            {
                _pushed = true;
            }

            DataGridView?.InvalidateCell(this);
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);

            // button released
            // save to the state that button is not pushed
            _pushed = false;

            // raise CellContentClick event if neccessary
            if (_action != EntityAction.None)
            {
                // _action holds whatever the last paint detected, so a release raises the event
                // whenever that paint placed a button under the cursor; _pushed is not consulted
                // here.
                RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
            }

            DataGridView?.InvalidateCell(this);
        }

        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Each key acts only if the column enables the matching button; Action is set just
                // around the event and then set back to None.
                if ((OwningColumn as DataGridViewLableEntityActionButtonsColumn).AllowSelect)
                {
                    _action = EntityAction.LOOKUP_SELECT_ITEM;
                    RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
                    _action = EntityAction.None;
                }
            }
            else if (e.KeyCode == Keys.Insert)
            {
                if ((OwningColumn as DataGridViewLableEntityActionButtonsColumn).AllowNew)
                {
                    _action = EntityAction.LOOKUP_NEW_ITEM;
                    RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
                    _action = EntityAction.None;
                }
            }
            else if (e.KeyCode == Keys.Back)
            {
                if ((OwningColumn as DataGridViewLableEntityActionButtonsColumn).AllowDismiss)
                {
                    _action = EntityAction.LOOKUP_DISMISS_ITEM;
                    RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
                    _action = EntityAction.None;
                }
            }

            base.OnKeyDown(e, rowIndex);
        }

        /// <summary>
        /// Paints in the same order as the plain label cell: base paint without the content
        /// foreground, then the background in the selection or normal colour, then the border, then
        /// the text. Only a selected cell in a non-read-only column gets the buttons.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            //override Paint to draw adding/dismissing buttons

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

            // The value is converted once, so all three text paths draw the same string.
            string formattedValueStr = ValueUtils.ValueToString(formattedValue);

            // then draw the editing part of the cell
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                if (OwningColumn.ReadOnly)
                {
                    DrawTextSelected(graphics, cellBounds, formattedValueStr, cellStyle);
                }
                else
                {
                    DrawTextWithButtons(graphics, cellBounds, formattedValueStr, cellStyle);
                }
            }
            else
            {
                DrawText(graphics, cellBounds, formattedValueStr, cellStyle);
            }
        }

        private void DrawText(Graphics gr, Rectangle bounds, string formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue, style.Font,
                bounds, style.ForeColor, style.BackColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        private void DrawTextSelected(Graphics gr, Rectangle bounds, string formattedValue, DataGridViewCellStyle style)
        {
            TextRenderer.DrawText(gr, formattedValue, style.Font,
                bounds, style.SelectionForeColor, style.SelectionBackColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        private void DrawTextWithButtons(Graphics gr, Rectangle bounds, string formattedValue, DataGridViewCellStyle style)
        {
            // A disabled button comes back as Rectangle.Empty, which has zero size, so it contains
            // no point and GetLeftOfButtonsArea skips it.
            Rectangle addButtonArea = GetAddButtonRectangle(bounds);
            Rectangle selectButtonArea = GetSelectButtonRectangle(bounds);
            Rectangle dismissButtonArea = GetDismissButtonRectangle(bounds);

            // draw text

            Rectangle textArea = new Rectangle(bounds.Left, bounds.Top, GetLeftOfButtonsArea(addButtonArea, selectButtonArea, dismissButtonArea, bounds.Right) - bounds.Left, bounds.Height);
            // The text ends one pixel left of the leftmost button, or fills the cell when no
            // button is enabled; with a 200 by 22 cell at the origin and all buttons on, it is 130
            // wide.
            TextRenderer.DrawText(gr, formattedValue, style.Font,
                textArea, style.SelectionForeColor, style.SelectionBackColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            // update current button 

            _action = DetectActionByMousePosition(addButtonArea, selectButtonArea, dismissButtonArea);

            // draw buttons

            DataGridViewLableEntityActionButtonsColumn currentColumn = (DataGridViewLableEntityActionButtonsColumn)OwningColumn;

            // Only the button under the cursor gets the hot or pressed state; the others are drawn
            // normal.
            if (currentColumn.AllowNew)
            {
                if (_action == EntityAction.LOOKUP_NEW_ITEM)
                {
                    ButtonRenderer.DrawButton(gr, addButtonArea, "+", style.Font, false, GetCurrentButtonState());
                }
                else
                {
                    ButtonRenderer.DrawButton(gr, addButtonArea, "+", style.Font, false, PushButtonState.Normal);
                }
            }

            if (currentColumn.AllowSelect)
            {
                if (_action == EntityAction.LOOKUP_SELECT_ITEM)
                {
                    ButtonRenderer.DrawButton(gr, selectButtonArea, "...", style.Font, false, GetCurrentButtonState());
                }
                else
                {
                    ButtonRenderer.DrawButton(gr, selectButtonArea, "...", style.Font, false, PushButtonState.Normal);
                }
            }

            if (currentColumn.AllowDismiss)
            {
                if (_action == EntityAction.LOOKUP_DISMISS_ITEM)
                {
                    ButtonRenderer.DrawButton(gr, dismissButtonArea, "X", style.Font, false, GetCurrentButtonState());
                }
                else
                {
                    ButtonRenderer.DrawButton(gr, dismissButtonArea, "X", style.Font, false, PushButtonState.Normal);
                }
            }
        }

        private EntityAction DetectActionByMousePosition(Rectangle addArea, Rectangle selectArea, Rectangle dismissArea)
        {
            // Cursor.Position is screen-based, and converting it to grid client coordinates
            // matches the cell bounds Paint receives. The rectangles are tested left to right, and
            // the first one that contains the point wins.
            Point pt = DataGridView.PointToClient(Cursor.Position);
            if (addArea.Contains(pt))
            {
                return EntityAction.LOOKUP_NEW_ITEM;
            }
            else if (selectArea.Contains(pt))
            {
                return EntityAction.LOOKUP_SELECT_ITEM;
            }
            else if (dismissArea.Contains(pt))
            {
                return EntityAction.LOOKUP_DISMISS_ITEM;
            }
            return EntityAction.None;
        }

        private Rectangle GetAddButtonRectangle(Rectangle bounds)
        {
            DataGridViewLableEntityActionButtonsColumn currentColumn = (DataGridViewLableEntityActionButtonsColumn)OwningColumn;

            if (!currentColumn.AllowNew)
            {
                return Rectangle.Empty;
            }

            // Buttons are square, as wide as the cell is high but at most 24 pixels, and one pixel
            // shorter than the cell.
            int w = bounds.Height;
            if (w > 24)
            {
                w = 24;
            }

            int height = bounds.Height - 1;
            // Add takes the third slot from the right and moves one slot right for each missing
            // button. With w 22 in a 200-wide cell, an offset of 69 puts it at x 131, or at 154
            // when select is off.
            int offset = (w + BUTTON_MARGIN) * 3;

            // if no select button, move to the right
            if (!currentColumn.AllowSelect)
            {
                offset -= w + BUTTON_MARGIN;
            }

            if (!currentColumn.AllowDismiss)
            {
                offset -= w + BUTTON_MARGIN;
            }

            return new Rectangle(bounds.Left + bounds.Width - offset, bounds.Top, w, height);
        }

        private Rectangle GetSelectButtonRectangle(Rectangle bounds)
        {
            DataGridViewLableEntityActionButtonsColumn currentColumn = (DataGridViewLableEntityActionButtonsColumn)OwningColumn;

            if (!currentColumn.AllowSelect)
            {
                return Rectangle.Empty;
            }

            int w = bounds.Height;
            if (w > 24)
            {
                w = 24; // to look better when column is too wide
            }

            int height = bounds.Height - 1;
            // Select takes the second slot from the right, or the first when there is no dismiss
            // button. With w 22, the offset is 46, giving x 154, or 23, giving x 177.
            int offset = (w + BUTTON_MARGIN) * 2;

            // if no dismiss button, move to the right
            if (!currentColumn.AllowDismiss)
            {
                offset = w + BUTTON_MARGIN;
            }

            return new Rectangle(bounds.Left + bounds.Width - offset, bounds.Top, w, height);
        }

        private Rectangle GetDismissButtonRectangle(Rectangle bounds)
        {
            DataGridViewLableEntityActionButtonsColumn currentColumn = (DataGridViewLableEntityActionButtonsColumn)OwningColumn;
            if (!currentColumn.AllowDismiss)
            {
                return Rectangle.Empty;
            }

            int w = bounds.Height;
            if (w > 24)
            {
                w = 24;
            }

            int height = bounds.Height - 1;
            // Dismiss takes the rightmost slot, set one pixel further in than the margin alone;
            // with w 22 in a 200-wide cell, it starts at x 176.
            int offset = w + BUTTON_MARGIN + 1;

            return new Rectangle(bounds.Left + bounds.Width - offset, bounds.Top, w, height);
        }

        /// <summary>
        /// Buttons are tested in left-to-right order, so the first non-empty one is the leftmost.
        /// defaultLeft is the cell's right edge, which gives the text the full width when no button
        /// is shown.
        /// </summary>
        private int GetLeftOfButtonsArea(Rectangle addArea, Rectangle selectArea, Rectangle dismissArea, int defaultLeft)
        {
            if (!addArea.IsEmpty)
            {
                return addArea.Left - 1;
            }
            if (!selectArea.IsEmpty)
            {
                return selectArea.Left - 1;
            }
            if (!dismissArea.IsEmpty)
            {
                return dismissArea.Left - 1;
            }
            return defaultLeft;
        }

        /// <summary>
        /// Returns pressed while the mouse button is held after a press on a button, otherwise hot;
        /// it is used only for the button under the cursor.
        /// </summary>
        private PushButtonState GetCurrentButtonState()
        {
            if (_pushed)
            {
                return PushButtonState.Pressed;
            }

            return PushButtonState.Hot;
        }
    }
}
