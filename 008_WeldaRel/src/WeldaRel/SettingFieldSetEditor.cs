/*
 * Lets the user edit a column layout in a grid with one row per field. SetFieldSet fills the rows
 * and keeps each source field in its row's Tag. The toolbar moves the current row up or down and
 * checks or clears every visibility box. GetFieldSet builds a new set from the rows as they now
 * stand. The owner ID read by SetFieldSet is the only state GetFieldSet needs beyond the rows, so
 * SetFieldSet has to run first. Width cells are checked when the user leaves them, and the up and
 * down buttons follow the current row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Edits the column layout of a list: which columns show, in which order, how wide and with
    /// which format.
    /// </summary>
    public partial class SettingFieldSetEditor : UserControl
    {
        /// <summary>
        /// Owner ID of the loaded set, stamped on the new set and on each field GetFieldSet builds;
        /// 0 when a null set was loaded.
        /// </summary>
        private int _ownerID;

        public SettingFieldSetEditor()
        {
            InitializeComponent();
        }

        public void SetFieldSet(SettingFieldsSet fieldSet)
        {
            gridFields.Rows.Clear();
            // Taken before the null check, so loading null also clears the owner left from an
            // earlier set.
            _ownerID = fieldSet == null ? 0 : fieldSet.OwnerID;
            if (fieldSet == null)
            {
                return;
            }
            foreach (SettingField field in fieldSet.GetOrderedSettingFielList())
            {
                // Values go in column order: the visible box (the inverse of Hidden), the caption
                // or the field name when the caption is empty, the width and the format.
                int row = gridFields.Rows.Add(!field.Hidden, string.IsNullOrEmpty(field.Caption) ? field.FieldName : field.Caption, field.Width, field.Format);
                // GetFieldSet reads the name, caption and fallback width from this Tag, because
                // the caption cell may show the field name in place of an empty caption.
                gridFields.Rows[row].Tag = field;
            }
            ResetButtons();
        }

        /// <summary>
        /// A new set with the edited layout; Order follows the rows.
        /// </summary>
        public SettingFieldsSet GetFieldSet()
        {
            // Commits the cell being edited, so its pending value is read below.
            gridFields.EndEdit();
            SettingFieldsSet result = new SettingFieldsSet(_ownerID);
            for (int i = 0; i < gridFields.Rows.Count; i++)
            {
                DataGridViewRow row = gridFields.Rows[i];
                SettingField source = (SettingField)row.Tag;
                SettingField field = new SettingField();
                field.OwnerID = _ownerID;
                field.FieldName = source.FieldName;
                field.Caption = source.Caption;
                // Convert.ToBoolean turns a null cell into false, so a box that was never set
                // counts as hidden.
                field.Hidden = !Convert.ToBoolean(row.Cells[colVisible.Index].Value);
                field.Width = ReadWidth(row.Cells[colWidth.Index].Value, source.Width);
                field.Format = Convert.ToString(row.Cells[colFormat.Index].Value) ?? string.Empty;
                // Order is the row position, so the Up and Down moves decide it; the third row
                // gets 2.
                field.Order = i;
                result[field.FieldName] = field;
            }
            return result;
        }

        /// <summary>
        /// Uses the cell only when it holds a whole number above zero, else defaultWidth; "120"
        /// gives 120, while "0", "" or "abc" give defaultWidth.
        /// </summary>
        private static int ReadWidth(object value, int defaultWidth)
        {
            int width;
            if (value != null && int.TryParse(Convert.ToString(value), out width) && width > 0)
            {
                return width;
            }
            return defaultWidth;
        }

        /// <summary>
        /// Shift is -1 for up and +1 for down. Nothing happens with no current row or a target
        /// outside the grid; for example, row 0 with shift -1 gives target -1 and returns.
        /// </summary>
        private void MoveRow(int shift)
        {
            if (gridFields.CurrentRow == null)
            {
                return;
            }
            int index = gridFields.CurrentRow.Index;
            int target = index + shift;
            if (target < 0 || target >= gridFields.Rows.Count)
            {
                return;
            }
            // The row about to be removed may be in edit mode, so its edit is committed first.
            gridFields.EndEdit();
            DataGridViewRow row = gridFields.Rows[index];
            // The same row object is removed and reinserted, so its cells and Tag move with it.
            gridFields.Rows.RemoveAt(index);
            gridFields.Rows.Insert(target, row);
            // The current cell follows the moved row, so a second click moves the same row again.
            // The read-only caption column is chosen, so no editor opens under EditOnEnter.
            gridFields.CurrentCell = gridFields.Rows[target].Cells[colCaption.Index];
            ResetButtons();
        }

        private void SetAllVisible(bool visible)
        {
            gridFields.EndEdit();
            foreach (DataGridViewRow row in gridFields.Rows)
            {
                row.Cells[colVisible.Index].Value = visible;
            }
        }

        /// <summary>
        /// Up is enabled unless the current row is the first; Down is enabled unless it is the
        /// last. With no current row the index is -1 and both are off. With 3 rows and row 2
        /// current, Up is on and Down is off.
        /// </summary>
        private void ResetButtons()
        {
            int index = gridFields.CurrentRow == null ? -1 : gridFields.CurrentRow.Index;
            tsbUp.Enabled = index > 0;
            tsbDown.Enabled = index >= 0 && index < gridFields.Rows.Count - 1;
        }

        private void tsbUp_Click(object sender, EventArgs e)
        {
            MoveRow(-1);
        }

        private void tsbDown_Click(object sender, EventArgs e)
        {
            MoveRow(1);
        }

        private void tsbShowAll_Click(object sender, EventArgs e)
        {
            SetAllVisible(true);
        }

        private void tsbHideAll_Click(object sender, EventArgs e)
        {
            SetAllVisible(false);
        }

        private void gridFields_CurrentCellChanged(object sender, EventArgs e)
        {
            ResetButtons();
        }

        private void gridFields_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the width column is checked here.
            if (e.ColumnIndex != colWidth.Index)
            {
                return;
            }
            int width;
            string text = Convert.ToString(e.FormattedValue);
            // Blank text passes, and GetFieldSet then keeps the source width. Text that is not a
            // whole number, or that is negative, cancels leaving the cell and sets the row error.
            // A value of 0 passes here, but ReadWidth then falls back to the source width.
            if (!string.IsNullOrWhiteSpace(text) && (!int.TryParse(text, out width) || width < 0))
            {
                gridFields.Rows[e.RowIndex].ErrorText = "Ширина задается целым числом точек";
                e.Cancel = true;
            }
            else
            {
                // Clears an earlier error once the cell holds an acceptable value.
                gridFields.Rows[e.RowIndex].ErrorText = string.Empty;
            }
        }
    }
}
