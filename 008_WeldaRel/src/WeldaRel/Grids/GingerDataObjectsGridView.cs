/*
 * Shows an IGingerDataObjectsCollection in a virtual-mode WinForms grid. The grid stores no cell
 * values: OnCellValueNeeded reads each value from the list through the DataField kept in the
 * column's Tag, and OnCellValuePushed writes edits back. Assigning DataList drops the old list's
 * subscription, checks which optional interfaces the new list implements (tree, array selector,
 * colour formatter, sortable), builds or maps the columns and subscribes to ObjectsListChanged.
 * Assigning it sets no row count; ResetList or a list change does. Up to three frozen state
 * columns (check box, expand button, row image) sit before the data columns, and the owner
 * supplies their values and handles their clicks through events.
 */
using GingerCore;
using WeldaRel.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace WeldaRel.Grids
{
    public class GingerDataObjectsGridView : GingerDataGridView
    {
        /// <summary>
        /// True while List_ListChanged is subscribed to _list's ObjectsListChanged. SetList and
        /// ReleaseList check it so the handler is added once and removed once.
        /// </summary>
        private bool _listChangeEventMapped = false;
        private IGingerDataObjectsCollection _list;
        /// <summary>
        /// The three state columns below are built by ResetStateColumns. The cell and click
        /// handlers recognise them by reference, comparing each column with these fields.
        /// </summary>
        protected internal DataGridViewCheckBoxColumn _columnCheckBox;
        protected internal DataGridViewValueButtonColumn _columnExpand;
        protected internal DataGridViewImageColumn _columnImageRow;
        /// <summary>
        /// The three flags below record which optional interfaces the current list implements.
        /// SetList sets them and clears them when the list is set to null.
        /// </summary>
        private bool _isTree = false;
        private bool _isArraySelector = false;
        private bool _isColorFormatter = false;
        /// <summary>
        /// SetList overwrites this on every new list: it stays true only for an ISortable list
        /// whose DisallowSort is false. A value set before assigning DataList is therefore lost.
        /// </summary>
        public bool AutoSort { get; set; } = true;
        public GingerDataObjectsGridView()
        {
            // Virtual mode means the grid asks for every cell through OnCellValueNeeded, so
            // RowCount alone decides how many rows are shown.
            VirtualMode = true;
        }
        [BrowsableAttribute(false)]
        public IGingerDataObjectsCollection DataList
        {
            get
            {
                return GetList();
            }
            set
            {
                SetList(value);
            }
        }
        public bool ContextSendingEnabled { get; set; }
        public bool EditableMode { get; set; }
        public bool UseSelectingRow { get; set; }
        public bool IsTreeList
        {
            get
            {
                return _isTree;
            }
        }
        /// <summary>
        /// When true, SetList keeps the columns already defined and links them to the list's fields
        /// by DataPropertyName instead of rebuilding them.
        /// </summary>
        public bool KeepExistingColumns { get; set; }
        public bool IsArraySelectorList
        {
            get
            {
                return _isArraySelector;
            }
        }
        [BrowsableAttribute(false)]
        public DataField CurrentDataField
        {
            get
            {
                return GetCurrentDataField();
            }
        }
        [BrowsableAttribute(false)]
        public int CurrentCellRowIndex
        {
            get
            {
                return GetCurrentCellRowIndex();
            }
        }
        [BrowsableAttribute(false)]
        public int CurrentCellColumnIndex
        {
            get
            {
                return GetCurrentCellColumnIndex();
            }
        }
        [BrowsableAttribute(false)]
        public object CurrentCellValue
        {
            get
            {
                return GetCurrentCellValue();
            }
        }
        [BrowsableAttribute(false)]
        public String CurrentCellText
        {
            get
            {
                return GetCurrentCellText();
            }
        }
        [BrowsableAttribute(false)]
        public String LevelFormatingDataProperty { get; set; }
        /// <summary>
        /// The three visibility flags below are read only when the state columns are rebuilt, in
        /// ResetStateColumns, and by GetFirstDataColumnIndex. Changing one has no effect on the
        /// grid until ResetColumns or ResetStateColumns runs.
        /// </summary>
        public bool ColumnCheckBoxVisible { get; set; }
        public bool ColumnExpandVisible { get; set; }
        public bool ColumnImageRowVisible { get; set; }
        private IGingerDataObjectsCollection GetList()
        {
            return _list;
        }
        private void SetList(IGingerDataObjectsCollection list)
        {
            // Assigning the same list again is a no-op: columns and subscription stay as they are.
            if (_list != null && list != null && list.Equals(_list))
            {
                return;
            }
            // Detach from the previous list first so its change notifications no longer reach this
            // grid.
            if (_list != null)
            {
                _list.ObjectsListChanged -= List_ListChanged;
                _list = null;
                _listChangeEventMapped = false;
            }
            _list = list;
            if (_list == null)
            {
                // With no list the rows are cleared, as ResetList and ReleaseList do for the same
                // state; RowCount = 0 would throw while AllowUserToAddRows is on, as in designers.
                Rows.Clear();
                if (!KeepExistingColumns)
                {
                    Columns.Clear();
                }
                _isTree = false;
                _isArraySelector = false;
                _isColorFormatter = false;
                return;
            }
            // These interface checks decide tree indentation, colour formatting and sorting for
            // the rest of the grid's life with this list.
            _isTree = ReflectionUtils.InterfaceImplemented(_list.GetType(), typeof(IGingerTreeList));
            _isArraySelector = ReflectionUtils.InterfaceImplemented(_list.GetType(), typeof(IGingerDataArraySelector));
            if (list is IDataListColorFormatter)
            {
                _isColorFormatter = true;
            }
            else
            {
                _isColorFormatter = false;
            }
            AutoSort = true;
            // A list that does not implement ISortable can never auto-sort, because the header
            // click and SortByField cast the list to ISortable whenever AutoSort is true.
            if (ReflectionUtils.InterfaceImplemented(_list.GetType(), typeof(ISortable)))
            {
                if (((ISortable)_list).DisallowSort)
                {
                    AutoSort = false;
                }
            }
            else
            {
                AutoSort = false;
            }
            // Either way every data column ends up with its DataField in Tag. ResetColumns also
            // recreates the state columns, but the mapping branch keeps whatever state columns
            // already exist.
            if (KeepExistingColumns)
            {
                MapDataFieldsToExistColumns(_list.DataFields);
            }
            else
            {
                Columns.Clear();
                ResetColumns();
            }
            // Uses the parameter; it is the same object as _list at this point.
            if (!_listChangeEventMapped)
            {
                list.ObjectsListChanged += List_ListChanged;
                _listChangeEventMapped = true;
            }
        }
        /// <summary>
        /// Call after assigning DataList or after changes the list did not announce: it sets the
        /// virtual row count from the list and refreshes the sort glyphs and painting.
        /// </summary>
        public void ResetList()
        {
            if (_list == null)
            {
                RowCount = 0;
            }
            else
            {
                RowCount = _list.Count;
            }
            InvalidateColumnHeaders();
            Invalidate();
        }
        /// <summary>
        /// Unlike setting DataList to null, this also calls Release on the list and always clears
        /// the columns, whatever KeepExistingColumns says.
        /// </summary>
        public void ReleaseList()
        {
            RowCount = 0;
            Columns.Clear();
            if (_list != null)
            {
                if (_listChangeEventMapped)
                {
                    _list.ObjectsListChanged -= List_ListChanged;
                    _listChangeEventMapped = false;
                }
                _list.Release();
                _list = null;
            }
        }
        /// <summary>
        /// Rebuilds the virtual rows after the list reports a change and keeps the cursor on the
        /// same row index when possible. For example, current row 7 and a new count of 10 stays on
        /// row 7; with a new count of 5 it moves to row 4, the last row.
        /// </summary>
        private void List_ListChanged(object sender, EventArgs e)
        {
            // Read before Rows.Clear, which loses the current cell.
            int selectedRow = GetCurrentCellRowIndex();
            Rows.Clear();
            RowCount = _list.Count;
            if (selectedRow >= 0)
            {
                if (selectedRow < RowCount)
                {
                    GoTo(selectedRow);
                }
                else
                {
                    GoTo(RowCount - 1);
                }
            }
            InvalidateColumnHeaders();
            Invalidate();
        }
        /// <summary>
        /// Counts the visible state columns, which always come before the data columns. With the
        /// check box and row image on and expand off, this returns 2.
        /// </summary>
        public int GetFirstDataColumnIndex()
        {
            int ci = 0;
            if (ColumnCheckBoxVisible)
            {
                ci = ci + 1;
            }
            if (ColumnExpandVisible)
            {
                ci = ci + 1;
            }
            if (ColumnImageRowVisible)
            {
                ci = ci + 1;
            }
            return ci;
        }
        /// <summary>
        /// Makes the column bound to dataPropertyName visible and places it directly after the
        /// state columns. The name is matched ignoring case under the current culture. An unknown
        /// name changes nothing.
        /// </summary>
        public void SetFirstDataColumn(string dataPropertyName)
        {
            // First find the column
            DataGridViewColumn col = null;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].DataPropertyName.Equals(dataPropertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    col = Columns[i];
                    break;
                }
            }
            if (col == null)
            {
                return;
            }
            if (!col.Visible)
            {
                col.Visible = true;
            }
            // The state columns are placed by whether they exist, not by the visibility flags, so
            // they are re-pinned to display indexes 0, 1, 2 in front of the chosen column.
            int ci = 0;
            if (_columnCheckBox != null)
            {
                _columnCheckBox.DisplayIndex = ci;
                ci = ci + 1;
            }
            if (_columnExpand != null)
            {
                _columnExpand.DisplayIndex = ci;
                ci = ci + 1;
            }
            if (_columnImageRow != null)
            {
                _columnImageRow.DisplayIndex = ci;
                ci = ci + 1;
            }
            col.DisplayIndex = ci;
        }
        /// <summary>
        /// Removes any existing state columns and adds new ones for the flags that are on, in the
        /// fixed order check box, expand, row image. Each is 25 pixels wide, cannot be resized and
        /// is frozen so it stays in view while scrolling horizontally.
        /// </summary>
        public virtual void ResetStateColumns()
        {
            // Frozen columns are cleared first so that removing and re-adding the state columns
            // does not clash with the frozen block at the left.
            GridUtils.RemoveAnyFrozenColumns(this);
            EraseDataGridViewColumn(_columnCheckBox);
            EraseDataGridViewColumn(_columnExpand);
            EraseDataGridViewColumn(_columnImageRow);
            // Starts at -1 so the first state column that is added gets display index 0.
            int ci = -1;
            if (ColumnCheckBoxVisible)
            {
                ci = ci + 1;
                _columnCheckBox = new DataGridViewCheckBoxColumn();
                _columnCheckBox.Resizable = DataGridViewTriState.False;
                _columnCheckBox.DisplayIndex = ci;
                _columnCheckBox.Width = 25;
                // Using the back colour as the selection colour keeps these cells from turning
                // highlighted when the row is selected.
                _columnCheckBox.DefaultCellStyle.SelectionBackColor = _columnCheckBox.DefaultCellStyle.BackColor;
                Columns.Add(_columnCheckBox);
                _columnCheckBox.Frozen = true;
            }
            if (ColumnExpandVisible)
            {
                ci = ci + 1;
                _columnExpand = new DataGridViewValueButtonColumn();
                _columnExpand.ReadOnly = true;
                _columnExpand.Resizable = DataGridViewTriState.False;
                _columnExpand.DisplayIndex = ci;
                _columnExpand.Width = 25;
                _columnExpand.DefaultCellStyle.SelectionBackColor = _columnExpand.DefaultCellStyle.BackColor;
                _columnExpand.DefaultCellStyle.NullValue = null;
                Columns.Add(_columnExpand);
                _columnExpand.Frozen = true;
            }
            if (ColumnImageRowVisible)
            {
                ci = ci + 1;
                _columnImageRow = new DataGridViewImageColumn();
                _columnImageRow.ReadOnly = true;
                _columnImageRow.Resizable = DataGridViewTriState.False;
                _columnImageRow.DisplayIndex = ci;
                _columnImageRow.Width = 25;
                _columnImageRow.DefaultCellStyle.SelectionBackColor = _columnImageRow.DefaultCellStyle.BackColor;
                _columnImageRow.DefaultCellStyle.NullValue = null;
                Columns.Add(_columnImageRow);
                _columnImageRow.Frozen = true;
            }
        }
        /// <summary>
        /// Turns the ExpandValueNeed answer into the expand button's text. Cancel, which is also
        /// the answer when no handler is attached, gives null, so no text is shown. Yes (expanded)
        /// gives "-" and anything else "+".
        /// </summary>
        internal String GetExpandString(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
            {
                return null;
            }
            YesNoCancelIntegerEventArgs args = new YesNoCancelIntegerEventArgs(rowIndex, YesNoCancel.Cancel);
            ExpandValueNeed?.Invoke(this, args);
            if (args.ValueTri == YesNoCancel.Cancel)
            {
                return null;
            }
            if (args.ValueTri == YesNoCancel.Yes)
            {
                return "-";
            }
            return "+";

        }
        /// <summary>
        /// Rebuilds all columns from the list's DataFields and switches between two modes. Editable
        /// mode shows row headers, selects by row header and starts editing on a keystroke.
        /// Read-only mode selects full rows and allows edits only from code. The state columns are
        /// added last.
        /// </summary>
        public virtual void ResetColumns()
        {
            Columns.Clear();
            if (DataList == null)
            {
                return;
            }
            if (EditableMode)
            {
                RowHeadersVisible = true;
                GridUtils.ResetColumnsByDataFields(this, DataList.DataFields, true);
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                EditMode = DataGridViewEditMode.EditOnKeystroke;
            }
            else
            {
                RowHeadersVisible = false;
                GridUtils.ResetColumnsByDataFields(this);
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                EditMode = DataGridViewEditMode.EditProgrammatically;
            }
            // Only the data columns exist at this point, so only they lose sorting; the state
            // columns added next keep their default sort mode.
            if (!AutoSort)
            {
                foreach (object col in Columns)
                {
                    DataGridViewColumn column = (DataGridViewColumn)col;
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            ResetStateColumns();
        }
        /// <summary>
        /// Rebuilds from a display manager. Unlike the other overload it does not clear the columns
        /// first, and its flag to GridUtils is false in editable mode and true otherwise, the
        /// reverse of the other overload.
        /// </summary>
        public virtual void ResetColumns(GingerCore.DataFieldDisplayManager mng)
        {
            if (DataList == null)
            {
                return;
            }
            if (EditableMode)
            {
                RowHeadersVisible = true;
                GridUtils.ResetColumnsByDataFields(this, mng, false);
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                EditMode = DataGridViewEditMode.EditOnKeystroke;
            }
            else
            {
                RowHeadersVisible = false;
                GridUtils.ResetColumnsByDataFields(this, mng, true);
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                EditMode = DataGridViewEditMode.EditProgrammatically;
            }
            if (!AutoSort)
            {
                foreach (object col in Columns)
                {
                    DataGridViewColumn column = (DataGridViewColumn)col;
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            ResetStateColumns();
        }
        /// <summary>
        /// Stores in each column's Tag the DataField whose name matches the column's
        /// DataPropertyName. A column without a property name, or one that dfs does not contain,
        /// gets a null Tag and is then handled by the base grid.
        /// </summary>
        public void MapDataFieldsToExistColumns(DataFieldSet dfs)
        {
            foreach (DataGridViewColumn dc in Columns)
            {
                dc.Tag = null;
                if (!String.IsNullOrWhiteSpace(dc.DataPropertyName))
                {
                    dc.Tag = dfs.Find(dc.DataPropertyName);
                }
            }
        }
        public DataField GetDataField(int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= Columns.Count)
            {
                return null;
            }
            return Columns[columnIndex].Tag as DataField;
        }
        private DataField GetCurrentDataField()
        {
            if (CurrentCell == null)
            {
                return null;
            }
            return Columns[CurrentCell.ColumnIndex].Tag as DataField;
        }
        private int GetCurrentCellRowIndex()
        {
            if (CurrentCell == null)
            {
                return -1;
            }
            return CurrentCell.RowIndex;
        }
        /// <summary>
        /// In read-only mode, where full rows are selected, returns the selected rows. In editable
        /// mode it returns the rows of selected cells in the current cell's column only. For
        /// example, with cells (2,1), (3,1) and (3,2) selected and the current cell in column 1, it
        /// returns 2 and 3. Order follows the grid's selection collections.
        /// </summary>
        public int[] GetSelectedRowsIndexes()
        {
            if (CurrentCell == null)
            {
                return new int[] { };
            }
            if (!EditableMode)
            {
                List<int> l = new List<int>();
                foreach (DataGridViewRow dr in SelectedRows)
                {
                    l.Add(dr.Index);
                }
                return l.ToArray();
            }
            else
            {
                List<int> l = new List<int>();
                foreach (DataGridViewCell cell in SelectedCells)
                {
                    if (cell.ColumnIndex == CurrentCell.ColumnIndex)
                    {
                        l.Add(cell.RowIndex);
                    }
                }
                return l.ToArray();
            }
        }
        private int GetCurrentCellColumnIndex()
        {
            if (CurrentCell == null)
            {
                return -1;
            }
            return CurrentCell.ColumnIndex;
        }


        /// <summary>
        /// Goes through DataField.GetValue with the row's context, the same path OnCellValueNeeded
        /// uses for context-requiring fields, rather than through _list.GetValue.
        /// </summary>
        private object GetCurrentCellValue()
        {
            DataField df = GetCurrentDataField();
            if (df == null)
            {
                return null;
            }
            int rowIndex = GetCurrentCellRowIndex();
            if (rowIndex < 0 || rowIndex >= DataList.Count)
            {
                return null;
            }
            return df.GetValue(_list.GetContext(rowIndex));
        }
        /// <summary>
        /// A null value gives an empty string; otherwise the current field turns the value into its
        /// display text.
        /// </summary>
        private string GetCurrentCellText()
        {
            object val = GetCurrentCellValue();
            if (val == null)
            {
                return String.Empty;
            }
            return GetCurrentDataField().GetDisplayValue(val);
        }
        /// <summary>
        /// Clears every sort arrow, then sets one on each column whose DataPropertyName matches the
        /// list's SortFieldName exactly, with case counting. Only columns with Programmatic sort
        /// mode get an arrow, so columns made NotSortable stay plain.
        /// </summary>
        public void InvalidateColumnHeaders()
        {
            foreach (object col in Columns)
            {
                DataGridViewColumn column = (DataGridViewColumn)col;
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            if (DataList == null)
            {
                return;
            }
            if (!ReflectionUtils.InterfaceImplemented(DataList.GetType(), typeof(ISortable)))
            {
                return;
            }
            foreach (object col in Columns)
            {
                DataGridViewColumn column = (DataGridViewColumn)col;
                if (column.DataPropertyName.Equals(((ISortable)DataList).SortFieldName) &&
                    column.SortMode == DataGridViewColumnSortMode.Programmatic)
                {
                    if (((ISortable)DataList).SortDescendant)
                    {
                        column.HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    }
                    else
                    {
                        column.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                    }
                }
            }
        }
        /// <summary>
        /// Returns -1 both when no check box column was ever made and when it has been removed from
        /// the grid.
        /// </summary>
        internal int GetCheckRowColumnIndex()
        {
            if (_columnCheckBox == null)
            {
                return -1;
            }
            if (Columns.Contains(_columnCheckBox))
            {
                return Columns.IndexOf(_columnCheckBox);
            }
            return -1;
        }
        /// <summary>
        /// Raises ContextSending for the current row whatever ContextSendingEnabled says. It does
        /// nothing when there is no current cell or the list gives no entity context for the row.
        /// </summary>
        public void PerfomCurrentRowToContextSending()
        {
            if (CurrentCell == null)
            {
                return;
            }
            GingerEntityContext gec = _list.GetGlobalEntityContext(CurrentCell.RowIndex);
            if (gec == null)
            {
                return;
            }
            ContextSending(this, new GingerEntityContextEventArgs(gec));
        }

        /// <summary>
        /// Acts as a click on the expand button of the given row, including the scroll correction
        /// RaiseExpandEvent makes.
        /// </summary>
        public void PerfomExpandCollapse(int rowIndex)
        {
            RaiseExpandEvent(rowIndex);
        }

        /// <summary>
        /// Removes the column from the grid if it is still there. The caller's field keeps its
        /// reference to the removed column.
        /// </summary>
        private void EraseDataGridViewColumn(DataGridViewColumn col)
        {
            if (col != null)
            {
                if (Columns.Contains(col))
                {
                    Columns.Remove(col);
                }
                col = null;
            }
        }


        public void ExpandCurrentRow()
        {
            if (DataList == null)
            {
                return;
            }
            IGingerTreeList ftl = DataList as IGingerTreeList;
            if (ftl == null)
            {
                return;
            }
            int ri = CurrentCellRowIndex;
            // Does nothing for lists that are not IGingerTreeList, for an invalid current row, or
            // for a row with no children; OnRowEnter checks _list and ContextSending for null
            // as well.
            if (ri < 0 || ri >= DataList.Count)
            {
                return;
            }
            if (ftl.HasChilds(ri))
            {
                ftl.SetExpanded(ri);
            }
        }

        /// <summary>
        /// Mirrors ExpandCurrentRow but calls SetCollapsed on the list.
        /// </summary>
        public void CollapseCurrentRow()
        {
            if (DataList == null)
            {
                return;
            }
            IGingerTreeList ftl = DataList as IGingerTreeList;
            if (ftl == null)
            {
                return;
            }
            int ri = CurrentCellRowIndex;
            if (ri < 0 || ri >= DataList.Count)
            {
                return;
            }
            if (ftl.HasChilds(ri))
            {
                ftl.SetCollapsed(ri);
            }
        }

        /// <summary>
        /// Hides and unfreezes every data column, then shows only the one whose Tag equals df. That
        /// column fills the width and sits right after the visible state columns. If several
        /// columns match, the last one found is shown. If none match, all data columns stay hidden.
        /// </summary>
        public void SetSingleField(DataField df)
        {
            DataGridViewColumn col = null;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (!Columns[i].Equals(_columnCheckBox) &&
                    !Columns[i].Equals(_columnImageRow) &&
                    !Columns[i].Equals(_columnExpand))
                {
                    if (df.Equals(Columns[i].Tag))
                    {
                        col = Columns[i];
                    }
                    Columns[i].Frozen = false;
                    Columns[i].Visible = false;
                }
            }
            if (col != null)
            {
                col.Visible = true;
                col.Frozen = false;
                col.DisplayIndex = GetFirstDataColumnIndex();
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        /// <summary>
        /// Sorts through the list, not the grid. SetList leaves AutoSort true only for an ISortable
        /// list that allows sorting, and the cast relies on that. The wait cursor is restored only
        /// if ApplySort returns normally.
        /// </summary>
        public void SortByField(DataField df)
        {
            if (AutoSort)
            {
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                ((ISortable)_list).ApplySort(df.FieldName);
                InvalidateColumnHeaders();
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Supplies every cell value in virtual mode. State columns are answered from the owner's
        /// events, a column without a DataField goes to the base grid, and data columns read the
        /// list row.
        /// </summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (Columns[e.ColumnIndex].Equals(_columnCheckBox))
            {
                e.Value = GetChecked(e.RowIndex);
                return;
            }
            if (Columns[e.ColumnIndex].Equals(_columnExpand))
            {
                e.Value = GetExpandString(e.RowIndex);
                return;
            }
            if (Columns[e.ColumnIndex].Equals(_columnImageRow))
            {
                e.Value = GetRowImage(e.RowIndex);
                return;
            }
            DataField df = Columns[e.ColumnIndex].Tag as DataField;
            if (df == null)
            {
                base.OnCellValueNeeded(e);
                return;
            }
            // Fields that need the whole row context are read through the field itself instead of
            // by field and row index.
            if (df.IsContextRequied)
            {
                e.Value = df.GetValue(_list.GetContext(e.RowIndex));
                return;
            }
            // For image output, the list value only selects an image resource. A field that does
            // not implement IDataFieldRowImageConfigurated leaves the cell without a value.
            if (df.ValueOutput == DataFieldGetValueOutput.Image)
            {
                if (df is IDataFieldRowImageConfigurated)
                {
                    e.Value = VisualComponentManagerWinForms.GetImage(((IDataFieldRowImageConfigurated)df).GetImageResourceConfigItem(_list.GetValue(df, e.RowIndex)));
                }
                return;
            }
            e.Value = _list.GetValue(df, e.RowIndex);
        }
        /// <summary>
        /// Writes an edited value back through the list by field name. The row is repainted only
        /// when SetValue reports a change, so a rejected edit leaves the display as it was.
        /// </summary>
        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            DataField df = Columns[e.ColumnIndex].Tag as DataField;
            if (df == null)
            {
                base.OnCellValuePushed(e);
                return;
            }
            if (_list.SetValue(e.Value, e.RowIndex, df.FieldName))
            {
                InvalidateRow(e.RowIndex);
            }
        }

        /// <summary>
        /// Formats data columns in a fixed order. Colour remapping comes first and does not end
        /// formatting; then the first of tree-level indentation, compound display and field
        /// formatter that applies sets the text. When none applies, FormattingApplied stays false.
        /// base.OnCellFormatting runs only for columns with no DataField.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            DataField df = Columns[e.ColumnIndex].Tag as DataField;
            if (df == null)
            {
                base.OnCellFormatting(e);
                return;
            }

            // The default colours go to the list as ARGB integers, and the list may return
            // replacement colours and a font style for this cell.
            if (_isColorFormatter == true && ((IDataListColorFormatter)_list).IsFieldColorFormating(df) == true)
            {
                ColorsValue checkColor = new ColorsValue();
                checkColor.ForeColorValue = this.DefaultCellStyle.ForeColor.ToArgb();
                checkColor.BackColorValue = this.DefaultCellStyle.BackColor.ToArgb();

                ColorsValue remappedColor = null;
                if (((IDataListColorFormatter)_list).CheckColors(df, e.RowIndex, checkColor, out remappedColor) == true)
                {
                    e.CellStyle.BackColor = Color.FromArgb(remappedColor.BackColorValue);
                    e.CellStyle.ForeColor = Color.FromArgb(remappedColor.ForeColorValue);
                    // Only Bold, Italic and StrikeOut change the font; each builds a new Font from
                    // the grid's default cell font.
                    if (remappedColor.Style != StyleFont.None)
                    {
                        if (remappedColor.Style == StyleFont.Bold)
                        {
                            e.CellStyle.Font = new System.Drawing.Font(DefaultCellStyle.Font, FontStyle.Bold);
                        }
                        else if (remappedColor.Style == StyleFont.Italic)
                        {
                            e.CellStyle.Font = new System.Drawing.Font(DefaultCellStyle.Font, FontStyle.Italic);
                        }
                        else if (remappedColor.Style == StyleFont.StrikeOut)
                        {
                            e.CellStyle.Font = new System.Drawing.Font(DefaultCellStyle.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }

            // The level-indented display takes precedence over compound and formatter output for
            // the configured field.
            if (_isTree && !String.IsNullOrWhiteSpace(LevelFormatingDataProperty) && df.FieldName.Equals(LevelFormatingDataProperty, StringComparison.CurrentCultureIgnoreCase))
            {
                e.Value = GetLevevledDisplayName(e.RowIndex, df.GetDisplayValue(e.Value));
                e.FormattingApplied = true;
                return;
            }
            if (df.IsCompaund)
            {
                e.Value = df.GetDisplayValueFromContext(_list.GetContext(e.RowIndex));
                e.FormattingApplied = true;
                return;
            }
            if (df.IsFormatable && !GridUtils.IsNotFormattedColumn(Columns[e.ColumnIndex]))
            {
                e.Value = df.Formatter.GetDisplayValue(e.Value);
                e.FormattingApplied = true;
                return;
            }
        }
        /// <summary>
        /// Puts " - " in front of the value once per tree level. At level 2, "Name" becomes " -  -
        /// Name"; level 0 leaves it unchanged.
        /// </summary>
        private string GetLevevledDisplayName(int rowIndex, object val)
        {
            int level = ((IGingerTreeList)DataList).GetLevel(rowIndex);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < level; i++)
            {
                sb.Append(" - ");
            }
            sb.Append(val);
            return sb.ToString();
        }

        /// <summary>
        /// A left click on a data column header sorts through the list when AutoSort is on.
        /// Otherwise the base grid handles the click. Clicks with other buttons reach neither path.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_list == null)
                {
                    base.OnColumnHeaderMouseClick(e);
                    return;
                }
                DataField df = Columns[e.ColumnIndex].Tag as DataField;
                if (df == null)
                {
                    base.OnColumnHeaderMouseClick(e);
                    return;
                }
                if (AutoSort)
                {
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    ((ISortable)_list).ApplySort(df.FieldName);
                    InvalidateColumnHeaders();
                    Cursor = System.Windows.Forms.Cursors.Default;
                    return;
                }
                base.OnColumnHeaderMouseClick(e);
            }
        }

        /// <summary>
        /// Packs the clicked cell's DataField (null if the column has none), the row's list value
        /// and the row context for the button-click events.
        /// </summary>
        private DataFieldValueWithContextEventArgs GetDataFieldValueWithEventArgs(DataGridViewCellEventArgs cellArg)
        {
            DataField df = Columns[cellArg.ColumnIndex].Tag as DataField;
            IGingerValuesContext igvc = _list.GetContext(cellArg.RowIndex);
            object val = _list.GetValue(df, cellArg.RowIndex);
            return new DataFieldValueWithContextEventArgs(df, val, igvc);
        }
        /// <summary>
        /// The three button handlers below ignore header clicks (row -1). Each runs the base
        /// handling, raises its event and then repaints the row so a handler's changes show.
        /// </summary>
        protected override void OnCellWithCreateButtonClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            base.OnCellWithCreateButtonClick(e);
            DataFieldButonCreateClick?.Invoke(this, GetDataFieldValueWithEventArgs(e));
            InvalidateRow(e.RowIndex);
        }

        protected override void OnCellWithEditButtonClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            base.OnCellWithEditButtonClick(e);
            DataFieldButtonEditClick?.Invoke(this, GetDataFieldValueWithEventArgs(e));
            InvalidateRow(e.RowIndex);
        }
        protected override void OnCellWithDismissButtonClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            base.OnCellWithDismissButtonClick(e);
            DataFieldButtonDismissClick?.Invoke(this, GetDataFieldValueWithEventArgs(e));
            InvalidateRow(e.RowIndex);
        }

        private void RaiseCheckEvent(int rowIndex)
        {
            CheckRowClick?.Invoke(this, new IntegerEventArgs(rowIndex));
        }
        /// <summary>
        /// Asks whether the row can expand, raises ExpandRowClick so the owner can expand or
        /// collapse it, then scrolls so the row keeps its distance from the top. For example, row
        /// 40 with first visible row 35 gives delta 5; if the row's key is then found at 42, the
        /// first visible row becomes 37.
        /// </summary>
        private void RaiseExpandEvent(int rowIndex)
        {
            // The key is read before the handler runs because expanding or collapsing can change
            // the row's index.
            object key = DataList.GetKey(rowIndex);
            YesNoCancelIntegerEventArgs args = new YesNoCancelIntegerEventArgs(rowIndex, YesNoCancel.Cancel);
            ExpandValueNeed?.Invoke(this, args);
            // Cancel means the row cannot expand, so nothing is raised.
            if (args.ValueTri == YesNoCancel.Cancel)
            {
                return;
            }
            int delta = rowIndex - FirstDisplayedScrollingRowIndex;
            ExpandRowClick?.Invoke(this, new IntegerEventArgs(rowIndex));
            // Now scrollback up/down the diff
            try
            {
                if (key != null)
                {
                    int ri = DataList.IndexOf(key);
                    FirstDisplayedScrollingRowIndex = ri - delta;
                }
            }
            catch
            {
            }
        }
        private void RaiseImageRowClick(int rowIndex)
        {
            ImageRowClick?.Invoke(this, new IntegerEventArgs(rowIndex));
        }
        /// <summary>
        /// Clicks on the three state columns become CheckRowClick, expand handling or
        /// ImageRowClick. All other cells go to the base grid.
        /// </summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= ColumnCount)
            {
                return;
            }
            if (Columns[e.ColumnIndex].Equals(_columnCheckBox))
            {
                RaiseCheckEvent(e.RowIndex);
                return;
            }
            if (Columns[e.ColumnIndex].Equals(_columnExpand))
            {
                RaiseExpandEvent(e.RowIndex);
                return;
            }
            if (Columns[e.ColumnIndex].Equals(_columnImageRow))
            {
                RaiseImageRowClick(e.RowIndex);
                return;
            }
            base.OnCellContentClick(e);
        }
        /// <summary>
        /// The check box shows false for invalid rows and whenever no handler sets ValueBoolean.
        /// </summary>
        private bool GetChecked(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
            {
                return false;
            }
            BoolIntegerEventArgs args = new BoolIntegerEventArgs(rowIndex, false);
            CheckValueNeed?.Invoke(this, args);
            return args.ValueBoolean;
        }
        /// <summary>
        /// Maps the ExpandValueNeed answer to an image the same way GetExpandString maps it to
        /// text: Cancel gives none, Yes the collapse image and No the expand image.
        /// </summary>
        private Image GetExpandImage(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
            {
                return null;
            }
            YesNoCancelIntegerEventArgs args = new YesNoCancelIntegerEventArgs(rowIndex, YesNoCancel.Cancel);
            ExpandValueNeed?.Invoke(this, args);
            if (args.ValueTri == YesNoCancel.Cancel)
            {
                return null;
            }
            if (args.ValueTri == YesNoCancel.Yes)
            {
                return Resources.Collapse_16;
            }
            return Resources.Expand_16;
        }
        /// <summary>
        /// Unlike the other ExpandValueNeed readers, this does no row range check; only Yes counts
        /// as expanded.
        /// </summary>
        private bool IsExpanded(int rowIndex)
        {
            YesNoCancelIntegerEventArgs args = new YesNoCancelIntegerEventArgs(rowIndex, YesNoCancel.Cancel);
            ExpandValueNeed?.Invoke(this, args);
            if (args.ValueTri == YesNoCancel.Cancel)
            {
                return false;
            }
            if (args.ValueTri == YesNoCancel.Yes)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same three-way answer: Cancel is not expandable, Yes is expanded and anything
        /// else is collapsed.
        /// </summary>
        private DataGridViewExpandableCellState GetExpandableState(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
            {
                return DataGridViewExpandableCellState.notExpandable;
            }
            YesNoCancelIntegerEventArgs args = new YesNoCancelIntegerEventArgs(rowIndex, YesNoCancel.Cancel);
            ExpandValueNeed?.Invoke(this, args);
            if (args.ValueTri == YesNoCancel.Cancel)
            {
                return DataGridViewExpandableCellState.notExpandable;
            }
            if (args.ValueTri == YesNoCancel.Yes)
            {
                return DataGridViewExpandableCellState.expanded;
            }
            return DataGridViewExpandableCellState.collapsed;
        }
        /// <summary>
        /// A handler's value that is not an Image gives no image.
        /// </summary>
        private Image GetRowImage(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
            {
                return null;
            }
            ObjectIntegerEventArgs args = new ObjectIntegerEventArgs(rowIndex, null);
            RowImageNeed?.Invoke(this, args);
            return args.ValueObject as Image;
        }

        /// <summary>
        /// The Need events let the owner supply state-column values. ExpandValueNeed starts at
        /// Cancel, meaning not expandable, so a handler sets Yes for expanded or No for collapsed.
        /// CheckValueNeed starts at false and RowImageNeed at null.
        /// </summary>
        public event EventHandler<GingerEntityContextEventArgs> ContextSending;
        public event EventHandler<IntegerEventArgs> CheckRowClick;
        public event EventHandler<IntegerEventArgs> ExpandRowClick;
        public event EventHandler<IntegerEventArgs> ImageRowClick;
        public event EventHandler<BoolIntegerEventArgs> CheckValueNeed;
        public event EventHandler<YesNoCancelIntegerEventArgs> ExpandValueNeed;
        public event EventHandler<ObjectIntegerEventArgs> RowImageNeed;
        public event EventHandler<DataFieldValueWithContextEventArgs> DataFieldButtonEditClick;
        public event EventHandler<DataFieldValueWithContextEventArgs> DataFieldButonCreateClick;
        public event EventHandler<DataFieldValueWithContextEventArgs> DataFieldButtonDismissClick;
        /// <summary>
        /// With UseSelectingRow on, a double click on cell content raises SelectingRow instead of
        /// the base handling.
        /// </summary>
        protected override void OnCellContentDoubleClick(DataGridViewCellEventArgs e)
        {
            if (UseSelectingRow== true)
            {
                SelectingRow?.Invoke(this, new IntegerEventArgs(e.RowIndex));
            }
            else
            {
                base.OnCellContentDoubleClick(e);
            }
         }

        public event EventHandler<IntegerEventArgs> SelectingRow;
        /// <summary>
        /// With UseSelectingRow on, Enter on a current row raises SelectingRow. Returning before
        /// base.OnKeyDown keeps the base grid from acting on that key, and SuppressKeyPress stops
        /// the matching KeyPress.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (UseSelectingRow== true && e.KeyCode == Keys.Return && CurrentCellRowIndex >= 0)
            {
                e.SuppressKeyPress = true;
                SelectingRow?.Invoke(this, new IntegerEventArgs(CurrentCellRowIndex));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// The base handling runs first. Then, when ContextSendingEnabled is on, each row the user
        /// enters sends its entity context, unless the list gives none for the row.
        /// </summary>
        protected override void OnRowEnter(DataGridViewCellEventArgs e)
        {
            base.OnRowEnter(e);
            if (ContextSendingEnabled && _list != null)
            {
                GingerEntityContext gec = _list.GetGlobalEntityContext(e.RowIndex);
                if (gec == null)
                {
                    return;
                }
                ContextSending?.Invoke(this, new GingerEntityContextEventArgs(gec));
            }
        }        
    }
}
