/*
 * Lists the rows selected in an IGingerDataArraySelector in a read-only virtual-mode grid, with a
 * leading X button column that removes a row from the selection. SetSelector builds columns from a
 * clone of the owner list's fields, sizes the grid and subscribes to SelectionArrayChanged. Each
 * cell value is then pulled on demand by mapping the grid row through the selection array to an
 * owner-list row index. Toolbar buttons select or clear every row, and for row selectors copy or
 * paste the selection as text. Release unsubscribes and drops the selector; it runs at the start
 * of each SetSelector and on disposal.
 */
using GingerCore;
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class SelectedItemsGridControl : UserControl, IGingerElement
    {
        #region Texts

        private static string SELECTION_INFO = "Выбрано элементов {0}";

        #endregion

        private IGingerDataArraySelector _selector;

        private DataGridViewButtonColumn _colRemove;

        /// <summary>
        /// True while this control is subscribed to _selector.SelectionArrayChanged, so Release
        /// unsubscribes at most once.
        /// </summary>
        private bool _eventMapped;

        public event EventHandler SelectionEdited;

        public void SetSelector(IGingerDataArraySelector list)
        {
            // Detaches from any previous selector before the grid is emptied and rebuilt.
            Release();

            gingerDataGridView1.RowCount = 0;
            gingerDataGridView1.Columns.Clear();

            // A null selector leaves an empty grid and no selector, so every toolbar handler
            // returns early.
            if (list == null)
            {
                return;
            }

            _selector = list;

            if (ReflectionUtils.InterfaceImplemented(_selector.GetType(), typeof(IGingerDataRowsArraySelector)))
            {
                tsbSelectionCopy.Visible = true;

                tsbPasteSelection.Visible = true;
            }
            else
            {
                tsbSelectionCopy.Visible = false;

                tsbPasteSelection.Visible = false;
            }

            DataFieldSet visibleFields = _selector.OwnerDataList.DataFields.Clone();

            foreach (DataField dataField in visibleFields)
            {
                dataField.Editable = false;
            }

            GridUtils.ResetColumnsByDataFields(gingerDataGridView1, visibleFields, true);

            _colRemove = new DataGridViewButtonColumn();

            _colRemove.Width = 25;

            _colRemove.Resizable = DataGridViewTriState.False;

            _colRemove.Text = "X";

            _colRemove.UseColumnTextForButtonValue = true;

            // The X column is inserted at index 0 after the data columns are built, so data
            // columns start at 1. CellValueNeeded relies on this when it skips column 0.
            gingerDataGridView1.Columns.Insert(0, _colRemove);

            ResetRows();

            _selector.SelectionArrayChanged += SelectedItemsGridControl_SelectionArrayChanged;

            _eventMapped = true;

            //Change the data view style
            gingerDataGridView1.RowHeadersVisible = false;

            GridUtils.StyleGingerGridDefault(gingerDataGridView1);

            gingerDataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            //Apply visual style
            VisualStyler vs = VisualStyler.TryGetVisualStyler(_selector.OwnerDataList);

            if (vs != null)
            {
                vs.Apply(gingerDataGridView1);
            }
        }

        private void ResetRows()
        {
            // In virtual mode RowCount only sets how many rows exist. Invalidate makes the grid
            // ask for their values again through CellValueNeeded.
            gingerDataGridView1.RowCount = _selector.GetSelectionCount();

            toolStripLabel1.Text = string.Format(SELECTION_INFO, _selector.GetSelectionCount());

            gingerDataGridView1.Invalidate();
        }

        private void SelectedItemsGridControl_SelectionArrayChanged(object sender, EventArgs e)
        {
            ResetRows();
        }

        public SelectedItemsGridControl()
        {
            InitializeComponent();

            this.Disposed += SelectedItemsGridControl_Disposed;
        }

        private void SelectedItemsGridControl_Disposed(object sender, EventArgs e)
        {
            Release();
        }

        #region TransferGrid

        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // The row is checked against the live selection count rather than the grid's RowCount.
            if (e.RowIndex < 0 || e.RowIndex >= _selector.GetSelectionCount())
            {
                return;
            }

            if (e.ColumnIndex < 1) // Remove button column
            {
                return;
            }

            // Grid row n is entry n of the selection array. The result is used as the
            // OwnerDataList row index, and a negative result leaves the cell without a value.
            int rowIndex = _selector.GetSelectionIndex(_selector.GetSelectionArray()[e.RowIndex]);

            if (rowIndex < 0)
            {
                return;
            }

            // The column's Tag is read as the DataField whose value fills this cell.
            DataField fld = gingerDataGridView1.Columns[e.ColumnIndex].Tag as DataField;

            e.Value = _selector.OwnerDataList.GetValue(fld, rowIndex);
        }

        private void gingerDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _selector.GetSelectionCount())
            {
                return;
            }

            // Only clicks in the X column act; content clicks in other columns are ignored.
            if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(_colRemove))
            {
                int rowIndex = _selector.GetSelectionIndex(_selector.GetSelectionArray()[e.RowIndex]);

                if (rowIndex < 0)
                {
                    return;
                }

                _selector.RemoveSelection(rowIndex);

                // SelectionEdited is raised only from this removal and from select all and clear
                // all, not from paste.
                SelectionEdited?.Invoke(this, new EventArgs());
            }
        }

        #endregion TransferGrid

        public void Release()
        {
            if (_selector != null)
            {
                if (_eventMapped)
                {
                    _selector.SelectionArrayChanged -= SelectedItemsGridControl_SelectionArrayChanged;

                    _eventMapped = false;
                }
                // With the selector dropped, the toolbar handlers return early until SetSelector
                // is called again.
                _selector = null;
            }
        }

        private void tsbSelectAll_Click(object sender, EventArgs e)
        {
            if (_selector == null)
            {
                return;
            }

            // Unsubscribing first keeps any SelectionArrayChanged raised by each AddSelection from
            // resetting the grid per row. ResetRows runs once after resubscribing.
            _selector.SelectionArrayChanged -= SelectedItemsGridControl_SelectionArrayChanged;

            for (int index = 0; index < _selector.OwnerDataList.Count; index++)
            {
                _selector.AddSelection(index);
            }

            _selector.SelectionArrayChanged += SelectedItemsGridControl_SelectionArrayChanged;

            ResetRows();

            SelectionEdited?.Invoke(this, new EventArgs());
        }

        private void tsbClearAll_Click(object sender, EventArgs e)
        {
            if (_selector == null)
            {
                return;
            }

            _selector.SelectionArrayChanged -= SelectedItemsGridControl_SelectionArrayChanged;

            for (int index = 0; index < _selector.OwnerDataList.Count; index++)
            {
                // Only selected indices are removed. For example, with 5 owner rows and rows 1 and
                // 3 selected, RemoveSelection runs for 1 and then 3.
                if (_selector.IsSelected(index))
                {
                    _selector.RemoveSelection(index);
                }
            }

            _selector.SelectionArrayChanged += SelectedItemsGridControl_SelectionArrayChanged;

            ResetRows();

            SelectionEdited?.Invoke(this, new EventArgs());
        }

        private void tsbSelectionCopy_Click(object sender, EventArgs e)
        {
            if (_selector == null)
            {
                return;
            }

            // With a selector set, the cast holds because this button is visible only for
            // IGingerDataRowsArraySelector.
            Clipboard.SetText(((IGingerDataRowsArraySelector)_selector).SelectionString);
        }

        private void tsbPasteSelection_Click(object sender, EventArgs e)
        {
            if (_selector == null)
            {
                return;
            }

            // Clipboard text replaces the selection through SelectionString, and ResetRows then
            // resizes the grid and updates the count label.
            if (Clipboard.ContainsText())
            {
                ((IGingerDataRowsArraySelector)_selector).SelectionString = Clipboard.GetText();

                ResetRows();
            }
        }
    }
}
