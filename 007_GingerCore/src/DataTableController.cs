/*
 * Binds a configured data connector to an in-memory DataTable and lets views, dialogs and imports
 * read and change its records. SetAppManager must succeed first: it resolves the connector and
 * select command, builds Table's columns, fields and key, and works out the add, update and delete
 * rights. LoadData then fills Table. Each change either runs the matching command and rereads, or
 * edits Table and, with AutoSave, posts it through SaveData, rolling back with RejectChanges if
 * posting fails. Successful changes raise AddData, UpdateData or DeleteData; each load, and each
 * save that posts changes, raises DataSourceChanged.
 */
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GingerCore
{
    /// <summary>
    /// Table controller over any data connector. The select command fills Table; a record is
    /// added, changed or deleted by the controller's insert, update or delete command when one is
    /// configured, otherwise in Table, which is posted back through the connector at once
    /// (AutoSave) or by SaveData.
    /// </summary>
    [ConfigDisplayName("Контроллер таблицы")]
    [ConfigDescription("Таблица коннектора данных: выборка командой, изменения командами или сохранением таблицы")]
    public class DataTableController : IDataTableController, ISourceTableImportable
    {
        /// <summary>
        /// Set by SetAppManager. While it is null, every command lookup returns null and ConfigID
        /// is 0.
        /// </summary>
        private ConfigDataTableController _config;
        private GingerAppManager _appManager;
        private IDataConnector _connector;
        /// <summary>
        /// Created by CreateTable, filled by LoadData, and emptied, disposed and set to null by
        /// Release.
        /// </summary>
        private DataTable _table;
        private DataFieldSet _fieldsSet;
        /// <summary>
        /// Parameter values for the select command, passed to every load, post and reselect. It is
        /// exposed as SelectContext so callers can set it before LoadData.
        /// </summary>
        private readonly GingerContext _selectContext = new GingerContext();
        /// <summary>
        /// Rights computed once by DetectRights; the public Allow properties also require _readOnly
        /// to be false.
        /// </summary>
        private bool _allowAdd;
        private bool _allowUpdate;
        private bool _allowDelete;
        private bool _readOnly;
        /// <summary>
        /// Collections registered through AddListenCollection. Duplicates are refused, so
        /// GetListenCollectionCount equals the number of distinct registrations.
        /// </summary>
        private readonly List<IGingerDataRowsCollection> _listenCollections = new List<IGingerDataRowsCollection>();

        public DataTableController()
        {
            _selectContext.IgnoredPrefix = "@";
            // AutoSave starts true, matching its PropertyDefaultValue.
            AutoSave = true;
        }

        #region Configuration

        /// <summary>
        /// Id passed to GingerAppManager.GetDataConnector in SetAppManager.
        /// </summary>
        [Configurable(typeof(ConfigDataConnector))]
        [ConfigPropertyName("DataConnectorID")]
        public int DataConnectorID { get; set; }

        /// <summary>
        /// Required. SetAppManager fails when the command is missing or the connector rejects it.
        /// The context filter ties the choice to the commands of DataConnectorID.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 0 AND DataConnectorID = [DataConnectorID]")]
        [ConfigPropertyName("CommandSelectID")]
        public int CommandSelectID { get; set; }

        /// <summary>
        /// Optional, with 0 meaning none. FindCommand returns null for 0, which sends RefreshRow to
        /// its reselect path.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 5 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandSelectRowID")]
        public int CommandSelectRowID { get; set; }

        /// <summary>
        /// Optional. When it is 0, adds are made in Table instead of by command.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 1 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandInsertID")]
        public int CommandInsertID { get; set; }

        /// <summary>
        /// Optional. When it is 0, SetValue and Update write into Table instead of running a
        /// command.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 2 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandUpdateID")]
        public int CommandUpdateID { get; set; }

        /// <summary>
        /// Optional. When it is 0, deletes mark rows in Table and post them through SaveData.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 3 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandDeleteID")]
        public int CommandDeleteID { get; set; }

        /// <summary>
        /// When false, edits stay as pending changes in Table until SaveData is called;
        /// ChangesCount reports how many there are.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Сохранять сразу")]
        [PropertyDescription("Каждое изменение сразу сохраняется в источник данных")]
        [PropertyDefaultValue(true)]
        public bool AutoSave { get; set; }

        [Configurable(typeof(ConfigGingerComponent)), ConfigOptional]
        [PropertyDisplayName("Помощники таблицы")]
        [PropertyDescription("Компоненты, которые браузер таблицы открывает кнопками своей панели")]
        public string TableHelpers { get; set; }

        /// <summary>
        /// Each command property looks its id up again on every access, so a changed id takes
        /// effect at once.
        /// </summary>
        public ConfigCommand SelectCommandConfig
        {
            get { return FindCommand(CommandSelectID); }
        }

        public ConfigCommand SelectRowCommandConfig
        {
            get { return FindCommand(CommandSelectRowID); }
        }

        public ConfigCommand InsertCommandConfig
        {
            get { return FindCommand(CommandInsertID); }
        }

        public ConfigCommand UpdateCommandConfig
        {
            get { return FindCommand(CommandUpdateID); }
        }

        public ConfigCommand DeleteCommandConfig
        {
            get { return FindCommand(CommandDeleteID); }
        }

        /// <summary>
        /// Returns null for id 0 or before configuration; otherwise looks the id up in the
        /// configuration manager's command list.
        /// </summary>
        private ConfigCommand FindCommand(int id)
        {
            if (id == 0 || _config == null)
            {
                return null;
            }
            return _config.ConfigManager.Commands.Find(id);
        }

        #endregion

        #region Properties

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public GingerAppManager AppManager
        {
            get { return _appManager; }
        }

        public ConfigDataTableController Configuration
        {
            get { return _config; }
        }

        public IDataConnector DataConnector
        {
            get { return _connector; }
        }

        public DataTable Table
        {
            get { return _table; }
        }

        public DataFieldSet DataFields
        {
            get { return _fieldsSet; }
        }

        /// <summary>
        /// The configured primary key, or the key column of Table.
        /// </summary>
        public string KeyFieldName
        {
            get
            {
                if (_config != null && !string.IsNullOrWhiteSpace(_config.PrimaryKey))
                {
                    return _config.PrimaryKey;
                }
                // Only a single-column key counts. A composite key gives an empty name, and
                // FindRow, CollectKeys and TakeSavedRows then take their keyless paths.
                if (_table != null && _table.PrimaryKey.Length == 1)
                {
                    return _table.PrimaryKey[0].ColumnName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Includes rows marked Deleted that are not saved yet, since DataRowCollection keeps them
        /// until AcceptChanges.
        /// </summary>
        public int Count
        {
            get { return _table == null ? 0 : _table.Rows.Count; }
        }

        public DataExchangeMode ExchangeMode
        {
            get { return DataExchangeMode.InOut; }
        }

        /// <summary>
        /// Reads _config directly, so it requires SetAppManager to have set the configuration.
        /// </summary>
        public DataLoadModel LoadModel
        {
            get { return _config.LoadModel; }
        }

        /// <summary>
        /// Becomes true after the first successful read. LoadData uses it to choose FillTable for
        /// the first read and LoadTable for later ones.
        /// </summary>
        public bool DataLoaded { get; private set; }

        public bool AllowAdd
        {
            get { return _allowAdd && !_readOnly; }
        }

        public bool AllowUpdate
        {
            get { return _allowUpdate && !_readOnly; }
        }

        public bool AllowDelete
        {
            get { return _allowDelete && !_readOnly; }
        }

        /// <summary>
        /// Import adds rows, so it shares the add right.
        /// </summary>
        public bool AllowImport
        {
            get { return AllowAdd; }
        }

        public bool ListenMapped { get; private set; }

        public GingerContext SelectContext
        {
            get { return _selectContext; }
        }

        /// <summary>
        /// A new set is built on each access from the current command ids; SaveData hands it to the
        /// connector's PostTable.
        /// </summary>
        public ConfigCommandSet CommandsSet
        {
            get
            {
                return new ConfigCommandSet(this)
                {
                    SelectCommand = SelectCommandConfig,
                    SelectRowCommand = SelectRowCommandConfig,
                    InsertCommand = InsertCommandConfig,
                    UpdateCommand = UpdateCommandConfig,
                    DeleteCommand = DeleteCommandConfig
                };
            }
        }

        /// <summary>
        /// The add, update and delete events are raised after a successful change, with this
        /// controller in the event args.
        /// </summary>
        public event EventHandler<DataControllerEventArgs> AddData;
        public event EventHandler<DataControllerEventArgs> UpdateData;
        public event EventHandler<DataControllerEventArgs> DeleteData;
        /// <summary>
        /// Raised after every LoadData, whether or not the read succeeded, and after a SaveData
        /// that posted changes.
        /// </summary>
        public event EventHandler<DataControllerEventArgs> DataSourceChanged;
        /// <summary>
        /// Raised when a collection is registered or removed. A duplicate add, or removing a
        /// collection that was never registered, raises nothing.
        /// </summary>
        public event EventHandler ListenCollectionAdd;
        public event EventHandler ListenCollectionRemoved;

        #endregion

        #region Setup

        /// <summary>
        /// Finds the connector and the select command, builds Table and its fields and works out
        /// the rights. The data is read by LoadData.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // The manager is stored before the null check, so a null value also clears any
            // previous manager.
            _appManager = value;
            if (_appManager == null)
            {
                return false;
            }
            // A config item of another type is reported as a configuration error for this
            // controller.
            _config = config as ConfigDataTableController;
            if (_config == null)
            {
                _appManager.SendConfigurationError(this, config);
                return false;
            }
            // Runs before DataConnectorID and the command ids are read below.
            _config.GetExtendedConfigProperties().Apply(this);

            _connector = _appManager.GetDataConnector(DataConnectorID);
            if (_connector == null)
            {
                _appManager.SendConfigurationError("Не найден коннектор данных контроллера «" + GetDisplayName() + "»");
                return false;
            }
            ConfigCommand select = SelectCommandConfig;
            if (select == null)
            {
                _appManager.SendConfigurationError("Не задана команда выборки контроллера «" + GetDisplayName() + "»");
                return false;
            }
            // The select command must also pass the connector's ValidateConfigCommand.
            if (!_connector.ValidateConfigCommand(select))
            {
                _appManager.SendConfigurationError("Команда «" + select.DisplayName + "» не подходит коннектору «" + _connector.GetDisplayName() + "»");
                return false;
            }
            if (!CreateTable(select))
            {
                return false;
            }
            // Fields are derived from Table's columns and the configured field set, then mapped
            // back onto Table. This needs the columns, so it must come after CreateTable.
            _fieldsSet = new DataFieldSet(_appManager);
            DataUtils.RetrieveDataFieldSet(_fieldsSet, _table, _config.ConfigFieldSet, true);
            DataUtils.MapDataFieldSetToTable(_table, _fieldsSet);
            // Rights come last because they need both the connector and the select command's
            // syntax.
            DetectRights(select);
            return true;
        }

        /// <summary>
        /// Table takes the columns of the select command; when the source cannot tell them (an
        /// XML table not written yet, which is not asked for, as its connector reports the missing
        /// file), the configured fields.
        /// </summary>
        private bool CreateTable(ConfigCommand select)
        {
            // Example: a FilePath command whose GetNativeInfoColumns returns an empty array leaves
            // _table null here and falls through to the configured-fields branch.
            bool unwritten = select.Syntax == CommandSyntaxType.FilePath && _connector.GetNativeInfoColumns(select).Length == 0;
            _table = unwritten ? null : _connector.SelectTableEmpty(select);
            // Also covers a source that returned a table with no columns.
            if (_table == null || _table.Columns.Count == 0)
            {
                _table = DataUtils.CreateTable(_config);
                // TableName takes the select command's text.
                _table.TableName = select.CommandText;
            }
            if (_table == null || _table.Columns.Count == 0)
            {
                _appManager.SendConfigurationError("Не удалось определить колонки таблицы контроллера «" + GetDisplayName() + "»");
                return false;
            }
            // The configured key is applied only when Table has that column. An existing
            // single-column key on the same column is left as it is.
            string key = _config.PrimaryKey;
            if (!string.IsNullOrWhiteSpace(key) && _table.Columns.Contains(key))
            {
                DataColumn keyColumn = _table.Columns[key];
                if (_table.PrimaryKey.Length != 1 || _table.PrimaryKey[0] != keyColumn)
                {
                    _table.PrimaryKey = new DataColumn[] { keyColumn };
                }
            }
            // Links Table back to this controller through DataUtils.
            DataUtils.SetTableController(_table, this);
            return true;
        }

        /// <summary>
        /// A right needs the configuration, the connector's access to a named table and, where the
        /// operation has a command, a command the connector accepts.
        /// </summary>
        private void DetectRights(ConfigCommand select)
        {
            bool insert = true;
            bool update = true;
            bool delete = true;
            // Permissions are asked only for a named table. For other syntaxes, or when the
            // connector gives no answer, the connector side allows all three operations.
            if (select.Syntax == CommandSyntaxType.TableName)
            {
                DataPermissionSet permissions;
                if (_connector.GetTableAccess(select.CommandText, out permissions))
                {
                    insert = permissions.AllowInsert;
                    update = permissions.AllowUpdate;
                    delete = permissions.AllowDelete;
                }
            }
            // Example: if the connector allows inserts and the configuration allows adds, but the
            // connector rejects the insert command, _allowAdd is false. With no insert command at
            // all, the right stays true and adds go into Table.
            _allowAdd = insert && _config.AllowAdd() && CommandUsable(InsertCommandConfig);
            _allowUpdate = update && _config.AllowUpdate() && CommandUsable(UpdateCommandConfig);
            _allowDelete = delete && _config.AllowDelete() && CommandUsable(DeleteCommandConfig);
        }

        /// <summary>
        /// A missing command counts as usable, because the operation then works on Table.
        /// </summary>
        private bool CommandUsable(ConfigCommand command)
        {
            return command == null || _connector.ValidateConfigCommand(command);
        }

        public string GetDisplayName()
        {
            return _config == null ? "Контроллер таблицы" : _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public bool IsReadOnly()
        {
            return _readOnly;
        }

        /// <summary>
        /// Takes away the rights to add, change and delete.
        /// </summary>
        public void SetReadOnly()
        {
            _readOnly = true;
        }

        public void SetListenMapped(bool value)
        {
            ListenMapped = value;
        }

        /// <summary>
        /// Afterwards LoadData, SaveData and RefreshRow return false, since the connector is gone;
        /// _config stays set.
        /// </summary>
        public void Release()
        {
            if (_table != null)
            {
                DataUtils.EmptyDataTable(_table);
                _table.Dispose();
                _table = null;
            }
            if (_fieldsSet != null)
            {
                _fieldsSet.Release();
            }
            _connector = null;
            _appManager = null;
        }

        public void Dispose()
        {
            Release();
        }

        #endregion

        #region Load and save

        /// <summary>
        /// Reads Table anew for SelectContext; rows not saved are dropped. The views hear of it
        /// even when the reading fails and Table stays empty.
        /// </summary>
        public virtual bool LoadData()
        {
            if (_connector == null || _table == null)
            {
                return false;
            }
            ConfigCommand select = SelectCommandConfig;
            _table.Clear();
            bool loaded;
            // FillTable serves the first read and LoadTable every later one; DataLoaded records
            // which applies.
            if (DataLoaded)
            {
                loaded = _connector.LoadTable(select, _table, _selectContext);
            }
            else
            {
                loaded = _connector.FillTable(select, _table, _selectContext);
            }
            if (loaded)
            {
                // AcceptChanges marks the loaded rows Unchanged so that SaveData does not post
                // them back.
                _table.AcceptChanges();
                DataLoaded = true;
            }
            Raise(DataSourceChanged);
            return loaded;
        }

        /// <summary>
        /// Posts the changed rows of Table through the connector. The connector gets a copy,
        /// which it may read anew from the source; the copy's rows are then taken into Table by
        /// key, so the rows that views and editors hold stay the same objects.
        /// </summary>
        public bool SaveData()
        {
            if (_connector == null || _table == null)
            {
                return false;
            }
            // No pending changes means nothing to post. This counts as success and raises no
            // event.
            if (_table.GetChanges() == null)
            {
                return true;
            }
            // Copy keeps each row's state, so the connector sees which rows were added, modified
            // or deleted. The copy is disposed after its rows are taken.
            using (DataTable saved = _table.Copy())
            {
                // On failure Table keeps its pending changes. AutoSave callers then roll them back
                // with RejectChanges.
                if (!_connector.PostTable(CommandsSet, saved, _selectContext))
                {
                    return false;
                }
                TakeSavedRows(saved);
            }
            Raise(DataSourceChanged);
            return true;
        }

        /// <summary>
        /// Makes Table hold the saved rows: a row of the same key takes the saved values, a new
        /// key adds a row and a row whose key is gone is removed. Without a key the rows are
        /// replaced.
        /// </summary>
        private void TakeSavedRows(DataTable saved)
        {
            string keyField = KeyFieldName;
            // Keyless path: Table is emptied and refilled from the saved rows that are not
            // deleted. Rows held elsewhere become detached.
            if (string.IsNullOrEmpty(keyField) || !_table.Columns.Contains(keyField) || !saved.Columns.Contains(keyField))
            {
                _table.Clear();
                foreach (DataRow source in saved.Rows)
                {
                    if (source.RowState != DataRowState.Deleted)
                    {
                        _table.ImportRow(source);
                    }
                }
                _table.AcceptChanges();
                return;
            }
            // Accepting Table's changes first removes the rows it marked Deleted, so only live
            // rows are indexed by key.
            _table.AcceptChanges();
            Dictionary<object, DataRow> rows = new Dictionary<object, DataRow>();
            foreach (DataRow row in _table.Rows)
            {
                // Keys pass through DataKey.Normalize before indexing. A null result is not
                // indexed, and of a repeated key only the first row is.
                object key = DataKey.Normalize(row[keyField]);
                if (key != null && !rows.ContainsKey(key))
                {
                    rows.Add(key, row);
                }
            }
            HashSet<DataRow> kept = new HashSet<DataRow>();
            foreach (DataRow source in saved.Rows)
            {
                if (source.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                DataRow target;
                // A saved row with a known key updates that row in place. Any other saved row,
                // including one whose key normalizes to null, is imported as a new row.
                object key = DataKey.Normalize(source[keyField]);
                if (key != null && rows.TryGetValue(key, out target))
                {
                    DataUtils.RefreshRowValues(target, source);
                }
                else
                {
                    _table.ImportRow(source);
                    // ImportRow appends, so the imported row is the last one.
                    target = _table.Rows[_table.Rows.Count - 1];
                }
                kept.Add(target);
            }
            // Iterates a copy of the row list so that deleting cannot disturb the enumeration.
            foreach (DataRow row in new List<DataRow>(_table.Rows.Cast<DataRow>()))
            {
                if (!kept.Contains(row))
                {
                    row.Delete();
                }
            }
            // Example: Table keys 1, 2, 3 and saved keys 1, 3, 4 keep rows 1 and 3 as the same
            // objects with the saved values, add 4 and remove 2.
            _table.AcceptChanges();
        }

        public int ChangesCount()
        {
            if (_table == null)
            {
                return 0;
            }
            DataTable changes = _table.GetChanges();
            if (changes == null)
            {
                return 0;
            }
            // Added, modified and deleted rows count alike, and a row changed several times counts
            // once.
            int count = changes.Rows.Count;
            changes.Dispose();
            return count;
        }

        /// <summary>
        /// Rereads the row with the row command; without one, takes its values from a new
        /// selection.
        /// </summary>
        public bool RefreshRow(DataRow row)
        {
            // Detached rows are refused because they are not part of Table.
            if (_connector == null || row == null || row.RowState == DataRowState.Detached)
            {
                return false;
            }
            ConfigCommand rowCommand = SelectRowCommandConfig;
            // With a row command, the connector rereads the row itself and its result is returned.
            if (rowCommand != null)
            {
                return _connector.RefreshRow(row, rowCommand);
            }
            // Without a key a single row cannot be matched, so all of Table is reloaded, which
            // also drops unsaved changes.
            if (string.IsNullOrEmpty(KeyFieldName))
            {
                return LoadData();
            }
            // The whole selection is read again to find one row. If the row is missing from it,
            // the method returns false and the row is left unchanged.
            DataTable source = _connector.SelectTable(SelectCommandConfig, _selectContext);
            if (source == null)
            {
                return false;
            }
            DataRow sourceRow = FindRow(source, row[KeyFieldName]);
            bool found = sourceRow != null;
            if (found)
            {
                DataUtils.RefreshRowValues(row, sourceRow);
                // AcceptChanges makes the refreshed values the row's original values, so they are
                // not posted as changes.
                row.AcceptChanges();
            }
            source.Dispose();
            return found;
        }

        #endregion

        #region Add, update, delete

        /// <summary>
        /// Raises AddData on success and does not return the added row.
        /// </summary>
        public bool Add(GingerContext context)
        {
            DataRow row;
            return TryAddRow(context, out row);
        }

        /// <summary>
        /// Adds a record from the values and returns its row, or null.
        /// </summary>
        public DataRow AddRow(IGingerValuesContext context)
        {
            DataRow row;
            TryAddRow(context, out row);
            return row;
        }

        /// <summary>
        /// False when nothing was added. The row is null when the record was added but could not
        /// be found again, such as after an insert command whose source gives no key.
        /// </summary>
        private bool TryAddRow(IGingerValuesContext context, out DataRow row)
        {
            row = null;
            if (!AllowAdd)
            {
                SendMessage("Добавление записей не разрешено", MessageLevel.Warning);
                return false;
            }
            GingerContext values = new GingerContext(context);
            // Keys are captured before adding so that FindNewRow can spot the row whose key is
            // new.
            HashSet<object> keysBefore = CollectKeys();
            ConfigCommand insert = InsertCommandConfig;
            if (insert != null)
            {
                values.IgnoredPrefix = "@";
                if (!_connector.ExecuteCommand(insert, values))
                {
                    return false;
                }
                // After the insert command, Table is reloaded and the row is looked up by the key
                // value the caller supplied. Without such a value, FindNewRow is tried below.
                if (LoadData() && values.Contains(KeyFieldName))
                {
                    row = FindRow(_table, values[KeyFieldName]);
                }
            }
            else
            {
                // Without an insert command the row is built in Table: values are set, a blank
                // integer key is filled, and the row is added. An exception from any step, such as
                // a ConstraintException on Rows.Add, is reported and nothing is added.
                row = _table.NewRow();
                try
                {
                    SetRowValues(row, values);
                    InsureKeyValue(row);
                    _table.Rows.Add(row);
                }
                catch (Exception e)
                {
                    row = null;
                    SendMessage(e.Message, MessageLevel.Error);
                    return false;
                }
                // If the post fails, RejectChanges discards every pending change in Table, not
                // only this row.
                if (AutoSave && !SaveData())
                {
                    row = null;
                    _table.RejectChanges();
                    return false;
                }
            }
            // TakeSavedRows may have detached the row on its keyless path, so the row is located
            // again by comparing keys with those taken before.
            if (row == null || row.RowState == DataRowState.Detached)
            {
                row = FindNewRow(keysBefore);
            }
            Raise(AddData);
            return true;
        }

        public bool Update(GingerContext context)
        {
            if (!AllowUpdate)
            {
                SendMessage("Изменение записей не разрешено", MessageLevel.Warning);
                return false;
            }
            // The row is found by the key value in the context. With no key or no key value, row
            // is null: an update command still runs, but the Table path reports the record as not
            // found.
            DataRow row = string.IsNullOrEmpty(KeyFieldName) || !context.Contains(KeyFieldName) ? null : FindRow(_table, context[KeyFieldName]);
            return UpdateRow(row, context);
        }

        public bool Delete(GingerContext context)
        {
            if (!AllowDelete)
            {
                SendMessage("Удаление записей не разрешено", MessageLevel.Warning);
                return false;
            }
            DataRow row = string.IsNullOrEmpty(KeyFieldName) || !context.Contains(KeyFieldName) ? null : FindRow(_table, context[KeyFieldName]);
            // With a delete command, the command runs even when no row matches. A matching row is
            // then deleted and accepted so that SaveData does not post it again.
            if (DeleteCommandConfig != null)
            {
                context.IgnoredPrefix = "@";
                if (!_connector.ExecuteCommand(DeleteCommandConfig, context))
                {
                    return false;
                }
                if (row != null)
                {
                    row.Delete();
                    row.AcceptChanges();
                }
                Raise(DeleteData);
                return true;
            }
            if (row == null)
            {
                SendMessage("Запись для удаления не найдена", MessageLevel.Warning);
                return false;
            }
            // Without a command the row goes through DeleteRows, which posts the delete when
            // AutoSave is on.
            return DeleteRows(new DataRow[] { row }) == 1;
        }

        /// <summary>
        /// Writes the value into the row through the update command, or into Table.
        /// </summary>
        public bool SetValue(DataRow row, DataField df, object val)
        {
            if (row == null || df == null)
            {
                return false;
            }
            if (!AllowUpdate)
            {
                SendMessage("Изменение записей не разрешено", MessageLevel.Warning);
                return false;
            }
            // With an update command only this field's value is passed; UpdateRow joins it onto
            // the row's current values.
            if (UpdateCommandConfig != null)
            {
                GingerContext values = new GingerContext();
                values.Add(df.FieldName, val);
                return UpdateRow(row, values);
            }
            try
            {
                DataUtils.SetRowValue(row, df, val);
            }
            catch (Exception e)
            {
                // The message is also kept in the row's RowError.
                row.RowError = e.Message;
                SendMessage(e.Message, MessageLevel.Error);
                return false;
            }
            if (AutoSave && !SaveData())
            {
                // Only this row is rolled back, whereas the add and delete paths reject all of
                // Table.
                row.RejectChanges();
                return false;
            }
            Raise(UpdateData);
            return true;
        }

        /// <summary>
        /// Fields with no Column are read through the field itself; others take the row's column
        /// value through GetKeyValue.
        /// </summary>
        public object GetValue(DataRow row, DataField df)
        {
            if (df.Column == null)
            {
                return df.GetValue(row);
            }
            return df.GetKeyValue(row[df.Column]);
        }

        /// <summary>
        /// Runs the update command with the row's values joined by the new ones and rereads the
        /// row; without a command, writes the values into the row.
        /// </summary>
        private bool UpdateRow(DataRow row, GingerContext values)
        {
            ConfigCommand update = UpdateCommandConfig;
            if (update != null)
            {
                // The row's values form the base, with the new values joined on, so the command
                // gets every column. For example, row {ID=7, Name=A} with {Name=B} passes ID=7 and
                // Name=B.
                GingerContext context = row == null ? new GingerContext() : new GingerContext(row);
                context.Join(values, true);
                context.IgnoredPrefix = "@";
                if (!_connector.ExecuteCommand(update, context))
                {
                    return false;
                }
                // After the command the row is reread. If there is no row, or rereading fails, all
                // of Table is reloaded instead.
                if (row == null || !RefreshRow(row))
                {
                    LoadData();
                }
                Raise(UpdateData);
                return true;
            }
            if (row == null)
            {
                SendMessage("Запись для изменения не найдена", MessageLevel.Warning);
                return false;
            }
            try
            {
                SetRowValues(row, values);
            }
            catch (Exception e)
            {
                // RejectChanges undoes the columns already set before the one that failed.
                row.RejectChanges();
                SendMessage(e.Message, MessageLevel.Error);
                return false;
            }
            if (AutoSave && !SaveData())
            {
                row.RejectChanges();
                return false;
            }
            Raise(UpdateData);
            return true;
        }

        /// <summary>
        /// Deletes the rows and returns how many went.
        /// </summary>
        private int DeleteRows(DataRow[] rows)
        {
            int deleted = 0;
            ConfigCommand delete = DeleteCommandConfig;
            if (delete != null)
            {
                // With a command each row is deleted on its own. A row whose command fails is
                // skipped while the others still go, and the count tells how many succeeded.
                foreach (DataRow row in rows)
                {
                    GingerContext context = new GingerContext(row);
                    context.IgnoredPrefix = "@";
                    if (_connector.ExecuteCommand(delete, context))
                    {
                        row.Delete();
                        // AcceptChanges removes the row from Table so that a later SaveData does
                        // not post the delete again.
                        row.AcceptChanges();
                        deleted++;
                    }
                }
            }
            else
            {
                // Without a command, all rows are marked Deleted and posted together. A failed
                // post restores every row and returns 0.
                foreach (DataRow row in rows)
                {
                    row.Delete();
                    deleted++;
                }
                if (AutoSave && !SaveData())
                {
                    _table.RejectChanges();
                    return 0;
                }
            }
            if (deleted > 0)
            {
                Raise(DeleteData);
            }
            return deleted;
        }

        /// <summary>
        /// Values are matched to columns by name; a compaund item gives its key.
        /// </summary>
        private void SetRowValues(DataRow row, GingerContext values)
        {
            foreach (DataColumn column in _table.Columns)
            {
                // Read-only and auto-increment columns, and names absent from the values, are left
                // untouched, so those columns keep their current or default value.
                if (column.ReadOnly || column.AutoIncrement || !values.Contains(column.ColumnName))
                {
                    continue;
                }
                object value = values[column.ColumnName];
                DataField field = _fieldsSet.Find(column.ColumnName);
                // Configured fields convert the value through DataUtils.SetRowValue. Other columns
                // take the value raw, with null becoming DBNull.
                if (field != null)
                {
                    DataUtils.SetRowValue(row, field, value);
                }
                else
                {
                    if (value is CompaundItem)
                    {
                        value = ((CompaundItem)value).Key;
                    }
                    row[column] = value ?? DBNull.Value;
                }
            }
        }

        /// <summary>
        /// A new row without a value in an integer key takes the next number, as the database
        /// would give it; the value read back after saving replaces it.
        /// </summary>
        private void InsureKeyValue(DataRow row)
        {
            if (_table.PrimaryKey.Length != 1)
            {
                return;
            }
            DataColumn key = _table.PrimaryKey[0];
            if (key.AutoIncrement || !row.IsNull(key) || !IsIntegerType(key.DataType))
            {
                return;
            }
            // Example: live keys 3, 7 and 5 give the new row 8, and an empty Table gives 1.
            // Deleted rows are skipped, so a deleted highest key can be handed out again.
            long max = 0;
            foreach (DataRow r in _table.Rows)
            {
                if (r.RowState != DataRowState.Deleted && !r.IsNull(key))
                {
                    max = Math.Max(max, Convert.ToInt64(r[key]));
                }
            }
            // ChangeType turns the long back into the column's type. A value beyond that type's
            // range throws OverflowException, which the callers' catch reports.
            row[key] = Convert.ChangeType(max + 1, key.DataType);
        }

        /// <summary>
        /// Only the eight built-in integer types count; decimal and floating-point keys stay blank.
        /// </summary>
        private static bool IsIntegerType(Type type)
        {
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(sbyte);
        }

        /// <summary>
        /// Returns the normalized non-null keys of live rows, or an empty set when Table has no
        /// usable key.
        /// </summary>
        private HashSet<object> CollectKeys()
        {
            HashSet<object> keys = new HashSet<object>();
            if (string.IsNullOrEmpty(KeyFieldName) || !_table.Columns.Contains(KeyFieldName))
            {
                return keys;
            }
            foreach (DataRow row in _table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    object key = DataKey.Normalize(row[KeyFieldName]);
                    if (key != null)
                    {
                        keys.Add(key);
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// The row whose key was not in Table before; the last row when Table has no key.
        /// </summary>
        private DataRow FindNewRow(HashSet<object> keysBefore)
        {
            if (string.IsNullOrEmpty(KeyFieldName) || !_table.Columns.Contains(KeyFieldName))
            {
                // Without a key, the last row is taken as the new one.
                return _table.Rows.Count == 0 ? null : _table.Rows[_table.Rows.Count - 1];
            }
            foreach (DataRow row in _table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    object key = DataKey.Normalize(row[KeyFieldName]);
                    // Returns the first live row whose key was absent before; if several keys are
                    // new, the earliest in Table wins.
                    if (key != null && !keysBefore.Contains(key))
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A linear search that skips rows marked Deleted and compares keys with DataKey.AreEqual.
        /// It works on any table with the key column; RefreshRow uses it on a freshly selected
        /// table.
        /// </summary>
        private DataRow FindRow(DataTable table, object key)
        {
            string keyField = KeyFieldName;
            if (string.IsNullOrEmpty(keyField) || !table.Columns.Contains(keyField))
            {
                return null;
            }
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && DataKey.AreEqual(row[keyField], key))
                {
                    return row;
                }
            }
            return null;
        }

        #endregion

        #region Dialogs

        public DataRow ExecuteDialogAdd()
        {
            return ExecuteDialogAdd(null);
        }

        /// <summary>
        /// Asks the values of a new record, the given ones filled in, and adds it; a failed add
        /// asks again. The given values that have no editor are added as they are.
        /// </summary>
        public DataRow ExecuteDialogAdd(GingerContext context)
        {
            if (!AllowAdd)
            {
                return null;
            }
            ValueControllerSet controllers = new ValueControllerSet(GetDataFieldsForAdd());
            // Defaults are set first so that the given context values replace them.
            controllers.ResetToDefaultValues();
            if (context != null)
            {
                controllers.SetContextValues(context);
            }
            // The loop ends when the dialog is cancelled, returning null. The same controllers are
            // reused on each round, so a retry shows what was entered.
            while (_appManager.ExecuteValueControllersDialog(controllers, GetDisplayName()))
            {
                GingerContext values = new GingerContext();
                if (context != null)
                {
                    // The given values are joined first and the dialog values after them, as in
                    // the summary above.
                    values.Join(context, true);
                }
                values.Join(controllers.GetContext(), true);
                DataRow row;
                if (TryAddRow(values, out row))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the edit fields filled from the row and repeats the dialog until UpdateRow
        /// succeeds or the dialog is cancelled.
        /// </summary>
        public void ExecuteDialogEdit(DataRow row)
        {
            if (!AllowUpdate || row == null)
            {
                return;
            }
            ValueControllerSet controllers = new ValueControllerSet(GetDataFieldsForEdit(), new GingerContext(row));
            while (_appManager.ExecuteValueControllersDialog(controllers, GetDisplayName()))
            {
                if (UpdateRow(row, controllers.GetContext()))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Asks once to confirm the whole selection, then reports how many rows failed; for
        /// example, 5 selected and 3 deleted reports 2.
        /// </summary>
        public void ExecuteDialogDelete(DataRow[] rows)
        {
            if (!AllowDelete || rows == null || rows.Length == 0)
            {
                return;
            }
            if (!_appManager.Confirm("Удалить записей: " + rows.Length + "?", MessageLevel.Warning))
            {
                return;
            }
            int deleted = DeleteRows(rows);
            if (deleted != rows.Length)
            {
                SendMessage("Не удалось удалить записей: " + (rows.Length - deleted), MessageLevel.Warning);
            }
        }

        /// <summary>
        /// The parameters of the insert command, or the editable columns that the source does not
        /// fill by itself.
        /// </summary>
        public DataFieldSet GetDataFieldsForAdd()
        {
            DataFieldSet result = new DataFieldSet(_appManager);
            ConfigCommand insert = InsertCommandConfig;
            if (insert != null)
            {
                // Field descriptions come from the connector's parameter info for the command,
                // combined with the command's configured parameters.
                DataUtils.RetrieveDataFieldSet(result, _connector.GetNativeInfoParameters(insert), insert.GetConfigParametersList());
                return result;
            }
            foreach (DataField field in _fieldsSet)
            {
                int index = _table.Columns.IndexOf(field.FieldName);
                // Virtual fields, non-editable fields and fields without a column are skipped, and
                // so are auto-increment and read-only columns.
                if (field.IsVirtual || !field.Editable || index < 0)
                {
                    continue;
                }
                DataColumn column = _table.Columns[index];
                if (!column.AutoIncrement && !column.ReadOnly)
                {
                    // Clones keep later changes, such as the Editable flag set for edit, off the
                    // controller's own fields.
                    result.Add(field.Clone());
                }
            }
            return result;
        }

        /// <summary>
        /// The parameters of the update command, or the fields of Table; the key is shown but not
        /// editable.
        /// </summary>
        public DataFieldSet GetDataFieldsForEdit()
        {
            DataFieldSet result = new DataFieldSet(_appManager);
            ConfigCommand update = UpdateCommandConfig;
            if (update != null)
            {
                DataUtils.RetrieveDataFieldSet(result, _connector.GetNativeInfoParameters(update), update.GetConfigParametersList());
            }
            else
            {
                foreach (DataField field in _fieldsSet)
                {
                    if (!field.IsVirtual && _table.Columns.Contains(field.FieldName))
                    {
                        result.Add(field.Clone());
                    }
                }
            }
            // Applies to both sources: a field matching an auto-increment, read-only or
            // primary-key column is locked. Fields without a Table column stay editable.
            for (int i = 0; i < result.Count; i++)
            {
                int index = _table.Columns.IndexOf(result[i].FieldName);
                if (index >= 0 && (_table.Columns[index].AutoIncrement || _table.Columns[index].ReadOnly || Array.IndexOf(_table.PrimaryKey, _table.Columns[index]) >= 0))
                {
                    result[i].Editable = false;
                }
            }
            return result;
        }

        #endregion

        #region Import, views and totals

        public DataFieldSet GetDataFieldsForImport()
        {
            return GetDataFieldsForAdd();
        }

        /// <summary>
        /// Adds every row of the source; a row that fails keeps the error in its RowError.
        /// </summary>
        public void Import(DataTable sourceTable)
        {
            if (!AllowAdd)
            {
                SendMessage("Добавление записей не разрешено", MessageLevel.Warning);
                return;
            }
            ConfigCommand insert = InsertCommandConfig;
            if (insert != null)
            {
                // With an insert command the whole source table goes to the connector and Table is
                // reloaded; this path sets no RowError.
                _connector.ExecuteCommand(insert, sourceTable, true);
                LoadData();
                Raise(AddData);
                return;
            }
            List<DataRow> added = new List<DataRow>();
            foreach (DataRow source in sourceTable.Rows)
            {
                DataRow row = _table.NewRow();
                try
                {
                    SetRowValues(row, new GingerContext(source));
                    InsureKeyValue(row);
                    _table.Rows.Add(row);
                    // The source row, not the new one, is remembered so that a failed save can
                    // mark it.
                    added.Add(source);
                }
                catch (Exception e)
                {
                    source.RowError = e.Message;
                }
            }
            // A failed post rolls back all of Table's changes and marks each source row that had
            // been added. Rows that failed earlier keep their own error.
            if (AutoSave && !SaveData())
            {
                _table.RejectChanges();
                foreach (DataRow source in added)
                {
                    source.RowError = "Не сохранено";
                }
                return;
            }
            Raise(AddData);
        }

        /// <summary>
        /// The view the configuration names, built with this controller, or the rows view.
        /// </summary>
        public virtual IGingerDataObjectsCollection CreateView()
        {
            if (string.IsNullOrWhiteSpace(_config.ViewCollectionType))
            {
                return new GingerDataRowsView(this);
            }
            try
            {
                // Type.GetType with true throws for an unknown name. If there is no constructor
                // taking IDataTableController, GetConstructor returns null and the Invoke call
                // throws. Either way the error becomes a warning and the rows view is used.
                Type viewType = Type.GetType(_config.ViewCollectionType, true);
                return viewType.GetConstructor(new Type[] { typeof(IDataTableController) }).Invoke(new object[] { this }) as IGingerDataObjectsCollection;
            }
            catch (Exception e)
            {
                _appManager.SendMessage(e, GetDisplayName(), MessageLevel.Warning);
                return new GingerDataRowsView(this);
            }
        }

        /// <summary>
        /// Adds one total for each field that has a total type and a matching column, using the
        /// field's format.
        /// </summary>
        public DataViewTotalCalculator ProduceTotalCalculator()
        {
            DataViewTotalCalculator calculator = new DataViewTotalCalculator();
            foreach (DataField field in _fieldsSet)
            {
                if (field.Total != TotalType.None && _table.Columns.Contains(field.FieldName))
                {
                    calculator.Add(_table.Columns[field.FieldName], field.Total, field.Format);
                }
            }
            return calculator;
        }

        #endregion

        #region Listening collections

        public void AddListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollections.Contains(collection))
            {
                return;
            }
            _listenCollections.Add(collection);
            ListenCollectionAdd?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollections.Remove(collection))
            {
                ListenCollectionRemoved?.Invoke(this, EventArgs.Empty);
            }
        }

        public int GetListenCollectionCount()
        {
            return _listenCollections.Count;
        }

        #endregion

        /// <summary>
        /// Builds new event args carrying this controller for each raise; a null handler means no
        /// subscribers.
        /// </summary>
        private void Raise(EventHandler<DataControllerEventArgs> handler)
        {
            handler?.Invoke(this, new DataControllerEventArgs(this));
        }

        /// <summary>
        /// Does nothing after Release, when the manager is null.
        /// </summary>
        private void SendMessage(string message, MessageLevel level)
        {
            _appManager?.SendMessage(message, GetDisplayName(), level);
        }
    }
}
