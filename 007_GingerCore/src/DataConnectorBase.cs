/*
 * Supplies a default for each IDataConnector member, so a connector only has to implement what its
 * source really offers. Calls are routed through the interface view Self, so SelectTable,
 * ExecuteScalar, Fill, RefreshRow, UpsetData and the like are built from whatever FillTable and
 * ExecuteCommand the connector supplies. SetAppManager comes first: it stores the manager used for
 * warnings and progress and applies the connector configuration. Operations with no generic
 * fallback warn that they are not supported, when a manager is set, and return false, null or an
 * empty array. Temporary tables are disposed, except those handed back to the caller directly or
 * through a reader.
 */
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// Defaults for every IDataConnector member. A connector declares its own members without
    /// override and lists IDataConnector again; the defaults call the connector's members through
    /// the interface, so a default works with whatever the connector does implement. Operations a
    /// connector cannot do are reported and give false, null or an empty result.
    /// </summary>
    public class DataConnectorBase : IDataConnector
    {
        /// <summary>
        /// Set by SetAppManager, even to null, and cleared by Release; warnings and progress are
        /// sent only while it is set.
        /// </summary>
        private GingerAppManager _appManager;
        /// <summary>
        /// Set only by SetConfig with a ConfigDataConnector; while null, ConfigID is 0, the display
        /// name is the type name and the description is empty.
        /// </summary>
        private ConfigItem _config;
        /// <summary>
        /// Created once with the connector and never replaced; it starts empty.
        /// </summary>
        private readonly DataCommandHandlersManager _commandHandlers = new DataCommandHandlersManager();

        /// <summary>
        /// The connector seen as IDataConnector: calls through it reach a member that a connector
        /// declares anew when it lists the interface again, which a direct call to the hidden base
        /// member would not.
        /// </summary>
        private IDataConnector Self
        {
            get { return this; }
        }

        protected void SendNotSupported(string operation)
        {
            // Read through Self so that a connector's own AppManager counts; with no manager the
            // warning is dropped, and only the caller's false or null result reports the failure.
            GingerAppManager appManager = Self.AppManager;
            if (appManager != null)
            {
                appManager.SendMessage("Операция не поддерживается коннектором: " + operation, Self.GetDisplayName(), MessageLevel.Warning);
            }
        }

        public virtual int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public virtual GingerAppManager AppManager
        {
            get { return _appManager; }
        }

        public virtual string DataSourceName
        {
            get { return Self.GetDisplayName(); }
        }

        public virtual bool IsDatabaseConnector
        {
            get { return false; }
        }

        public virtual bool OutputParametersSupported
        {
            get { return false; }
        }

        public virtual bool QuickLoadSupported
        {
            get { return false; }
        }

        public virtual bool TransactionSupported
        {
            get { return false; }
        }

        public DataCommandHandlersManager CommandHandlers
        {
            get { return _commandHandlers; }
        }

        public virtual bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // The manager is kept even when the configuration is then refused, so the error and
            // later warnings can still be sent.
            _appManager = value;
            // A null manager also clears any manager set before.
            if (_appManager == null)
            {
                return false;
            }
            // Any other configuration type, null included, is reported as a configuration error
            // and leaves the previous configuration in place.
            if (config is ConfigDataConnector)
            {
                SetConfig(config);
                return true;
            }
            _appManager.SendConfigurationError(this, config);
            return false;
        }

        public virtual void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataConnector)
            {
                // Other item types are ignored silently; once stored, this one's extended
                // properties are applied to the connector.
                _config = configItem;
                ((ConfigDataConnector)configItem).GetExtendedConfigProperties().Apply(this);
            }
        }

        public virtual string GetDisplayName()
        {
            // Before configuration this is the runtime class name, so a derived connector shows
            // its own class.
            return _config == null ? GetType().Name : _config.DisplayName;
        }

        public virtual string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public virtual void Release()
        {
            // Only the manager is dropped; the configuration and command handlers stay, so the
            // name and ConfigID are unchanged afterwards.
            _appManager = null;
        }

        public void Dispose()
        {
            // Disposing means releasing, and it goes through Self so that a connector's own
            // Release runs.
            Self.Release();
        }

        /// <summary>
        /// The base connector has no connection string to build.
        /// </summary>
        public virtual void InitConnectionString()
        {
        }

        public virtual bool TestConnection()
        {
            string errorMessage;
            // The message is thrown away; the result comes from the overload with a message, which
            // the base always fails.
            return Self.TestConnection(out errorMessage);
        }

        public virtual bool TestConnection(out string errorMessage)
        {
            errorMessage = "Коннектор не поддерживает проверку подключения";
            return false;
        }

        public virtual bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            // A null command or one with NotToExecute syntax is refused; every other syntax is
            // accepted without its text being looked at.
            return cmdInfo != null && cmdInfo.Syntax != CommandSyntaxType.NotToExecute;
        }

        public virtual bool Fill(IDataTableController controller)
        {
            // Passes the controller's select command, table and select context to FillTable, so a
            // connector that implements only FillTable supports table filling.
            return Self.FillTable(controller.CommandsSet.SelectCommand, controller.Table, controller.SelectContext);
        }

        public virtual bool Post(IDataTableController controller)
        {
            return Self.PostTable(controller.CommandsSet, controller.Table, controller.SelectContext);
        }

        public virtual bool Fill(IDataSingleController controller)
        {
            // A null table means the select failed; nothing more is reported here.
            DataTable table = Self.SelectTable(controller.CommandsSet.SelectRowCommand, controller.SelectContext);
            if (table == null)
            {
                return false;
            }
            // No row is a failure with its own warning; the table is disposed first.
            if (table.Rows.Count == 0)
            {
                table.Dispose();
                Self.AppManager?.SendMessage("Данные не найдены", Self.GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            // Only the first row is used; any further rows are ignored.
            controller.ValuesController.SetContextValues(new GingerContext(table.Rows[0]));
            table.Dispose();
            return true;
        }

        /// <summary>
        /// Runs the update command with the record's values and reads the record back.
        /// </summary>
        public virtual bool Post(IDataSingleController controller)
        {
            if (controller.CommandsSet.UpdateCommand == null)
            {
                SendNotSupported("изменение записи без команды изменения");
                return false;
            }
            if (!Self.ExecuteCommand(controller.CommandsSet.UpdateCommand, controller.ValuesController.GetContext()))
            {
                return false;
            }
            // With no row command, the update stands without the record being read back.
            if (controller.CommandsSet.SelectRowCommand == null)
            {
                return true;
            }
            // Reading back through Fill replaces the controller's values with the stored record;
            // if that fails, the post is false even though the update has already run.
            return Self.Fill(controller);
        }

        public virtual bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            SendNotSupported("заполнение таблицы");
            return false;
        }

        public virtual bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            // Unlike FillTable, existing rows are removed first, so the table holds only the new
            // result; the columns stay.
            table.Clear();
            return Self.FillTable(selectCommand, table, context);
        }

        public virtual bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            SendNotSupported("сохранение таблицы");
            return false;
        }

        public virtual bool FillTable(DataTable table, string sql)
        {
            // Raw SQL is wrapped in an SQL-syntax command and run with no context.
            ConfigCommand command = new ConfigCommand();
            command.Syntax = CommandSyntaxType.SQL;
            command.CommandText = sql;
            return Self.FillTable(command, table, null);
        }

        public virtual bool PostTable(string tableName, DataTable table, bool refill = true)
        {
            SendNotSupported("сохранение таблицы " + tableName);
            return false;
        }

        public virtual DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext)
        {
            // The caller owns the returned table; on failure it is disposed here and null is
            // returned.
            DataTable table = new DataTable();
            if (Self.FillTable(selectCommand, table, selectContext))
            {
                return table;
            }
            table.Dispose();
            return null;
        }

        public virtual DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            // Runs the select in full with an empty context, then drops the rows and accepts
            // changes, leaving only the columns and an unchanged state.
            DataTable table = Self.SelectTable(selectCommand, new GingerContext());
            if (table != null)
            {
                table.Clear();
                table.AcceptChanges();
            }
            return table;
        }

        /// <summary>
        /// Inserts with the insert command and reads the new record with the row command.
        /// </summary>
        public virtual DataTable AddData(ConfigCommandSet cmdSet, GingerContext context)
        {
            // The same context goes on to the row command, so values the insert leaves in it can
            // find the new record; if the insert fails, null is returned and nothing is selected.
            if (!Self.ExecuteCommand(cmdSet.InsertCommand, context))
            {
                return null;
            }
            return Self.SelectTable(cmdSet.SelectRowCommand, context);
        }

        public virtual bool RefreshRow(DataRow row, ConfigCommand commnad)
        {
            // The row's own values form the context, so the command can find the record by them.
            DataTable source = Self.SelectTable(commnad, new GingerContext(row));
            if (source == null)
            {
                return false;
            }
            if (source.Rows.Count == 0)
            {
                source.Dispose();
                Self.AppManager?.SendMessage("Данные для обновления строки не найдены", Self.GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            // Values come from the first fetched row; AcceptChanges then marks the row unchanged,
            // so the refreshed values count as the stored ones.
            DataUtils.RefreshRowValues(row, source.Rows[0]);
            source.Dispose();
            row.AcceptChanges();
            return true;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, GingerContext context, bool wasChecked = false)
        {
            SendNotSupported("выполнение команды " + (command == null ? string.Empty : command.DisplayName));
            return false;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, GingerContext[] contextArray)
        {
            // Stops at the first failing context; commands already run for earlier contexts are
            // not undone. An empty array gives true.
            for (int i = 0; i < contextArray.Length; i++)
            {
                if (!Self.ExecuteCommand(command, contextArray[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, DataTable sourceParamTable, bool sendAppProgress = false)
        {
            GingerAppManager appManager = Self.AppManager;
            // Progress is shown only when asked for and a manager is set.
            bool progress = sendAppProgress && appManager != null;
            if (progress)
            {
                appManager.SendProgressStart(command.DisplayName, sourceParamTable.Rows.Count, true);
            }
            bool result = true;
            for (int i = 0; i < sourceParamTable.Rows.Count; i++)
            {
                // Each row becomes the context of one run. With three rows where the second fails,
                // step 0 is sent, the loop breaks, the end is still sent and the result is false.
                if (!Self.ExecuteCommand(command, new GingerContext(sourceParamTable.Rows[i])))
                {
                    result = false;
                    break;
                }
                if (progress)
                {
                    appManager.SendProgressStep(i);
                }
            }
            if (progress)
            {
                appManager.SendProgressEnd();
            }
            return result;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, object keyValue, object changeValue, out string outputMacros)
        {
            // The default produces no output macros; the command sees the key as RecID and the new
            // value as RecVal.
            outputMacros = string.Empty;
            GingerContext context = new GingerContext();
            context.IgnoredPrefix = "@";
            context.Add("RecID", keyValue);
            context.Add("RecVal", changeValue);
            return Self.ExecuteCommand(command, context);
        }

        public virtual bool ExecuteCommand(ConfigCommand command, ConfigCommand refillContextCommand, GingerContext context)
        {
            if (!Self.ExecuteCommand(command, context))
            {
                return false;
            }
            // Without a refill command, the context stays as the command left it.
            if (refillContextCommand == null)
            {
                return true;
            }
            // The refill select uses the same context; if it fails, the result is false even
            // though the command has already run.
            DataTable table = Self.SelectTable(refillContextCommand, context);
            if (table == null)
            {
                return false;
            }
            // With no rows, the context is unchanged and the result is still true; otherwise each
            // column of the first row is added to the context under its column name.
            if (table.Rows.Count > 0)
            {
                foreach (DataColumn column in table.Columns)
                {
                    context.Add(column.ColumnName, table.Rows[0][column]);
                }
            }
            table.Dispose();
            return true;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, IDbConnection connection, GingerContext context)
        {
            SendNotSupported("выполнение команды на открытом подключении");
            return false;
        }

        public virtual bool ExecuteCommand(ConfigCommand command, IDbTransaction transaction, GingerContext context)
        {
            SendNotSupported("выполнение команды в транзакции");
            return false;
        }

        /// <summary>
        /// The first value of the first row the command selects.
        /// </summary>
        public virtual object ExecuteScalar(ConfigCommand command, GingerContext context)
        {
            // The whole result is loaded into a table to read one cell; a failed select, no rows
            // or no columns all give null.
            DataTable table = Self.SelectTable(command, context);
            if (table == null)
            {
                return null;
            }
            object result = null;
            if (table.Rows.Count > 0 && table.Columns.Count > 0)
            {
                result = table.Rows[0][0];
            }
            table.Dispose();
            return result;
        }

        /// <summary>
        /// The ID is the value the command's first output parameter left in the context.
        /// </summary>
        public virtual bool InsertDataReturnID(ConfigCommand configCommandInsert, GingerContext context, out object ID)
        {
            // ID stays null if the insert fails, if the command has no output parameter, or if the
            // context lacks the first one's value; the last two cases still return true.
            ID = null;
            if (!Self.ExecuteCommand(configCommandInsert, context))
            {
                return false;
            }
            ConfigParameter[] outputParameters = configCommandInsert.GetOutputParameters();
            if (outputParameters.Length > 0 && context.Contains(outputParameters[0].ContextName))
            {
                ID = context[outputParameters[0].ContextName];
            }
            return true;
        }

        public virtual bool UpsetData(ConfigCommand cmdInsert, ConfigCommand cmdUpdate, ConfigCommand checkExist, string keyField, DataTable sourceTable)
        {
            GingerAppManager appManager = Self.AppManager;
            // Only cmdUpdate may be null; then rows that already exist are skipped rather than
            // updated.
            if (cmdInsert == null || checkExist == null || string.IsNullOrWhiteSpace(keyField) || sourceTable == null)
            {
                appManager?.SendConfigurationError("Для загрузки нужны команды добавления и проверки, ключевое поле и таблица");
                return false;
            }
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                GingerContext context = new GingerContext(sourceTable.Rows[i]);
                // checkExist's result is read as a long with default 0, and 0 means the row is
                // new. For a result of 42, the key field is set to 42 in the context and the
                // update runs.
                long id = ValueUtils.ValueAsLong(Self.ExecuteScalar(checkExist, context), 0);
                if (id == 0)
                {
                    // The first failing insert or update stops the load with false, and earlier
                    // rows stay written. An empty table gives true.
                    if (!Self.ExecuteCommand(cmdInsert, context))
                    {
                        return false;
                    }
                }
                else if (cmdUpdate != null)
                {
                    context.Add(keyField, id);
                    if (!Self.ExecuteCommand(cmdUpdate, context))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public virtual bool QuickLoad(DataTable table, string targetTableName, ConfigCommand commandBefore, ConfigCommand commandAfter, GingerContext commandsParametersContext, bool identityInsert = false, int countSize = 0)
        {
            SendNotSupported("быстрая загрузка");
            return false;
        }

        public virtual bool ExecuteBulkPost(DataTable sourceTable, string targetTableName, bool identityInsert = false, bool clearBefore = false)
        {
            SendNotSupported("пакетная загрузка в " + targetTableName);
            return false;
        }

        public virtual IDataReader CreateReader(ConfigCommand command, GingerContext selectContext)
        {
            // The reader runs over the whole result loaded into a table, not over a live cursor.
            DataTable table = Self.SelectTable(command, selectContext);
            if (table == null)
            {
                return null;
            }
            return table.CreateDataReader();
        }

        public virtual IDataReader CreateReader(ConfigCommand command, GingerContext selectContext, IDbConnection connection)
        {
            // The connection is not used; the reader comes from the overload without one.
            return Self.CreateReader(command, selectContext);
        }

        public virtual IDbConnection GetConnection()
        {
            SendNotSupported("подключение к базе данных");
            return null;
        }

        public virtual NativeInfoTable[] GetNativeInfoTables()
        {
            SendNotSupported("список таблиц");
            return new NativeInfoTable[0];
        }

        /// <summary>
        /// The columns of the table the command selects.
        /// </summary>
        public virtual NativeInfoColumn[] GetNativeInfoColumns(ConfigCommand command)
        {
            // The columns come from the select's schema; a failed select gives an empty array.
            DataTable table = Self.SelectTableEmpty(command);
            if (table == null)
            {
                return new NativeInfoColumn[0];
            }
            NativeInfoColumn[] result = new NativeInfoColumn[table.Columns.Count];
            for (int i = 0; i < table.Columns.Count; i++)
            {
                result[i] = new NativeInfoColumn(table.Columns[i]);
            }
            table.Dispose();
            return result;
        }

        public virtual NativeInfoColumn[] GetNativeInfoColumns(NativeInfoTable infoTable)
        {
            ConfigCommand command = new ConfigCommand();
            // The table is selected by its SQL name through a TableName-syntax command, and each
            // column found is tied back to the table.
            command.Syntax = CommandSyntaxType.TableName;
            command.CommandText = Self.GetSQLName(infoTable);
            NativeInfoColumn[] columns = Self.GetNativeInfoColumns(command);
            foreach (NativeInfoColumn column in columns)
            {
                column.TableInfo = infoTable;
            }
            return columns;
        }

        /// <summary>
        /// The parameters the configuration declares for the command.
        /// </summary>
        public virtual NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            ConfigParametersList list = command.GetConfigParametersList();
            NativeInfoParameter[] result = new NativeInfoParameter[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = new NativeInfoParameter();
                result[i].ParameterName = list[i].ParameterName;
                // Positions count from 1 in configuration order; every direction other than Out is
                // reported as IN.
                result[i].OrdinalPosition = i + 1;
                result[i].Mode = list[i].Direction == ParameterDirectionConfig.Out ? "OUT" : "IN";
            }
            return result;
        }

        /// <summary>
        /// The base connector has no procedures.
        /// </summary>
        public virtual string GetProcedureDefinition(string procedureName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Every right is granted: the base connector keeps no access rules.
        /// </summary>
        public virtual bool GetTableAccess(string tableName, out bool allowSelect, out bool allowInsert, out bool allowUpdate, out bool allowDelete)
        {
            allowSelect = true;
            allowInsert = true;
            allowUpdate = true;
            allowDelete = true;
            return true;
        }

        public virtual bool GetTableAccess(string tableName, out DataPermissionSet permissions)
        {
            // permissions is never null, even when the answer is false.
            permissions = new DataPermissionSet();
            bool allowSelect, allowInsert, allowUpdate, allowDelete;
            if (!GetTableAccess(tableName, out allowSelect, out allowInsert, out allowUpdate, out allowDelete))
            {
                return false;
            }
            permissions.AllowSelect = allowSelect;
            permissions.AllowInsert = allowInsert;
            permissions.AllowUpdate = allowUpdate;
            permissions.AllowDelete = allowDelete;
            return true;
        }

        public virtual string GetSQLName(NativeInfoTable table)
        {
            return table.FullName;
        }

        public virtual bool IsInformationSchemaSupported()
        {
            // True only when the connector's runtime type also implements IDataSchemaInvoker.
            return this is IDataSchemaInvoker;
        }
    }
}
