/*
 * Loads rows from the SQL Server table named in SourceTableName into an in-memory DataTable that
 * is shaped by a ConfigDataTableController. SetAppManager must succeed first: it stores the
 * manager and configuration, builds Table and the field set, and checks that the source table
 * exists and can be selected. It also narrows the insert, update and delete permissions by the
 * configuration. LoadData builds a select statement on its first success and fills the table;
 * later calls clear the rows and refill them with the same statement. Views and listening
 * collections register against the controller, and Release empties and disposes Table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using GingerCore;
using GingerCore.Config;

namespace DataConnectorMSSQL
{
    [ConfigHidden]
    public class DataTableControllerSQLAuto  : IDataTableController
    {
        ConfigDataTableController _config;
        GingerAppManager _appManager;
        /// <summary>
        /// The context created with "@" is exposed as SelectContext and passed to
        /// SQLUtils.GenerateSelectSQL when the select statement is built.
        /// </summary>
        GingerContext _selectContext = new GingerContext("@");

        SQLDataConnector _dataConnector;
        DataFieldSet _fieldsSet;
        ValueControllerSet _selectController;
        ValueControllerSet _addValuesController;
        ValueControllerSet _updateValuesController;

        /// <summary>
        /// Collections registered through AddListenCollection. Each collection appears at most
        /// once, because duplicates are ignored on add.
        /// </summary>
        protected List<IGingerDataRowsCollection> _listenCollectionsList = new List<IGingerDataRowsCollection>();

        /// <summary>
        /// Built by the first successful load and reused by every Reload, so the statement is not
        /// regenerated afterwards.
        /// </summary>
        string _sqlSelectAll;

        [Configurable]
        public string SourceTableName { get; set; }
        public DataTable Table { get; private set; }
        public DataExchangeMode ExchangeMode { get { return DataExchangeMode.Load; } }
        [Configurable]
        public bool AutoSave { get; set; }
        /// <summary>
        /// Count and the members that read _config throw until SetAppManager has assigned Table and
        /// the configuration.
        /// </summary>
        public int Count { get { return Table.Rows.Count; } }
        public DataLoadModel LoadModel { get { return _config.LoadModel; } }
        public GingerContext SelectContext { get { return _selectContext; } }
        public ConfigCommandSet CommandsSet { get { throw new NotImplementedException(); } }
        public bool DataLoaded { get; private set; }
        public bool AllowAdd { get; private set; }
        public bool AllowUpdate { get; private set; }
        public bool AllowDelete { get; private set; }
        public DataFieldSet DataFields { get; private set; }
        public bool ListenMapped { get; private set; }
        public int ConfigID { get { return _config.ID; } }
        public GingerAppManager AppManager { get { return _appManager; } }
        public string KeyFieldName { get { return _config.PrimaryKey; } }
        public ConfigDataTableController Configuration { get { return _config; } }

        public event EventHandler<DataControllerEventArgs> AddData;
        public event EventHandler<DataControllerEventArgs> UpdateData;
        public event EventHandler<DataControllerEventArgs> DeleteData;
        public event EventHandler<DataControllerEventArgs> DataSourceChanged;
        public event EventHandler ListenCollectionAdd;
        public event EventHandler ListenCollectionRemoved;

        /// <summary>
        /// The connector is looked up on first use and then cached. A null result is not cached, so
        /// the lookup runs again next time. A connector of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private SQLDataConnector GetDataConnector()
        {
            if (_dataConnector == null)
            {
                _dataConnector = (SQLDataConnector)_appManager.GetDataConnector(_config.DataConnectorID);
            }
            return _dataConnector;
        }

        /// <summary>
        /// At least one configured field is required. DataUtils.CreateTable builds the columns from
        /// the configuration, and SetTableController ties the new table back to this controller.
        /// </summary>
        private bool CreateTable()
        {
            if (_config.ConfigFieldSet.Count == 0)
            {
                AppManager.SendConfigurationError("Configuration for data fields in " + GetDisplayName() + " missing");
                return false;
            }

            Table = DataUtils.CreateTable(_config);
            DataUtils.SetTableController(Table, this);

            return true;
        }

        /// <summary>
        /// The checks run in order: table name, connector, table existence, then select permission.
        /// The first one that fails reports its error and returns false.
        /// </summary>
        private bool CheckTable()
        {
            if (String.IsNullOrEmpty(SourceTableName))
            {
                AppManager.SendConfigurationError("Source table name is empty for " + GetDisplayName());
                return false;
            }

            SQLDataConnector dataConnector = GetDataConnector();

            if (dataConnector == null)
            {
                AppManager.SendMessage("Data connector to " + SourceTableName + " is null", GetDisplayName(), MessageLevel.Error, false, false);
                return false;
            }

            DataPermissionSet tablePermissions;
            if (dataConnector.GetTableAccess(SourceTableName, out tablePermissions))
            {
                if (!tablePermissions.AllowSelect)
                {
                    AppManager.SendMessage(SourceTableName + " access denied.", GetDisplayName(), MessageLevel.Error, false, false);
                    return false;
                }

                AllowAdd = tablePermissions.AllowInsert;
                AllowUpdate = tablePermissions.AllowUpdate;
                AllowDelete = tablePermissions.AllowDelete;
            }
            else
            {
                AppManager.SendMessage(SourceTableName + " not found.", GetDisplayName(), MessageLevel.Error, false, false);
                return false;
            }

            // Each permission ends up true only if both the database and the configuration allow
            // it. For example, if the database grants insert but _config.AllowAdd() returns false,
            // AllowAdd becomes false.
            if (AllowAdd == true && _config.AllowAdd() == false) AllowAdd = false;
            if (AllowUpdate == true && _config.AllowUpdate() == false) AllowUpdate = false;
            if (AllowDelete == true && _config.AllowDelete() == false) AllowDelete = false;
            
            return true;
        }

        public DataFieldSet GetDataFieldsForAdd()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The plain select * is used only to ask the connector for native column information. The
        /// statement that actually runs is generated from Table's columns together with that
        /// information.
        /// </summary>
        private bool LoadTableFirstTime()
        {
            SQLDataConnector dataConnector = GetDataConnector();

            ConfigCommand command = new ConfigCommand();
            command.Syntax = CommandSyntaxType.SQL;
            command.Method = CommandMethod.Select;
            command.CommandText = "Select * from " + SourceTableName;

            NativeInfoColumn[] infoColumns = dataConnector.GetNativeInfoColumns(command);

            _sqlSelectAll = SQLUtils.GenerateSelectSQL(Table, SourceTableName, SelectContext, infoColumns);

            // DataLoaded records whether the fill succeeded. While it is false, LoadData takes
            // this path again and rebuilds _sqlSelectAll.
            DataLoaded = dataConnector.FillTable(Table, _sqlSelectAll);

            return DataLoaded;
        }

        /// <summary>
        /// Rows are cleared before the refill, so if FillTable fails the table is left empty.
        /// DataLoaded stays true.
        /// </summary>
        private bool Reload()
        {
            Table.Rows.Clear();

            return GetDataConnector().FillTable(Table, _sqlSelectAll);
        }

        /// <summary>
        /// Only fields with a total type other than None and a matching column in Table get a
        /// total. Fields with no column in Table are skipped.
        /// </summary>
        public GingerCore.Data.DataViewTotalCalculator ProduceTotalCalculator()
        {
            GingerCore.Data.DataViewTotalCalculator calculator = new GingerCore.Data.DataViewTotalCalculator();

            for (int i = 0; i < _fieldsSet.Count; i++)
            {
                if (_fieldsSet[i].Total != GingerCore.Data.TotalType.None && Table.Columns.IndexOf(_fieldsSet[i].FieldName) >= 0)
                {
                    calculator.Add(Table.Columns[_fieldsSet[i].FieldName], _fieldsSet[i].Total, _fieldsSet[i].Format);
                }
            }

            return calculator;
        }

        /// <summary>
        /// Returns 1 when GetChanges finds any added, modified or deleted row, however many there
        /// are, and 0 when there are none.
        /// </summary>
        public int ChangesCount()
        {
            if (Table.GetChanges() == null) return 0;
            return 1;
        }

        public void Dispose()
        {
            Release();
        }

        public DataRow ExecuteDialogAdd()
        {
            return null;
        }

        public DataRow ExecuteDialogAdd(GingerContext context)
        {
            return null;
        }

        public void ExecuteDialogDelete(DataRow[] rows)
        {
        }

        public void ExecuteDialogEdit(DataRow row)
        {
            
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        public bool LoadData()
        {
            if (DataLoaded == false)
            {
                return LoadTableFirstTime();
            }
            else
            {
                return Reload();
            }
        }

        /// <summary>
        /// Release empties and disposes Table and clears the manager reference. The Table property
        /// itself still refers to the disposed table.
        /// </summary>
        public void Release()
        {
            if (Table != null)
            {
                DataUtils.EmptyDataTable(Table);
                Table.Dispose();
            }

            if (_appManager != null)
            {
                _appManager = null;
            }
        }

        public bool SaveData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The steps run in order, and the first one that fails returns false. The manager stays
        /// stored even when a later step fails. CreateTable must run before RetrieveDataFieldSet
        /// and MapDataFieldSetToTable, which both read Table.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            _appManager = value;
            if (_appManager == null) return false;

            if (config is ConfigDataTableController) 
            {
                _config = (ConfigDataTableController)config;
            }
            else
            {
                _appManager.SendConfigurationError(config.DisplayName + " IS NOT Configuration for table controller");
                return false;
            }
            // DataFields and _fieldsSet refer to the same set, and ProduceTotalCalculator reads it
            // through _fieldsSet.
            DataFields = _fieldsSet = new DataFieldSet(_appManager);

            if (CreateTable() == false)
                return false;

            if (CheckTable() == false)
                return false;

            DataUtils.RetrieveDataFieldSet(DataFields, Table, _config.ConfigFieldSet , true);
            DataUtils.MapDataFieldSetToTable(Table, DataFields);

            return true;
        }

       
        public void SetListenMapped(bool value)
        {
            ListenMapped = value;
        }

        /// <summary>
        /// If the assignment throws, for example on a type conversion or a column constraint, the
        /// message is stored in RowError and false is returned instead of the exception.
        /// </summary>
        public bool SetValue(DataRow row, DataField df, object val)
        {
            try
            {
                row[df.FieldName] = val;
            }
            catch (Exception e)
            {
                row.RowError = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the cell through df.Column, not FieldName, and passes the raw value to
        /// df.GetKeyValue.
        /// </summary>
        public virtual object GetValue(DataRow row, DataField df)
        {
            return df.GetKeyValue(row[df.Column]);
        }

        public bool Add(GingerContext context)
        {
            throw new NotImplementedException();
        }

        public bool Update(GingerContext context)
        {
            throw new NotImplementedException();
        }

        public bool Delete(GingerContext context)
        {
            throw new NotImplementedException();
        }

        public System.Data.DataRow AddRow(IGingerValuesContext context)
        {
            throw new NotImplementedException();
        }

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

        public DataFieldSet GetDataFieldsForEdit()
        {
            return null;
        }

        /// <summary>
        /// A collection already in the list is ignored. ListenCollectionAdd fires only when a
        /// collection is actually added.
        /// </summary>
        public void AddListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollectionsList.IndexOf(collection) >= 0) return;

            _listenCollectionsList.Add(collection);
            if (ListenCollectionAdd != null) ListenCollectionAdd(this, new EventArgs() );
        }

        /// <summary>
        /// ListenCollectionRemoved fires only when the collection was present.
        /// </summary>
        public void RemoveListenCollection(IGingerDataRowsCollection collection)
        {
            if (_listenCollectionsList.IndexOf(collection) >= 0)
            {
                _listenCollectionsList.Remove(collection);
                if (ListenCollectionRemoved != null) ListenCollectionRemoved(this, new EventArgs());
            }
        }

        /// <summary>
        /// With no ViewCollectionType configured, the default GingerDataRowsView is used. Otherwise
        /// the named type is loaded and built through a public constructor that takes this
        /// controller. A type that cannot be loaded or has no such constructor makes the call
        /// throw; that is caught, reported as a warning, and the default view is returned. A type
        /// that does not implement IGingerDataRowsCollection yields null through the as cast.
        /// </summary>
        public virtual IGingerDataObjectsCollection CreateView()
        {
            if (string.IsNullOrWhiteSpace(_config.ViewCollectionType))
                return new GingerDataRowsView(this); 

            try
            {
                return Type.GetType(_config.ViewCollectionType, true).GetConstructor(new Type[] { this.GetType() }).Invoke(new object[] { this }) as IGingerDataRowsCollection;
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Warning);
                return new GingerDataRowsView(this);
            }
        }

        /// <summary>
        /// Wraps each source row in a GingerContext, passes it to AddRow, and then calls LoadData
        /// so Table reflects the source table.
        /// </summary>
        public void Import(DataTable sourceTable)
        {
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                AddRow(new GingerContext(sourceTable.Rows[i]));
            }

            LoadData();
           
        }

        public DataFieldSet GetDataFieldsForImport()
        {
            return GetDataFieldsForAdd();
        }

        public bool InsureKey(object keyValue)
        {
            return false;
        }

        public int GetListenCollectionCount()
        {
            throw new NotImplementedException();
        }
    }
}
