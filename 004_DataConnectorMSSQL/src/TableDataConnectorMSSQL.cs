/*
 * Lets GingerCore read and write SQL Server tables by name: each query is built as a SELECT of all
 * columns from the table named in a ConfigCommand. SetAppManager or SetConfig must run first,
 * because they copy the configurable properties from a ConfigDataConnector onto this object and
 * build the connection string. Every later data call opens its own SqlConnection from that string.
 * Server info messages and caught exceptions go to the app manager as messages. PostTable writes
 * local changes back and then reloads the table from the server.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace DataConnectorMSSQL
{
    [ConfigHidden(true)]
    public partial class TableDataConnectorMSSQL : DataConnectorBase, IDataConnector
    {
        /// <summary>
        /// Set by SetAppManager or SetConfig and null before then; ConfigID, GetDisplayName and
        /// GetDescription fall back to 0 or an empty string, but the members that read
        /// _config.DisplayName directly expect it to be set.
        /// </summary>
        private ConfigDataConnector _config = null;

        #region Properties

        /// <summary>
        /// The configurable properties are applied from the config's extended properties and read
        /// only in InitConnectionString, so changing one later has no effect until that method runs
        /// again.
        /// </summary>
        [Configurable]
        public string ServerName { get; set; }
        [Configurable]
        public string DatabaseName { get; set; }

        [Configurable]
        public string UserID { get; set; }

        [Configurable]
        public string Psw{ get; set; }

        [Configurable]
        public bool IntegratedSecurity { get; set; }

        #endregion
        

        #region IDataConnector

        /// <summary>
        /// Built by InitConnectionString; no connection is kept open, and each data method creates,
        /// opens and disposes its own SqlConnection from this string.
        /// </summary>
        string _connectionString;

        /// <summary>
        /// Receives every error and warning this class reports; SetAppManager assigns it and
        /// Release clears it, so message-reporting calls belong between those two.
        /// </summary>
        GingerAppManager _appManager;

        int GetConfigID()
        {
            if (_config == null)
                return 0;
            return _config.ID;
        }
        

        #region Properties

        /// <summary>
        /// 0 while no ConfigDataConnector has been assigned.
        /// </summary>
        public int ConfigID
        {
            get { return GetConfigID(); }
        }


        /// <summary>
        /// The capability flags are constants: table select, table update and data set select are
        /// offered, while quick load, output parameters and transactions are not.
        /// </summary>
        public bool TableSelectSupported
        {
            get { return true; }
        }

        public bool TableUpdateSupposted
        {
            get { return true; }
        }

        public bool DataSetSelectSupported
        {
            get { return true; }
        }

        public bool QuickLoadSupported
        {
            get { return false; }
        }

        public GingerAppManager AppManager
        {
            get { return _appManager; }
        }

        /// <summary>
        /// Server and database taken back out of the connection string and joined by a space, for
        /// example "srv01 Sales".
        /// </summary>
        public string DataSourceName
        {
            get { return GetDataSourceName(); }
        }

        public bool IsDatabaseConnector
        {
            get { return true; }
        }

        public bool OutputParametersSupported
        {
            get
            {
                return false;
            }
        }

        public bool TransactionSupported
        {
            get { return false; }
        }

        #endregion        

        public TableDataConnectorMSSQL()
        {
            
        }
        /// <summary>
        /// Informational server messages raised on this connection reach Connection_InfoMessage and
        /// are forwarded as warnings.
        /// </summary>
        void SetMessageHandlerForConnection(SqlConnection connection)
        {
            connection.InfoMessage += Connection_InfoMessage;
        }

        string GetDataSourceName()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(_connectionString);
            return builder.DataSource + " " + builder.InitialCatalog;
        }

        private void Connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            _appManager.SendMessage(e.Message, e.Source, MessageLevel.Warning);
        }        

        /// <summary>
        /// Only SELECT is accepted, and the command text is taken as a table name, so "dbo.Orders"
        /// becomes "SELECT * FROM dbo.Orders"; the command has no connection yet, and each caller
        /// assigns one.
        /// </summary>
        SqlCommand CreateCommand(ConfigCommand command)
        {
            if (command.Method != CommandMethod.SELECT)
                throw new Exception("This method is not supported");
            return new SqlCommand
            {
                CommandType = CommandType.Text,
                CommandText = "SELECT * FROM " + command.CommandText
            };
        }

        /// <summary>
        /// The info handler is attached before Open so that messages raised while connecting are
        /// also forwarded; on failure the error is reported with DatabaseName as its source, and
        /// the caller returns its own failure value.
        /// </summary>
        bool TryConnectionOpen(SqlConnection connection)
        {
            SetMessageHandlerForConnection(connection);
            try
            {
                connection.Open();
            }
            catch(Exception exc)
            {
                _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// If the command's connection is closed, SqlDataAdapter.Fill opens and closes it itself;
        /// if it is already open, the connection is left open.
        /// </summary>
        DataTable ExecuteSelectTable(SqlCommand cmd)
        {
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            DataTable t = new DataTable();
            adapter.Fill(t);
            adapter.Dispose();
            return t;
        }

        /// <summary>
        /// Merges into the caller's table without clearing it first: with OverwriteChanges, rows
        /// that match on the primary key take the server values and lose pending edits, and rows
        /// without a match are appended.
        /// </summary>
        public bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                try
                {
                    if (!TryConnectionOpen(connection))
                        return false;
                    SqlCommand cmd = CreateCommand(selectCommand);
                    cmd.Connection = connection;
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd)
                    {
                        FillLoadOption = LoadOption.OverwriteChanges
                    };
                    adapter.Fill(table);
                    adapter.Dispose();
                    connection.Close();
                }
                catch (Exception exc)
                {
                    _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When IntegratedSecurity is true, the SQL Server client signs in with the Windows
        /// identity and ignores UserID and Password.
        /// </summary>
        public void InitConnectionString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder()
            {
                DataSource = ServerName,
                InitialCatalog = DatabaseName,
                UserID = UserID,
                Password = Psw,
                IntegratedSecurity = IntegratedSecurity
            };
            _connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Unlike FillTable, this clears the table first, so it ends up holding exactly the server
        /// rows; BeginLoadData suspends constraint checks during the load, and AcceptChanges leaves
        /// every row Unchanged, so a following PostTable sends nothing for them.
        /// </summary>
        public bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            using(SqlConnection connection = new SqlConnection(_connectionString))
            {
                try
                {
                    if(!TryConnectionOpen(connection))
                        return false;
                    SqlCommand cmd = CreateCommand(selectCommand);
                    cmd.Connection = connection;
                    table.Rows.Clear();
                    table.BeginLoadData();
                    table.Load(cmd.ExecuteReader());
                    table.EndLoadData();
                    cmd.Dispose();
                    table.AcceptChanges();
                    connection.Close();
                }
                catch(Exception exc)
                {
                    _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An open failure returns false before the try block. SqlCommandBuilder builds the insert,
        /// update and delete commands from the SELECT, and for update and delete it needs a primary
        /// key or unique column in the result. Requesting all three up front makes a table that
        /// cannot support them fail here, where the failure is reported.
        /// </summary>
        public bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                if (!TryConnectionOpen(connection))
                    return false;
                try
                {
                    SqlCommand cmd = CreateCommand(cmdSet.SelectCommand);
                    cmd.Connection = connection;
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
                    builder.GetInsertCommand();
                    builder.GetUpdateCommand();
                    builder.GetDeleteCommand();
                    adapter.Update(table);
                    //refil with actual values
                    table.Rows.Clear();
                    // Clearing and refilling through the same adapter pulls back server-side
                    // values, such as identity keys and defaults, for the rows just written.
                    adapter.Fill(table);
                    builder.Dispose();
                    adapter.Dispose();
                    cmd.Dispose();
                }
                catch (Exception exc)
                {
                    _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                    return false;
                }
                connection.Close();
            }
            return true;
        }

        public bool RefreshRow(DataRow row, ConfigCommand commnad)
        {
            if(row.Table.PrimaryKey.Length == 0)
            {
                _appManager.SendMessage(row.Table.TableName + " not contains primary key. Refresh row operation is unavailabe", _config.DisplayName, MessageLevel.Warning);
                return false;
            }
            string pkName = row.Table.PrimaryKey[0].ColumnName; //first key

            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                try
                {
                    SetMessageHandlerForConnection(connection);
                    SqlCommand cmd = CreateCommand(commnad);
                    cmd.CommandText += " WHERE " + commnad.CommandText + "." + pkName + " = @pkValue";
                    cmd.Parameters.AddWithValue("@pkValue", row[pkName]);
                    cmd.Connection = connection;
                    // The connection is opened directly here rather than through
                    // TryConnectionOpen, so an open failure is reported by the catch block below.
                    connection.Open();
                    DataTable table = ExecuteSelectTable(cmd);
                    connection.Close();
                    if (table.Rows.Count == 0)
                    {
                        _appManager.SendMessage("Requied data not found", DatabaseName, MessageLevel.Warning);
                        return false;
                    }
                    DataUtils.RefreshRowValues(row, table.Rows[0], false);
                    table.Dispose();
                    row.AcceptChanges();
                }
                catch (Exception exc)
                {
                    _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the app-manager reference is dropped; the config and connection string stay, so
        /// SetAppManager must be called again before further use.
        /// </summary>
        public void Release()
        {
            _appManager = null;
        }

        /// <summary>
        /// A null manager returns false and changes nothing. A config that is not a
        /// ConfigDataConnector is reported as a configuration error; the manager stays assigned,
        /// but no connection string is built.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            if (value == null)
                return false;
            _appManager = value;
            if (config is ConfigDataConnector)
            {
                _config = (ConfigDataConnector)config;
                _config.GetExtendedConfigProperties().Apply(this);
                InitConnectionString();
            }
            else
            {
                _appManager.SendConfigurationError(this, config);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does the same as SetAppManager without a manager, so a wrong config type throws instead
        /// of being reported.
        /// </summary>
        public void SetConfig(ConfigItem configItem)
        {
            if(configItem is ConfigDataConnector)
            {
                _config = (ConfigDataConnector)configItem;
                _config.GetExtendedConfigProperties().Apply(this);
                InitConnectionString();
            }
            else
            {
                throw new Exception("Configuration is not for Data connector");
            }
        }

        /// <summary>
        /// Opens and closes once to prove the server is reachable; a failure is reported with
        /// "server: database" as its source.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                    SqlConnection connection = new SqlConnection(_connectionString);
                    connection.Open();
                    connection.Close();
                    connection.Dispose();

            }
            catch (Exception exc)
            {
                _appManager.SendMessage(exc.Message, ServerName + ": " + DatabaseName, MessageLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the error text to the caller instead of the app manager, so it can run before
        /// SetAppManager; on success the message is String.Empty.
        /// </summary>
        public bool TestConnection(out string errorMessage)
        {
            try
            {
                    SqlConnection connection = new SqlConnection(_connectionString);
                    connection.Open();
                    connection.Close();
                    connection.Dispose();

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                return false;
            }
            errorMessage = String.Empty;
            return true;
        }
        
        /// <summary>
        /// A message from SQLUtils becomes a warning, and the names are returned either way.
        /// </summary>
        public string[] GetTableNames()
        {
            string message;
            string[] names =  SQLUtils.GetTableNames(_connectionString, out message);
            if (!String.IsNullOrEmpty(message))
                _appManager.SendMessage(message, _config.DisplayName, MessageLevel.Warning);
            return names;
        }

        /// <summary>
        /// All commands share one open connection, and each result table is named after its command
        /// text. An open failure returns null. Nothing here catches exceptions, so a failing
        /// command propagates to the caller instead of being reported.
        /// </summary>
        public DataSet SelectDataSet(ConfigCommand[] selectCommands, GingerContext selectContext)
        {
            DataSet ds = new DataSet();
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                if (!TryConnectionOpen(connection))
                    return null;
                for (int i = 0; i < selectCommands.Length; i++)
                {
                    SqlCommand cmd = CreateCommand(selectCommands[i]);
                    cmd.Connection = connection;
                    DataTable table = ExecuteSelectTable(cmd);
                    if (table != null)
                    {
                        table.TableName = selectCommands[i].CommandText;
                        ds.Tables.Add(table);
                    }
                }
                connection.Close();
            }
            return ds;
        }

        #endregion //IDataConnector

        /// <summary>
        /// The controller overloads unpack the controller and forward its command set, table and
        /// context to the table methods above.
        /// </summary>
        public bool Fill(IDataTableController controller)
        {
            return FillTable(controller.CommandsSet.SelectCommand, controller.Table, controller.SelectContext);
        }

        public bool Post(IDataTableController controller)
        {
            return PostTable(controller.CommandsSet, controller.Table, controller.SelectContext);
        }

        /// <summary>
        /// A null result counts as failure and an empty result is reported as a warning; only the
        /// first row is passed on as context values.
        /// </summary>
        public bool Fill(IDataSingleController controller)
        {
            DataTable t = SelectTable(controller.CommandsSet.SelectRowCommand, controller.SelectContext);
            if(t == null)
                return false;
            if(t.Rows.Count == 0)
            {
                _appManager.SendMessage("Data not found!", _config.DisplayName, MessageLevel.Warning);
                return false;
            }
            controller.ValuesController.SetContextValues(new GingerContext(t.Rows[0]));
            return true;
        }

        /// <summary>
        /// Posting a single record is not offered by this connector, so this always reports
        /// failure.
        /// </summary>
        public bool Post(IDataSingleController controller)
        {
            return false;
        }

        /// <summary>
        /// Accepts only table-name syntax. "dbo.Orders" splits into schema "dbo" and table
        /// "Orders", while "a.b.c" yields three parts and is rejected with an empty array. Without
        /// a schema, the first table with that name in any schema is taken. Names compare
        /// case-insensitively under the current culture, and an unknown table gives an empty array
        /// with no message.
        /// </summary>
        public NativeInfoColumn[] GetNativeInfoColumns(ConfigCommand command)
        {
            if (command.Syntax != CommandSyntaxType.TableName)
                throw new Exception("Unsupported command syntax");
            string schema = string.Empty;
            string name = command.CommandText;
            if(name.Contains("."))
            {
                string[] pair = name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if(pair.Length != 2)
                {
                    _appManager.SendMessage("Incorrect table name '" + name + "'", _config.DisplayName, MessageLevel.Error);
                    return new NativeInfoColumn[0];
                }
                schema = pair[0];
                name = pair[1];
            }
            string message;
            NativeInfoTable[] tables = SQLUtils.GetInfoTables(_connectionString, out message);
            if (!string.IsNullOrEmpty(message))
                _appManager.SendMessage(message, _config.DisplayName, MessageLevel.Warning);

            NativeInfoTable t = null;
            for(int i = 0; i < tables.Length; i++)
            {
                if(string.IsNullOrEmpty(schema))
                {
                    if(tables[i].TableName.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        t = tables[i];
                        break;
                    }
                }
                else
                {
                    if(tables[i].TableName.Equals(name, StringComparison.CurrentCultureIgnoreCase) &&
                        tables[i].SchemaName.Equals(schema, StringComparison.CurrentCultureIgnoreCase))
                    {
                        t = tables[i];
                        break;
                    }
                }
            }
            if (t == null)
                return new NativeInfoColumn[0];

            NativeInfoColumn[] columns = SQLUtils.GetInfoColumns(_connectionString, t, out message);
            if (!string.IsNullOrEmpty(message))
                _appManager.SendMessage(message, _config.DisplayName, MessageLevel.Warning);

            return columns;
        }

        public NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            // This connector reports no native parameters, procedure definitions or scalar
            // commands.
            return new NativeInfoParameter[0];
        }

        public object ExecuteScalar(ConfigCommand command, GingerContext context)
        {
            throw new Exception("Scalar commands not supported");
        }

        public string GetDisplayName()
        {
            if (_config == null)
                return string.Empty;
            return _config.DisplayName;
        }

        public string GetDescription()
        {
            if (_config == null)
                return string.Empty;
            return _config.Description;
        }

        /// <summary>
        /// Delegates to the four-flag overload; the permission set is always a new object, and its
        /// flags are copied over only when that overload returns true.
        /// </summary>
        public bool GetTableAccess(string tableName, out DataPermissionSet permissions)
        {
            permissions = new DataPermissionSet();
            bool allowSelect, allowInsert, allowUpdate, allowDelete;
            if (GetTableAccess(tableName, out allowSelect, out allowInsert, out allowUpdate, out allowDelete))
            {
                permissions.AllowSelect = allowSelect;
                permissions.AllowInsert = allowInsert;
                permissions.AllowUpdate = allowUpdate;
                permissions.AllowDelete = allowDelete;
                return true;
            }
            return false;
        }

        public string GetProcedureDefinition(string procedureName)
        {
            return string.Empty;
        }
    }
}
