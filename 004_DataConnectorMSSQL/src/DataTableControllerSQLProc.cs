/*
 * Keeps an in-memory DataTable in step with a SQL database by pairing one SQL data connector with
 * a set of configured commands for select, select-row, insert, update and delete. SetAppManager
 * must run first: it stores the configuration and applies its extended properties, then resolves
 * the connector and validates the select command. It then creates a key-indexed empty table, maps
 * data fields and decides which of add, update, delete and in-place editing are allowed. LoadData
 * fills the table. Each write runs a command through the connector and then re-reads one row by
 * key through the select-row command, falling back to a reload or a refresh of every row. Dialog
 * methods first gather values through value controllers shown by the app manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using GingerCore;
using GingerCore.Config;
using GingerCore.Helpers;

namespace DataConnectorMSSQL
{
    /// <summary>
    /// Controller for one configured table. Most members read _config without a null check, so
    /// SetAppManager or SetConfig must have set it first; only GetDescription and GetDisplayName
    /// tolerate a null configuration.
    /// </summary>
    [ConfigHidden()]
    public class DataTableControllerSQLProc : IDataTableController
    {

        #region - Properties

        /// <summary>
        /// Chosen among SQLDataConnector entries. GetDataConnector and SetDataConnector resolve it
        /// through the app manager, and LoadDataFirstTime refuses a select command whose own
        /// DataConnectorID differs from this value.
        /// </summary>
        [Configurable(typeof(ConfigDataConnector))]
        [SelectType(typeof(SQLDataConnector))]
        [ConfigPropertyName("DataConnectorID")]        
        public int DataConnectorID { get; set; }

        /// <summary>
        /// The one required command. Its ContextConfig filter limits choices to commands of the
        /// connector chosen above through the [DataConnectorID] placeholder. CheckSelectCommand
        /// fails SetAppManager when it cannot be resolved.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 0 AND DataConnectorID = [DataConnectorID]")]
        [ConfigPropertyName("CommandSelectID")]
        public int CommandSelectID { get; set; }

        /// <summary>
        /// Optional command run with only the primary key to fetch a single row. When it does not
        /// resolve, every write path falls back to a full reload or to RefreshRows, and
        /// Select-method in-place edits are refused.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 5 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandSelectRowID")]
        public int CommandSelectRowID { get; set; }

        /// <summary>
        /// Optional. AllowAdd stays false unless this resolves to a command that the connector's
        /// ValidateConfigCommand accepts.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 1 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandInsertID")]
        public int CommandInsertID { get; set; }

        /// <summary>
        /// Optional. It drives AllowUpdate and _updateValuesController, which in turn limits which
        /// fields LinkInplaceEditors makes editable.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 2 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandUpdateID")]
        public int CommandUpdateID { get; set; }

        /// <summary>
        /// Optional. It only decides AllowDelete; deletes take their values straight from the row
        /// or the given context.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ContextConfig("Method = 3 AND DataConnectorID = [DataConnectorID]"), ConfigOptional()]
        [ConfigDisposable(0)]
        [ConfigPropertyName("CommandDeleteID")]
        public int CommandDeleteID { get; set; }

        /// <summary>
        /// Each of these five properties looks its ID up in the ConfigManager command list on every
        /// access, so a changed ID takes effect at once. All of them dereference _config.
        /// </summary>
        public ConfigCommand SelectCommandConfig
        {
            get { return _config.ConfigManager.Commands.Find(this.CommandSelectID); }
        }
        public ConfigCommand SelectRowCommandConfig
        {
            get { return _config.ConfigManager.Commands.Find(this.CommandSelectRowID); }            
        }
        public ConfigCommand InsertCommandConfig
        {
            get { return _config.ConfigManager.Commands.Find(this.CommandInsertID); }            
        }
        public ConfigCommand UpdateCommandConfig
        {
            get { return _config.ConfigManager.Commands.Find(this.CommandUpdateID); }            
        }
        public ConfigCommand DeleteCommandConfig
        {
            get { return _config.ConfigManager.Commands.Find(this.CommandDeleteID); }            
        }
        #endregion

        #region - Members

        /// <summary>
        /// Set by SetAppManager or SetConfig. Source of PrimaryKey, LoadModel, the field set and
        /// the in-edit set.
        /// </summary>
        private ConfigDataTableController _config;
        /// <summary>
        /// Set by SetAppManager and cleared by Release.
        /// </summary>
        private GingerAppManager _appManager;
        private GingerCore.Config.ConfigCommandSet _commandsSet;
        /// <summary>
        /// Cache for the connector: GetDataConnector fills it lazily, while SetDataConnector
        /// overwrites it. ReloadData does not use it and asks the app manager each time.
        /// </summary>
        private SQLDataConnector _dataConnector;
        /// <summary>
        /// Rebuilt by CreateTable with exactly one primary-key column, so Rows.Find can locate any
        /// row from a single key value.
        /// </summary>
        private DataTable _table;
        private bool _dataLoaded;
        /// <summary>
        /// Parameter values passed to the select command on every fill and by RefreshRows.
        /// SelectContext returns this same instance, so callers can change it before LoadData.
        /// </summary>
        private GingerContext _selectContext = new GingerContext();
        private DataFieldSet _fieldsSet;

        /// <summary>
        /// Holds one value controller per input parameter of the select command and is rebuilt by
        /// CheckSelectCommand.
        /// </summary>
        private ValueControllerSet _selectController;
        /// <summary>
        /// Filled by CheckInsertCommand and CheckUpdateCommand, then reused by the add and edit
        /// dialogs.
        /// </summary>
        private ValueControllerSet _addValuesController;
        private ValueControllerSet _updateValuesController;

        /// <summary>
        /// Listener collections. AddListenCollection keeps duplicates out of the list.
        /// </summary>
        protected List<IGingerDataRowsCollection> _listenCollectionsList = new List<IGingerDataRowsCollection>();


        #endregion

        #region - Private Methods

        private bool CheckSelectCommand()
        {
            // Check for commands existance

            if (this.SelectCommandConfig == null)
            {
                _appManager.SendMessage("Select command not defined!", this.GetDisplayName(), MessageLevel.Error);
                return false;
            }

            if (!this.DataConnector.ValidateConfigCommand(this.SelectCommandConfig))
            {
                _appManager.SendMessage("Access denied", this.GetDisplayName(), MessageLevel.Error);
                return false;
            }

            // ChecK for parameters to create value controlers

            ConfigParametersList cpList = this.SelectCommandConfig.GetConfigParametersList();
            NativeInfoParameter[] niParamsList = this.DataConnector.GetNativeInfoParameters(this.SelectCommandConfig);
            // Clearing first keeps a repeated call from stacking duplicate controllers.
            _selectController.Clear();
            for (int i = 0; i < niParamsList.Length; i++)
            {

                if (niParamsList[i].ParameterDirection == ParameterDirectionConfig.In)
                {
                    ConfigParameter cp = cpList.GetParameterByName(niParamsList[i].ParameterName);
                    if (cp != null)
                    {
                        ValueController vc = new ValueController(cp);
                        _selectController.Add(vc);
                    }
                    else
                    {
                        ValueController vc = new ValueController(niParamsList[i].ToDataField());
                        _selectController.Add(vc);
                    }
                }
            }
            return true;

        }



        /// <summary>
        /// Sets AllowAdd. On success it fills _addValuesController from native parameters,
        /// configured parameters and the current DataFields, so it has to run after the fields are
        /// retrieved in SetAppManager.
        /// </summary>
        private void CheckInsertCommand()
        {
            if (this.InsertCommandConfig == null)
            {
                this.AllowAdd = false;
                return;
            }

            if (!this.DataConnector.ValidateConfigCommand(this.InsertCommandConfig))
            {
                this.AllowAdd = false;
                return;
            }

            ConfigParametersList cpList = this.InsertCommandConfig.GetConfigParametersList();
            NativeInfoParameter[] niParamsList = this.DataConnector.GetNativeInfoParameters(this.InsertCommandConfig);
            DataUtils.RetriveValuesController(_addValuesController, niParamsList, cpList, this.DataFields);

            this.AllowAdd = true;
        }

        /// <summary>
        /// Works like CheckInsertCommand but sets AllowUpdate and fills _updateValuesController.
        /// LinkInplaceEditors relies on that controller being filled first.
        /// </summary>
        private void CheckUpdateCommand()
        {
            if (this.UpdateCommandConfig == null)
            {
                this.AllowUpdate = false;
                return;
            }

            if (!this.DataConnector.ValidateConfigCommand(this.UpdateCommandConfig))
            {
                this.AllowUpdate = false;
                return;
            }

            ConfigParametersList cpList = this.UpdateCommandConfig.GetConfigParametersList();
            NativeInfoParameter[] niParamsList = this.DataConnector.GetNativeInfoParameters(this.UpdateCommandConfig);
            DataUtils.RetriveValuesController(_updateValuesController, niParamsList, cpList, this.DataFields);

            this.AllowUpdate = true;
        }

        /// <summary>
        /// Only resolves and validates the delete command. No value controller is built because
        /// deletes read their values from rows or contexts.
        /// </summary>
        private void CheckDeleteCommand()
        {
            if (this.DeleteCommandConfig == null)
            {
                this.AllowDelete = false;
                return;
            }

            if (!this.DataConnector.ValidateConfigCommand(this.DeleteCommandConfig))
            {
                this.AllowDelete = false;
                return;
            }

            this.AllowDelete = true;
        }


        /// <summary>
        /// Empties, clears and disposes any previous table, then asks the connector for an empty
        /// table shaped by the select command. A key of anything but one column is replaced by the
        /// configured PrimaryKey column, because every lookup here calls Rows.Find with a single
        /// value. A null result leaves _table null, which SetAppManager treats as failure.
        /// </summary>
        private void CreateTable()
        {
            if (_table != null)
            {
                DataUtils.EmptyDataTable(_table);
                _table.Columns.Clear();
                _table.Dispose();
            }
            _table = this.DataConnector.SelectTableEmpty(this.SelectCommandConfig);
            if (_table == null)
                return;
            if (_table.PrimaryKey.Length != 1)
                _table.PrimaryKey = new DataColumn[] { _table.Columns[_config.PrimaryKey] };

            // Called only once the key is fixed, to register this controller with the table
            // through DataUtils.
            DataUtils.SetTableController(_table, this);
        }


        private bool AllParametersHaveSource(ConfigCommand cmd)
        {
            ConfigParameter[] paramsList = cmd.GetConfigParameters();
            for (int i = 0; i < paramsList.Length; i++)
            {
                if (paramsList[i].Direction != ParameterDirectionConfig.Out && this.Table.Columns.IndexOf(SQLDataConnector.GetParameterValueSourceName(paramsList[i])) < 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// First marks every field non-editable, then re-enables them one by one. A configured
        /// in-edit entry wins, and then the field is editable only if the app manager supplies an
        /// editor for its ID. Without such an entry, the field's own in-edit command decides
        /// through the checks below.
        /// </summary>
        private void LinkInplaceEditors()
        {
            for (int i = 0; i < this.DataFields.Count; i++)
            {
                this.DataFields[i].Editable = false;
                this.DataFields[i].EditableInList = false;
                // If the configuraiton contain inedit for this data field -> link for his inplace editor from application

                if (this.Configuration.ConfigInEditSet.Contains(this.DataFields[i].FieldName))
                {
                    ConfigInEditItem cInEdit = this.Configuration.ConfigInEditSet.GetConfig(this.DataFields[i].FieldName);
                    this.DataFields[i].Editor = this.AppManager.GetInplaceEditor(cInEdit.ID);
                    // If the desired editor exists in the application
                    if (this.DataFields[i].Editor != null)
                    {
                        this.DataFields[i].Editable = true;
                        this.DataFields[i].EditableInList = true;
                    }
                }
                else // Check if the data field have inedit command to support inplace edit (Internal)
                {
                    ConfigCommand cmdConfig = this.DataFields[i].GetIneditCommandConfig();
                    if (cmdConfig != null)
                    {
                        
                        // if the the command is execute with key -> need to have key field in the current set
                        if (cmdConfig.Method != CommandMethod.Execute || this.Table.Columns.IndexOf(this.DataFields[i].IneditKeyFieldName) >= 0)
                        {
                            // A Select command is accepted only when all its input parameters can
                            // be read from table columns.
                            if (cmdConfig.Method != CommandMethod.Select || this.AllParametersHaveSource(cmdConfig))
                            {

                                // I row editable is set and the editing is also defined on the edit set, the row identifier will not be allowed to be editable
                                if (this._updateValuesController == null || !this._updateValuesController.Contains(this.DataFields[i].FieldName))
                                {
                                    this.DataFields[i].Editable = true;
                                    this.DataFields[i].EditableInList = true;
                                }
                            }
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Resolves the connector on first use. The direct cast throws InvalidCastException if the
        /// app manager returns another connector type, unlike the 'as' cast in SetDataConnector.
        /// </summary>
        private SQLDataConnector GetDataConnector()
        {
            if (_dataConnector == null)
            {
                _dataConnector = (SQLDataConnector)_appManager.GetDataConnector(this.DataConnectorID);
            }
            return _dataConnector;
        }


        /// <summary>
        /// Checks that the select command exists and belongs to this connector, then fills _table
        /// using SelectContext. DataLoaded stores the result, and DataSourceChanged is raised only
        /// on success.
        /// </summary>
        private bool LoadDataFirstTime()
        {
            if (this.SelectCommandConfig == null)
            {
                _appManager.SendMessage("Select command is empty!", this.GetDisplayName(), MessageLevel.Error);
                return false;
            }
            if (this.SelectCommandConfig.DataConnectorID != this.DataConnectorID)
            {
                _appManager.SendMessage("Select command data connector not equal controller data connector!", this.GetDisplayName(), MessageLevel.Error);
                return false;
            }
            this.DataLoaded = this.DataConnector.FillTable(this.SelectCommandConfig, _table, this.SelectContext);
            if (this.DataLoaded)
                this.DataSourceChanged?.Invoke(this, new DataControllerEventArgs(this));
            return this.DataLoaded;
        }


        /// <summary>
        /// Skips the first-load checks. A failure sets DataLoaded to false, so the next LoadData
        /// goes back through LoadDataFirstTime and its checks.
        /// </summary>
        private bool ReloadData()
        {
            SQLDataConnector dataConnector = (SQLDataConnector)_appManager.GetDataConnector(this.DataConnectorID);
            this.DataLoaded = dataConnector.FillTable(this.SelectCommandConfig, _table, this.SelectContext);
            if (this.DataLoaded)
                this.DataSourceChanged?.Invoke(this, new DataControllerEventArgs(this));
            return this.DataLoaded;
        }


        /// <summary>
        /// Builds a new set on every CommandsSet access, reflecting the current command IDs.
        /// </summary>
        private ConfigCommandSet GetCommandsSet()
        {
            return new ConfigCommandSet(this)
            {
                SelectCommand = this.SelectCommandConfig,
                SelectRowCommand = this.SelectRowCommandConfig,
                InsertCommand = this.InsertCommandConfig,
                UpdateCommand = this.UpdateCommandConfig,
                DeleteCommand = this.DeleteCommandConfig
            };
        }

        /// <summary>
        /// The 'as' cast turns a connector of another type into false, which stops SetAppManager.
        /// </summary>
        private bool SetDataConnector()
        {
            _dataConnector = _appManager.GetDataConnector(this.DataConnectorID) as SQLDataConnector;
            if (_dataConnector == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Runs the select-row command with a context holding only the primary key under the
        /// configured key name. It succeeds only when rows come back and AddTableFromOther reports
        /// exactly one row added to _table. Example: a key that matches two returned rows gives
        /// false.
        /// </summary>
        private bool AddDataRowByKey(object primaryKey)
        {
            if (this.SelectRowCommandConfig == null)
            {
                return false;
            }
            // Every command context built here uses "@" as IgnoredPrefix, so all of them match
            // parameter names the same way.
            GingerContext cont = new GingerContext();
            cont.IgnoredPrefix = "@";
            cont.Add(_config.PrimaryKey, primaryKey);
            DataTable table = this.DataConnector.SelectTable(this.SelectRowCommandConfig, cont);
            if (table == null)
            {
                return false;
            }
            if (table.Rows.Count == 0)
            {
                return false;
            }
            bool result = DataUtils.AddTableFromOther(_table, table, false).Length == 1;

            DataUtils.EmptyDataTable(table);
            table.Dispose();
            return result;
        }


        /// <summary>
        /// Same single-key lookup, using the row's own key value, and then copies the first
        /// returned row's values into the given row in place.
        /// </summary>
        private bool RefreshDataRowBySelectRowCommand(DataRow row)
        {
            if (this.SelectRowCommandConfig == null)
            {
                return false;
            }
            GingerContext cont = new GingerContext();
            cont.IgnoredPrefix = "@";
            cont.Add(_config.PrimaryKey, row[_config.PrimaryKey]);
            DataTable table = this.DataConnector.SelectTable(this.SelectRowCommandConfig, cont);
            if (table == null)
            {
                return false;
            }
            if (table.Rows.Count == 0)
            {
                return false;
            }
            DataUtils.RefreshRowValues(row, table.Rows[0], true);
            DataUtils.EmptyDataTable(table);
            table.Dispose();
            return true;
        }



        /// <summary>
        /// Re-runs the full select and updates only rows already in _table, matching them by key.
        /// Rows new in the database are not added, and rows missing from it are not removed here.
        /// </summary>
        private void RefreshRows()
        {
            DataTable table = this.DataConnector.SelectTable(this.SelectCommandConfig, this.SelectContext);
            if (table == null)
                return;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = _table.Rows.Find(table.Rows[i][_config.PrimaryKey]);
                if (row != null)
                {
                    DataUtils.RefreshRowValues(row, table.Rows[i], true);
                }
            }
            DataUtils.EmptyDataTable(table);
            table.Dispose();
        }


        private void SetRowValue(DataRow row, DataField df, object val)
        {
            DataUtils.SetRowValue(row, df, val);
        }

        #endregion

        #region - Interfaces implementations

        #region - IDataTableController interface
        /// <summary>
        /// Null before SetAppManager succeeds or when CreateTable got no table.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return _table;
            }
        }



        public DataExchangeMode ExchangeMode
        {
            get
            {
                return DataExchangeMode.InOut;
            }
        }

        public bool AutoSave
        {
            get { return true; }
        }

        /// <summary>
        /// Reads Table, so it needs a created table.
        /// </summary>
        public int Count
        {
            get
            {
                return Table.Rows.Count;
            }
        }

        /// <summary>
        /// The specific LoadModel for the single controller
        /// </summary>
        public DataLoadModel LoadModel
        {
            get
            {
                return _config.LoadModel;
            }
        }



        public GingerContext SelectContext
        {
            get
            {
                return _selectContext;
            }
        }



        /// <summary>
        /// Goes through GetDataConnector, so the first access resolves and caches the connector.
        /// </summary>
        public SQLDataConnector DataConnector
        {
            get
            {
                return this.GetDataConnector();
            }
        }



        public ConfigCommandSet CommandsSet
        {
            get
            {
                return this.GetCommandsSet();
            }
        }

        /// <summary>
        /// Set by LoadDataFirstTime and ReloadData; LoadData uses it to choose between them.
        /// </summary>
        public bool DataLoaded { get; private set; }

        /// <summary>
        /// AllowAdd, AllowUpdate and AllowDelete are set only by the Check methods during
        /// SetAppManager.
        /// </summary>
        public bool AllowAdd { get; private set; }

        public bool AllowUpdate { get; private set; }

        public bool AllowDelete { get; private set; }

        public DataFieldSet DataFields
        {
            get
            {
                return _fieldsSet;
            }
        }

        public bool ListenMapped { get; private set; }


        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }

        public GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
        }

        public string KeyFieldName
        {
            get
            {
                return _config.PrimaryKey;
            }
        }

        public ConfigDataTableController Configuration
        {
            get
            {
                return _config;
            }
        }

        public event EventHandler<DataControllerEventArgs> AddData;
        public event EventHandler<DataControllerEventArgs> UpdateData;
        public event EventHandler<DataControllerEventArgs> DeleteData;

        /// <summary>
        /// Raised after a successful first load or reload.
        /// </summary>
        public event EventHandler<DataControllerEventArgs> DataSourceChanged;

        public event EventHandler ListenCollectionAdd;
        public event EventHandler ListenCollectionRemoved;

        #endregion

        #region - IDataController

        /// <summary>
        /// Reports whether any change is pending, not how many. Example: three modified rows still
        /// give 1.
        /// </summary>
        public int ChangesCount()
        {
            if (Table.GetChanges() == null)
                return 0;
            return 1;
        }

        public void Dispose()
        {
            Release();
        }



        /// <summary>
        /// Runs the insert command with the caller's context. If the context then holds the primary
        /// key, it tries to add just that row through the select-row command, then a reload, then
        /// LoadData. Without a key it warns and loads everything. A failed insert returns false and
        /// leaves the table untouched.
        /// </summary>
        public bool Add(GingerContext context)
        {
            context.IgnoredPrefix = "@";
            if (DataConnector.ExecuteCommand(this.InsertCommandConfig, context))
            {
                if (context.Contains(_config.PrimaryKey))
                {
                    if (this.SelectRowCommandConfig != null)
                    {
                        if (AddDataRowByKey(context[_config.PrimaryKey]))
                        {
                            return true;
                        }
                    }
                    if (ReloadData())
                    {
                        return true;
                    }
                    return this.LoadData();
                }
                else
                {
                    _appManager.SendMessage("Primary key not defined!", GetDisplayName(), MessageLevel.Warning);
                    return this.LoadData();
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same insert path as Add but returns the row found by key. It gives null when
        /// the insert fails or no key is available. The reload result is not checked, so Find
        /// decides what is returned.
        /// </summary>
        public DataRow AddRow(IGingerValuesContext rawContext)
        {
            GingerContext context = new GingerContext(rawContext);
            context.IgnoredPrefix = "@";
            if (DataConnector.ExecuteCommand(this.InsertCommandConfig, context))
            {
                if (context.Contains(_config.PrimaryKey))
                {
                    if (this.SelectRowCommandConfig != null)
                    {
                        if (AddDataRowByKey(context[_config.PrimaryKey]))
                        {
                            return this._table.Rows.Find(context[_config.PrimaryKey]);
                        }
                    }
                    this.ReloadData();
                    return this._table.Rows.Find(context[_config.PrimaryKey]);
                }
                else
                {
                    _appManager.SendMessage("Primary key not defined!", GetDisplayName(), MessageLevel.Warning);
                    return null;
                }
            }
            return null;
           
        }
         
        /// <summary>
        /// After a successful update it refreshes the matching row through the select-row command,
        /// falling back to RefreshRows. It returns true whenever the update command succeeded, even
        /// if no local row was found.
        /// </summary>
        public bool Update(GingerContext context)
        {
            context.IgnoredPrefix = "@";
            if (this.DataConnector.ExecuteCommand(this.UpdateCommandConfig, context))
            {
                if (this.SelectRowCommandConfig != null)
                {
                    DataRow row = _table.Rows.Find(context[_config.PrimaryKey]);
                    if (row != null && this.RefreshDataRowBySelectRowCommand(row))
                        return true;
                }
                this.RefreshRows();
                return true;
            }
            return false;
        }



        /// <summary>
        /// The row is looked up before the command runs. Delete followed by AcceptChanges removes
        /// it from the table outright instead of leaving a pending deletion for SaveData.
        /// </summary>
        public bool Delete(GingerContext context)
        {
            context.IgnoredPrefix = "@";
            DataRow row = _table.Rows.Find(context[_config.PrimaryKey]);
            if (this.DataConnector.ExecuteCommand(this.DeleteCommandConfig, context))
            {
                if (row != null)
                {
                    row.Delete();
                    row.AcceptChanges();
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Returns null without showing a dialog when inserts are not allowed.
        /// </summary>
        public DataRow ExecuteDialogAdd()
        {
            if (!this.AllowAdd)
                return null;

            return this.ExecuteValuesControllerAdd(null);
        }



        public DataRow ExecuteDialogAdd(GingerContext context)
        {
            if (!this.AllowAdd)
                return null;
            return this.ExecuteValuesControllerAdd(context);
        }



        /// <summary>
        /// Resets the add controller to defaults, overlays any given values, and returns null if
        /// the dialog is cancelled. The entered values go into a new context. After a successful
        /// insert it follows the same key and reload steps as AddRow, returning null when the
        /// reload fails.
        /// </summary>
        private DataRow ExecuteValuesControllerAdd(GingerContext defaultValuesContext)
        {
            _addValuesController.ResetToDefaultValues();
            if (defaultValuesContext != null)
            {
                _addValuesController.SetContextValues(defaultValuesContext);
            }
            if (!_appManager.ExecuteValueControllersDialog(_addValuesController, GetDisplayName()))
            {
                return null;
            }
            GingerContext context = new GingerContext();
            context.IgnoredPrefix = "@";

            _addValuesController.FillContext(context, false);
            if (DataConnector.ExecuteCommand(this.InsertCommandConfig, context))
            {
                if (context.Contains(_config.PrimaryKey))
                {
                    if (this.SelectRowCommandConfig != null)
                    {
                        if (this.AddDataRowByKey(context[_config.PrimaryKey]))
                        {
                            return this._table.Rows.Find(context[_config.PrimaryKey]);
                        }
                    }
                    if (this.ReloadData())
                    {
                        return this._table.Rows.Find(context[_config.PrimaryKey]);
                    }
                    return null;
                }
                else
                {
                    _appManager.SendMessage("Primary key not defined!", GetDisplayName(), MessageLevel.Warning);
                    return null;
                }
            }
            else
            {
                // A failed insert calls this method again with the values just entered, so the
                // dialog reopens prefilled. This repeats until an insert succeeds or the user
                // cancels.
                return ExecuteValuesControllerAdd(context);
            }
        }



        /// <summary>
        /// Asks for confirmation with the row count, then runs the delete command once per row,
        /// using a context built from that row. Only successful rows are removed locally, after the
        /// loop. Example: 5 rows with 2 failures sends one warning about 2 rows and removes 3.
        /// </summary>
        public void ExecuteDialogDelete(DataRow[] rows)
        {
            if(_appManager.VisualComponentsManager.ConfirmDeleteDialog(rows.Length, GetDisplayName()))
            {
                List<DataRow> rowsOk = new List<DataRow>();


                for (int i = 0; i < rows.Length; i++)
                {

                    GingerContext ct = new GingerContext(rows[i]);
                    ct.IgnoredPrefix = "@";
                    if (DataConnector.ExecuteCommand(this.DeleteCommandConfig, ct))
                    { 
                        rowsOk.Add(rows[i]);
                    }
                }
                if (rowsOk.Count != rows.Length)
                {
                    int errCount = rows.Length - rowsOk.Count;
                    _appManager.SendMessage(string.Format("Unbale to delete {0} rows", errCount), GetDisplayName(), MessageLevel.Warning);
                }
                for (int i = 0; i < rowsOk.Count; i++)
                {
                    rowsOk[i].Delete();
                    rowsOk[i].AcceptChanges();
                }
            }
        }
        /// <summary>
        /// Builds one context entry per table column, named after its mapped field. A compound
        /// field gets a CompaundItem carrying the cell value plus the text of its display column.
        /// Every column is assumed to have a mapped field.
        /// </summary>
        private GingerContext CreateContextFromRow(DataRow row)
        {
            GingerContext cont = new GingerContext();
            for (int i = 0; i < this.Table.Columns.Count; i++)
            {
                DataField df = DataUtils.GetMappedDataField(this.Table.Columns[i]);
                if (df.IsCompaund)
                {
                    CompaundItem ci = new CompaundItem(row[i], row[((DataFieldCompaund)df).DisplayFieldName].ToString());
                    cont.Add(df.FieldName, ci);
                }
                else
                {
                    cont.Add(df.FieldName, row[i]);
                }
            }
            return cont;
        }
        /// <summary>
        /// Prefills the update dialog from the row, and a cancelled dialog returns without change.
        /// A successful update refreshes the row through the select-row command or falls back to
        /// RefreshRows.
        /// </summary>
        public void ExecuteDialogEdit(DataRow row)
        {
            if (!this.AllowUpdate)
                return;
            this._updateValuesController.ResetToDefaultValues();
            _updateValuesController.SetContextValues(this.CreateContextFromRow(row));
            if (!_appManager.ExecuteValueControllersDialog(_updateValuesController, GetDisplayName()))
            {
                return;
            }
            GingerContext context = new GingerContext();
            context.IgnoredPrefix = "@";
            
            _updateValuesController.FillContext(context, false);
            if (DataConnector.ExecuteCommand(this.UpdateCommandConfig, context))
            {
                if (this.SelectRowCommandConfig != null)
                {
                    if (this.RefreshDataRowBySelectRowCommand(row))
                        return;
                }

                this.RefreshRows();
                return;
            }
            else
            {
                // A failed update reopens the dialog, prefilled again from the row's current
                // values rather than from the values just entered.
                this.ExecuteDialogEdit(row);
            }
        }




        /// <summary>
        /// GetDescription and GetDisplayName still return text before any configuration is set.
        /// </summary>
        public string GetDescription()
        {
            if (_config == null)
            {
                return "";
            }
            return _config.Description;
        }

        public string GetDisplayName()
        {
            if (_config == null)
            {
                return "Unkown table controller";
            }
            return _config.DisplayName;
        }


        /// <summary>
        /// A first load validates the select command; later loads skip straight to ReloadData.
        /// </summary>
        public bool LoadData()
        {
            if (this.DataLoaded)
            {
                return this.ReloadData();
            }
            return this.LoadDataFirstTime();
        }


        /// <summary>
        /// Empties and disposes the table, drops the app manager and releases the field set. After
        /// this, any member that uses AppManager meets a null.
        /// </summary>
        public void Release()
        {
            if (_table != null)
            {
                DataUtils.EmptyDataTable(_table);
                _table.Columns.Clear();
                _table.Dispose();
            }
            if (_appManager != null)
            {
                _appManager = null;
            }

            if (_fieldsSet != null)
            {
                _fieldsSet.Release();
            }
        }

        /// <summary>
        /// Hands the whole controller to the connector's Post, which decides what gets written.
        /// </summary>
        public bool SaveData()
        {
            return DataConnector.Post(this);
        }

        /// <summary>
        /// Edits one cell in place through the field's in-edit command. For Execute, a compound
        /// value passes only its Key. On success, a row without a select-row command gets the value
        /// locally and AcceptChanges, so nothing stays pending; otherwise the row is re-read from
        /// the database. Other methods are reported as configuration errors.
        /// </summary>
        public bool SetValue(DataRow row, DataField df, object val)
        {
            ConfigCommand cmd = df.GetIneditCommandConfig();
            if (cmd == null)
            {
                this.AppManager.SendConfigurationError("Команда не определена!");
                return false;
            }
            bool done = false;
            SQLDataConnector dc = this.GetDataConnector();
            if (cmd.Method == CommandMethod.Execute)
            {
                if (val is CompaundItem)
                {
                    done = dc.ExecuteInEdit(cmd, row, df.FieldName, ((CompaundItem)val).Key);
                }
                else
                {
                    done = dc.ExecuteInEdit(cmd, row, df.FieldName, val);
                }
                if (done)
                {
                    if (this.SelectRowCommandConfig == null)
                    {
                        this.SetRowValue(row, df, val);
                        row.AcceptChanges();
                        return true;
                    }
                    else
                    {
                        dc.RefreshRow(row, this.SelectRowCommandConfig);
                        return true;
                    }
                }
            }
            else
            if (cmd.Method == CommandMethod.Select)
            {
                if (this.SelectRowCommandConfig == null)
                {
                    this.AppManager.SendConfigurationError("Refresh command reequied for use " + cmd.DisplayName + " as inplace edit command");
                    return false;
                }
                this.SetRowValue(row, df, val);
                this.DataConnector.ExecuteCommandOnRows(cmd, new DataRow[] { row });
                dc.RefreshRow(row, this.SelectRowCommandConfig);
                return true;
            }
            else
            {
                this.AppManager.SendConfigurationError("Command user for edit is " + cmd.Method.ToString() + ", but requied to be executing or inplace editing");
                return false;
            }
            return done;
        }



        /// <summary>
        /// Set the giver row the value on the giver name, if the name not exist in the local colum name - do nothing.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="dataPropertyName"></param>
        /// <param name="val"></param>
        public bool SetValue(DataRow row, string dataPropertyName, object val)
        {
            // An unknown column name sends an error message and returns false. Otherwise it
            // resolves the mapped field and uses the field-based overload.
            int colIndex = this.Table.Columns.IndexOf(dataPropertyName);
            if (colIndex < 0)
            {
                this.AppManager.SendMessage("Data column '" + dataPropertyName + "' is not exists.", this.GetDisplayName(), MessageLevel.Error);
                return false;
            }

            DataField df = DataUtils.GetMappedDataField(this.Table.Columns[colIndex]);
            return this.SetValue(row, df, val);
        }

        public object GetValue(DataRow row, DataField df)
        {
            // Reads the cell through the field's Column and lets the field extract its key value
            // from it.
            return df.GetKeyValue(row[df.Column]);
        }


        /// <summary>
        /// Initialization order matters, and any failing step returns false with the earlier steps
        /// left in place. The configuration is stored and applied before SetDataConnector, which
        /// reads DataConnectorID. The select command must pass before CreateTable uses it.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {

            _appManager = value;
            if (_appManager == null)
            {
                return false;
            }

            if (config is ConfigDataTableController)
            {
                _config = (ConfigDataTableController)config;
            }
            else
            {
                _appManager.SendConfigurationError(this, config);
                return false;
            }

            this._config.GetExtendedConfigProperties().Apply(this);

            _fieldsSet = new DataFieldSet(_appManager);

            if (!SetDataConnector())
                return false;

            _selectController = new ValueControllerSet(_appManager);
            if (!this.CheckSelectCommand())
                return false;

            // The table must exist before fields can be retrieved and mapped. The insert and
            // update controllers need those DataFields, and LinkInplaceEditors needs the update
            // controller filled.
            this.CreateTable();
            // Create table set data fields and set source filed for each data field
            if (_table == null)
                return false;

            DataUtils.RetrieveDataFieldSet(this.DataFields, _table, _config.ConfigFieldSet, true);
            DataUtils.MapDataFieldSetToTable(this._table, this.DataFields);

            _addValuesController = new ValueControllerSet(_appManager);
            this.CheckInsertCommand();

            _updateValuesController = new ValueControllerSet(_appManager);
            this.CheckUpdateCommand();

            this.LinkInplaceEditors();

            this.CheckDeleteCommand();


            return true;
        }



        /// <summary>
        /// Only swaps the configuration and re-applies its properties. It does not rebuild the
        /// connector, table, fields or permissions the way SetAppManager does.
        /// </summary>
        public void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataTableController)
            {
                this._config = (ConfigDataTableController)configItem;
            }

            _config.GetExtendedConfigProperties().Apply(this);
        }


        public void SetListenMapped(bool value)
        {
            ListenMapped = value;
        }



        /// <summary>
        /// Builds fields from the insert command's parameters, then removes the first field marked
        /// Identificator and stops, so at most one such field is dropped. It needs
        /// InsertCommandConfig to resolve.
        /// </summary>
        public DataFieldSet GetDataFieldsForAdd()
        {
            DataFieldSet result = new DataFieldSet(this.AppManager);

            ConfigParametersList cpList = this.InsertCommandConfig.GetConfigParametersList();
            NativeInfoParameter[] niParamsList = this.DataConnector.GetNativeInfoParameters(this.InsertCommandConfig);
            DataUtils.RetrieveDataFieldSet(result, niParamsList, cpList);
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].IdentificatorType == IdentificatorType.Identificator)
                {
                    result.RemoveAt(i);
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Builds fields from the update command's parameters. Fields that DataUtils identifies as
        /// the table's primary key stay in the set but are marked non-editable.
        /// </summary>
        public DataFieldSet GetDataFieldsForEdit()
        {
            DataFieldSet result = new DataFieldSet(this.AppManager);

            ConfigParametersList cpList = this.UpdateCommandConfig.GetConfigParametersList();
            NativeInfoParameter[] niParamsList = this.DataConnector.GetNativeInfoParameters(this.UpdateCommandConfig);
            DataUtils.RetrieveDataFieldSet(result, niParamsList, cpList);


            for (int i = 0; i < result.Count; i++)
            {
                if (DataUtils.IsDataFieldPrimaryKey(result[i], this.Table))
                {
                    result[i].Editable = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds one calculator entry per field that has a Total other than None and a column of the
        /// same name in Table. Fields without such a column are skipped.
        /// </summary>
        public GingerCore.Data.DataViewTotalCalculator ProduceTotalCalculator()
        {
            GingerCore.Data.DataViewTotalCalculator calc = new GingerCore.Data.DataViewTotalCalculator();
            for (int i = 0; i < _fieldsSet.Count; i++)
            {
                if (_fieldsSet[i].Total != GingerCore.Data.TotalType.None)
                {
                    if (Table.Columns.IndexOf(_fieldsSet[i].FieldName) >= 0)
                    {
                        calc.Add(Table.Columns[_fieldsSet[i].FieldName], _fieldsSet[i].Total, _fieldsSet[i].Format);
                    }
                }
            }
            return calc;
        }



        /// <summary>
        /// Does no work and always returns false.
        /// </summary>
        public bool RefreshRow(DataRow row)
        {
            return false;
        }

        public bool IsReadOnly()
        {
            return false;
        }

        public void SetReadOnly()
        {
        }

        /// <summary>
        /// Registers a listener only if the list does not already contain it, and raises
        /// ListenCollectionAdd only when something was actually added.
        /// </summary>
        public void AddListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollectionsList.IndexOf(collection) < 0)
            {
                _listenCollectionsList.Add(collection);
                if (ListenCollectionAdd != null)
                {
                    ListenCollectionAdd(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raises ListenCollectionRemoved only when the collection was registered and has been
        /// removed.
        /// </summary>
        public void RemoveListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollectionsList.IndexOf(collection) >= 0)
            {
                _listenCollectionsList.Remove(collection);
                if (ListenCollectionRemoved != null)
                {
                    ListenCollectionRemoved(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// An empty ViewCollectionType gives the default view. Otherwise the named type is loaded
        /// and its constructor taking exactly this controller's runtime type is invoked. Any
        /// exception, including a missing type or constructor, becomes a warning plus the default
        /// view. The 'as' cast returns null without a warning for a type that is not an
        /// IGingerDataRowsCollection.
        /// </summary>
        public virtual IGingerDataObjectsCollection CreateView()
        {
            if (string.IsNullOrWhiteSpace(_config.ViewCollectionType))
            {
                return new GingerDataRowsView(this);
            }
            else
            {
                try
                {
                    return Type.GetType(_config.ViewCollectionType,true).GetConstructor(new System.Type[] { this.GetType() }).Invoke(new object[] { this }) as IGingerDataRowsCollection;

                }
                catch (Exception ex)
                {
                    AppManager.SendMessage(ex, this.GetDisplayName(), MessageLevel.Warning);
                    return new GingerDataRowsView(this);
                }
            }
        }


        /// <summary>
        /// Import uses the same fields as the add path.
        /// </summary>
        public DataFieldSet GetDataFieldsForImport()
        {
            return this.GetDataFieldsForAdd();
        }


        /// <summary>
        /// Sends the whole table to the app manager together with the configuration's
        /// CommandInsertID, not this controller's own property, then loads the data again.
        /// </summary>
        public void Import(DataTable sourceTable)
        {
            AppManager.ExecuteCommand(Configuration.CommandInsertID, sourceTable);
            this.LoadData();
        }

        #endregion

        #endregion

        public int GetListenCollectionCount()
        {
            return _listenCollectionsList.Count;
        }
    }
}
