/*
 * Wraps the controller's Table in a DataView and gives its rows by index, by DataRow or by key
 * value. The constructor may load the data, then subscribes to the controller's add, update,
 * delete and data-source events and to the filter builder. Each of these events invalidates the
 * row order and raises ObjectsListChanged, except while SetValue is writing a cell, when the rows
 * are only invalidated. The filter becomes the view's RowFilter and the sort its Sort, and the
 * virtual row members let a subclass keep its own row list. Selection keeps row keys, or the rows
 * themselves when there is no key; Release unhooks the events and disposes the view.
 */
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// A browser's collection over a table controller's Table, read through a DataView: the
    /// filter becomes its RowFilter and sorting its Sort. Changes go through the controller.
    /// </summary>
    public class GingerDataView : IGingerDataRowsCollection, ITableControllerBased, ISourceTableImportable,
        IFilterable, ISortable, IColorFormatEditable, IDataListColorFormatter, IGingerDataRowsArraySelector
    {
        private readonly IDataTableController _controller;
        private readonly DataView _view;
        private readonly DataFieldsFilterBuilder _filterBuilder;
        /// <summary>
        /// Whether the filter is applied to the view; set through Filtered and kept in step with
        /// the builder's FilterExists by FilterBuilder_FilterChanged.
        /// </summary>
        private bool _filtered;
        private string _sortFieldName = string.Empty;
        private bool _sortDescendant;
        private ITotalCalculator _totalCalculator;
        /// <summary>
        /// Holds key values, or DataRow objects for rows without a key; FindSelection compares
        /// them.
        /// </summary>
        private readonly List<object> _selection = new List<object>();
        /// <summary>
        /// Makes a second Release do nothing.
        /// </summary>
        private bool _released;
        /// <summary>
        /// True only while SetValue waits for the controller, so data events raised by that write
        /// do not reset the browser.
        /// </summary>
        private bool _settingValue;

        public GingerDataView(IDataTableController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            _controller = controller;
            // With the Manual load model nothing is loaded here, so the view may start empty until
            // ExecuteRefresh loads it.
            if (!controller.DataLoaded && controller.LoadModel != DataLoadModel.Manual)
            {
                controller.LoadData();
            }
            _view = new DataView(controller.Table);
            _filterBuilder = new DataFieldsFilterBuilder(this);
            _filterBuilder.SetDataFields(controller);
            _filterBuilder.FilterChanged += FilterBuilder_FilterChanged;
            controller.AddData += Controller_DataChanged;
            controller.UpdateData += Controller_DataChanged;
            controller.DeleteData += Controller_DataChanged;
            controller.DataSourceChanged += Controller_DataChanged;
            // These subscriptions and the listen registration keep this view attached to the
            // controller until Release removes them.
            controller.AddListenCollection(this);
        }

        protected IDataTableController Controller
        {
            get { return _controller; }
        }

        protected DataView View
        {
            get { return _view; }
        }

        #region Rows

        /// <summary>
        /// The base members read the DataView directly; a subclass that keeps its own ordered list
        /// overrides all of these together with InvalidateRows and ApplyOrder.
        /// </summary>
        protected virtual int RowsCount
        {
            get { return _view.Count; }
        }

        protected virtual DataRow RowAt(int index)
        {
            return _view[index].Row;
        }

        protected virtual int IndexOfRow(DataRow row)
        {
            // Linear scan comparing rows by reference; the first match wins.
            for (int i = 0; i < _view.Count; i++)
            {
                if (_view[i].Row == row)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Drops what a view keeps of the rows' order, after the rows or their order changed.
        /// </summary>
        protected virtual void InvalidateRows()
        {
        }

        /// <summary>
        /// Orders the rows by SortFieldName. A field that is not a column of the table cannot
        /// order a DataView and leaves it unsorted.
        /// </summary>
        protected virtual void ApplyOrder()
        {
            // A sort field that names no column of the table, such as a virtual field, clears
            // Sort, leaving the view in its unsorted order.
            if (string.IsNullOrEmpty(_sortFieldName) || !_controller.Table.Columns.Contains(_sortFieldName))
            {
                _view.Sort = string.Empty;
                return;
            }
            // The name is bracketed, with any ']' escaped by a backslash. Example: "Qty]X"
            // descending gives "[Qty\]X] DESC".
            _view.Sort = "[" + _sortFieldName.Replace("]", "\\]") + "]" + (_sortDescendant ? " DESC" : " ASC");
        }

        public int Count
        {
            get { return RowsCount; }
        }

        public DataRow GetRow(int index)
        {
            // An out-of-range index gives null instead of throwing; every caller below checks for
            // null.
            if (index < 0 || index >= RowsCount)
            {
                return null;
            }
            return RowAt(index);
        }

        public int IndexOf(DataRow row)
        {
            if (row == null)
            {
                return -1;
            }
            return IndexOfRow(row);
        }

        /// <summary>
        /// Row index of the key value, or -1.
        /// </summary>
        public int IndexOf(object key)
        {
            if (key is DataRow)
            {
                return IndexOf((DataRow)key);
            }
            // Non-row keys are compared with the key column of each row, in shown order; the first
            // equal row wins, and a missing key field or column gives -1.
            string keyField = _controller.KeyFieldName;
            if (string.IsNullOrEmpty(keyField) || !_controller.Table.Columns.Contains(keyField))
            {
                return -1;
            }
            int count = RowsCount;
            for (int i = 0; i < count; i++)
            {
                if (DataKey.AreEqual(RowAt(i)[keyField], key))
                {
                    return i;
                }
            }
            return -1;
        }

        public object GetKey(int index)
        {
            DataRow row = GetRow(index);
            string keyField = _controller.KeyFieldName;
            // Null when the index is out of range or the table has no key column.
            if (row == null || string.IsNullOrEmpty(keyField) || !row.Table.Columns.Contains(keyField))
            {
                return null;
            }
            return row[keyField];
        }

        public object GetValue(DataField field, int index)
        {
            DataRow row = GetRow(index);
            if (row == null || field == null)
            {
                return null;
            }
            return field.GetValue(row);
        }

        public object GetValue(string fieldName, int index)
        {
            // A data field is preferred, so virtual fields resolve; otherwise the raw column is
            // read, and a name matching neither gives null.
            DataField field = DataFields.Find(fieldName);
            if (field != null)
            {
                return GetValue(field, index);
            }
            DataRow row = GetRow(index);
            if (row == null || !row.Table.Columns.Contains(fieldName))
            {
                return null;
            }
            return row[fieldName];
        }

        public IGingerValuesContext GetContext(int index)
        {
            DataRow row = GetRow(index);
            if (row == null)
            {
                // A missing row gives an empty context, never null.
                return new GingerContext();
            }
            return new GingerContext(row);
        }

        public DataFieldSet GetDataFieldSet(GingerAppManager appManager)
        {
            return DataFields;
        }

        public event EventHandler ObjectsListChanged;

        public void RaiseListChanged()
        {
            // Rows are invalidated before the event so handlers reading them see the new order.
            InvalidateRows();
            ObjectsListChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Controller_DataChanged(object sender, DataControllerEventArgs e)
        {
            // A value the browser writes itself (from a cell it is still committing) keeps the
            // rows where they are: the rows are read again, but the browser is not reset.
            if (_settingValue)
            {
                InvalidateRows();
                return;
            }
            RaiseListChanged();
        }

        #endregion

        #region Collection

        public DataFieldSet DataFields
        {
            get { return _controller.DataFields; }
        }

        public bool IsEditable
        {
            // True when any one of adding, updating or removing is allowed.
            get { return AllowAdd || AllowUpdate || AllowRemove; }
        }

        public bool IsRefreshable
        {
            get { return true; }
        }

        public bool AllowAdd
        {
            get { return _controller.AllowAdd; }
        }

        public bool AllowUpdate
        {
            get { return _controller.AllowUpdate; }
        }

        public bool AllowRemove
        {
            get { return _controller.AllowDelete; }
        }

        /// <summary>
        /// The controller's totals over the rows this view shows.
        /// </summary>
        public ITotalCalculator TotalCalculator
        {
            get
            {
                // Built once and bound to this DataView so totals follow its filter. If the
                // controller returns null, the field stays null and the controller is asked again
                // on the next read.
                if (_totalCalculator == null)
                {
                    DataViewTotalCalculator calculator = _controller.ProduceTotalCalculator();
                    if (calculator != null)
                    {
                        calculator.CalculatedView = _view;
                    }
                    _totalCalculator = calculator;
                }
                return _totalCalculator;
            }
        }

        public DataFieldsColorFormatBuilder ConditionManager
        {
            get { return ColorFormatBuilder; }
        }

        public bool SetValue(object value, int index, string fieldName)
        {
            DataRow row = GetRow(index);
            DataField field = DataFields.Find(fieldName);
            if (row == null || field == null)
            {
                // False, with nothing written, when the row or the field is missing.
                return false;
            }
            _settingValue = true;
            try
            {
                // The controller's data events arrive while the flag is set, so
                // Controller_DataChanged only invalidates and ObjectsListChanged is not raised.
                return _controller.SetValue(row, field, value);
            }
            finally
            {
                // The flag is reset and the rows invalidated even if the controller throws.
                _settingValue = false;
                InvalidateRows();
            }
        }

        public bool ExecuteRefresh(int index = -1)
        {
            bool result;
            // A negative index reloads the whole table; any other index refreshes only that row,
            // and a missing row gives false.
            if (index < 0)
            {
                result = _controller.LoadData();
            }
            else
            {
                DataRow row = GetRow(index);
                result = row != null && _controller.RefreshRow(row);
            }
            // The list is raised whether or not the refresh succeeded.
            RaiseListChanged();
            return result;
        }

        public int ExecuteAppend(GingerContext values)
        {
            DataRow row = _controller.AddRow(values);
            RaiseListChanged();
            // Looked up after RaiseListChanged so the index reflects the current order and filter;
            // a row the filter hides, or a null row, gives -1.
            return IndexOf(row);
        }

        public bool ExecuteUpdate(int index, GingerContext values)
        {
            DataRow row = GetRow(index);
            if (row == null)
            {
                return false;
            }
            bool result = true;
            if (!string.IsNullOrEmpty(_controller.KeyFieldName) && row.Table.Columns.Contains(_controller.KeyFieldName))
            {
                // With a key column, the whole row's values overlaid by the new ones go to Update
                // in one call.
                GingerContext context = new GingerContext(row);
                context.Join(values, true);
                result = _controller.Update(context);
            }
            else
            {
                // Without a key, each editable field named in values is written on its own through
                // the controller, not through SetValue, so its data events are handled as outside
                // changes. One failure makes the result false but does not stop the rest.
                foreach (string name in values.Keys)
                {
                    DataField field = DataFields.Find(name);
                    if (field != null && field.Editable && !_controller.SetValue(row, field, values[name]))
                    {
                        result = false;
                    }
                }
            }
            RaiseListChanged();
            return result;
        }

        public bool ExecuteRemove(IGingerValuesContext context)
        {
            // The given values are copied into a new GingerContext for the controller.
            bool result = _controller.Delete(new GingerContext(context));
            RaiseListChanged();
            return result;
        }

        public bool ExecuteRemove(int index)
        {
            DataRow row = GetRow(index);
            if (row == null)
            {
                return false;
            }
            // The row's values as a whole context identify what to delete.
            bool result = _controller.Delete(new GingerContext(row));
            RaiseListChanged();
            return result;
        }

        public ValueControllerSet GetValuesControllerAdd(GingerContext defaultValues)
        {
            // Null when adding is not allowed.
            if (!AllowAdd)
            {
                return null;
            }
            ValueControllerSet controllers = new ValueControllerSet(_controller.GetDataFieldsForAdd());
            // Defaults are reset first, so given values override them field by field.
            controllers.ResetToDefaultValues();
            if (defaultValues != null)
            {
                controllers.SetContextValues(defaultValues);
            }
            return controllers;
        }

        public ValueControllerSet GetValuesControllerUpdate(int index)
        {
            // Null when updating is not allowed or the index has no row; otherwise the editors
            // start from the row's current values.
            if (!AllowUpdate || GetRow(index) == null)
            {
                return null;
            }
            return new ValueControllerSet(_controller.GetDataFieldsForEdit(), GetContext(index));
        }

        public ConfigItem GetOwnerConfiguration()
        {
            return _controller.Configuration;
        }

        public GingerEntityContext GetGlobalEntityContext(int index)
        {
            DataRow row = GetRow(index);
            // Null when no field sends application context.
            if (row == null || DataFields.GetAppContextSenderFields().Count == 0)
            {
                return null;
            }
            return new GingerEntityContext(DataFields, row);
        }

        /// <summary>
        /// The reference books the compaund fields choose from: an item of one can be added to
        /// the list.
        /// </summary>
        public int[] GetAcceptableReferenceBooksID()
        {
            List<int> result = new List<int>();
            foreach (DataField field in DataFields)
            {
                if (field.IsCompaund && field.GetCompaundSelectorType() == CompaundSelectType.ComboReference)
                {
                    int id = field.GetSelectorReferenceID();
                    // Only positive IDs are taken, each once, in field order.
                    if (id > 0 && !result.Contains(id))
                    {
                        result.Add(id);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Lets go of the controller's events; the controller stays with the application, which
        /// may share it.
        /// </summary>
        public void Release()
        {
            if (_released)
            {
                return;
            }
            _released = true;
            _filterBuilder.FilterChanged -= FilterBuilder_FilterChanged;
            _controller.AddData -= Controller_DataChanged;
            _controller.UpdateData -= Controller_DataChanged;
            _controller.DeleteData -= Controller_DataChanged;
            _controller.DataSourceChanged -= Controller_DataChanged;
            _controller.RemoveListenCollection(this);
            // The controller is left as it is; only this view's DataView is disposed.
            _view.Dispose();
        }

        #endregion

        #region Controller and import

        public DataTableController TableController
        {
            get { return _controller as DataTableController; }
        }

        /// <summary>
        /// The helpers of the controller's configuration, which the browser offers on its toolbar.
        /// </summary>
        public string TableHelpers
        {
            // Empty when the controller is not a DataTableController or has no helpers.
            get { return TableController == null ? string.Empty : TableController.TableHelpers ?? string.Empty; }
        }

        public bool AllowImport
        {
            // Importing adds rows, so it follows the controller's add permission.
            get { return _controller.AllowAdd; }
        }

        public DataFieldSet GetDataFieldsForImport()
        {
            return _controller.GetDataFieldsForImport();
        }

        public void Import(DataTable sourceTable)
        {
            _controller.Import(sourceTable);
            RaiseListChanged();
        }

        #endregion

        #region Filter and sort

        public event EventHandler FilteredChange;

        public bool AllowFilter
        {
            get { return true; }
        }

        public IGingerFilterEngine Filter
        {
            get { return _filterBuilder; }
        }

        /// <summary>
        /// While on, the rows are those the filter passes.
        /// </summary>
        public bool Filtered
        {
            get { return _filtered; }
            set
            {
                // Setting the same value does nothing and raises no event.
                if (_filtered == value)
                {
                    return;
                }
                _filtered = value;
                ApplyFilter();
                FilteredChange?.Invoke(this, EventArgs.Empty);
            }
        }

        private void FilterBuilder_FilterChanged(object sender, EventArgs e)
        {
            // If the builder's existence already matches the state, only the filter string changed
            // and is re-applied. Otherwise Filtered is toggled, which applies the filter and
            // raises FilteredChange. Example: clearing every condition while filtering sets
            // Filtered false and empties RowFilter.
            if (_filtered == _filterBuilder.FilterExists)
            {
                ApplyFilter();
                return;
            }
            Filtered = _filterBuilder.FilterExists;
        }

        private void ApplyFilter()
        {
            // When filtering is off, RowFilter is emptied and all rows show.
            string filter = _filtered ? _filterBuilder.GetFilterString() : string.Empty;
            try
            {
                _view.RowFilter = filter;
            }
            catch (Exception e)
            {
                // An invalid filter string leaves the view unfiltered and sends a warning, while
                // Filtered stays true.
                _view.RowFilter = string.Empty;
                _controller.AppManager?.SendMessage(e, _controller.GetDisplayName(), MessageLevel.Warning);
            }
            RaiseListChanged();
        }

        public bool DisallowSort
        {
            get { return false; }
        }

        public string SortFieldName
        {
            get { return _sortFieldName; }
        }

        public bool SortDescendant
        {
            get { return _sortDescendant; }
        }

        /// <summary>
        /// Sorts by the field; sorting again by the same field reverses the order.
        /// </summary>
        public void ApplySort(string fieldName)
        {
            // Names match without case. Example: sorting by "Qty" gives ascending, again by "qty"
            // descending, then "Price" ascending.
            if (string.Equals(_sortFieldName, fieldName, StringComparison.OrdinalIgnoreCase))
            {
                _sortDescendant = !_sortDescendant;
            }
            else
            {
                _sortFieldName = fieldName ?? string.Empty;
                _sortDescendant = false;
            }
            // ApplyOrder sets or clears the DataView sort, or in a subclass drops its ordered
            // list, before the list is raised.
            ApplyOrder();
            RaiseListChanged();
        }

        #endregion

        #region Colours

        public DataFieldsColorFormatBuilder ColorFormatBuilder { get; set; }

        public bool IsFieldColorFormating(DataField field)
        {
            return ColorFormatBuilder != null && ColorFormatBuilder.IsFieldColorFormating(field);
        }

        public bool CheckColors(DataField field, int index, ColorsValue colors, out ColorsValue remappedColors)
        {
            remappedColors = null;
            // False, with null remapped colors, when there is no builder or no row at the index.
            if (ColorFormatBuilder == null || GetRow(index) == null)
            {
                return false;
            }
            IGingerValuesContext context = GetContext(index);
            // Names the row lacks resolve to null for the colour conditions.
            return ColorFormatBuilder.CheckColors(field, name => context.Contains(name) ? context[name] : null, colors, out remappedColors);
        }

        #endregion

        #region Selection

        public IGingerDataObjectsCollection OwnerDataList
        {
            get { return this; }
        }

        public event EventHandler SelectionArrayChanged;

        public int GetSelectionCount()
        {
            return _selection.Count;
        }

        public object[] GetSelectionArray()
        {
            return _selection.ToArray();
        }

        public int GetSelectionIndex(object selectionItem)
        {
            // A selection item is a key or a DataRow, and IndexOf handles both; -1 when the row is
            // no longer shown.
            return IndexOf(selectionItem);
        }

        public bool IsSelected(int index)
        {
            return FindSelection(index) >= 0;
        }

        public void AddSelection(int index)
        {
            object item = SelectionItem(index);
            // Missing rows and rows already selected add nothing and raise no event.
            if (item == null || FindSelection(index) >= 0)
            {
                return;
            }
            _selection.Add(item);
            SelectionArrayChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveSelection(int index)
        {
            int position = FindSelection(index);
            // Removing a row that is not selected does nothing and raises no event.
            if (position < 0)
            {
                return;
            }
            _selection.RemoveAt(position);
            SelectionArrayChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The keys of the marked rows, one a line.
        /// </summary>
        public string SelectionString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (object item in _selection)
                {
                    // Rows selected without a key are left out, so they do not survive writing
                    // this text and reading it back.
                    if (!(item is DataRow))
                    {
                        sb.AppendLine(item.ToString());
                    }
                }
                return sb.ToString();
            }
            set
            {
                // Each non-empty line is trimmed and looked up as a key; lines matching no shown
                // row are dropped. One event is raised at the end, even when nothing matched.
                _selection.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (string line in value.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int index = IndexOf((object)line.Trim());
                        if (index >= 0)
                        {
                            AddSelectionSilent(index);
                        }
                    }
                }
                SelectionArrayChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void AddSelectionSilent(int index)
        {
            object item = SelectionItem(index);
            // Same rules as AddSelection, without raising an event per row.
            if (item != null && FindSelection(index) < 0)
            {
                _selection.Add(item);
            }
        }

        /// <summary>
        /// A row is marked by its key, or by the row itself when the table has no key.
        /// </summary>
        private object SelectionItem(int index)
        {
            DataRow row = GetRow(index);
            if (row == null)
            {
                return null;
            }
            object key = GetKey(index);
            // A null or DBNull key falls back to the row itself.
            if (key == null || key == DBNull.Value)
            {
                return row;
            }
            return key;
        }

        private int FindSelection(int index)
        {
            object item = SelectionItem(index);
            if (item == null)
            {
                return -1;
            }
            for (int i = 0; i < _selection.Count; i++)
            {
                // Rows compare by reference and keys by DataKey.AreEqual, in a linear scan of the
                // selection.
                if (item is DataRow ? _selection[i] == item : DataKey.AreEqual(_selection[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
