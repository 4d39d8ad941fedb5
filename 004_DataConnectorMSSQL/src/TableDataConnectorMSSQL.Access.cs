using System;
using System.Data.SqlClient;
using GingerCore;
using GingerCore.Config;

namespace DataConnectorMSSQL
{
    public partial class TableDataConnectorMSSQL
    {
        /// <summary>
        /// Only selects by table name, the one kind of command this connector runs.
        /// </summary>
        public override bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            return cmdInfo != null && cmdInfo.Method == CommandMethod.SELECT && cmdInfo.Syntax == CommandSyntaxType.TableName;
        }

        /// <summary>
        /// The user's rights on the table as the server grants them; false when there is no such
        /// table or no connection.
        /// </summary>
        public override bool GetTableAccess(string tableName, out bool allowSelect, out bool allowInsert, out bool allowUpdate, out bool allowDelete)
        {
            allowSelect = false;
            allowInsert = false;
            allowUpdate = false;
            allowDelete = false;
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                if (!TryConnectionOpen(connection))
                    return false;
                try
                {
                    return SQLDataConnector.ReadTableAccess(connection, tableName, out allowSelect, out allowInsert, out allowUpdate, out allowDelete);
                }
                catch (Exception exc)
                {
                    _appManager.SendMessage(exc.Message, DatabaseName, MessageLevel.Error);
                    return false;
                }
            }
        }
    }
}
