using GingerCore.Config;
using GingerCore.Data;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A configured data source that runs the configuration's commands: fills and posts tables,
    /// executes commands and describes its tables, columns and parameters. DataConnectorBase
    /// gives every member a default.
    /// </summary>
    public interface IDataConnector : IGingerComponent
    {
        string DataSourceName { get; }

        bool IsDatabaseConnector { get; }

        bool OutputParametersSupported { get; }

        bool QuickLoadSupported { get; }

        bool TransactionSupported { get; }

        DataCommandHandlersManager CommandHandlers { get; }

        void SetConfig(ConfigItem configItem);

        void InitConnectionString();

        bool TestConnection();

        bool TestConnection(out string errorMessage);

        bool ValidateConfigCommand(ConfigCommand cmdInfo);

        bool Fill(IDataTableController controller);

        bool Post(IDataTableController controller);

        bool Fill(IDataSingleController controller);

        bool Post(IDataSingleController controller);

        bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context);

        /// <summary>
        /// Fills the table anew, dropping the rows it had.
        /// </summary>
        bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context);

        bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext);

        bool FillTable(DataTable table, string sql);

        bool PostTable(string tableName, DataTable table, bool refill = true);

        DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext);

        DataTable SelectTableEmpty(ConfigCommand selectCommand);

        DataTable AddData(ConfigCommandSet cmdSet, GingerContext context);

        bool RefreshRow(DataRow row, ConfigCommand commnad);

        bool ExecuteCommand(ConfigCommand command, GingerContext context, bool wasChecked = false);

        bool ExecuteCommand(ConfigCommand command, GingerContext[] contextArray);

        /// <summary>
        /// Runs the command once for every row of the table, the row's values as parameters.
        /// </summary>
        bool ExecuteCommand(ConfigCommand command, DataTable sourceParamTable, bool sendAppProgress = false);

        /// <summary>
        /// Runs an in-place edit command with @RecID and @RecVal.
        /// </summary>
        bool ExecuteCommand(ConfigCommand command, object keyValue, object changeValue, out string outputMacros);

        /// <summary>
        /// Runs the command, then fills the context from the first row of the refill command.
        /// </summary>
        bool ExecuteCommand(ConfigCommand command, ConfigCommand refillContextCommand, GingerContext context);

        bool ExecuteCommand(ConfigCommand command, IDbConnection connection, GingerContext context);

        bool ExecuteCommand(ConfigCommand command, IDbTransaction transaction, GingerContext context);

        object ExecuteScalar(ConfigCommand command, GingerContext context);

        bool InsertDataReturnID(ConfigCommand configCommandInsert, GingerContext context, out object ID);

        /// <summary>
        /// Inserts the rows of the table that checkExist does not find and updates the others.
        /// </summary>
        bool UpsetData(ConfigCommand cmdInsert, ConfigCommand cmdUpdate, ConfigCommand checkExist, string keyField, DataTable sourceTable);

        bool QuickLoad(DataTable table, string targetTableName, ConfigCommand commandBefore, ConfigCommand commandAfter, GingerContext commandsParametersContext, bool identityInsert = false, int countSize = 0);

        bool ExecuteBulkPost(DataTable sourceTable, string targetTableName, bool identityInsert = false, bool clearBefore = false);

        IDataReader CreateReader(ConfigCommand command, GingerContext selectContext);

        IDataReader CreateReader(ConfigCommand command, GingerContext selectContext, IDbConnection connection);

        IDbConnection GetConnection();

        NativeInfoTable[] GetNativeInfoTables();

        NativeInfoColumn[] GetNativeInfoColumns(ConfigCommand command);

        NativeInfoColumn[] GetNativeInfoColumns(NativeInfoTable infoTable);

        NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command);

        string GetProcedureDefinition(string procedureName);

        bool GetTableAccess(string tableName, out DataPermissionSet permissions);

        /// <summary>
        /// The table's name as this source's SQL writes it.
        /// </summary>
        string GetSQLName(NativeInfoTable table);

        bool IsInformationSchemaSupported();
    }
}
