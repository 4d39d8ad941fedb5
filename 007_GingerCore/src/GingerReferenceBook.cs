/*
 * Items come from one of two sources: a table controller, whose table and fields the book borrows
 * and whose DataSourceChanged event it follows, or a select command, whose result table the book
 * owns and parses into its own field set. Each load ends in Rebuild, which keeps the rows
 * RowSelected accepts, sorts them by display text and maps key text to positions. Every index
 * parameter is a position in that sorted list. SetAppManager must run first, as Produce does, and
 * Release undoes it by unsubscribing or disposing the owned table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GingerCore.Config;
using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// A reference book over the rows of a table controller or of a select command. Items are
    /// ordered by their display text; the key is KeyDataPropertyName, or the controller's key, or
    /// the table's primary key, or its first column. With a tree parent field the items form a
    /// tree. Adding, changing and removing items go to the table controller.
    /// </summary>
    [ConfigDisplayName("Справочник")]
    [ConfigDescription("Справочник из контроллера таблицы или команды выборки")]
    public class GingerReferenceBook : IReferenceBookTree
    {
        /// <summary>
        /// GetContext stores the GingerReferenceItem for the row under this name, next to the row's
        /// column values.
        /// </summary>
        public const string REFERENCE_ITEM_CONTEXT_NAME = "ReferenceItem";

        private ConfigReferenceBook _config;
        private IDataTableController _controller;
        private DataTable _table;
        /// <summary>
        /// Passed to the select command and to GetDataController. Without a controller,
        /// ExecuteRefresh(GingerContext) joins values into it, so they stay in effect for later
        /// loads.
        /// </summary>
        private GingerContext _selectContext = new GingerContext();
        /// <summary>
        /// Holds only the rows that passed RowSelected, in sorted order.
        /// </summary>
        private readonly List<DataRow> _rows = new List<DataRow>();
        /// <summary>
        /// Maps key text to the first sorted position that holds the key. Null and DBNull keys are
        /// both stored as the empty string.
        /// </summary>
        private readonly Dictionary<string, int> _keyIndex = new Dictionary<string, int>();

        /// <summary>
        /// A value above zero wins over SelectCommandID in SetAppManager.
        /// </summary>
        [Configurable(typeof(ConfigDataTableController))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Контроллер таблицы")]
        [PropertyDescription("Источник записей справочника; если не задан, используется команда выборки")]
        public int TableControllerID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Команда выборки")]
        public int SelectCommandID { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле ключа")]
        public string KeyDataPropertyName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле номера картинки")]
        [PropertyDescription("Поле с индексом картинки записи в списке картинок справочника")]
        public string ImageIndexDataPropertyName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле родителя в дереве")]
        [PropertyDescription("Если задано, записи справочника образуют дерево")]
        public string TreeParentDataPropertyName { get; set; }

        [Configurable]
        [PropertyDisplayName("Значение корня дерева")]
        public string TreeRootValue { get; set; }

        [Configurable(typeof(ConfigReferenceBook))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Родительский справочник")]
        [PropertyDescription("Если задан, записи справочника относятся к записям родительского")]
        public int ParentReferenceBookID { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле ключа родителя")]
        public string ParentKeyDataPropertyName { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить выбор всех записей")]
        public bool AllowSelectAll { get; set; }

        [Configurable]
        [PropertyDisplayName("Запретить фильтр")]
        public bool DisableFilter { get; set; }

        public GingerAppManager AppManager { get; private set; }

        public ConfigReferenceBook Config
        {
            get { return _config; }
        }

        public IDataTableController TableController
        {
            get { return _controller; }
        }

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public DataFieldSet DataFields { get; private set; }

        public int Count
        {
            get { return _rows.Count; }
        }

        public IReferenceItem this[int index]
        {
            get { return new GingerReferenceItem(this, _rows[index]); }
        }

        public string DisplayMember
        {
            get { return GetDisplayMember(); }
        }

        public string KeyMember
        {
            get { return GetKeyMember(); }
        }

        public string RootValue
        {
            // A null TreeRootValue becomes the empty string, so rows whose parent value is null or
            // DBNull count as roots by default.
            get { return TreeRootValue ?? string.Empty; }
        }

        public bool IsTree
        {
            get { return !string.IsNullOrWhiteSpace(TreeParentDataPropertyName); }
        }

        public virtual bool IsChild
        {
            get { return false; }
        }

        public bool FilterAllowed
        {
            get { return !DisableFilter; }
        }

        public bool AllowAdd
        {
            // Without a controller this is false, so a command-loaded book is read-only. The add,
            // update and remove methods check these flags before using _controller.
            get { return _controller != null && _controller.AllowAdd; }
        }

        public bool AllowUpdate
        {
            get { return _controller != null && _controller.AllowUpdate; }
        }

        public bool AllowRemove
        {
            get { return _controller != null && _controller.AllowDelete; }
        }

        public bool IsEditable
        {
            get { return AllowUpdate; }
        }

        public bool IsRefreshable
        {
            // Command-loaded books can be refreshed only when a command ID is set.
            get { return _controller != null || SelectCommandID > 0; }
        }

        /// <summary>
        /// A reference book has no totals.
        /// </summary>
        public ITotalCalculator TotalCalculator
        {
            get { return null; }
        }

        /// <summary>
        /// A reference book has no colour conditions.
        /// </summary>
        public DataFieldsColorFormatBuilder ConditionManager
        {
            get { return null; }
        }

        public event EventHandler ObjectsListChanged;

        /// <summary>
        /// True once the book has been released; the application then builds the shared book anew.
        /// </summary>
        internal bool Released { get; private set; }

        /// <summary>
        /// Creates the book a reference book configuration describes: a child book when it names
        /// a parent book. Null when the configuration is not usable; the reason is reported.
        /// </summary>
        public static GingerReferenceBook Produce(GingerAppManager appManager, ConfigReferenceBook config)
        {
            // The probe gets the configuration's properties only so ParentReferenceBookID can be
            // read.
            GingerReferenceBook probe = new GingerReferenceBook();
            config.GetExtendedConfigProperties().Apply(probe);
            // When a child book is chosen, the probe is dropped and SetAppManager applies the same
            // properties to the child.
            GingerReferenceBook book = probe.ParentReferenceBookID > 0 ? new GingerReferenceBookChild() : probe;
            if (!book.SetAppManager(appManager, config))
            {
                return null;
            }
            return book;
        }

        private string GetDisplayMember()
        {
            // The display member is the configured name, else the first string column, else the
            // key member. For example, a table with columns Id (int) and Name (string) gives
            // "Name".
            if (_config != null && !string.IsNullOrWhiteSpace(_config.DisplayDataPropertyName))
            {
                return _config.DisplayDataPropertyName;
            }
            if (_table != null)
            {
                foreach (DataColumn column in _table.Columns)
                {
                    if (column.DataType == typeof(string))
                    {
                        return column.ColumnName;
                    }
                }
            }
            return GetKeyMember();
        }

        private string GetKeyMember()
        {
            if (!string.IsNullOrWhiteSpace(KeyDataPropertyName))
            {
                return KeyDataPropertyName;
            }
            if (_controller != null && !string.IsNullOrWhiteSpace(_controller.KeyFieldName))
            {
                return _controller.KeyFieldName;
            }
            // Without a configured or controller key, the first primary-key column is used, then
            // the first column. With no table, the key member is empty.
            if (_table != null && _table.PrimaryKey.Length > 0)
            {
                return _table.PrimaryKey[0].ColumnName;
            }
            if (_table != null && _table.Columns.Count > 0)
            {
                return _table.Columns[0].ColumnName;
            }
            return string.Empty;
        }

        private static string KeyToString(object key)
        {
            // Null and DBNull both become the empty string, so they share one key-index entry and
            // both match the default root value.
            return ValueUtils.IsNullOrDBNull(key) ? string.Empty : key.ToString();
        }

        internal object GetRowValue(DataRow row, string columnName)
        {
            // A null row, an empty name or a missing column gives DBNull instead of an exception.
            // Getters rely on this for out-of-range indexes.
            if (row == null || string.IsNullOrEmpty(columnName) || !row.Table.Columns.Contains(columnName))
            {
                return DBNull.Value;
            }
            return row[columnName];
        }

        internal string GetRowDisplayValue(DataRow row)
        {
            string member = GetDisplayMember();
            object value = GetRowValue(row, member);
            // The field's own formatting is used when DataFields has the display column; otherwise
            // the raw value is converted through ValueUtils.
            DataField field = DataFields == null ? null : DataFields.Find(member);
            if (field != null)
            {
                return field.GetDisplayValue(value);
            }
            return ValueUtils.ValueToString(value);
        }

        private DataRow GetRow(int index)
        {
            if (index < 0 || index >= _rows.Count)
            {
                return null;
            }
            return _rows[index];
        }

        /// <summary>
        /// True for the rows the book shows; a child book narrows them to one parent.
        /// </summary>
        protected virtual bool RowSelected(DataRow row)
        {
            return true;
        }

        /// <summary>
        /// Builds the ordered item list and the key index from the current table.
        /// </summary>
        protected void Rebuild()
        {
            _rows.Clear();
            _keyIndex.Clear();
            if (_table != null)
            {
                foreach (DataRow row in _table.Rows)
                {
                    // Reading values from a Deleted row throws in ADO.NET, so deleted and detached
                    // rows are left out before any value is read.
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && RowSelected(row))
                    {
                        _rows.Add(row);
                    }
                }
                // Display text is computed once per row, so the comparer does not format rows
                // again on every comparison.
                Dictionary<DataRow, string> textOf = new Dictionary<DataRow, string>();
                foreach (DataRow row in _rows)
                {
                    textOf[row] = GetRowDisplayValue(row);
                }
                // List.Sort is not stable, so rows with equal display text may change relative
                // order between rebuilds.
                _rows.Sort((a, b) => string.Compare(textOf[a], textOf[b], StringComparison.CurrentCultureIgnoreCase));
                string keyMember = GetKeyMember();
                for (int i = 0; i < _rows.Count; i++)
                {
                    string key = KeyToString(GetRowValue(_rows[i], keyMember));
                    // The first occurrence wins. If rows at positions 2 and 7 both have key 5,
                    // IndexOf(5) returns 2 and row 7 cannot be found by key.
                    if (!_keyIndex.ContainsKey(key))
                    {
                        _keyIndex.Add(key, i);
                    }
                }
            }
            // Raised even when there is no table, so listeners also see the list become empty.
            RaiseListChanged();
        }

        private bool LoadFromCommand()
        {
            // When the command returns null, the previous table is kept, and Load still rebuilds
            // from it.
            DataTable table = AppManager.ExecuteSelectCommand(SelectCommandID, _selectContext);
            if (table == null)
            {
                return false;
            }
            if (_table != null)
            {
                // A table loaded by a command belongs to the book, so it is emptied and disposed
                // before being replaced.
                DataUtils.EmptyDataTable(_table);
                _table.Dispose();
            }
            _table = table;
            // Fields are parsed only from the first result. Later results reuse that field set, so
            // columns that appear only later have no DataField.
            if (DataFields == null)
            {
                DataFields = new DataFieldSet(AppManager);
                DataFields.ParseTable(_table);
            }
            return true;
        }

        private bool LoadFromController(bool force)
        {
            // The controller loads only when forced or not yet loaded. A failed load returns
            // before _table is replaced.
            if ((force || !_controller.DataLoaded) && !_controller.LoadData())
            {
                return false;
            }
            _table = _controller.Table;
            DataFields = _controller.DataFields;
            return true;
        }

        private bool Load(bool force)
        {
            bool result = _controller != null ? LoadFromController(force) : LoadFromCommand();
            // Rebuild runs even after a failed load, so the list always matches whatever table is
            // current.
            Rebuild();
            return result;
        }

        private void Controller_DataSourceChanged(object sender, DataControllerEventArgs e)
        {
            // The controller has replaced its table, so the book picks up the new one and
            // re-sorts.
            _table = _controller.Table;
            Rebuild();
        }

        /// <summary>
        /// Returns false when the manager is null, when the configuration is of the wrong type
        /// (this is reported), when the controller cannot be obtained, or when there is no
        /// controller and the command is unavailable. Otherwise the result of the first load is
        /// returned.
        /// </summary>
        public virtual bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            _config = config as ConfigReferenceBook;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            // The configured properties must be applied before TableControllerID and
            // SelectCommandID are read below.
            _config.GetExtendedConfigProperties().Apply(this);

            if (TableControllerID > 0)
            {
                // The controller receives the book's select context, so the book and the
                // controller share that context.
                _controller = AppManager.GetDataController(TableControllerID, _selectContext) as IDataTableController;
                if (_controller == null)
                {
                    AppManager.SendConfigurationError("Не удалось получить контроллер таблицы справочника " + GetDisplayName());
                    return false;
                }
                // Release removes this handler, which keeps the controller from rebuilding a
                // released book.
                _controller.DataSourceChanged += Controller_DataSourceChanged;
            }
            else if (!AppManager.CheckCommandAvailable(SelectCommandID))
            {
                AppManager.SendConfigurationError("Не задан источник записей справочника " + GetDisplayName());
                return false;
            }
            return Load(false);
        }

        public string GetDisplayName()
        {
            return _config == null ? string.Empty : _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public ConfigItem GetOwnerConfiguration()
        {
            return _config;
        }

        public DataFieldSet GetDataFieldSet(GingerAppManager appManager)
        {
            return DataFields;
        }

        public DataField GetDataField(string dataProperty)
        {
            return DataFields == null ? null : DataFields.Find(dataProperty);
        }

        public string[] GetAddedPropertyNames()
        {
            List<string> names = new List<string>();
            if (DataFields == null)
            {
                return names.ToArray();
            }
            // All field names except the display member, compared case-insensitively, count as
            // added properties.
            string display = GetDisplayMember();
            for (int i = 0; i < DataFields.Count; i++)
            {
                if (!string.Equals(DataFields[i].FieldName, display, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(DataFields[i].FieldName);
                }
            }
            return names.ToArray();
        }

        public object GetValue(DataField field, int index)
        {
            DataRow row = GetRow(index);
            if (row == null || field == null)
            {
                return DBNull.Value;
            }
            // A virtual field computes its value from the row; any other field is read straight
            // from its column.
            if (field.IsVirtual)
            {
                return field.GetValue(row);
            }
            return GetRowValue(row, field.FieldName);
        }

        public object GetValue(string fieldName, int index)
        {
            return GetRowValue(GetRow(index), fieldName);
        }

        public object GetKey(int index)
        {
            return GetRowValue(GetRow(index), GetKeyMember());
        }

        public int IndexOf(object key)
        {
            int index;
            // Keys are compared as text, so the integer 5 and the string "5" find the same item.
            if (_keyIndex.TryGetValue(KeyToString(key), out index))
            {
                return index;
            }
            return -1;
        }

        public bool KeyValueToDisplayName(object keyValue, out string displayName)
        {
            int index = IndexOf(keyValue);
            if (index < 0)
            {
                displayName = string.Empty;
                return false;
            }
            displayName = GetRowDisplayValue(_rows[index]);
            return true;
        }

        /// <summary>
        /// The row's values, with the item itself under "ReferenceItem".
        /// </summary>
        public IGingerValuesContext GetContext(int index)
        {
            DataRow row = GetRow(index);
            if (row == null)
            {
                return new GingerContext();
            }
            GingerContext context = new GingerContext(row);
            context.Add(REFERENCE_ITEM_CONTEXT_NAME, new GingerReferenceItem(this, row));
            return context;
        }

        public GingerEntityContext GetGlobalEntityContext(int index)
        {
            DataRow row = GetRow(index);
            // An invalid index gives null. When DataFields is null, the entity context constructor
            // returns an empty context.
            return row == null ? null : new GingerEntityContext(DataFields, row);
        }

        /// <summary>
        /// A reference book takes no items from other books.
        /// </summary>
        public int[] GetAcceptableReferenceBooksID()
        {
            return new int[0];
        }

        public int FindIndex(string pattern, bool contains = false, bool allFields = false)
        {
            // A null or empty pattern finds nothing. Otherwise the first match in sorted order is
            // returned.
            if (string.IsNullOrEmpty(pattern))
            {
                return -1;
            }
            for (int i = 0; i < _rows.Count; i++)
            {
                if (contains)
                {
                    if (ContainsString(i, pattern, allFields))
                    {
                        return i;
                    }
                }
                else if (GetRowDisplayValue(_rows[i]).StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool ContainsString(int index, string pattern, bool allFields = false)
        {
            DataRow row = GetRow(index);
            if (row == null || pattern == null)
            {
                return false;
            }
            if (GetRowDisplayValue(row).IndexOf(pattern, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                return true;
            }
            if (allFields)
            {
                // With allFields, every column of the table is searched, including columns that
                // have no DataField.
                foreach (DataColumn column in row.Table.Columns)
                {
                    if (ValueUtils.ValueToString(row[column]).IndexOf(pattern, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int GetReferenceItemImageIndex(IReferenceItem item)
        {
            if (item == null || string.IsNullOrWhiteSpace(ImageIndexDataPropertyName))
            {
                return -1;
            }
            // Returns -1 when no image property is configured; -1 is also the fallback passed to
            // ValueAsInteger for unconvertible values.
            return ValueUtils.ValueAsInteger(item.GetPropertyValue(ImageIndexDataPropertyName), -1);
        }

        public IReferenceItem[] GetRootItems()
        {
            List<IReferenceItem> items = new List<IReferenceItem>();
            foreach (DataRow row in _rows)
            {
                // With no tree parent field, GetRowValue returns DBNull. That becomes the empty
                // string, so every row matches the default empty root.
                object parent = GetRowValue(row, TreeParentDataPropertyName);
                // Roots are rows whose parent value text equals RootValue. For example,
                // TreeRootValue "0" selects rows whose parent column holds 0.
                if (KeyToString(parent).Equals(RootValue))
                {
                    items.Add(new GingerReferenceItem(this, row));
                }
            }
            return items.ToArray();
        }

        public IReferenceItem[] GetChildItems(IReferenceItem parent)
        {
            List<IReferenceItem> items = new List<IReferenceItem>();
            if (parent == null)
            {
                return items.ToArray();
            }
            string parentKey = KeyToString(parent.KeyValue);
            foreach (DataRow row in _rows)
            {
                // Each call scans every row, so building a full tree costs rows times nodes
                // comparisons.
                if (KeyToString(GetRowValue(row, TreeParentDataPropertyName)).Equals(parentKey))
                {
                    items.Add(new GingerReferenceItem(this, row));
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Reads the rows again; with an index only that row is read again from the controller.
        /// </summary>
        public bool ExecuteRefresh(int index = -1)
        {
            // The default index -1 gives a null row and so a full reload. Command-loaded books
            // always reload fully.
            DataRow row = GetRow(index);
            if (row != null && _controller != null)
            {
                // Only this row is re-read. No Rebuild follows, so the sort order and key index
                // stay as they were.
                bool result = _controller.RefreshRow(row);
                RaiseListChanged();
                return result;
            }
            return Load(true);
        }

        /// <summary>
        /// Reads the rows again with the context's values added to the select context.
        /// </summary>
        public bool ExecuteRefresh(GingerContext context)
        {
            if (context != null)
            {
                // The values go to the controller's select context when there is a controller,
                // otherwise to the book's own context, and Join is called with true.
                GingerContext selectContext = _controller != null ? _controller.SelectContext : _selectContext;
                selectContext.Join(context, true);
            }
            return Load(true);
        }

        public virtual ValueControllerSet GetValuesControllerAdd(GingerContext context)
        {
            if (!AllowAdd)
            {
                return null;
            }
            // The fields offered for adding come from the controller and are pre-filled from the
            // context when one is given.
            ValueControllerSet values = new ValueControllerSet(_controller.GetDataFieldsForAdd());
            if (context != null)
            {
                values.SetContextValues(context);
            }
            return values;
        }

        public ValueControllerSet GetValuesControllerUpdate(int index)
        {
            DataRow row = GetRow(index);
            if (!AllowUpdate || row == null)
            {
                return null;
            }
            ValueControllerSet values = new ValueControllerSet(_controller.GetDataFieldsForEdit());
            values.SetRowValues(row);
            return values;
        }

        /// <summary>
        /// Adds an item through the table controller; returns its index, or -1.
        /// </summary>
        public int ExecuteAppend(GingerContext context)
        {
            // AllowAdd is checked first, so _controller is not null when Add is called.
            if (!AllowAdd || !_controller.Add(context))
            {
                return -1;
            }
            // The controller may have replaced its table while adding, so the table is taken again
            // before rebuilding.
            _table = _controller.Table;
            Rebuild();
            string keyMember = GetKeyMember();
            // The new item's index is found only when the context carries the key value. For
            // example, a key created by the data source and missing from the context gives -1.
            return context.Contains(keyMember) ? IndexOf(context[keyMember]) : -1;
        }

        public bool ExecuteUpdate(int index, GingerContext context)
        {
            // The index is only checked for validity; the controller updates whatever row the
            // context identifies.
            if (!AllowUpdate || GetRow(index) == null || !_controller.Update(context))
            {
                return false;
            }
            Rebuild();
            return true;
        }

        public bool ExecuteRemove(IGingerValuesContext context)
        {
            // Delete receives a new GingerContext built from the given values.
            if (!AllowRemove || context == null || !_controller.Delete(new GingerContext(context)))
            {
                return false;
            }
            Rebuild();
            return true;
        }

        public bool ExecuteRemove(int index)
        {
            // For an invalid index, GetContext returns an empty context, which is still handed to
            // Delete.
            return ExecuteRemove(GetContext(index));
        }

        public bool SetValue(object value, int index, string fieldName)
        {
            DataRow row = GetRow(index);
            DataField field = GetDataField(fieldName);
            if (!AllowUpdate || row == null || field == null)
            {
                return false;
            }
            // No Rebuild follows, so a changed display value leaves the item at its old position.
            return _controller.SetValue(row, field, value);
        }

        public void RaiseListChanged()
        {
            ObjectsListChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Release()
        {
            // Released is set first, so the application builds the shared book anew even if the
            // cleanup below fails.
            Released = true;
            if (_controller != null)
            {
                // The controller owns its table, so the book only detaches from it and does not
                // dispose the table.
                _controller.DataSourceChanged -= Controller_DataSourceChanged;
                _controller = null;
            }
            else if (_table != null)
            {
                // A table loaded by a command belongs to the book, so it is emptied and disposed
                // here.
                DataUtils.EmptyDataTable(_table);
                _table.Dispose();
            }
            _table = null;
            _rows.Clear();
            _keyIndex.Clear();
        }

        public void Dispose()
        {
            Release();
        }
    }
}
