/*
 * Implements a data connector over one SQLite database file, whose path is the app manager's
 * HomePath combined with DataPath and FileName. SetAppManager or SetConfig supply the
 * configuration and apply its properties. The connection string is then built once and cached, so
 * the path settings must be final before the first database call. Most public methods open a fresh
 * SQLiteConnection per call and turn a ConfigCommand plus a GingerContext into a parameterised
 * SQLiteCommand through CreateCommand and UpdateCommandParameter. They report failures through the
 * app manager and return false, null or an empty result. Overloads taking an IDbConnection or
 * IDbTransaction leave connection lifetime to the caller, and the static helpers create, copy and
 * script whole files without instance state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace DataConnectorFile
{
    /// <summary>
    /// Holds only the configuration, the app manager reference and the cached connection string; no
    /// connection is kept open between calls, except the one a reader from CreateReader keeps until
    /// the caller closes it.
    /// </summary>
    public class DataConnectorLite : DataConnectorBase, IDataConnector
    {
        #region IGingerComponent
        /// <summary>
        /// Set by SetAppManager or SetConfig; ConfigID and the no-data warning in Fill read it
        /// directly and need it set, while GetDescription and GetDisplayName fall back to an empty
        /// string when it is null.
        /// </summary>
        private ConfigDataConnector _config;
        /// <summary>
        /// Null until SetAppManager succeeds and again after Release; GetPath, message reporting
        /// and progress calls go through it, so almost every database operation needs it set.
        /// </summary>
        private GingerAppManager _appManager;

        #endregion

        #region ConfigParameters
        /// <summary>
        /// Folder of the database file, combined with HomePath by GetPath; an absolute value
        /// replaces HomePath, because Path.Combine returns a rooted second argument unchanged. It
        /// also labels messages from SendMessage when no configuration is set.
        /// </summary>
        [Configurable]
        public string DataPath
        {
            get; set;
        }

        /// <summary>
        /// Name of the database file inside DataPath; TestConnection rejects an empty value. Both
        /// settings are read into the connection string only once, so they must be final before the
        /// first GetConnectionString call.
        /// </summary>
        [Configurable]
        public string FileName
        {
            get; set;
        }
        #endregion

        #region SQL Server Helpers

        /// <summary>
        /// Passes '@' as the marker, so the returned names are the '@'-prefixed placeholders found
        /// in the text; GetParametersValues later strips that first character to form field names.
        /// </summary>
        string[] ParseSQLParams(string sql)
        {
            return DataUtils.ParseSQLParameterNames(sql, "@");
        }

        /// <summary>
        /// Turns an Open failure into a reported message and a false result so callers can return
        /// early; the connection stays owned by the caller, which in most methods disposes it
        /// through a using block.
        /// </summary>
        internal bool TryConnectionOpen(SQLiteConnection connection)
        {
            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName());
                return false;
            }
            return true;
        }

        #endregion

        #region Output messages

        /// <summary>
        /// Drops the message silently when no app manager is set; the label is the configuration's
        /// DisplayName when configured, otherwise DataPath.
        /// </summary>
        void SendMessage(string message, MessageLevel level)
        {
            if (_appManager == null)
            {
                return;
            }
            string sendtingLabel = DataPath;
            if (_config != null)
            {
                sendtingLabel = _config.DisplayName;
            }
            _appManager.SendMessage(message, sendtingLabel, level, false, false);
        }

        /// <summary>
        /// Uses the same label rule as SendMessage but shows the text as a popup through the app
        /// manager.
        /// </summary>
        void SendPopupMessage(string message, MessageLevel level)
        {
            if (_appManager == null)
            {
                return;
            }
            string sendtingLabel = DataPath;
            if (_config != null)
            {
                sendtingLabel = _config.DisplayName;
            }
            _appManager.SendPopupMessage(message, sendtingLabel, level);
        }

        #endregion        

        #region Connection

        /// <summary>
        /// Needs the app manager because HomePath comes from it; for example HomePath C:\App and
        /// DataPath Data give C:\App\Data.
        /// </summary>
        string GetPath()
        {
            return Path.Combine(_appManager.HomePath, DataPath);
        }

        /// <summary>
        /// Full path of the database file; with the example above and FileName base.db it is
        /// C:\App\Data\base.db.
        /// </summary>
        string GetFileName()
        {
            return Path.Combine(GetPath(), FileName);
        }     
        
        /// <summary>
        /// Cache filled on the first GetConnectionString call; an empty or whitespace value means
        /// it has not been built yet.
        /// </summary>
        string _connectionString;
        internal string GetConnectionString()
        {
            // The cached value is returned while it is non-blank, so later changes to DataPath,
            // FileName or HomePath are not picked up. Only DataSource is set, so every other
            // connection setting keeps the provider's default.
            if (string.IsNullOrWhiteSpace(_connectionString))
            {
                SQLiteConnectionStringBuilder b = new SQLiteConnectionStringBuilder();
                b.DataSource = GetFileName();
                _connectionString = b.ConnectionString;
            }
            return _connectionString;
        }
        #endregion        

        #region SQLHelper

        /// <summary>
        /// Maps a .NET column type to a SQLite type name padded with spaces so it can be appended
        /// straight after the column name. Integer types reported by ReflectionUtils and bool
        /// become INTEGER, float types become REAL, string and DateTime become TEXT, and any type
        /// not matched falls through to BLOB.
        /// </summary>
        static string GetColumnTypeName(Type t)
        {
            if (ReflectionUtils.IsIntegerDataType(t))
            {
                return " INTEGER ";
            }
            if (ReflectionUtils.IsFloatDataType(t))
            {
                return " REAL ";
            }
            // The integer and float checks run first, so these exact-type tests only see types
            // ReflectionUtils placed in neither group.
            if (t.Equals(typeof(string)))
                return " TEXT ";
            if (t.Equals(typeof(bool)))
                return " INTEGER ";
            if (t.Equals(typeof(DateTime)))
                return " TEXT ";
            return " BLOB ";
        }

        /// <summary>
        /// Builds a CREATE TABLE statement from a DataTable's columns in column order, with names
        /// inserted unquoted, so they must be valid SQLite identifiers. Example: table T with Id
        /// (int, key per DataUtils, AllowDBNull false) and Name (string) gives 'CREATE TABLE T(Id
        /// INTEGER  PRIMARY KEY  NOT NULL , Name TEXT )'.
        /// </summary>
        static string GetSQLCreateTable(DataTable tbl, string dbTableName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ");
            sb.Append(dbTableName);
            sb.Append("(");
            for (int i = 0; i < tbl.Columns.Count; i++)
            {
                // The separator is written before every column except the first, so there is no
                // trailing comma before the closing parenthesis.
                if (i > 0)
                    sb.Append(", ");
                sb.Append(tbl.Columns[i].ColumnName);
                sb.Append(GetColumnTypeName(tbl.Columns[i].DataType));
                // Each column DataUtils reports as a key gets its own PRIMARY KEY clause; SQLite
                // allows only one such column-level clause per table, so only one column should
                // qualify.
                if (DataUtils.IsPrimaryKey(tbl.Columns[i]))
                {
                    sb.Append(" PRIMARY KEY ");
                }
                // Columns that refuse DBNull in the DataTable become NOT NULL in the file, so rows
                // copied in later must carry a value for them.
                if (tbl.Columns[i].AllowDBNull == false)
                    sb.Append(" NOT NULL ");
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the same statement as GetSQLCreateTable and runs it on a new connection made from
        /// the _connectionString field, so GetConnectionString or InitConnectionString has to have
        /// run first.
        /// </summary>
        void CreateTable(DataTable tbl, string dbTableName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ");
            sb.Append(dbTableName);
            sb.Append("(");
            for (int i = 0; i < tbl.Columns.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(tbl.Columns[i].ColumnName);
                sb.Append(GetColumnTypeName(tbl.Columns[i].DataType));
                if (DataUtils.IsPrimaryKey(tbl.Columns[i]))
                {
                    sb.Append(" PRIMARY KEY ");
                }
                if (tbl.Columns[i].AllowDBNull == false)
                    sb.Append(" NOT NULL ");
            }
            sb.Append(")");
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), connection);
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region IDataConnector

        /// <summary>
        /// Turns a ConfigCommand into a text SQLiteCommand on the given connection and adds one
        /// parameter per configured parameter, valued from parametersContext. With no context every
        /// parameter is bound to DBNull; UpsetData relies on this and rebinds values per row.
        /// </summary>
        private SQLiteCommand CreateCommand(ConfigCommand cmd, SQLiteConnection connection, GingerContext parametersContext = null)
        {
            SQLiteCommand command = new SQLiteCommand(connection);
            command.CommandType = CommandType.Text;
            // A TableName-syntax command run as command text holds only a table name, so it is
            // widened to a full-row select; for example CommandText Orders becomes 'Select * from
            // Orders'. Every other combination runs the text unchanged.
            if (cmd.Syntax == CommandSyntaxType.TableName && cmd.Method == CommandMethod.ExecuteCommandText)
            {
                command.CommandText = "Select * from " + cmd.CommandText;
            }
            else
            {
                command.CommandText = cmd.CommandText;
            }
            
            // The same list is passed on so that UpdateCommandParameter can map parameter names it
            // cannot find directly to context names.
            ConfigParametersList paramsInfo = cmd.GetConfigParametersList();
            foreach (ConfigParameter param in paramsInfo)
            {
                SQLiteParameter commandParameter = new SQLiteParameter(param.ParameterName);
                command.Parameters.Add(commandParameter);
                UpdateCommandParameter(commandParameter, parametersContext, paramsInfo);
            }
            return command;
        }

        /// <summary>
        /// Variant for table-driven execution: parameters get a SourceColumn from each
        /// ColumnSourceName but no value, and TableName syntax is not expanded. ExecuteCommand with
        /// a source table binds the values row by row.
        /// </summary>
        private SQLiteCommand CreateCommand(ConfigCommand cmd, SQLiteConnection connection, DataTable table)
        {
            SQLiteCommand command = new SQLiteCommand(connection);
            command.CommandType = CommandType.Text;
            command.CommandText = cmd.CommandText;            
            foreach (ConfigParameter param in cmd.GetConfigParametersList())
            {
                SQLiteParameter commandParameter = new SQLiteParameter(param.ParameterName);
                commandParameter.SourceColumn = param.ColumnSourceName;
                command.Parameters.Add(commandParameter);
            }
            return command;
        }

        /// <summary>
        /// Resolves a value in three steps: the context entry with the parameter's exact name, then
        /// the context name that paramList maps the parameter to, then DBNull. A null context or a
        /// missing paramList ends the lookup with DBNull, and every branch assigns Value, so no
        /// value is left from an earlier binding.
        /// </summary>
        void UpdateCommandParameter(SQLiteParameter parameter, GingerContext context, ConfigParametersList paramList = null)
        {
            if (context == null)
            {
                parameter.Value = DBNull.Value;
                return;
            }
            if (context.Contains(parameter.ParameterName))
            {
                parameter.Value = context[parameter.ParameterName];
            }
            else
            {
                if (paramList == null)
                {
                    parameter.Value = DBNull.Value;
                    return;
                }
                string contextParamName = paramList.GetContextNameFromParameterName(parameter.ParameterName);
                if (context.Contains(contextParamName))
                {
                    parameter.Value = context[contextParamName];
                }
                else
                {
                    parameter.Value = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Rebinds every parameter already on the command, in order, with the rule above; this lets
        /// one SQLiteCommand run repeatedly with a new context each time.
        /// </summary>
        void UpdateCommandParameterValues(SQLiteCommand cmd, GingerContext context, ConfigParametersList paramList = null)
        {
            for (int i = 0; i < cmd.Parameters.Count; i++)
            {
                UpdateCommandParameter(cmd.Parameters[i], context, paramList);
            }
        }

        /// <summary>
        /// QuickLoad throws NotSupportedException, so callers check this flag first.
        /// </summary>
        public bool QuickLoadSupported
        {
            get
            {
                // SQLite - не поддерживается
                return false;
            }
        }

        /// <summary>
        /// Loads the whole reader into a new DataTable. A failure is reported as an error and
        /// swallowed, so the result is never null. This method dereferences _appManager directly.
        /// </summary>
        private DataTable ExecuteSelectTable(SQLiteCommand cmd)
        {
            DataTable table = new DataTable();            
            
            try
            {
                table.Load(cmd.ExecuteReader());
            }
            catch (Exception e)
            {
                _appManager.SendMessage(e.Message, GetDisplayName(), MessageLevel.Error);
            }
            
            return table;
        }


        /// <summary>
        /// The row itself is the parameter context, so the command's parameters take the row's
        /// current column values. Only the first returned row is copied in, and AcceptChanges then
        /// marks the row Unchanged so the refreshed values are not treated as pending edits.
        /// </summary>
        bool RefreshRow(ConfigCommand command, SQLiteConnection connection, DataRow row)
        {
            SQLiteCommand cmd = CreateCommand(command, connection, new GingerContext(row));
            DataTable source = ExecuteSelectTable(cmd);
            // With no matching row a warning is sent, false is returned and the row keeps its
            // values and state.
            if (source.Rows.Count == 0)
            {
                _appManager.SendMessage("Requied data to refresh row not found", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            DataUtils.RefreshRowValues(row, source.Rows[0]);
            source.Dispose();
            row.AcceptChanges();
            return true;
        }

        /// <summary>
        /// Reads the ID straight from _config, so a configuration must be set before this is used.
        /// </summary>
        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }

        /// <summary>
        /// Same reference as _appManager: null before SetAppManager and after Release.
        /// </summary>
        public GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
        }

        /// <summary>
        /// Reports the folder, not the file; GetFileNameDB gives the full file path.
        /// </summary>
        public string DataSourceName
        {
            get
            {
                return GetPath();
            }
        }

        /// <summary>
        /// This connector reports itself as database-backed, without output-parameter support, but
        /// with transactions, which UpsetData, the table-driven ExecuteCommand and the transaction
        /// overload use.
        /// </summary>
        public bool IsDatabaseConnector
        {
            get
            {
                return true;
            }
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
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Inserts through the set's InsertCommand, stores the new rowid in the context under the
        /// owner's KeyFieldName, and re-reads the row with SelectRowCommand, so that select must
        /// take the key as a parameter. Example: rowid 17 with KeyFieldName ID runs the select with
        /// ID = 17. Returns null when the insert fails, and the caller's context is changed by the
        /// Add.
        /// </summary>
        public DataTable AddData(ConfigCommandSet cmdSet, GingerContext context)
        {
            object ID;
            if (InsertDataReturnID(cmdSet.InsertCommand, context, out ID))
            {
                context.Add(cmdSet.Owner.KeyFieldName, ID);
                return SelectTable(cmdSet.SelectRowCommand, context);
            }
            return null;
        }

        /// <summary>
        /// Only drops the app manager reference through Release, since the connector keeps no open
        /// connection of its own.
        /// </summary>
        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Runs one non-query command on its own connection. Unless wasChecked is true, the
        /// command's check commands run first on that connection, and one whose scalar converts to
        /// a non-zero integer stops everything with an error naming both commands. Afterwards a
        /// single output parameter is filled by running its value command on the same connection.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, GingerContext context, bool wasChecked = false)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                if (command.CheckCommandsExists() && !wasChecked)
                {
                    foreach (ConfigCommand checkCommand in command.GetCheckCommands())
                    {
                        object checkResult;
                        // A check whose own execution fails makes ExecuteScalar return false,
                        // which does not block the command here; that failure has already been
                        // reported by ExecuteScalar.
                        if (ExecuteScalar(checkCommand, context, connection, out checkResult))
                        {
                            // Example: a check returning a conflicting-row count of 2 blocks the
                            // command, while 0 lets the loop move on to the next check.
                            if (ValueUtils.ValueAsInteger(checkResult, 0) != 0)
                            {
                                AppManager.SendMessage(string.Format("Команда {0} не прошла проверку. {1}.", command.DisplayName, checkCommand.DisplayName), GetDisplayName(), MessageLevel.Error);
                                // Closing here is followed by the using block's dispose; the false
                                // result tells the caller nothing was executed.
                                connection.Close();
                                return false;
                            }
                        }
                    }
                }
                using (SQLiteCommand cmd = CreateCommand(command, connection, context))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e, GetDisplayName());
                        return false;
                    }
                    // Exactly one output parameter is handled; with none or several, nothing is
                    // added to the context.
                    ConfigParameter[] outputParameters = command.GetOutputParameters();
                    if (outputParameters.Length == 1)
                    {
                        // The value command is looked up by the parameter's default-value command
                        // ID and run only if its method is GetValueSql. It runs on the connection
                        // that executed the main command, so connection-scoped functions such as
                        // last_insert_rowid() see that command's insert.
                        ConfigCommand parameterCommand = AppManager.ConfigManager.Commands.Find(outputParameters[0].GetDefaultValueCommandID);
                        if (parameterCommand.Method == CommandMethod.GetValueSql)
                        {
                            using (SQLiteCommand paramCmd = new SQLiteCommand(parameterCommand.CommandText, connection))
                            {
                                // The scalar goes into the caller's context under the parameter's
                                // ContextName, which is how the output value reaches the caller.
                                context.Add(outputParameters[0].ContextName, paramCmd.ExecuteScalar());
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same execution and output handling as the overload above, but on a caller-supplied
        /// connection that must be an open SQLiteConnection; the cast fails for any other
        /// IDbConnection. No check commands run here, and the connection is left open for the
        /// caller.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, IDbConnection connection, GingerContext context)
        {
            using (SQLiteCommand cmd = CreateCommand(command, (SQLiteConnection)connection, context))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName());
                    return false;
                }
                ConfigParameter[] outputParameters = command.GetOutputParameters();
                if (outputParameters.Length == 1)
                {
                    ConfigCommand parameterCommand = AppManager.ConfigManager.Commands.Find(outputParameters[0].GetDefaultValueCommandID);
                    if (parameterCommand.Method == CommandMethod.GetValueSql)
                    {
                        using (SQLiteCommand paramCmd = new SQLiteCommand(parameterCommand.CommandText, (SQLiteConnection)connection))
                        {
                            context.Add(outputParameters[0].ContextName, paramCmd.ExecuteScalar());
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs one command once per context, reusing a single SQLiteCommand: the first context
        /// creates and binds it, and each later context only rebinds values. An empty array returns
        /// true without touching the file. No transaction is opened, so when context i fails, the
        /// runs for earlier contexts stay in the database and false is returned.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, GingerContext[] contextArray)
        {
            if (contextArray.Length == 0)
            {
                return true;
            }
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = CreateCommand(command, connection, contextArray[0]))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e, GetDisplayName());
                        return false;
                    }
                    if (contextArray.Length > 1)
                    {
                        // The parameter list is read once for all remaining contexts, so name
                        // mapping matches the first binding.
                        ConfigParametersList paramsInfo = command.GetConfigParametersList();
                        for (int i = 1; i < contextArray.Length; i++)
                        {
                            UpdateCommandParameterValues(cmd, contextArray[i], paramsInfo);
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName());
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first column of the first row, or null; null also comes back when the file
        /// cannot be opened or the command fails, so a null result alone does not tell these cases
        /// apart.
        /// </summary>
        public object ExecuteScalar(ConfigCommand command, GingerContext context)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return null;
                }
                using (SQLiteCommand cmd = CreateCommand(command, connection, context))
                {
                    try
                    {
                        return cmd.ExecuteScalar();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e, GetDisplayName());
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one record with the set's SelectRowCommand and the controller's SelectContext, and
        /// pushes the first row's values into the value controller. Returns false when the file
        /// cannot be opened (SelectTable gives null) or when no row comes back.
        /// </summary>
        public bool Fill(IDataSingleController controller)
        {
            DataTable table = SelectTable(controller.CommandsSet.SelectRowCommand, controller.SelectContext);
            if (table == null)
            {
                return false;
            }
            if (table.Rows.Count == 0)
            {
                // This warning reads _config.DisplayName directly, so _config must be set whenever
                // no row is found.
                _appManager.SendMessage("No data found", _config.DisplayName, MessageLevel.Warning);
                return false;
            }
            controller.ValuesController.SetContextValues(new GingerContext(table.Rows[0]));
            table.Dispose();
            return true;
        }

        /// <summary>
        /// Fills the controller's own table without clearing it first, unlike LoadTable.
        /// </summary>
        public bool Fill(IDataTableController controller)
        {
            return FillTable(controller.CommandsSet.SelectCommand, controller.Table, controller.SelectContext);
        }

        /// <summary>
        /// Fills an existing DataTable from the select on a new connection, merging into the rows
        /// already there rather than replacing them; LoadTable clears the rows first.
        /// </summary>
        public bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            using (SQLiteConnection connection = new SQLiteConnection(this.GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = CreateCommand(selectCommand, connection, context))
                {
                    // The columns DataUtils returns here have ReadOnly set back to true after a
                    // successful or constraint-tolerant fill, so they end up read-only for the
                    // caller.
                    DataColumn[] ROCols = DataUtils.GetReadOnlyColumns(table, true);
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        // OverwriteChanges with AcceptChangesDuringFill makes incoming rows
                        // replace both current and original values of rows with the same primary
                        // key and leaves filled rows Unchanged, so they are not later posted as
                        // edits.
                        da.FillLoadOption = LoadOption.OverwriteChanges;
                        da.AcceptChangesDuringFill = true;
                        try
                        {
                            da.Fill(table);
                        }
                        catch (ConstraintException ce)
                        {
                            if (AppManager.DevelopeMode == true)
                            {
                                AppManager.SendMessage(selectCommand.DisplayName + ": " + ce.Message, GetDisplayName(), MessageLevel.Warning);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other exception is reported as an error with the command's
                            // display name and returns false.
                            AppManager.SendMessage(selectCommand.DisplayName + ": " + e.Message, GetDisplayName(), MessageLevel.Error);
                            return false;
                        }
                    }
                    foreach (DataColumn col in ROCols)
                    {
                        col.ReadOnly = true;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns an empty string until a configuration is set.
        /// </summary>
        public string GetDescription()
        {
            if (_config == null)
            {
                return String.Empty;
            }
            return _config.Description;
        }

        /// <summary>
        /// Label used on most messages from this connector; empty until a configuration is set.
        /// </summary>
        public string GetDisplayName()
        {
            if (_config == null)
            {
                return String.Empty;
            }
            return _config.Description;
        }

        // Отдает описание колонок datatable
        public NativeInfoColumn[] GetNativeInfoColumns(ConfigCommand command)
        {
            // Methods that only change data or return a single value have no column list, so an
            // empty array is returned before any database access.
            if (command.Method == CommandMethod.GetValueSql ||
                command.Method == CommandMethod.GetValueStoreProcedure ||
                command.Method == CommandMethod.DeleteSql ||
                command.Method == CommandMethod.DeleteStoreProcedure ||
                command.Method == CommandMethod.ChangeValueSQL ||
                command.Method == CommandMethod.ExecuteSQl ||
                command.Method == CommandMethod.ExecuteStoreProcedure)
            {
                return new NativeInfoColumn[0];
            }
            // NotToExecute, Load and ExecuteTableEmpty syntaxes also yield an empty array.
            if (command.Syntax == CommandSyntaxType.NotToExecute ||
                command.Syntax == CommandSyntaxType.Load ||
                command.Syntax == CommandSyntaxType.ExecuteTableEmpty)
            {
                return new NativeInfoColumn[0];
            }
            string sql = command.CommandText;
            // TableName syntax holds only a table name, so it is widened to a full select as in
            // CreateCommand.
            if (command.Syntax == CommandSyntaxType.TableName)
            {
                sql = "SELECT * FROM " + sql;
            }
            // Parameterised commands get their parameters' default values so the schema query runs
            // without a dialog; in the other branch SelectTableEmpty can still prompt if it finds
            // '@' names in the text.
            if (command.ParametersExists())
            {
                GingerContext context = command.GetConfigParametersList().GetParametersDefaultValueContext(AppManager, false);
                return GetNativeInfoColumns(sql, context);
            }
            else
            {
                return GetNativeInfoColumns(sql);
            }
        }

        /// <summary>
        /// Reports only names parsed from the command text with the '@' marker; each entry has just
        /// ParameterName set, in the parser's order, and text without placeholders gives an empty
        /// array.
        /// </summary>
        public NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            string[] paramsNames = ParseSQLParams(command.CommandText);
            NativeInfoParameter[] parameters = new NativeInfoParameter[paramsNames.Length];
            for (int i = 0; i < paramsNames.Length; i++)
            {
                NativeInfoParameter parameter = new NativeInfoParameter();
                parameter.ParameterName = paramsNames[i];
                parameters[i] = parameter;
            }
            return parameters;
        }

        public string GetProcedureDefinition(string procedureName)
        {
            // Для данного типа базы не поддерживается процедур
            return String.Empty;
        }

        /// <summary>
        /// Grants all four rights for any table name, including names that do not exist, and always
        /// returns true.
        /// </summary>
        public bool GetTableAccess(string tableName, out bool allowSelect, out bool allowInsert, out bool allowUpdate, out bool allowDelete)
        {
            allowSelect = true;
            allowInsert = true;
            allowUpdate = true;
            allowDelete = true;
            return true;
        }

        /// <summary>
        /// Wraps the four flags from the overload above into a DataPermissionSet.
        /// </summary>
        public bool GetTableAccess(string tableName, out DataPermissionSet permissions)
        {
            permissions = new DataPermissionSet();
            bool allowSelect;
            bool allowInsert;
            bool allowUpdate;
            bool allowDelete;
            if (GetTableAccess(tableName, out allowSelect, out allowInsert, out allowUpdate, out allowDelete))
            {
                permissions.AllowSelect = allowSelect;
                permissions.AllowInsert = allowInsert;
                permissions.AllowUpdate = allowUpdate;
                permissions.AllowDelete = allowDelete;
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Forces the connection string to be built and cached now, fixing the file path from the
        /// current settings.
        /// </summary>
        public void InitConnectionString()
        {
            GetConnectionString();
        }

        /// <summary>
        /// Clear removes all rows but keeps the columns, so the fill starts from an empty table
        /// instead of merging into old rows.
        /// </summary>
        public bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            table.Clear();
            return FillTable(selectCommand, table, context);
        }

        /// <summary>
        /// Saves one record: runs the update with the value controller's context, re-reads the row
        /// with SelectRowCommand on the same connection, and writes its values back so the
        /// controller shows what the database now holds. Returns false if the update fails or the
        /// row cannot be read back.
        /// </summary>
        public bool Post(IDataSingleController controller)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                SQLiteCommand updateCommand = CreateCommand(controller.CommandsSet.UpdateCommand, connection, controller.ValuesController.GetContext());
                try
                {
                    updateCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName());
                    updateCommand.Dispose();
                    return false;
                }
                updateCommand.Dispose();
                // The select is bound from the same controller values, so its parameters must be
                // satisfiable from the edited record's fields, such as its key.
                SQLiteCommand selectCommand = CreateCommand(controller.CommandsSet.SelectRowCommand, connection, controller.ValuesController.GetContext());
                DataTable table = ExecuteSelectTable(selectCommand);
                // ExecuteSelectTable gives an empty table when the row is not found or the query
                // fails.
                if (table.Rows.Count == 0)
                {
                    selectCommand.Dispose();
                    return false;
                }
                selectCommand.Dispose();
                controller.ValuesController.SetContextValues(new GingerContext(table.Rows[0]));
                table.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Posts the controller's table with its command set and select context.
        /// </summary>
        public bool Post(IDataTableController controller)
        {
            return PostTable(controller.CommandsSet, controller.Table, controller.SelectContext);
        }

        /// <summary>
        /// Writes a DataTable's pending changes through insert, update and delete commands that
        /// SQLiteCommandBuilder generates from the set's SelectCommand. It then clears and refills
        /// the table so it reflects the database, including values the database assigned.
        /// </summary>
        public bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = CreateCommand(cmdSet.SelectCommand, connection, selectContext))
                {
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        using (SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da))
                        {
                            // Only the operations the set allows get a command; a row whose
                            // RowState needs a command that was not assigned makes Update throw,
                            // which is reported and returns false.
                            if (cmdSet.AllowInsert)
                            {
                                da.InsertCommand = cb.GetInsertCommand();
                            }
                            if (cmdSet.AllowUpdate)
                            {
                                da.UpdateCommand = cb.GetUpdateCommand();
                            }
                            if (cmdSet.AllowDelete)
                            {
                                da.DeleteCommand = cb.GetDeleteCommand();
                            }
                            try
                            {
                                da.Update(table);
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName());
                                return false;
                            }
                            // Clearing before Fill drops rows that were deleted or replaced
                            // locally; Fill with its default AcceptChangesDuringFill leaves new
                            // rows Unchanged, and AcceptChanges settles anything left.
                            table.Rows.Clear();
                            da.Fill(table);
                            table.AcceptChanges();
                            return true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws whatever the arguments are; QuickLoadSupported reports false so callers can avoid
        /// this call.
        /// </summary>
        public bool QuickLoad(DataTable table, string targetTableName, ConfigCommand commandBefore, ConfigCommand commandAfter, GingerContext commandsParametersContext, bool identityInsert = false, int countSize = 0)
        {
            // Для данных версии не поддерживается
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens its own connection and delegates to the private RefreshRow, returning false if the
        /// file cannot be opened or no row comes back.
        /// </summary>
        public bool RefreshRow(DataRow row, ConfigCommand commnad)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                return RefreshRow(commnad, connection, row);
            }
        }

        /// <summary>
        /// After this AppManager is null, so operations that build the path or report messages need
        /// SetAppManager to be called again.
        /// </summary>
        public void Release()
        {
            if (_appManager != null)
            {
                _appManager = null;
            }
        }

        /// <summary>
        /// Returns null only when the file cannot be opened; a failing query yields an empty table
        /// through ExecuteSelectTable.
        /// </summary>
        public DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return null;
                }
                using (SQLiteCommand cmd = CreateCommand(selectCommand, connection, selectContext))
                {
                    return ExecuteSelectTable(cmd);
                }
            }
        }

        // Отдает пустую таблицу для заполнения
        public DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            // TableName syntax is widened to a full select as elsewhere.
            string sql = selectCommand.CommandText;
            if (selectCommand.Syntax == CommandSyntaxType.TableName)
            {
                sql = "Select * from " + sql;
            }
            // A default-value context is passed so the input dialog in SelectTableEmpty is skipped
            // whenever that context is non-null.
            GingerContext context = selectCommand.GetConfigParametersList().GetParametersDefaultValueContext(AppManager, false);
            return SelectTableEmpty(sql, context);
        }

        GingerContext GetParametersValues(string[] parameters)
        {
            DataFieldSet parameterData = new DataFieldSet(AppManager);
            
            foreach (string parameterName in parameters)
            {
                DataFieldString fieldstr = new DataFieldString();
                fieldstr.FieldName = parameterName.Substring(1);
                fieldstr.ParameterName = parameterName;
                parameterData.Add(fieldstr);
            }
            ValueControllerSet controllersSet = new ValueControllerSet(parameterData);
            if (AppManager.ExecuteValueControllersDialog(controllersSet, GetDisplayName(), "Input parameters values", InputDialogType.OkCancel))
            {
                return controllersSet.GetContext();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty DataTable carrying only the query's result schema, read with FillSchema
        /// so no rows are fetched. Placeholders found in the text are bound from the context, and
        /// the user is asked for values when none is passed. Returns null if the file cannot be
        /// opened or the schema query fails.
        /// </summary>
        public DataTable SelectTableEmpty(string sql, GingerContext context = null)
        {
            string[] parameters = ParseSQLParams(sql);

            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return null;
                }
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {                    
                        using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                        {
                            if (parameters.Length > 0)
                            {
                                if (context == null)
                                {
                                    // The dialog runs only when no context was passed; a cancelled
                                    // dialog leaves context null and the command runs with no
                                    // parameters bound.
                                    context = GetParametersValues(parameters);
                                }
                                if (context != null)
                                {
                                    foreach (string p in parameters)
                                    {
                                        // Each parameter is bound under its full '@' name with the
                                        // context value or DBNull, so a missing value still lets
                                        // the schema query run.
                                        cmd.Parameters.AddWithValue(p, context.GetValueOrDBNull(p));
                                    }
                                }
                        }
                            DataTable table = new DataTable();
                            try
                            {
                                // SchemaType.Source keeps column names and types as the source
                                // reports them instead of applying table mappings.
                                da.FillSchema(table, SchemaType.Source);
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName());
                                return null;
                            }
                            return table;
                        }                                     
                }
            }
        }

        #region Temp

        /// <summary>
        /// Stores the app manager and, when configItem is a ConfigDataConnector, the configuration,
        /// whose extended properties are then applied to this instance. A null manager returns
        /// false and changes nothing. A configuration of another type is reported as a
        /// configuration error but still returns true with the manager set.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem configItem)
        {
            if (value == null)
            {
                return false;
            }
            _appManager = value;
            if (configItem is ConfigDataConnector)
            {
                _config = configItem as ConfigDataConnector;
                // Properties applied after the connection string has been cached do not change the
                // file path the connector uses.
                _config.GetExtendedConfigProperties().Apply(this);
            }
            else
            {
                _appManager.SendConfigurationError(this, configItem);
            }
            return true;
        }       

        #endregion

        /// <summary>
        /// Sets only the configuration and applies its properties, leaving the app manager
        /// untouched; any configItem that is not a ConfigDataConnector, including null, throws.
        /// </summary>
        public void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataConnector)
            {
                _config = configItem as ConfigDataConnector;
                _config.GetExtendedConfigProperties().Apply(this);
            }
            else
            {
                throw new Exception("Incorrect configuration");
            }
        }

        /// <summary>
        /// Prepares the file location rather than opening SQLite: it creates the folder if missing
        /// and an empty database file if none exists. An existing file returns true without being
        /// opened, so its contents are not checked. A failure creating the folder or file returns
        /// false.
        /// </summary>
        public bool TestConnection()
        {
            if (String.IsNullOrEmpty(FileName))
            {
                return false;
            }
            if(Directory.Exists(GetPath()) == false)
            {
                try
                {
                    Directory.CreateDirectory(GetPath());
                }
                catch
                {
                    return false;
                }
            }
            if (File.Exists(GetFileName()))
            {
                return true;
            }
            try
            {
                SQLiteConnection.CreateFile(GetFileName());
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps as TestConnection, with the reason for a false result placed in errorMessage;
        /// on success errorMessage stays empty.
        /// </summary>
        public bool TestConnection(out string errorMessage)
        {
            errorMessage = String.Empty;
            if (String.IsNullOrEmpty(FileName))
            {
                errorMessage = "DB File name not defined";
                return false;
            }
            if (Directory.Exists(GetPath()) == false)
            {
                try
                {
                    Directory.CreateDirectory(GetPath());
                }
                catch (Exception e)
                {
                    errorMessage = e.Message;
                    return false;
                }
            }
            if (File.Exists(GetFileName()))
            {
                return true;
            }
            try
            {
                SQLiteConnection.CreateFile(GetFileName());
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only the TableName and AnyAvailable syntaxes; every other syntax returns false.
        /// </summary>
        public bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            if (cmdInfo.Syntax == CommandSyntaxType.TableName)
            {
                return true;
            }
            if (cmdInfo.Syntax == CommandSyntaxType.AnyAvailable)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the insert and reads last_insert_rowid() on the same connection; the SQLite
        /// function is per connection, so it must share the insert's connection and run after it.
        /// ID stays null on failure. If the command inserts no row on this fresh connection, the
        /// query returns 0.
        /// </summary>
        public bool InsertDataReturnID(ConfigCommand configCommandInsert, GingerContext context, out object ID)
        {
            ID = null;
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                SQLiteCommand cmdInsert = CreateCommand(configCommandInsert, connection, context);
                // Работает толко после подключения
                SQLiteCommand cmdScope = new SQLiteCommand("SELECT last_insert_rowid()", connection);
                try
                {
                    cmdInsert.ExecuteNonQuery();
                    ID = cmdScope.ExecuteScalar();
                }
                catch (Exception e)
                {
                    cmdInsert.Dispose();
                    cmdScope.Dispose();
                    AppManager.SendMessage(e, GetDisplayName());
                    return false;
                }
                cmdInsert.Dispose();
                cmdScope.Dispose();
                return true;
            }
        }

        /// <summary>
        /// Merges every row of sourceTable into the database in one transaction. For each row the
        /// checkExist command returns an ID, with zero meaning absent. Absent rows are inserted,
        /// present rows are updated with keyField set to that ID, or skipped when cmdUpdate is
        /// null. Any error rolls back all rows and returns false.
        /// </summary>
        public bool UpsetData(ConfigCommand cmdInsert, ConfigCommand cmdUpdate, ConfigCommand checkExist, string keyField, DataTable sourceTable)
        {
            if (cmdInsert == null)
            {
                AppManager.SendConfigurationError("Insert command requied");
                return false;
            }

            if (checkExist == null)
            {
                AppManager.SendConfigurationError("Check existance command requied");
                return false;
            }


            if (string.IsNullOrWhiteSpace(keyField))
            {
                AppManager.SendConfigurationError("Key field requied");
                return false;
            }

            if (sourceTable == null)
            {
                AppManager.SendMessage("Source table requied", GetDisplayName(), MessageLevel.Error);
                return false;
            }

            // cmdUpdate может быть null если таблица такого типа, что команда Update не нужна и надо выполнять только вставку
            bool allowInsertOnly;

            // A null update command switches to insert-only mode, where rows that already exist
            // are left as they are.
            if (cmdUpdate == null)
            {
                allowInsertOnly = true;
            }
            else
            {
                allowInsertOnly = false;
            }
            
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }

                // These two-argument calls resolve to the context overload with a null context, so
                // all parameters start as DBNull and are rebound for each row below.
                SQLiteCommand insertCommand = CreateCommand(cmdInsert, connection);
                SQLiteCommand updateCommand = null;

                if (!allowInsertOnly)
                {
                    updateCommand = CreateCommand(cmdUpdate, connection);
                }

                SQLiteCommand existCommand = CreateCommand(checkExist, connection);
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    // The progress total is one more than the row count, and each row reports step
                    // i + 1, so the last row reports Rows.Count.
                    AppManager.SendProgressStart("Execute upset", sourceTable.Rows.Count + 1);
                    for (int i = 0; i < sourceTable.Rows.Count; i++)
                    {
                        try
                        {
                            GingerContext context = new GingerContext(sourceTable.Rows[i]);
                            // No parameter list is passed, so only context entries named exactly
                            // like each parameter are bound; any other parameter becomes DBNull.
                            UpdateCommandParameterValues(existCommand, context);
                            object ID = existCommand.ExecuteScalar();

                            // Example: the exist command returns 0 and the row is inserted; it
                            // returns 42 and keyField 42 is added to the row context before the
                            // update runs.
                            if (ValueUtils.ValueAsLong(ID, 0) == 0)
                            {
                                UpdateCommandParameterValues(insertCommand, context);
                                insertCommand.ExecuteNonQuery();
                            }
                            else
                            {
                                if (allowInsertOnly == false)
                                {
                                    // Convert.ToInt64 stores the key as a long whatever numeric
                                    // type the scalar came back as.
                                    context.Add(keyField, Convert.ToInt64(ID));
                                    UpdateCommandParameterValues(updateCommand, context);
                                    updateCommand.ExecuteNonQuery();
                                }
                            }
                            AppManager.SendProgressStep(i + 1);
                        }
                        catch (Exception e)
                        {
                            AppManager.SendMessage(e, GetDisplayName());
                            // Progress is ended on this path too, so the indicator closes whether
                            // the loop finishes or fails.
                            AppManager.SendProgressEnd();
                            transaction.Rollback();
                            return false;
                        }
                    }
                    transaction.Commit();
                    AppManager.SendProgressEnd();
                }
                return true;
            }
        }

        /// <summary>
        /// Replaces the table's rows with a full read of the named table, whose name is
        /// concatenated into the select and must be a valid table name. Rows are cleared before the
        /// read, so a failed read leaves the caller's table without its old rows.
        /// </summary>
        public bool FillTable(string tableName, DataTable table)
        {
            string sql = "Select * from " + tableName;
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        using (SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da))
                        {
                            try
                            {
                                table.Rows.Clear();
                                da.Fill(table);
                                table.AcceptChanges();
                                return true;
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName());
                                return false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes pending changes through commands generated from a full select of the named table.
        /// With refill the rows are reloaded from the file; without it the local rows are only
        /// accepted, so database-assigned values are not read back.
        /// </summary>
        public bool PostTable(string tableName, DataTable table, bool refill = true)
        {
            string sql = "Select * from " + tableName;
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                    {
                        // SQLiteCommandBuilder attaches to the adapter and supplies insert, update
                        // and delete commands when Update needs them; update and delete need a
                        // primary key or unique column in the result.
                        using (SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da))
                        {
                            try
                            {
                                da.Update(table);
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName());
                                return false;
                            }
                            if (refill)
                            {
                                table.Rows.Clear();
                                da.Fill(table);
                            }
                            else
                            {
                                table.AcceptChanges();
                            }
                            return true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a value controller set from the command's configured parameters through DataUtils
        /// for collecting input values; a null command is reported as an error and gives null.
        /// </summary>
        public ValueControllerSet CreateInputParamValuesController(ConfigCommand cmdInfo)
        {
            if (cmdInfo == null)
            {
                AppManager.SendMessage("Not defined command for operation", GetDisplayName(), MessageLevel.Error);
                return null;
            }
            ValueControllerSet controllersSet = new ValueControllerSet(AppManager);
            DataUtils.RetriveValuesController(controllersSet, cmdInfo.GetConfigParametersList());
            return controllersSet;
        }

        /// <summary>
        /// The connection is outside any using block because the returned reader keeps using it;
        /// the caller owns the reader and must close or dispose it. A failed open or execute
        /// returns null.
        /// </summary>
        public IDataReader CreateReader(ConfigCommand command, GingerContext selectContext)
        {
            SQLiteConnection connection = new SQLiteConnection(GetConnectionString());
            if (TryConnectionOpen(connection) == false)
            {
                return null;
            }

            SQLiteCommand cmd = CreateCommand(command, connection, selectContext);
            try
            {
                // Для закрытия подключения при работе с reader
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName());
                return null;
            }
        }

        /// <summary>
        /// Uses a caller-owned open connection, which the reader does not close, so the caller
        /// closes both.
        /// </summary>
        public IDataReader CreateReader(ConfigCommand command, GingerContext selectContext, IDbConnection connection)
        {
            SQLiteCommand cmd = CreateCommand(command, (SQLiteConnection)connection, selectContext);
            try
            {
                return cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName());
                return null;
            }
        }

        /// <summary>
        /// Runs one command once per row of sourceParamTable inside a single transaction, building
        /// a context from each row and rebinding values through the configured parameter list. Any
        /// failure rolls everything back, ends progress if it was started and reports through the
        /// private SendMessage. With sendAppProgress, progress is shown with the row count as
        /// total.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, DataTable sourceParamTable, bool sendAppProgress = false)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = CreateCommand(command, connection, sourceParamTable))
                {
                    ConfigParametersList outputParams = command.GetConfigParametersList();
                    using (SQLiteTransaction transaction = connection.BeginTransaction())
                    {
                        if (sendAppProgress)
                        {
                            AppManager.SendProgressStart(command.DisplayName, sourceParamTable.Rows.Count, true);
                        }
                        for (int i = 0; i < sourceParamTable.Rows.Count; i++)
                        {
                            GingerContext context = new GingerContext(sourceParamTable.Rows[i]);
                            UpdateCommandParameterValues(cmd, context, outputParams);
                            try
                            {
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception e)
                            {
                                transaction.Rollback();
                                if (sendAppProgress)
                                {
                                    AppManager.SendProgressEnd();
                                }
                                SendMessage(e.Message, MessageLevel.Error);
                                return false;
                            }
                            if (sendAppProgress)
                            {
                                AppManager.SendProgressStep(i);
                            }
                        }
                        transaction.Commit();
                        if (sendAppProgress)
                        {
                            AppManager.SendProgressEnd();
                        }
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Not available here: reports a configuration error and returns false without touching the
        /// file.
        /// </summary>
        public bool ExecuteBulkPost(DataTable sourceTable, string targetTableName, bool identityInsert = false, bool clearBefore = false)
        {
            AppManager.SendConfigurationError("Not supported");
            return false;
        }

        public bool ExecuteCommand(ConfigCommand command, object keyValue, object changeValue, out string outputMacros)
        {
            outputMacros = String.Empty;
            if (command.Method != CommandMethod.ChangeValueSQL)
            {
                AppManager.SendConfigurationError("Only inplace edit method is supported");
                return false;
            }
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                GingerContext context = new GingerContext();
                context.Add("RecID", keyValue);
                context.Add("RecVal", changeValue);
                using (SQLiteCommand cmd = new SQLiteCommand(command.CommandText, connection))
                {
                    cmd.Parameters.AddWithValue("@RecID", keyValue);
                    cmd.Parameters.AddWithValue("@RecVal", changeValue);
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e, GetDisplayName());
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Lists user tables from sqlite_master sorted by name, leaving out sqlite_sequence, the
        /// table SQLite keeps for AUTOINCREMENT counters. The read goes through FillTable on its
        /// own connection; the connection opened here only decides the early empty result.
        /// </summary>
        public NativeInfoTable[] GetNativeInfoTables()
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {

                if (TryConnectionOpen(connection) == false)
                {
                    return new NativeInfoTable[0];
                }
                string sqlText = "select * from sqlite_master where type = 'table' and name <> 'sqlite_sequence' order by name";
                DataTable table = new DataTable();
                if (FillTable(table, sqlText) == false)
                {
                    table.Dispose();
                    return new NativeInfoTable[0];
                }
                NativeInfoTable[] result = new NativeInfoTable[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Only the name column is used; each entry becomes a NativeInfoTable with no
                    // column details.
                    result[i] = new NativeInfoTable(table.Rows[i]["name"].ToString());
                }
                DataUtils.EmptyDataTable(table);
                table.Dispose();
                return result;
            }
        }

        /// <summary>
        /// Looks up one object by exact name. Quotes are doubled so O'Hara becomes 'O''Hara' inside
        /// the literal, and null is treated as an empty name. Returns null when the read fails or
        /// nothing matches.
        /// </summary>
        NativeInfoTable GetNativeInfoTable(SQLiteConnection connection, string tableName)
        {
            string sqlText = "select * from sqlite_master where name = '" + (tableName ?? String.Empty).Replace("'", "''") + "'";
            DataTable table = new DataTable();
            if (FillTable(table, sqlText) == false)
            {
                table.Dispose();
                return null;
            }
            if (table.Rows.Count == 0)
            {
                table.Dispose();
                return null;
            }
            NativeInfoTable result = new NativeInfoTable(table.Rows[0]["name"].ToString());
            DataUtils.EmptyDataTable(table);
            table.Dispose();
            return result;
        }

        /// <summary>
        /// The schema comes from SelectTableEmpty on its own connection; the connection opened here
        /// only decides whether an empty array is returned early. Each DataColumn of the empty
        /// result becomes one NativeInfoColumn, in column order.
        /// </summary>
        public NativeInfoColumn[] GetNativeInfoColumns(string sql, GingerContext context = null)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {

                if (TryConnectionOpen(connection) == false)
                {
                    return new NativeInfoColumn[0];
                }
                DataTable table = SelectTableEmpty(sql, context);
                if (table == null)
                {
                    return new NativeInfoColumn[0];
                }
                NativeInfoColumn[] result = new NativeInfoColumn[table.Columns.Count];
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    result[i] = new NativeInfoColumn(table.Columns[i]);
                }
                DataUtils.EmptyDataTable(table);
                table.Dispose();
                return result;
            }
        }

        /// <summary>
        /// Returns an empty array when the file cannot be opened.
        /// </summary>
        public NativeInfoColumn[] GetNativeInfoColumns(NativeInfoTable infoTable)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection))
                {
                    return GetNativeInfoColumns(connection, infoTable.TableName);
                }
            }
            return new NativeInfoColumn[0];
        }

        NativeInfoColumn[] GetNativeInfoColumns(SQLiteConnection connection, string tableName)
        {
            DataTable Info = new DataTable();
            using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(" + tableName + ")", connection))
            {
                Info.Load(cmd.ExecuteReader());
            }
            // Every column in the result shares this one NativeInfoTable made from the name.
            NativeInfoTable InfoTable = new NativeInfoTable(tableName);
            NativeInfoColumn[] result = new NativeInfoColumn[Info.Rows.Count];
            for (int i = 0; i < Info.Rows.Count; i++)
            {
                NativeInfoColumn column = new NativeInfoColumn(Info.Rows[i]["name"].ToString());
                column.DataType = ValueUtils.ValueToString(Info.Rows[i]["type"]);
                column.ColumnDefault = ValueUtils.ValueToString(Info.Rows[i]["dflt_value"]);
                column.OrdinalPosition = ValueUtils.ValueAsInteger(Info.Rows[i]["cid"], 0);
                // notnull is converted to bool, inverted and stored as bool text, so IsNullable is
                // 'True' or 'False'.
                string nullable = (!ValueUtils.ValueAsBool(Info.Rows[i]["notnull"], false)).ToString();
                column.IsNullable = nullable;
                column.IsPrimaryKey = ValueUtils.ValueAsBool(Info.Rows[i]["pk"], false);
                column.TableInfo = InfoTable;
                result[i] = column;
            }
            
            return result;
        }

        /// <summary>
        /// Not supported: throws on every call.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, ConfigCommand refillContextCommand, GingerContext context)
        {
            throw new NotSupportedException();
        }

       
        /// <summary>
        /// Runs arbitrary SQL into the caller's table on its own connection. Errors from Fill are
        /// only warnings and still return true, so the table may then hold the schema without rows;
        /// errors from the command or FillSchema return false.
        /// </summary>
        public bool FillTable(DataTable table, string sql)
        {
            using(SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                    {
                        using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                        {
                            // Conditionaly execute FillSchema when table is empty to overcome 
                            // Error - Statement.ColumnName failed
                            // при попытке чтения пустой таблицы (в выбранных колонках нет данных)
                            if (table.Columns.Count == 0)
                            {
                                da.FillSchema(table, SchemaType.Source);
                            }
                            try
                            {
                                da.Fill(table);
                            }
                            catch (Exception e)
                            {
                                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Warning);
                            }
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName());
                    return false;
                }
            }
        }   

        /// <summary>
        /// Runs arbitrary SQL and reports the affected-row count as an info message, for example '3
        /// rows affected'; failures are reported and return false.
        /// </summary>
        public bool ExecuteSQLText(string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    return false;
                }
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    int rowAffected = 0;
                    try
                    {
                        rowAffected = cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        AppManager.SendMessage(e, GetDisplayName());
                        return false;
                    }
                    AppManager.SendMessage(rowAffected.ToString() + " rows affected", GetDisplayName(), MessageLevel.Info);
                    return true;
                }
            }
        }


        /// <summary>
        /// Caller-connection variant with no messages and no catching, so exceptions reach the
        /// caller; the connection must be an open SQLiteConnection.
        /// </summary>
        public void ExecuteSQLText(string sql, IDbConnection connection)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, (SQLiteConnection)connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Full path of the database file, built like the one in the connection string.
        /// </summary>
        public string GetFileNameDB()
        {
            return GetFileName();
        }

        /// <summary>
        /// Creates a database file at fileName and, when a DataSet is given, one table per
        /// DataTable with its rows copied in. The error handler is reset with an empty Info message
        /// and receives the message on failure, with false returned. Tables created before a
        /// failure remain in the file.
        /// </summary>
        public static bool CreatDB(string fileName, DataSet sourceDataSet, ErrorMessageHandler errorHandler)
        {
            errorHandler.SetError(String.Empty, MessageLevel.Info);
            try
            {
                SQLiteConnection.CreateFile(fileName);
                SQLiteConnectionStringBuilder b = new SQLiteConnectionStringBuilder();
                b.DataSource = fileName;
                using (SQLiteConnection connection = new SQLiteConnection(b.ConnectionString))
                {
                    connection.Open();

                    if (sourceDataSet != null)
                    {
                        for (int i = 0; i < sourceDataSet.Tables.Count; i++)
                        {
                            // Every row is marked Added, unless it already is, so that both the
                            // adapter update and PostTable treat it as new and insert it into the
                            // fresh file.
                            foreach (DataRow row in sourceDataSet.Tables[i].Rows)
                            {
                                if (row.RowState != DataRowState.Added)
                                    row.SetAdded();
                            }
                            using (SQLiteCommand cmd = new SQLiteCommand(GetSQLCreateTable(sourceDataSet.Tables[i], sourceDataSet.Tables[i].TableName), connection))
                            {
                                cmd.ExecuteNonQuery();
                            }
                            // Tables above 1000 rows go through the static PostTable, one insert
                            // command in a single transaction; smaller ones use an adapter update
                            // with builder-generated commands. Example: 1500 rows take the first
                            // path, exactly 1000 the second.
                            if (sourceDataSet.Tables[i].Rows.Count > 1000)
                            {
                                if (!PostTable(connection, sourceDataSet.Tables[i], sourceDataSet.Tables[i].TableName))
                                {
                                    errorHandler.SetError("Rows of table " + sourceDataSet.Tables[i].TableName + " not inserted", MessageLevel.Error);
                                    return false;
                                }
                            }
                            else
                            {
                                using (SQLiteDataAdapter da = new SQLiteDataAdapter("Select * from " + sourceDataSet.Tables[i].TableName, connection))
                                {
                                    using (SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da))
                                    {
                                        // Update inserts the rows because all of them were marked
                                        // Added above.
                                        da.Update(sourceDataSet.Tables[i]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorHandler.SetError(e.Message, MessageLevel.Error);
                return false;
            }
            return true;
        }

        public static bool PostTable(SQLiteConnection connection, DataTable sourceTable, string targetTableName)
        {
            // Despite its name, this list holds every column that is not AutoIncrement, whatever
            // its type.
            List<DataColumn> numberColumns = new List<DataColumn>();
            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                if (sourceTable.Columns[i].AutoIncrement == false)
                {
                    numberColumns.Add(sourceTable.Columns[i]);
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO ");
            sb.Append(targetTableName);
            sb.Append(" (");
            for (int i = 0; i < numberColumns.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                sb.Append(numberColumns[i].ColumnName);
            }
            sb.Append(")");
            sb.Append(" VALUES (");
            for (int i = 0; i < numberColumns.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                sb.Append("@");
                sb.Append(numberColumns[i].ColumnName);
            }
            sb.Append(")");
            using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), connection))
            {
                for (int i = 0; i < numberColumns.Count; i++)
                {
                    SQLiteParameter param = new SQLiteParameter("@" + numberColumns[i].ColumnName);
                    param.SourceColumn = numberColumns[i].ColumnName;
                    cmd.Parameters.Add(param);
                }
                // One transaction around all inserts; otherwise each insert would commit on its
                // own in SQLite's autocommit mode.
                SQLiteTransaction transaction = connection.BeginTransaction();
                for (int i = 0; i < sourceTable.Rows.Count; i++)
                {
                    foreach (SQLiteParameter param in cmd.Parameters)
                    {
                        // Values are taken through each parameter's SourceColumn, which equals the
                        // column name set above.
                        param.Value = sourceTable.Rows[i][param.SourceColumn];
                    }
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        transaction.Rollback();
                        return false;
                    }
                }
                transaction.Commit();
            }
            return true;
        }

        /// <summary>
        /// Loads the schema first so a query with no rows still yields typed columns; exceptions
        /// are not caught. The adapter opens a closed connection for the read and closes it again,
        /// so the connection may be passed closed.
        /// </summary>
        public static DataTable GetTable(SQLiteConnection connection, string sql)
        {
            DataTable result = new DataTable();
            using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
            {
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    if (result.Columns.Count == 0)
                    {
                        da.FillSchema(result, SchemaType.Source);
                    }
                    da.Fill(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Appends all rows of the named tables from the source file into the same-named tables of
        /// the target file, in the given order; the target tables must already exist, since
        /// PostTable only inserts. The source connection is never opened here, because the adapters
        /// in GetTable open and close it for each read.
        /// </summary>
        public static bool CopyData(string sourceFileName, string targetFileName, string[] tableNames)
        {
            SQLiteConnectionStringBuilder b = new SQLiteConnectionStringBuilder();
            b.DataSource = sourceFileName;
            SQLiteConnectionStringBuilder b2 = new SQLiteConnectionStringBuilder();
            b2.DataSource = targetFileName;
            using (SQLiteConnection connection = new SQLiteConnection(b.ConnectionString))
            {
                for (int i = 0; i < tableNames.Length; i++)
                {
                    string sql = "Select * from " + tableNames[i];
                    DataTable table = GetTable(connection, sql);
                    // A new target connection is opened per table; a table that fails to copy
                    // makes this method return false.
                    using (SQLiteConnection connection2 = new SQLiteConnection(b2.ConnectionString))
                    {
                        connection2.Open();
                        if (!PostTable(connection2, table, tableNames[i]))
                            return false;
                    }
                    DataUtils.EmptyDataTable(table);
                    table.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Adds one DataTable per user table, named after the database table, reading each while
        /// the name reader is still open on the same connection; ExecuteReader needs that
        /// connection already open.
        /// </summary>
        public static void FillDataSet(SQLiteConnection connection, DataSet result)
        {
            using (SQLiteCommand cmd = new SQLiteCommand("select name from sqlite_master where type = 'table' and name <> 'sqlite_sequence' order by name", connection))
            {
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Здесь не получится заполнить такие таблицы, как sqlite_sequence, потому, что у них имена начинаются с sqlite
                    DataTable table = GetTable(connection, "Select * from " + reader[0].ToString());
                    table.TableName = reader[0].ToString();
                    result.Tables.Add(table);
                }
            }
        }

        /// <summary>
        /// Builds an ALTER TABLE script for one column, for example table T with column Note TEXT
        /// and default abc gives 'ALTER TABLE T ADD COLUMN Note TEXT DEFAULT 'abc''. A blank
        /// default adds no DEFAULT clause.
        /// </summary>
        public static string GenerateAddColumnScript(NativeInfoTable table, NativeInfoColumn column)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE ");
            sb.Append(table.TableName);
            sb.Append(" ADD COLUMN ");
            sb.Append(column.ColumnName);
            sb.Append(" ");
            sb.Append(column.DataType);
            if (!string.IsNullOrWhiteSpace(column.ColumnDefault))
            {
                sb.Append(" DEFAULT ");
                // Only a TEXT type, compared case-insensitively, gets its default wrapped in
                // single quotes; other types take the default as written, so INTEGER with default
                // 5 ends in 'DEFAULT 5'.
                if (column.DataType.Equals("TEXT", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    sb.Append("'");
                    sb.Append(column.ColumnDefault);
                    sb.Append("'");
                }
                else
                {
                    sb.Append(column.ColumnDefault);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same script from plain strings; a blank table, column or type name yields an empty
        /// string instead of a script.
        /// </summary>
        public static string GenerateAddColumnScript2(string tableName, string columnName, string columnDataType, string columnDefault)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                return string.Empty;
            }
            if (string.IsNullOrWhiteSpace(columnName))
            {
                return string.Empty;
            }
            if (string.IsNullOrWhiteSpace(columnDataType))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("ALTER TABLE ");
            sb.Append(tableName);
            sb.Append(" ADD COLUMN ");
            sb.Append(columnName);
            sb.Append(" ");
            sb.Append(columnDataType);
            if (!string.IsNullOrWhiteSpace(columnDefault))
            {
                sb.Append(" DEFAULT ");
                if (columnDataType.Equals("TEXT", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    sb.Append("'");
                    sb.Append(columnDefault);
                    sb.Append("'");
                }
                else
                {
                    sb.Append(columnDefault);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns a new, unopened connection to the configured file; the caller opens and disposes
        /// it and can pass it to the IDbConnection overloads.
        /// </summary>
        public IDbConnection GetConnection()
        {
            return new SQLiteConnection(GetConnectionString());
        }

        /// <summary>
        /// Returns true when the command ran, even if result is null; false only on an exception,
        /// which is reported.
        /// </summary>
        public bool ExecuteScalar(ConfigCommand command, GingerContext context, IDbConnection connection, out object result)
        {
            result = null;
            using (SQLiteCommand cmd = CreateCommand(command, (SQLiteConnection)connection, context))
            {
                try
                {
                    result = cmd.ExecuteScalar();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName());
                    return false;
                }
            }
            return true;
        }




        /// <summary>
        /// Produces a script that recreates the file's schema: the stored CREATE statement of each
        /// user table, then of each index, each turned into its IF NOT EXISTS form and ended with
        /// '; ', separated by CRLF. Objects named sqlite_ are left out, which also drops SQLite's
        /// automatic indexes, whose stored sql is NULL. Tables come first so the indexes find their
        /// tables when the script runs.
        /// </summary>
        public string GenerateCreateScript()
        {
            StringBuilder sb = new StringBuilder();
            using (SQLiteConnection connection = new SQLiteConnection(GetConnectionString()))
            {
                if (TryConnectionOpen(connection) == false)
                {
                    // An unopenable file gives an empty script rather than an error result.
                    return String.Empty;
                }
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT sql FROM sqlite_master where type = 'table' and  name not like 'sqlite_%'", connection))
                {
                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\r\n");
                        }
                        string sqlString = reader[0].ToString();
                        // Example: 'CREATE TABLE T(Id INTEGER)' becomes 'CREATE TABLE IF NOT
                        // EXISTS T(Id INTEGER)'.
                        sqlString = sqlString.Replace("TABLE", "TABLE IF NOT EXISTS");
                        sb.Append(sqlString);
                        sb.Append("; ");
                    }
                    reader.Close();
                }
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT sql FROM sqlite_master where type = 'index' and  name not like 'sqlite_%'", connection))
                {
                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\r\n");
                        }
                        string sqlString = reader[0].ToString();
                        sqlString = sqlString.Replace("INDEX", "INDEX IF NOT EXISTS");
                        sb.Append(sqlString);
                        sb.Append("; ");
                    }
                    reader.Close();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Runs the command on the transaction's connection, which must be a SQLiteConnection, so
        /// it takes part in that transaction; commit and rollback stay with the caller. Output
        /// parameter handling matches the other ExecuteCommand overloads.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, IDbTransaction transaction, GingerContext context)
        {
            SQLiteConnection connection = (SQLiteConnection)transaction.Connection;
            using (SQLiteCommand cmd = CreateCommand(command, connection, context))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    AppManager.SendMessage(e, GetDisplayName());
                    return false;
                }

                ConfigParameter[] outputParameters = command.GetOutputParameters();
                if (outputParameters.Length == 1)
                {
                    ConfigCommand parameterCommand = AppManager.ConfigManager.Commands.Find(outputParameters[0].GetDefaultValueCommandID);
                    if (parameterCommand.Method == CommandMethod.GetValueSql)
                    {
                        using (SQLiteCommand paramCmd = new SQLiteCommand(parameterCommand.CommandText, connection))
                        {
                            context.Add(outputParameters[0].ContextName, paramCmd.ExecuteScalar());
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sets each dictionary entry on the command: an existing parameter with that name gets the
        /// new value, otherwise one is added, so calling again with the same keys rebinds instead
        /// of duplicating. cmd must be a SQLiteCommand.
        /// </summary>
        public void AddParameterWithValue(IDbCommand cmd, Dictionary<string, object> paramDict)
        {
            SQLiteCommand sqlCmd = cmd as SQLiteCommand;
            foreach (string paramName in paramDict.Keys)
            {
                if (sqlCmd.Parameters.Contains(paramName))
                {
                    sqlCmd.Parameters[paramName].Value = paramDict[paramName];
                }
                else
                {
                    sqlCmd.Parameters.AddWithValue(paramName, paramDict[paramName]);
                }
            }
        }

        /// <summary>
        /// Explicit interface member that exposes the handlers manager kept by DataConnectorBase.
        /// </summary>
        DataCommandHandlersManager IDataConnector.CommandHandlers
        {
            get
            {
                return base.CommandHandlers;
            }
        }
        
        #endregion

    }
}
