/*
 * Runs configured commands and table reads and writes against a MySQL or MariaDB database through
 * the MySqlConnector library. The configurable properties are turned into a connection string,
 * which is cached in _connectionString. Each public operation opens its own short-lived connection
 * from that string and disposes it before returning. CreateCommand turns a ConfigCommand and a
 * GingerContext into a MySqlCommand, and the execute, fill and post methods all build on it.
 * Failures are reported through AppManager and returned as false, null or empty rather than
 * thrown. The native-info methods list tables, columns, parameters and procedures, filtered to the
 * configured database.
 */
using GingerCore;
using GingerCore.Config;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace DataConnectorMySQL
{
    /// <summary>
    /// A MySQL or MariaDB database. Server, port, user, password and database come from the
    /// connector's configuration; the connection string is built from them by
    /// InitConnectionString.
    /// </summary>
    [ConfigDisplayName("MySQL")]
    [ConfigDescription("База данных MySQL или MariaDB: сервер, порт, пользователь, пароль и база задаются в свойствах подключения")]
    public class MySQLDataConnector : DataConnectorBase, IDataConnector
    {
        /// <summary>
        /// Cached connection string built by InitConnectionString. GetConnectionStringByConnector
        /// rebuilds it only while it is null or empty, so a property changed later takes effect
        /// only after InitConnectionString or SetConfig runs again.
        /// </summary>
        protected string _connectionString;

        #region ConfigParameters

        [Configurable]
        [PropertyDisplayName("Сервер")]
        public string ServerName { get; set; }

        /// <summary>
        /// Only a value above zero is passed to the builder; zero or a negative value leaves the
        /// builder's default port in the connection string.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Порт")]
        public int Port { get; set; }

        [Configurable]
        [PropertyDisplayName("Пользователь")]
        public string UserName { get; set; }

        [Configurable]
        [PropertyDisplayName("Пароль")]
        public string Password { get; set; }

        [Configurable]
        [PropertyDisplayName("База данных")]
        public string DataBase { get; set; }

        /// <summary>
        /// Passed unchanged to the builder's SslMode, so the MySqlConnector enum values decide how
        /// the connection is encrypted.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Шифрование")]
        public MySqlSslMode SslMode { get; set; }

        [Configurable]
        [PropertyDisplayName("Загрузка локальных файлов")]
        public bool AllowLoadLocalInfile { get; set; }

        [Configurable]
        [PropertyDisplayName("Нулевые даты")]
        public bool AllowZeroDateTime { get; set; }

        #endregion

        #region Connection

        /// <summary>
        /// The connection string is rebuilt after the base call, so it reflects whatever the base
        /// call has set on the configurable properties; building it first would cache the old
        /// values.
        /// </summary>
        public override void SetConfig(ConfigItem configItem)
        {
            base.SetConfig(configItem);
            InitConnectionString();
        }

        /// <summary>
        /// A fresh builder is used each time, so nothing from an earlier string carries over. A
        /// null ServerName, UserName or DataBase is handed to the builder as it stands.
        /// </summary>
        public override void InitConnectionString()
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = ServerName;
            if (Port > 0)
            {
                builder.Port = (uint)Port;
            }
            builder.UserID = UserName;
            builder.Password = Password;
            builder.Database = DataBase;
            builder.SslMode = SslMode;
            builder.AllowLoadLocalInfile = AllowLoadLocalInfile;
            builder.AllowZeroDateTime = AllowZeroDateTime;
            _connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Lazily builds the string on first use. Every connection in this class is made from the
        /// string this method returns.
        /// </summary>
        public string GetConnectionStringByConnector()
        {
            if (string.IsNullOrEmpty(_connectionString))
            {
                InitConnectionString();
            }
            return _connectionString;
        }

        /// <summary>
        /// Reports the failure through SendError and returns false, so callers only need to return
        /// early. The caller still owns the connection and disposes it.
        /// </summary>
        private bool TryConnectionOpen(MySqlConnection connection)
        {
            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                SendError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both overloads do nothing when AppManager is null, so errors are then neither reported
        /// nor thrown.
        /// </summary>
        private void SendError(Exception e)
        {
            AppManager?.SendMessage(e, GetDisplayName());
        }

        private void SendError(string message)
        {
            AppManager?.SendMessage(message, GetDisplayName(), MessageLevel.Error);
        }

        /// <summary>
        /// The database the connection string names.
        /// </summary>
        private string GetDatabaseName()
        {
            // Parses the cached connection string back into a builder, so it gives the database as
            // stored there, e.g. "shop" for Database=shop.
            return new MySqlConnectionStringBuilder(GetConnectionStringByConnector()).Database;
        }

        /// <summary>
        /// Joins server and database from the connection string, e.g. Server=db1 and Database=shop
        /// give "db1/shop".
        /// </summary>
        public override string DataSourceName
        {
            get
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(GetConnectionStringByConnector());
                return builder.Server + "/" + builder.Database;
            }
        }

        public override bool IsDatabaseConnector
        {
            get { return true; }
        }

        public override bool OutputParametersSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Unlike the other methods, this one hands the error text back to the caller instead of
        /// reporting it. The using block closes the connection as soon as it has opened.
        /// </summary>
        public override bool TestConnection(out string errorMessage)
        {
            errorMessage = string.Empty;
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception e)
                {
                    errorMessage = e.Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns an unopened connection; opening and disposing it are left to the caller.
        /// </summary>
        public override IDbConnection GetConnection()
        {
            return new MySqlConnection(GetConnectionStringByConnector());
        }

        #endregion

        #region Commands

        /// <summary>
        /// SQL text, a stored procedure or a table name; other syntaxes are not for a database.
        /// </summary>
        public override bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            // A null command is rejected before its Syntax is read. AnyAvailable is accepted along
            // with the three database syntaxes.
            if (cmdInfo == null)
            {
                return false;
            }
            return cmdInfo.Syntax == CommandSyntaxType.AnyAvailable
                || cmdInfo.Syntax == CommandSyntaxType.SQL
                || cmdInfo.Syntax == CommandSyntaxType.STORED_PROC
                || cmdInfo.Syntax == CommandSyntaxType.TableName;
        }

        /// <summary>
        /// Out, InOut and ReturnValue are mapped one to one; any other value, including an unlisted
        /// one, becomes Input.
        /// </summary>
        private static ParameterDirection ToParameterDirection(ParameterDirectionConfig direction)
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
                    return ParameterDirection.Input;
            }
        }

        /// <summary>
        /// The value of a parameter: the context's value of its name, else of its context name,
        /// else DBNull.
        /// </summary>
        private static object GetParameterValue(ConfigParameter parameter, GingerContext context)
        {
            // Without a context every parameter is DBNull. Otherwise the parameter's own name
            // wins: a parameter "@id" with context name "OrderId" takes the context value of "@id"
            // if present, else that of "OrderId".
            if (context == null)
            {
                return DBNull.Value;
            }
            if (context.Contains(parameter.ParameterName))
            {
                return context.GetValueOrDBNull(parameter.ParameterName);
            }
            return context.GetValueOrDBNull(parameter.ContextName);
        }

        /// <summary>
        /// Shared by every command-based operation, including the check commands and the adapters
        /// of FillTable, SelectTableEmpty and PostTable.
        /// </summary>
        private MySqlCommand CreateCommand(ConfigCommand cmd, MySqlConnection connection, GingerContext context)
        {
            MySqlCommand command = new MySqlCommand();
            command.Connection = connection;
            // A stored procedure is run by name. A TableName command is wrapped into SELECT * FROM
            // with the name inserted as given, and any other syntax is sent as raw text.
            if (cmd.Syntax == CommandSyntaxType.STORED_PROC)
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = cmd.CommandText;
            }
            else if (cmd.Syntax == CommandSyntaxType.TableName)
            {
                command.CommandText = "SELECT * FROM " + cmd.CommandText;
            }
            else
            {
                command.CommandText = cmd.CommandText;
            }
            // Each configured parameter is added whatever its direction. Only Input and
            // InputOutput parameters get a value; Output and ReturnValue ones start empty and are
            // filled by the server.
            foreach (ConfigParameter param in cmd.GetConfigParametersList())
            {
                MySqlParameter parameter = new MySqlParameter();
                parameter.ParameterName = param.ParameterName;
                parameter.Direction = ToParameterDirection(param.Direction);
                // SourceColumn ties the parameter to a DataTable column when the command is used
                // by an adapter.
                parameter.SourceColumn = param.ColumnSourceName;
                if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                {
                    parameter.Value = GetParameterValue(param, context);
                }
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// The values of the output parameters go to the context under their context names.
        /// </summary>
        private static void ReadOutputParameters(ConfigCommand cmd, MySqlCommand command, GingerContext context)
        {
            // Without a context the output values are dropped. They can only be read after the
            // command has run, which is why ExecuteNonQuery calls this last.
            if (context == null)
            {
                return;
            }
            foreach (ConfigParameter param in cmd.GetOutputParameters())
            {
                // Looks the parameter up by the configured name, which CreateCommand used when
                // adding it. The value is then added to the context under its context name.
                MySqlParameter parameter = command.Parameters[param.ParameterName];
                context.Add(param.ContextName, parameter.Value);
            }
        }

        /// <summary>
        /// Every check command must return zero; a check that fails to run does not stop the
        /// command.
        /// </summary>
        private bool PassChecks(ConfigCommand command, GingerContext context, MySqlConnection connection)
        {
            // Checks run in order on the same open connection and context as the command they
            // guard. The first check returning a non-zero value stops the loop.
            foreach (ConfigCommand checkCommand in command.GetCheckCommands())
            {
                using (MySqlCommand check = CreateCommand(checkCommand, connection, context))
                {
                    object checkResult;
                    try
                    {
                        // A check that throws is reported and skipped with continue, so an
                        // unrunnable check counts as passed.
                        checkResult = check.ExecuteScalar();
                    }
                    catch (Exception e)
                    {
                        SendError(e);
                        continue;
                    }
                    // The scalar result is read as an integer with 0 as the fallback. A result the
                    // helper reads as, say, 1 blocks the command and reports both display names.
                    if (ValueUtils.ValueAsInteger(checkResult, 0) != 0)
                    {
                        SendError(string.Format("Команда {0} не прошла проверку. {1}.", command.DisplayName, checkCommand.DisplayName));
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same path as InsertDataReturnID, with the inserted ID discarded.
        /// </summary>
        public override bool ExecuteCommand(ConfigCommand command, GingerContext context, bool wasChecked = false)
        {
            object id;
            return ExecuteNonQuery(command, context, wasChecked, out id);
        }

        /// <summary>
        /// Steps run in this order: open, checks unless wasChecked is true, execute, then read the
        /// ID and output parameters. Checks therefore run on the connection the command will use,
        /// and a failing check means the command never runs.
        /// </summary>
        private bool ExecuteNonQuery(ConfigCommand command, GingerContext context, bool wasChecked, out object lastInsertedID)
        {
            lastInsertedID = null;
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                if (!wasChecked && !PassChecks(command, context, connection))
                {
                    return false;
                }
                using (MySqlCommand cmd = CreateCommand(command, connection, context))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        SendError(e);
                        return false;
                    }
                    // LastInsertedId is read only after a successful execution. For a command that
                    // inserts no AUTO_INCREMENT row it carries no meaningful ID.
                    lastInsertedID = cmd.LastInsertedId;
                    ReadOutputParameters(command, cmd, context);
                }
            }
            return true;
        }

        /// <summary>
        /// The ID is the one the server gave the row the command inserted (AUTO_INCREMENT).
        /// </summary>
        public override bool InsertDataReturnID(ConfigCommand configCommandInsert, GingerContext context, out object ID)
        {
            // Passes wasChecked as false, so the check commands of the insert always run first.
            return ExecuteNonQuery(configCommandInsert, context, false, out ID);
        }

        /// <summary>
        /// Check commands are not run here. A failed connection, a failed execution and a query
        /// that yields no value all come back as null.
        /// </summary>
        public override object ExecuteScalar(ConfigCommand command, GingerContext context)
        {
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return null;
                }
                using (MySqlCommand cmd = CreateCommand(command, connection, context))
                {
                    try
                    {
                        return cmd.ExecuteScalar();
                    }
                    catch (Exception e)
                    {
                        SendError(e);
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs SQL text, several statements at once if need be; errors are reported.
        /// </summary>
        public bool ExecuteSQLText(string sql)
        {
            // The text is sent as one plain command, with no parameters and no check commands.
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        SendError(e);
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Tables

        /// <summary>
        /// Fills the table with the adapter; read-only columns take the values too.
        /// </summary>
        private static void Fill(MySqlDataAdapter adapter, DataTable table)
        {
            // The read-only columns are collected before filling, so the adapter can write into
            // them. The finally block then sets each of them read-only again, even when Fill
            // throws.
            DataColumn[] readOnlyColumns = DataUtils.GetReadOnlyColumns(table, true);
            try
            {
                adapter.Fill(table);
            }
            finally
            {
                foreach (DataColumn column in readOnlyColumns)
                {
                    column.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// The select command takes its parameter values from the given context. The adapter only
        /// works with the table's existing schema.
        /// </summary>
        public override bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                using (MySqlCommand cmd = CreateCommand(selectCommand, connection, context))
                {
                    using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                    {
                        // With OverwriteChanges and AcceptChangesDuringFill, a row matching an
                        // existing primary key is overwritten in both its current and original
                        // values. Filled rows end up Unchanged, so pending local edits to them are
                        // lost.
                        da.FillLoadOption = LoadOption.OverwriteChanges;
                        da.AcceptChangesDuringFill = true;
                        try
                        {
                            Fill(da, table);
                        }
                        catch (Exception e)
                        {
                            // The error is prefixed with the command's display name, so the report
                            // says which select failed.
                            SendError(selectCommand.DisplayName + ": " + e.Message);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public override bool FillTable(DataTable table, string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                using (MySqlDataAdapter da = new MySqlDataAdapter(sql, connection))
                {
                    try
                    {
                        // The schema is read only for a table with no columns, so a caller's
                        // existing column layout is kept. SchemaType.Source takes names, types and
                        // keys from the database.
                        if (table.Columns.Count == 0)
                        {
                            da.FillSchema(table, SchemaType.Source);
                        }
                        Fill(da, table);
                    }
                    catch (Exception e)
                    {
                        SendError(e);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The columns and keys of what the command selects, with no rows; its parameters take
        /// their default values.
        /// </summary>
        public override DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            // The context is built from the parameters' default values, so a select that needs
            // parameters can still return its shape without real input.
            GingerContext context = selectCommand.GetConfigParametersList().GetParametersDefaultValueContext(AppManager, false);
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return null;
                }
                using (MySqlCommand cmd = CreateCommand(selectCommand, connection, context))
                {
                    using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                    {
                        DataTable table = new DataTable();
                        try
                        {
                            // FillSchema reads only the result's metadata. The table comes back
                            // with columns and keys but no rows, and the caller owns it.
                            da.FillSchema(table, SchemaType.Source);
                        }
                        catch (Exception e)
                        {
                            SendError(selectCommand.DisplayName + ": " + e.Message);
                            // On failure the half-built table is disposed and null is returned, so
                            // callers must check for null.
                            table.Dispose();
                            return null;
                        }
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the changed rows through commands built from the select command (the table
        /// needs a primary key), as far as the command set allows, then reads the table again.
        /// </summary>
        public override bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            // The adapter and command builder are built on the select command with the select
            // context, and the builder derives its insert, update and delete statements from that
            // select.
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                using (MySqlCommand cmd = CreateCommand(cmdSet.SelectCommand, connection, selectContext))
                {
                    using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                    {
                        using (MySqlCommandBuilder cb = new MySqlCommandBuilder(da))
                        {
                            try
                            {
                                // An explicit command is fetched from the builder only for each
                                // operation the command set allows.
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
                                // Update must run before Rows.Clear; clearing first would discard
                                // the pending changes. The refill then brings back values set by
                                // the server, such as generated keys and defaults.
                                da.Update(table);
                                table.Rows.Clear();
                                Fill(da, table);
                                // AcceptChanges marks the refilled rows Unchanged, so a second
                                // post does not send them again.
                                table.AcceptChanges();
                            }
                            catch (Exception e)
                            {
                                SendError(e);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The builder derives the write statements from SELECT * FROM with the table name inserted
        /// as given. No allow flags apply here.
        /// </summary>
        public override bool PostTable(string tableName, DataTable table, bool refill = true)
        {
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return false;
                }
                using (MySqlDataAdapter da = new MySqlDataAdapter("SELECT * FROM " + tableName, connection))
                {
                    using (MySqlCommandBuilder cb = new MySqlCommandBuilder(da))
                    {
                        try
                        {
                            da.Update(table);
                            // With refill false the table keeps the rows as the caller posted
                            // them. AcceptChanges still marks them unchanged, so each change is
                            // sent once.
                            if (refill)
                            {
                                table.Rows.Clear();
                                Fill(da, table);
                            }
                            table.AcceptChanges();
                        }
                        catch (Exception e)
                        {
                            SendError(e);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        #endregion

        #region Native info

        /// <summary>
        /// The tables and views of the connector's database.
        /// </summary>
        public override NativeInfoTable[] GetNativeInfoTables()
        {
            string errorMessage;
            // An error is reported but does not stop the method; whatever array the helper
            // returned is still filtered.
            NativeInfoTable[] tables = MySqlUtils.GetInfoTables(GetConnectionStringByConnector(), out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendError(errorMessage);
            }
            string database = GetDatabaseName();
            // In MySQL a schema is a database, so only tables whose schema equals the configured
            // database (ignoring case) are kept.
            return Array.FindAll(tables, t => string.Equals(t.SchemaName, database, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A table known by name only is looked for in the connector's database.
        /// </summary>
        public override NativeInfoColumn[] GetNativeInfoColumns(NativeInfoTable infoTable)
        {
            NativeInfoTable table = infoTable;
            // If either schema or catalog is missing, a new table object is built so the caller's
            // object stays unchanged. A missing catalog becomes "def", the catalog name MySQL
            // reports in information_schema.
            if (string.IsNullOrEmpty(infoTable.SchemaName) || string.IsNullOrEmpty(infoTable.Catalog))
            {
                table = new NativeInfoTable(infoTable.TableName);
                table.SchemaName = string.IsNullOrEmpty(infoTable.SchemaName) ? GetDatabaseName() : infoTable.SchemaName;
                table.Catalog = string.IsNullOrEmpty(infoTable.Catalog) ? "def" : infoTable.Catalog;
            }
            string errorMessage;
            NativeInfoColumn[] columns = MySqlUtils.GetInfoColumns(GetConnectionStringByConnector(), table, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendError(errorMessage);
            }
            return columns;
        }

        /// <summary>
        /// A procedure's parameters as the database declares them; for SQL text, the @names in it.
        /// </summary>
        public override NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            // Only a stored procedure is looked up in the database. Any other syntax is parsed
            // locally with no connection.
            if (command.Syntax != CommandSyntaxType.STORED_PROC)
            {
                string[] names = MySqlUtils.ParseParameterNames(command.CommandText);
                NativeInfoParameter[] result = new NativeInfoParameter[names.Length];
                // Each parsed name becomes an IN parameter, numbered from 1 in the order returned;
                // three names get positions 1, 2 and 3.
                for (int i = 0; i < names.Length; i++)
                {
                    result[i] = new NativeInfoParameter();
                    result[i].ParameterName = names[i];
                    result[i].OrdinalPosition = i + 1;
                    result[i].Mode = "IN";
                }
                return result;
            }
            string errorMessage;
            // The procedure is looked up by its command text, which CreateCommand also uses as the
            // procedure name.
            NativeInfoParameter[] parameters = MySqlUtils.GetInfoParameters(GetConnectionStringByConnector(), command.CommandText, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendError(errorMessage);
            }
            return parameters;
        }

        /// <summary>
        /// The names of the stored procedures of the connector's database.
        /// </summary>
        public string[] GetProcedures()
        {
            string errorMessage;
            NativeInfoProcedure[] procedures = MySqlUtils.GetInfoProcedures(GetConnectionStringByConnector(), out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendError(errorMessage);
            }
            // Only procedures of the configured database are kept. The names are sorted ignoring
            // case, so "addOrder" comes before "Bill".
            string database = GetDatabaseName();
            List<string> names = new List<string>();
            foreach (NativeInfoProcedure procedure in procedures)
            {
                if (string.Equals(procedure.SchemaName, database, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(procedure.ProcedureName);
                }
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }

        private static string QuoteName(string name)
        {
            // Backtick quoting with inner backticks doubled, e.g. a`b becomes `a``b`, so the name
            // cannot end the quoted identifier early.
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// The CREATE PROCEDURE text of the procedure; empty when there is none.
        /// </summary>
        public override string GetProcedureDefinition(string procedureName)
        {
            using (MySqlConnection connection = new MySqlConnection(GetConnectionStringByConnector()))
            {
                if (!TryConnectionOpen(connection))
                {
                    return string.Empty;
                }
                try
                {
                    // The lookup supplies the schema the procedure lives in, so SHOW CREATE
                    // PROCEDURE can use its fully qualified, quoted name.
                    NativeInfoProcedure procedure = MySqlUtils.FindProcedureInfo(connection, procedureName);
                    if (procedure == null)
                    {
                        SendError("Процедура " + procedureName + " не найдена");
                        return string.Empty;
                    }
                    string sql = "SHOW CREATE PROCEDURE " + QuoteName(procedure.SchemaName) + "." + QuoteName(procedure.ProcedureName);
                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        using (MySqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Column 2 of SHOW CREATE PROCEDURE holds the CREATE text. It can be
                            // NULL, and then the method falls through to an empty string.
                            if (reader.Read() && !reader.IsDBNull(2))
                            {
                                return reader.GetString(2);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure during lookup or read is reported and ends in the empty string
                    // below, the same result as a missing procedure.
                    SendError(e);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The name of the procedure a CREATE PROCEDURE text makes, without schema and quotes;
        /// null when the text makes none.
        /// </summary>
        public string ExtractProcedureName(string definition)
        {
            if (string.IsNullOrEmpty(definition))
            {
                return null;
            }
            // Optional OR REPLACE, DEFINER=... and IF NOT EXISTS are skipped before the name.
            // Group 1 takes a plain or backticked name, optionally qualified. For CREATE
            // DEFINER=`root`@`%` PROCEDURE `shop`.`add_order`(...), group 1 is `shop`.`add_order`.
            Match match = Regex.Match(definition, @"\bCREATE\s+(?:OR\s+REPLACE\s+)?(?:DEFINER\s*=\s*\S+\s+)?PROCEDURE\s+(?:IF\s+NOT\s+EXISTS\s+)?((?:`[^`]+`|\w+)(?:\s*\.\s*(?:`[^`]+`|\w+))?)", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return null;
            }
            string[] parts = match.Groups[1].Value.Split('.');
            // The last dot-separated part is the procedure name. Trimming spaces and then
            // backticks turns `add_order` into add_order, and also handles "shop . orders".
            return parts[parts.Length - 1].Trim().Trim('`');
        }

        #endregion
    }
}
