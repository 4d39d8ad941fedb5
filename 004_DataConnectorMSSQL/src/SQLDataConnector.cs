/*
 * Carries the configured command model to SQL Server through ADO.NET and reports failures through
 * the application manager instead of throwing them. For each operation the code opens a connection
 * with OpenConnection, builds a SqlCommand with CreateCommand, runs it and disposes the
 * connection. The connection string is built lazily from the configurable properties and cached in
 * _connectString. SetConfig and InitConnectionString rebuild it, and DatabaseName edits the
 * catalog in place. Parameter values are read from a GingerContext, by parameter name in a
 * prepared context or by configured context name otherwise, and output parameters are written back
 * into the same context. Table methods fill, post and bulk-copy DataTables, and the catalog
 * queries are delegated to SQLUtils with the connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GingerCore;
using GingerCore.Config;

namespace DataConnectorMSSQL
{
    /// <summary>
    /// A database on MS SQL Server. Commands are SQL texts, table names or stored procedures; a
    /// procedure's parameters come from the server, output parameters go back into the context.
    /// </summary>
    [ConfigDescription("Подключение к базе данных MS SQL Server")]
    public class SQLDataConnector : DataConnectorBase, IDataConnector, IDataSchemaInvoker
    {
        /// <summary>
        /// GetProcedureInfo uses this schema when a procedure name has no qualifier.
        /// </summary>
        private const string DEFAULT_SCHEMA = "dbo";

        /// <summary>
        /// Null until ConnectionString or InitConnectionString builds it. DatabaseName rewrites
        /// only its catalog.
        /// </summary>
        protected string _connectString;
        /// <summary>
        /// The configured database name. GetConnectionString builds the catalog from this value,
        /// while the getter prefers the catalog of the cached string.
        /// </summary>
        private string _databaseName;

        #region Properties

        [Configurable]
        public string ServerName { get; set; }

        /// <summary>
        /// The database of the connection string in use; a new value applies to the next
        /// connection opened.
        /// </summary>
        [Configurable]
        public string DatabaseName
        {
            get
            {
                // Before a string is built, the configured value is returned. After that the
                // catalog inside the cached string is returned, which is what connections actually
                // open.
                if (string.IsNullOrEmpty(_connectString))
                {
                    return _databaseName;
                }
                return ParseConnectionString(_connectString).InitialCatalog;
            }
            set
            {
                // The value is kept in both places, so a later rebuild by GetConnectionString
                // keeps the new name.
                _databaseName = value;
                if (!string.IsNullOrEmpty(_connectString))
                {
                    SqlConnectionStringBuilder builder = ParseConnectionString(_connectString);
                    // A null name is stored as an empty catalog.
                    builder.InitialCatalog = value ?? string.Empty;
                    _connectString = builder.ConnectionString;
                }
            }
        }

        [Configurable]
        public string UserID { get; set; }

        [Configurable]
        public string Psw { get; set; }

        /// <summary>
        /// When this is true, GetConnectionString leaves UserID and Psw out of the string.
        /// </summary>
        [Configurable]
        public bool IntegratedSecurity { get; set; }

        public override bool IsDatabaseConnector
        {
            get { return true; }
        }

        public override bool OutputParametersSupported
        {
            get { return true; }
        }

        public override string DataSourceName
        {
            get
            {
                // The value is read through ConnectionString, so the string is built first if
                // needed. An unparsable string yields an empty builder and so a blank name. For
                // example, server "srv" and database "db" give "srv db".
                SqlConnectionStringBuilder builder = ParseConnectionString(ConnectionString);
                return builder.DataSource + " " + builder.InitialCatalog;
            }
        }

        public string DataBase
        {
            get { return DatabaseName; }
        }

        private string ConnectionString
        {
            get
            {
                // The string is built on first use from the properties as they are at that moment.
                // Later changes to ServerName, UserID, Psw or IntegratedSecurity have no effect
                // until InitConnectionString or SetConfig runs again.
                if (_connectString == null)
                {
                    InitConnectionString();
                }
                return _connectString;
            }
        }

        #endregion

        #region Connection

        private static SqlConnectionStringBuilder ParseConnectionString(string connectionString)
        {
            try
            {
                return new SqlConnectionStringBuilder(connectionString);
            }
            catch (ArgumentException)
            {
                // An invalid string gives an empty builder instead of an exception, so
                // DatabaseName and DataSourceName return empty values rather than throwing.
                return new SqlConnectionStringBuilder();
            }
        }

        protected internal virtual string GetConnectionString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = ServerName ?? string.Empty;
            // _databaseName is used rather than DatabaseName, because the getter would read the
            // catalog of the string being replaced.
            builder.InitialCatalog = _databaseName ?? string.Empty;
            builder.IntegratedSecurity = IntegratedSecurity;
            // Without integrated security, a null user or password is written as an empty one.
            if (!IntegratedSecurity)
            {
                builder.UserID = UserID ?? string.Empty;
                builder.Password = Psw ?? string.Empty;
            }
            return builder.ConnectionString;
        }

        public override void InitConnectionString()
        {
            _connectString = GetConnectionString();
        }

        public override void SetConfig(ConfigItem configItem)
        {
            // The base class applies the configuration first, and only then is the string rebuilt
            // from the new property values.
            base.SetConfig(configItem);
            InitConnectionString();
        }

        private void SendMessage(string message, MessageLevel level)
        {
            // When AppManager is null, the message is dropped.
            AppManager?.SendMessage(message, GetDisplayName(), level, false, false);
        }

        private void Connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            // Messages the server sends on this connection, such as PRINT output, are forwarded at
            // Info level.
            SendMessage(e.Message, MessageLevel.Info);
        }

        /// <summary>
        /// An open connection, or null when it cannot be opened; the reason is reported.
        /// </summary>
        private SqlConnection OpenConnection()
        {
            // The connection is declared outside the try, so one that was created but failed to
            // open can still be disposed in the catch.
            SqlConnection connection = null;
            try
            {
                connection = new SqlConnection(ConnectionString);
                connection.InfoMessage += Connection_InfoMessage;
                connection.Open();
                return connection;
            }
            catch (Exception e)
            {
                connection?.Dispose();
                // The reason is reported here, so callers only check for null and return false
                // without reporting again.
                SendMessage("Нет подключения к базе данных " + DataSourceName + ": " + e.Message, MessageLevel.Error);
                return null;
            }
        }

        public override bool TestConnection()
        {
            string errorMessage;
            // The out overload only returns the error text. This overload adds the report.
            if (TestConnection(out errorMessage))
            {
                return true;
            }
            SendMessage("Нет подключения к базе данных " + DataSourceName + ": " + errorMessage, MessageLevel.Error);
            return false;
        }

        public override bool TestConnection(out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // Unlike OpenConnection, no InfoMessage handler is attached here, and the
                // connection is closed as soon as it has opened.
                using (SqlConnection connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The column of a row a parameter takes its value from.
        /// </summary>
        public static string GetParameterValueSourceName(ConfigParameter parameter)
        {
            return parameter.ColumnSourceName;
        }

        /// <summary>
        /// "schema.name" or "[schema].[name]"; without a schema the default one.
        /// </summary>
        private NativeInfoProcedure GetProcedureInfo(string procedureName)
        {
            // The name is split on dots. "sales.[GetOrders]" gives schema "sales" and name
            // "GetOrders", and "GetOrders" alone gives schema "dbo". With three parts, as in
            // "db.sales.p", the first part is ignored and the catalog is always the current
            // database. A null name gives a single empty part, so the name is empty.
            string[] parts = (procedureName ?? string.Empty).Trim().Split('.');
            NativeInfoProcedure procedure = new NativeInfoProcedure();
            procedure.Catalog = DatabaseName;
            procedure.ProcedureName = parts[parts.Length - 1].Trim('[', ']');
            procedure.SchemaName = parts.Length > 1 ? parts[parts.Length - 2].Trim('[', ']') : DEFAULT_SCHEMA;
            return procedure;
        }

        /// <summary>
        /// The value a parameter gets. A prepared context holds the values under the parameter
        /// names; otherwise the configured context name, then the name with or without "@".
        /// </summary>
        private static object GetParameterValue(string parameterName, GingerContext context, ConfigParametersList configParameters, bool prepared)
        {
            // Without a context, every parameter is sent as SQL NULL.
            if (context == null)
            {
                return DBNull.Value;
            }
            object value = null;
            // The configured parameter is looked up before the branches, because the second branch
            // needs its context name.
            ConfigParameter parameter = configParameters.GetParameterByName(parameterName);
            if (prepared)
            {
                // A prepared context is read only under the exact parameter name, such as
                // "@RecID", with no fallback.
                value = context[parameterName];
            }
            else if (parameter != null && context.Contains(parameter.ContextName))
            {
                value = context[parameter.ContextName];
            }
            else if (context.Contains(parameterName))
            {
                value = context[parameterName];
            }
            else
            {
                // As a last resort the name without "@" is used, so "@Qty" is read as "Qty".
                value = context[parameterName.TrimStart('@')];
            }
            if (value is CompaundItem)
            {
                // A compound item contributes only its Key to the parameter.
                value = ((CompaundItem)value).Key;
            }
            // Null becomes DBNull so that the parameter is sent as SQL NULL. An ADO.NET parameter
            // whose value is null is not sent at all.
            return value ?? DBNull.Value;
        }

        private static ParameterDirection GetDirection(ParameterDirectionConfig direction)
        {
            switch (direction)
            {
                case ParameterDirectionConfig.Out:
                    return ParameterDirection.Output;
                case ParameterDirectionConfig.InOut:
                    return ParameterDirection.InputOutput;
                case ParameterDirectionConfig.ReturnValue:
                    return ParameterDirection.ReturnValue;
                default:
                    // Every other value, including plain input, maps to Input.
                    return ParameterDirection.Input;
            }
        }

        /// <summary>
        /// The command with its parameters: a procedure's as the server declares them, a text's as
        /// configured or, without configuration, as the text names them. With bindColumns the
        /// parameters take their values from the rows an adapter posts.
        /// </summary>
        private SqlCommand CreateCommand(ConfigCommand command, SqlConnection connection, GingerContext context, bool prepared = false, bool bindColumns = false)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = connection;
            ConfigParametersList configParameters = command.GetConfigParametersList();
            if (command.Syntax == CommandSyntaxType.STORED_PROC)
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = command.CommandText;
                // DeriveParameters asks the server for the procedure's parameters and fills the
                // collection, including the return value parameter. It needs the open connection
                // that callers pass in.
                SqlCommandBuilder.DeriveParameters(cmd);
            }
            else
            {
                cmd.CommandType = CommandType.Text;
                // For a table name, all columns of that table are selected.
                cmd.CommandText = command.Syntax == CommandSyntaxType.TableName ? "SELECT * FROM " + command.CommandText : command.CommandText;
                if (configParameters.Count > 0)
                {
                    foreach (ConfigParameter configParameter in configParameters)
                    {
                        SqlParameter parameter = new SqlParameter();
                        // A name without the prefix gets it, so "Qty" becomes "@Qty", while "@Qty"
                        // is kept as it is.
                        parameter.ParameterName = configParameter.ParameterName.StartsWith("@") ? configParameter.ParameterName : "@" + configParameter.ParameterName;
                        parameter.Direction = GetDirection(configParameter.Direction);
                        if (parameter.Direction != ParameterDirection.Input)
                        {
                            // No type is configured, so non-input parameters are typed sql_variant
                            // and the server may return a value of any type.
                            parameter.SqlDbType = SqlDbType.Variant;
                        }
                        cmd.Parameters.Add(parameter);
                    }
                }
                else
                {
                    // When no parameters are configured, each @name found in the text gets a
                    // DBNull placeholder. The loop below then assigns the real values.
                    foreach (string name in DataUtils.ParseSQLParameterNames(cmd.CommandText, "@"))
                    {
                        cmd.Parameters.Add(new SqlParameter(name, DBNull.Value));
                    }
                }
            }
            // This pass covers the parameters from all three sources: derived from the server,
            // configured, or parsed from the text.
            foreach (SqlParameter parameter in cmd.Parameters)
            {
                if (parameter.Direction == ParameterDirection.ReturnValue)
                {
                    // The server writes the return value, so it gets neither a value nor a source
                    // column.
                    continue;
                }
                // Commands for an adapter get source columns instead of values, and the adapter
                // fills in each row's values during Update. A configured parameter uses its source
                // column, and any other parameter uses its name without "@".
                if (bindColumns)
                {
                    ConfigParameter configParameter = configParameters.GetParameterByName(parameter.ParameterName);
                    parameter.SourceColumn = configParameter != null ? GetParameterValueSourceName(configParameter) : parameter.ParameterName.TrimStart('@');
                }
                else if (parameter.Direction != ParameterDirection.Output)
                {
                    // Output parameters get no value, while InputOutput parameters do.
                    parameter.Value = GetParameterValue(parameter.ParameterName, context, configParameters, prepared);
                }
            }
            return cmd;
        }

        /// <summary>
        /// Output parameters go back into the context: under their names in a prepared context,
        /// otherwise under the configured context name or the name without "@".
        /// </summary>
        private static void ReadOutputParameters(SqlCommand cmd, ConfigCommand command, GingerContext context, bool prepared)
        {
            // Without a context, output values are discarded.
            if (context == null)
            {
                return;
            }
            ConfigParametersList configParameters = command.GetConfigParametersList();
            foreach (SqlParameter parameter in cmd.Parameters)
            {
                // Return value parameters are not copied back.
                if (parameter.Direction != ParameterDirection.Output && parameter.Direction != ParameterDirection.InputOutput)
                {
                    continue;
                }
                ConfigParameter configParameter = configParameters.GetParameterByName(parameter.ParameterName);
                // For example, "@NewID" configured with context name "ID" is stored as "ID".
                // Unconfigured, it is stored as "NewID", and in a prepared context as "@NewID".
                string name = prepared ? parameter.ParameterName : configParameter != null ? configParameter.ContextName : parameter.ParameterName.TrimStart('@');
                context.Add(name, parameter.Value);
            }
        }

        /// <summary>
        /// Every check command of the command must return 0.
        /// </summary>
        private bool ExecuteCheckCommands(ConfigCommand command, SqlConnection connection, GingerContext context)
        {
            // Check commands run on the main command's connection before the main command. They
            // are always built unprepared, even when the main call is prepared. Each result is
            // read through ValueAsInteger with 0 as its fallback, and the first nonzero result
            // stops the run and is reported.
            foreach (ConfigCommand checkCommand in command.GetCheckCommands())
            {
                using (SqlCommand cmd = CreateCommand(checkCommand, connection, context))
                {
                    if (ValueUtils.ValueAsInteger(cmd.ExecuteScalar(), 0) != 0)
                    {
                        SendMessage(string.Format("Команда {0} не прошла проверку. {1}.", command.DisplayName, checkCommand.DisplayName), MessageLevel.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the command; with scalar the result is the first value it selects (the new
        /// identity for a text, which gets SCOPE_IDENTITY appended) or a procedure's first output.
        /// </summary>
        private bool Execute(ConfigCommand command, GingerContext context, bool prepared, bool wasChecked, bool scalar, out object result)
        {
            result = null;
            // Each call opens its own connection, which is disposed when the using block ends.
            // There is no transaction across check commands, the main command and later calls.
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                try
                {
                    // wasChecked lets a caller skip check commands it has already run.
                    if (!wasChecked && !ExecuteCheckCommands(command, connection, context))
                    {
                        return false;
                    }
                    using (SqlCommand cmd = CreateCommand(command, connection, context, prepared))
                    {
                        if (!scalar)
                        {
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            if (cmd.CommandType == CommandType.Text)
                            {
                                // ExecuteScalar returns the first value of the first result set.
                                // For an INSERT that selects nothing, that value is the identity
                                // added here. SCOPE_IDENTITY returns a numeric value, which
                                // arrives as a decimal, and InsertDataReturnID converts it.
                                cmd.CommandText += ";\r\nSELECT SCOPE_IDENTITY();";
                            }
                            result = cmd.ExecuteScalar();
                        }
                        // Output values are copied back before a procedure's result is chosen, for
                        // scalar and non-scalar runs alike.
                        ReadOutputParameters(cmd, command, context, prepared);
                        // For a procedure, the first Output or InputOutput parameter in collection
                        // order replaces the ExecuteScalar value. If there is none, the scalar
                        // value stays.
                        if (scalar && cmd.CommandType == CommandType.StoredProcedure)
                        {
                            foreach (SqlParameter parameter in cmd.Parameters)
                            {
                                if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                                {
                                    result = parameter.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors from check commands and from the main command are both reported under
                    // the main command's display name.
                    SendMessage(command.DisplayName + ": " + e.Message, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Texts and table names may be run; a procedure only when the user may execute it.
        /// </summary>
        public override bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            if (cmdInfo == null)
            {
                return false;
            }
            // Texts and table names are accepted without contacting the server.
            switch (cmdInfo.Syntax)
            {
                case CommandSyntaxType.AnyAvailable:
                case CommandSyntaxType.SQL:
                case CommandSyntaxType.TableName:
                    return true;
                case CommandSyntaxType.STORED_PROC:
                    using (SqlConnection connection = OpenConnection())
                    {
                        if (connection == null)
                        {
                            return false;
                        }
                        // HAS_PERMS_BY_NAME returns 1 when the right is held, 0 when it is not and
                        // NULL for an unknown object. Only 1 passes.
                        using (SqlCommand cmd = new SqlCommand("SELECT HAS_PERMS_BY_NAME(@Name, 'OBJECT', 'EXECUTE')", connection))
                        {
                            cmd.Parameters.AddWithValue("@Name", cmdInfo.CommandText ?? string.Empty);
                            try
                            {
                                return ValueUtils.ValueAsInteger(cmd.ExecuteScalar(), 0) == 1;
                            }
                            catch (Exception e)
                            {
                                SendMessage(cmdInfo.DisplayName + ": " + e.Message, MessageLevel.Error);
                                return false;
                            }
                        }
                    }
                default:
                    return false;
            }
        }

        public override bool ExecuteCommand(ConfigCommand command, GingerContext context, bool wasChecked = false)
        {
            object result;
            // Values are read from the context by configured context names, and no scalar result
            // is requested.
            return Execute(command, context, false, wasChecked, false, out result);
        }

        /// <summary>
        /// Runs the command with a context whose keys are the parameter names ("@RecID").
        /// </summary>
        public bool ExecuteCommandPreparedContext(ConfigCommand command, GingerContext context)
        {
            object result;
            return Execute(command, context, true, false, false, out result);
        }

        /// <summary>
        /// In-place edit: @RecID and @RecVal; the command may return macros in @RunMacroG.
        /// </summary>
        public override bool ExecuteCommand(ConfigCommand command, object keyValue, object changeValue, out string outputMacros)
        {
            outputMacros = string.Empty;
            // The new context is keyed by parameter names, so the run below is prepared.
            GingerContext context = new GingerContext();
            context.Add(SQLUtils.PARAM_NAME_REC_ID, keyValue);
            context.Add(SQLUtils.PARAM_NAME_REC_VAL, changeValue);
            object result;
            if (!Execute(command, context, true, false, false, out result))
            {
                return false;
            }
            // Because the run was prepared, the @RunMacroG output parameter was written into the
            // context under its own name.
            outputMacros = ValueUtils.ValueToString(context[SQLUtils.PARAM_NAME_RUN_MACRO]);
            return true;
        }

        /// <summary>
        /// The row's values as a context, each configured parameter getting its source column.
        /// </summary>
        private static GingerContext CreateRowContext(ConfigCommand command, DataRow row)
        {
            // Each configured parameter is also added under its context name with the value of its
            // source column. A parameter whose source column the table lacks is skipped.
            GingerContext context = new GingerContext(row);
            context.IgnoredPrefix = "@";
            foreach (ConfigParameter parameter in command.GetConfigParameters())
            {
                string sourceName = GetParameterValueSourceName(parameter);
                if (row.Table.Columns.Contains(sourceName))
                {
                    context.Add(parameter.ContextName, row[sourceName]);
                }
            }
            return context;
        }

        /// <summary>
        /// Writes a new value of a row's field: the row's values are the parameters, the field and
        /// @RecVal get the new value, @RecID the row's key.
        /// </summary>
        public bool ExecuteInEdit(ConfigCommand command, DataRow row, string fieldName, object value)
        {
            GingerContext context = CreateRowContext(command, row);
            foreach (ConfigParameter parameter in command.GetConfigParameters())
            {
                // Every parameter whose source column matches the field, ignoring case, has its
                // context value replaced by the new one. This overrides the row's old value that
                // CreateRowContext placed there.
                if (string.Equals(GetParameterValueSourceName(parameter), fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    context.Add(parameter.ContextName, value);
                }
            }
            context.Add(fieldName, value);
            context.Add(SQLUtils.PARAM_NAME_REC_VAL, value);
            // A table without a primary key gets no @RecID. With a key of several columns, only
            // the first column is used.
            if (row.Table.PrimaryKey.Length > 0)
            {
                context.Add(SQLUtils.PARAM_NAME_REC_ID, row[row.Table.PrimaryKey[0]]);
            }
            // The run is unprepared, so parameters read the configured context names set above.
            return ExecuteCommand(command, context);
        }

        /// <summary>
        /// Runs the command once for each row, with the row's values as parameters.
        /// </summary>
        public bool ExecuteCommandOnRows(ConfigCommand command, DataRow[] rows)
        {
            // The loop stops at the first failing row. Earlier rows stay written, because each row
            // runs on its own connection without a shared transaction. An empty array returns
            // true.
            for (int i = 0; i < rows.Length; i++)
            {
                if (!ExecuteCommand(command, CreateRowContext(command, rows[i])))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A text gets its new identity (SCOPE_IDENTITY), a procedure its first output parameter.
        /// </summary>
        public override bool InsertDataReturnID(ConfigCommand configCommandInsert, GingerContext context, out object ID)
        {
            object result;
            bool done = Execute(configCommandInsert, context, false, false, true, out result);
            // A decimal identity is converted to long, so 42m becomes 42L. DBNull, as when no
            // identity was generated, becomes null. Other values, such as a procedure's output,
            // are passed on unchanged.
            ID = result is decimal ? Convert.ToInt64(result) : result == DBNull.Value ? null : result;
            return done;
        }

        /// <summary>
        /// Runs a script as one batch (no GO separators).
        /// </summary>
        public bool ExecuteSQLText(string sql)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                using (SqlCommand cmd = new SqlCommand(sql, connection))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        SendMessage(e.Message, MessageLevel.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Tables

        public override bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                // The columns returned here are set read-only again in the finally block, whether
                // or not the fill succeeds.
                DataColumn[] readOnlyColumns = DataUtils.GetReadOnlyColumns(table, true);
                try
                {
                    using (SqlCommand cmd = CreateCommand(selectCommand, connection, context))
                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        // OverwriteChanges replaces both the current and the original values of
                        // rows that match by key, so local edits to those rows are discarded.
                        adapter.FillLoadOption = LoadOption.OverwriteChanges;
                        adapter.Fill(table);
                        // Output parameters of the select are read unprepared, after the fill.
                        ReadOutputParameters(cmd, selectCommand, context, false);
                    }
                }
                catch (Exception e)
                {
                    SendMessage(selectCommand.DisplayName + ": " + e.Message, MessageLevel.Error);
                    return false;
                }
                finally
                {
                    foreach (DataColumn column in readOnlyColumns)
                    {
                        column.ReadOnly = true;
                    }
                }
            }
            return true;
        }

        public override bool FillTable(DataTable table, string sql)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                try
                {
                    using (SqlDataAdapter adapter = new SqlDataAdapter(sql, connection))
                    {
                        // A raw text with no parameters, filled with the adapter's default load
                        // option.
                        adapter.Fill(table);
                    }
                }
                catch (Exception e)
                {
                    SendMessage(e.Message, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The columns and key of what the command selects, without rows; parameters get their
        /// default values.
        /// </summary>
        public override DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            // Parameters get their configured defaults so the select can run. FillSchema then
            // reads the columns and key without loading any rows.
            GingerContext context = selectCommand.GetConfigParametersList().GetParametersDefaultValueContext(AppManager, false);
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return null;
                }
                try
                {
                    using (SqlCommand cmd = CreateCommand(selectCommand, connection, context))
                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        DataTable table = new DataTable();
                        adapter.FillSchema(table, SchemaType.Source);
                        return table;
                    }
                }
                catch (Exception e)
                {
                    SendMessage(selectCommand.DisplayName + ": " + e.Message, MessageLevel.Error);
                    return null;
                }
            }
        }

        /// <summary>
        /// Sends the table's changes through the set's insert, update and delete commands (their
        /// parameters bound to the row's columns); a missing one is built from the select unless
        /// that is a procedure. The table is read again afterwards.
        /// </summary>
        public override bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                try
                {
                    // The select is built with the select context. A command builder is created
                    // only for a non-procedure select, so with a procedure select the set must
                    // supply every command that the table's changes need.
                    using (SqlDataAdapter adapter = new SqlDataAdapter(CreateCommand(cmdSet.SelectCommand, connection, selectContext)))
                    using (SqlCommandBuilder builder = cmdSet.SelectCommand.Syntax == CommandSyntaxType.STORED_PROC ? null : new SqlCommandBuilder(adapter))
                    {
                        if (cmdSet.InsertCommand != null)
                        {
                            // Commands come with a null context and bound columns, so each row's
                            // columns supply the values during Update.
                            adapter.InsertCommand = CreateCommand(cmdSet.InsertCommand, connection, null, false, true);
                        }
                        if (cmdSet.UpdateCommand != null)
                        {
                            adapter.UpdateCommand = CreateCommand(cmdSet.UpdateCommand, connection, null, false, true);
                        }
                        if (cmdSet.DeleteCommand != null)
                        {
                            adapter.DeleteCommand = CreateCommand(cmdSet.DeleteCommand, connection, null, false, true);
                        }
                        // Update sends inserted, modified and deleted rows. The rows are then
                        // cleared and fetched again with the select, so values set by the server
                        // appear, and AcceptChanges marks every row as unchanged.
                        adapter.Update(table);
                        table.Rows.Clear();
                        adapter.Fill(table);
                        table.AcceptChanges();
                    }
                }
                catch (Exception e)
                {
                    SendMessage(e.Message, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        public override bool PostTable(string tableName, DataTable table, bool refill = true)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                try
                {
                    // The command builder derives the insert, update and delete commands from this
                    // select of all columns.
                    using (SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM " + tableName, connection))
                    using (SqlCommandBuilder builder = new SqlCommandBuilder(adapter))
                    {
                        adapter.Update(table);
                        // Without refill, the posted rows stay as they are, and AcceptChanges
                        // still marks them as unchanged.
                        if (refill)
                        {
                            table.Rows.Clear();
                            adapter.Fill(table);
                        }
                        table.AcceptChanges();
                    }
                }
                catch (Exception e)
                {
                    SendMessage(e.Message, MessageLevel.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the rows into the table by column name in one transaction; identityInsert keeps
        /// the source's identity values, clearBefore empties the table first.
        /// </summary>
        public override bool ExecuteBulkPost(DataTable sourceTable, string targetTableName, bool identityInsert = false, bool clearBefore = false)
        {
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                // The delete and the bulk copy share one transaction, so a failed copy also undoes
                // the clearing and the table is not left empty.
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        if (clearBefore)
                        {
                            using (SqlCommand cmd = new SqlCommand("DELETE FROM " + targetTableName, connection, transaction))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // KeepIdentity writes the source's identity values instead of letting the
                        // server assign new ones.
                        using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection, identityInsert ? SqlBulkCopyOptions.KeepIdentity : SqlBulkCopyOptions.Default, transaction))
                        {
                            bulkCopy.DestinationTableName = targetTableName;
                            foreach (DataColumn column in sourceTable.Columns)
                            {
                                // Columns are mapped by name, so their order need not match. Every
                                // source column must exist in the target, or WriteToServer fails.
                                bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                            }
                            bulkCopy.WriteToServer(sourceTable);
                        }
                        transaction.Commit();
                    }
                    catch (Exception e)
                    {
                        transaction.Rollback();
                        SendMessage(e.Message, MessageLevel.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The user's rights on the table; false when the server has no such table.
        /// </summary>
        public override bool GetTableAccess(string tableName, out bool allowSelect, out bool allowInsert, out bool allowUpdate, out bool allowDelete)
        {
            allowSelect = false;
            allowInsert = false;
            allowUpdate = false;
            allowDelete = false;
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return false;
                }
                try
                {
                    // Exceptions from the rights query are reported with the table name, and the
                    // rights stay false.
                    return ReadTableAccess(connection, tableName, out allowSelect, out allowInsert, out allowUpdate, out allowDelete);
                }
                catch (Exception e)
                {
                    SendMessage(tableName + ": " + e.Message, MessageLevel.Error);
                    return false;
                }
            }
        }

        /// <summary>
        /// HAS_PERMS_BY_NAME for each right on an open connection; NULL means the object does not
        /// exist.
        /// </summary>
        internal static bool ReadTableAccess(SqlConnection connection, string tableName, out bool allowSelect, out bool allowInsert, out bool allowUpdate, out bool allowDelete)
        {
            allowSelect = false;
            allowInsert = false;
            allowUpdate = false;
            allowDelete = false;
            using (SqlCommand cmd = new SqlCommand("SELECT HAS_PERMS_BY_NAME(@Name, 'OBJECT', 'SELECT'), HAS_PERMS_BY_NAME(@Name, 'OBJECT', 'INSERT'), " +
                                                   "HAS_PERMS_BY_NAME(@Name, 'OBJECT', 'UPDATE'), HAS_PERMS_BY_NAME(@Name, 'OBJECT', 'DELETE')", connection))
            {
                cmd.Parameters.AddWithValue("@Name", tableName ?? string.Empty);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // Only the first column is tested for NULL. For an unknown table the method
                    // returns false and leaves every right false.
                    if (!reader.Read() || reader.IsDBNull(0))
                    {
                        return false;
                    }
                    // A right is granted only when its column is 1.
                    allowSelect = reader.GetInt32(0) == 1;
                    allowInsert = reader.GetInt32(1) == 1;
                    allowUpdate = reader.GetInt32(2) == 1;
                    allowDelete = reader.GetInt32(3) == 1;
                }
            }
            return true;
        }

        #endregion

        #region Native info

        public override NativeInfoTable[] GetNativeInfoTables()
        {
            string errorMessage;
            // SQLUtils gets the connection string rather than an open connection, and reports
            // errors as text. Whatever array it returns is passed on, even after an error.
            NativeInfoTable[] tables = SQLUtils.GetInfoTables(ConnectionString, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendMessage(errorMessage, MessageLevel.Error);
            }
            return tables;
        }

        public override NativeInfoColumn[] GetNativeInfoColumns(NativeInfoTable infoTable)
        {
            string errorMessage;
            NativeInfoColumn[] columns = SQLUtils.GetInfoColumns(ConnectionString, infoTable, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendMessage(errorMessage, MessageLevel.Error);
            }
            return columns;
        }

        /// <summary>
        /// A procedure's parameters as the server declares them; a text's as it names them.
        /// </summary>
        public override NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            if (command.Syntax == CommandSyntaxType.STORED_PROC)
            {
                string errorMessage;
                // The command text is parsed by GetProcedureInfo, so an unqualified procedure is
                // looked up in dbo of the current database.
                NativeInfoParameter[] parameters = SQLUtils.GetInfoParameters(ConnectionString, GetProcedureInfo(command.CommandText), out errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    SendMessage(errorMessage, MessageLevel.Error);
                }
                return parameters;
            }
            // A table name has no parameters, so an empty text is parsed instead.
            string sql = command.Syntax == CommandSyntaxType.TableName ? string.Empty : command.CommandText;
            List<NativeInfoParameter> result = new List<NativeInfoParameter>();
            foreach (string name in DataUtils.ParseSQLParameterNames(sql, "@"))
            {
                NativeInfoParameter parameter = new NativeInfoParameter();
                parameter.ParameterName = name;
                // Positions are numbered from 1 in the order the parser returns the names. For
                // example, "@A" then "@B" get positions 1 and 2.
                parameter.OrdinalPosition = result.Count + 1;
                result.Add(parameter);
            }
            return result.ToArray();
        }

        /// <summary>
        /// The names of the database's procedures as "schema.name".
        /// </summary>
        public string[] GetProcedures()
        {
            string errorMessage;
            NativeInfoProcedure[] procedures = SQLUtils.GetInfoProcedures(ConnectionString, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendMessage(errorMessage, MessageLevel.Error);
            }
            List<string> names = new List<string>();
            foreach (NativeInfoProcedure procedure in procedures)
            {
                names.Add(procedure.ToString());
            }
            // The names are sorted ignoring case, whatever order SQLUtils returned them in.
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }

        public override string GetProcedureDefinition(string procedureName)
        {
            string errorMessage;
            // Unqualified names are looked up in the dbo schema, as GetProcedureInfo decides.
            string definition = SQLUtils.GetProcedureDefinition(ConnectionString, GetProcedureInfo(procedureName), out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendMessage(errorMessage, MessageLevel.Error);
            }
            return definition;
        }

        /// <summary>
        /// The procedure a CREATE or ALTER PROCEDURE text defines; null when it defines none.
        /// </summary>
        public string ExtractProcedureName(string definition)
        {
            string name = SQLUtils.ExtractProcedureName(definition ?? string.Empty);
            // An empty result is returned as null.
            return string.IsNullOrEmpty(name) ? null : name;
        }

        #endregion

        #region IDataSchemaInvoker

        /// <summary>
        /// False when the database lacks tables or columns of the schema; message then holds the
        /// CREATE and ALTER scripts that add them.
        /// </summary>
        public bool CheckDatabase(DataSet schema, out string message)
        {
            string[] scripts;
            // When CheckDataSet returns false, the check itself could not run and scripts holds
            // the error text. That text is reported as a connection failure, and message stays
            // empty.
            if (!SQLUtils.CheckDataSet(ConnectionString, schema, out scripts))
            {
                SendMessage("Нет подключения к базе данных " + DataSourceName + ": " + string.Join(" ", scripts), MessageLevel.Error);
                message = string.Empty;
                return false;
            }
            // One script per line. An empty array means the database matches the schema.
            message = string.Join("\r\n", scripts);
            return scripts.Length == 0;
        }

        /// <summary>
        /// The database's tables as empty DataTables with their columns and keys.
        /// </summary>
        public DataSet CreateInformationSchema()
        {
            // The DataSet is named after the database and is returned with no tables when no
            // connection opens.
            DataSet schema = new DataSet(DatabaseName);
            using (SqlConnection connection = OpenConnection())
            {
                if (connection == null)
                {
                    return schema;
                }
                // Only base tables are taken, so views are skipped. When two schemas hold tables
                // of the same name, only the first one listed is added.
                foreach (NativeInfoTable table in GetNativeInfoTables())
                {
                    if (table.TableType != "BASE TABLE" || schema.Tables.Contains(table.TableName))
                    {
                        continue;
                    }
                    try
                    {
                        // Schema and table names are bracketed, so names with spaces or reserved
                        // words still work.
                        using (SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM [" + table.SchemaName + "].[" + table.TableName + "]", connection))
                        {
                            // Tables.Add creates the named table before FillSchema fills it. If
                            // FillSchema throws, the empty table stays in the set, the error is
                            // reported and the loop goes on.
                            adapter.FillSchema(schema.Tables.Add(table.TableName), SchemaType.Source);
                        }
                    }
                    catch (Exception e)
                    {
                        SendMessage(table.FullName + ": " + e.Message, MessageLevel.Error);
                    }
                }
            }
            return schema;
        }

        #endregion
    }
}
