using GingerCore;
using GingerCore.Config;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace DataConnectorMySQL
{
    /// <summary>
    /// Validates and repairs a MySQL database against the configured table and column checkers;
    /// errors are reported through AppManager messages and a false result, never thrown.
    /// </summary>
    public class MySQLTester : GingerComponentBase, IDatabaseTester
    {
        private static string DB_EXISTS_FORMAT = "SELECT SCHEMA_NAME " +
                                                    " FROM INFORMATION_SCHEMA.SCHEMATA " +
                                                    " WHERE SCHEMA_NAME = @schemaName";

        GingerContext _execContext = new GingerContext();

        /// <summary>
        /// Checks if «nativeColumns» array contains a columns with the «columnName»
        /// </summary>
        /// <param name="nativeColumns">Array of the Columns</param>
        /// <param name="columnName">Name of the Column in Data Base</param>
        /// <returns>True if there is a Column with the given Name in the supplied Array</returns>
        private bool ColumnExists(NativeInfoColumn[] nativeColumns, string columnName)
        {
            foreach (NativeInfoColumn k in nativeColumns)
            {
                if (k.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if «ColumnCheckers» array contains are columns those have not been yet created and require additional SQL script to run
        /// </summary>
        /// <param name="nt">Configured Table used to get the existing table columns from the Database</param>
        /// <param name="columnCheckers">Collection of Column Checkers used to check the required Database Structure</param>
        /// <param name="connector">Database Connector linked to the Current Environment</param>
        /// <param name="createScript">SQL script</param>
        /// <returns>True if the there are no missing Columns</returns>
        private bool CheckTableColumn(NativeInfoTable nt, ConfigColumnCheck[] columnCheckers, IDataConnector connector, out string createScript)
        {
            StringBuilder sb = new StringBuilder();

            bool ret = true;
            createScript = string.Empty;

            NativeInfoColumn[] nativeColumns = connector.GetNativeInfoColumns(nt);
            foreach (ConfigColumnCheck ck in columnCheckers)
            {
                if (!ColumnExists(nativeColumns, ck.ColumnName))
                {
                    // A missing column without a create script still fails the check but adds
                    // nothing, so the result can be false with an empty script; the caller then
                    // reports the table instead of repairing it.
                    ret = false;
                    string script = ck.CreateScript;
                    if (string.IsNullOrWhiteSpace(script) == false)
                    {
                        script = script.Trim();
                        sb.Append(script);
                        // Each fragment ends with "; " so that concatenated statements stay apart,
                        // e.g. "ALTER A" and "ALTER B;" become "ALTER A; ALTER B; ".
                        if (script.EndsWith(";") == false)
                        {
                            sb.Append("; ");
                        }
                        else
                        {
                            sb.Append(" ");
                        }
                    }
                }
            }

            createScript = sb.ToString();

            return ret;
        }

        /// <summary>
        /// Checks table structure it it contains all the required fields
        /// </summary>
        /// <param name="existTables">Collection of the Tables al already in the Database</param>
        /// <param name="checker">Table checker describing the required table structure</param>
        /// <param name="connector">DataBase Connector related to the Current Environment</param>
        /// <param name="script">SQL script that creates the table or adds its missing columns</param>
        /// <returns>True if the Table exists in the Database with all the required Columns</returns>
        private bool CheckTable(NativeInfoTable[] existTables, ConfigTableCheck checker, IDataConnector connector, out string script)
        {
            foreach (NativeInfoTable nt in existTables)
            {
                // Table and column names match case-insensitively under the current culture.
                if (nt.TableName.Equals(checker.TableName, StringComparison.CurrentCultureIgnoreCase))
                {
                    string scriptS;
                    if (!CheckTableColumn(nt, checker.GetColumnChecker(), connector, out scriptS))
                    {
                        script = scriptS;
                        return false;
                    }
                    else
                    {
                        script = string.Empty;
                        return true;
                    }
                }
            }

            // When no table matches, the whole table create script is returned and the check
            // fails.
            script = checker.CreateScript;
            return false;
        }

        /// <summary>
        /// Checks existance of the Database
        /// </summary>
        /// <param name="connectorID">ID of the Data Connector</param>
        /// <returns>True if we are able to connect to the server and the Database exists</returns>
        public bool CheckExistance(int connectorID)
        {
            AppManager.ConfigManager.DataConnectors.Find(connectorID);
            MySQLDataConnector connector = AppManager.GetDataConnector(connectorID) as MySQLDataConnector;
            // An unknown ID or a connector of another type comes back null from the as-cast and
            // gives false.
            if (connector == null)
            {
                return false;
            }

            MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder(connector.GetConnectionStringByConnector());
            // Clearing the database name opens the connection at server level, so a missing schema
            // surfaces as an empty query result instead of a failed Open.
            sb.Database = string.Empty;
            // Ten seconds, so an unreachable server fails fast rather than waiting out the default
            // timeout.
            sb.ConnectionTimeout = 10;

            using (MySqlConnection con = new MySqlConnection(sb.ConnectionString))
            {
                try
                {
                    con.Open();
                }
                catch (Exception ex)
                {
                    AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                    return false;
                }

                using (MySqlCommand com = new MySqlCommand(DB_EXISTS_FORMAT, con))
                {
                    // The schema name travels as a parameter and is compared as a value, never
                    // spliced into the SQL text.
                    com.Parameters.AddWithValue("@schemaName", connector.DataBase);
                    try
                    {
                        // ExecuteScalar yields null when no schema row matches, so an empty result
                        // means the database is absent while the server is reachable.
                        if (ValueUtils.IsNullOrEmpty(com.ExecuteScalar()))
                        {
                            AppManager.SendMessage(string.Format("База данных {0} не найдена", connector.DataBase), GetDisplayName(), MessageLevel.Error);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                        return false;
                    }
                }

                con.Close();
            }

            return true;
        } // CheckExistance()

        /// <summary>
        /// Compares the Existing DataBase Structure with the Saved one and fixes the issues if «repairAuto» flag is set to True
        /// </summary>
        /// <param name="connector">DataBase connector linked to the Current Environment</param>
        /// <param name="repairAuto">If to fix DataBase structure, if somethin is missing or'nt right</param>
        /// <returns>True if the Structure of the DataBase is OK</returns>
        public bool CheckStructure(IDataConnector connector, bool repairAuto)
        {
            // The table list is read once, so tables created by repairs later in this loop are not
            // in this snapshot.
            NativeInfoTable[] nativeTables = connector.GetNativeInfoTables();
            List<ConfigTableCheck> tableCheckers = new List<ConfigTableCheck>();
            // Checkers run in ascending CheckOrder, and their repair scripts run in that same
            // order.
            tableCheckers.AddRange(connector.AppManager.ConfigManager.TableCheckers.GetSortedItems("CheckOrder"));

            bool ret = true;

            for (int i = 0; i < tableCheckers.Count; i++)
            {
                string script;
                if (!CheckTable(nativeTables, tableCheckers[i], connector, out script))
                {
                    bool scriptExecFlag = false;
                    if (repairAuto && string.IsNullOrEmpty(script) == false)
                    {
                        // The cast assumes a MySQL connector and is reached only when a repair
                        // actually runs.
                        if (!((MySQLDataConnector)connector).ExecuteSQLText(script))
                        {
                            connector.AppManager.SendMessage("Fail to auto fix database structure! Table name: '" + tableCheckers[i].TableName + "', fix script: '" + tableCheckers[i].CreateScript + "'", GetDisplayName(), MessageLevel.Error);
                        }
                        else
                        {
                            scriptExecFlag = true;
                        }
                    }
                    else
                    {
                        connector.AppManager.SendMessage("Table '" + tableCheckers[i].TableName + "' not exists or have missing columns. Run check table utility", GetDisplayName(), MessageLevel.Error);
                    }

                    // A table counts as fine after a successful repair without being checked
                    // again; skipped or failed repairs leave the overall result false.
                    if (scriptExecFlag == false)
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        } // CheckStructure()

        /// <summary>
        /// Creats DataBase using selected Environment and provided SQL script
        /// </summary>
        /// <param name="connectorID">Id of the Environment</param>
        /// <param name="createDatabaseScript">SQL Creat db script</param>
        /// <returns>True if DataBase created successfully, plus check for error on GUI</returns>
        public bool CreateDatabase(int connectorID, string createDatabaseScript)
        {
            AppManager.ConfigManager.DataConnectors.Find(connectorID);
            MySQLDataConnector connector = AppManager.GetDataConnector(connectorID) as MySQLDataConnector;
            if (connector == null)
            {
                return false;
            }

            MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder(connector.GetConnectionStringByConnector());
            // Connecting without a database lets the script create a schema that does not exist
            // yet.
            sb.Database = string.Empty;

            using (MySqlConnection con = new MySqlConnection(sb.ConnectionString))
            {
                try
                {
                    con.Open();
                }
                catch (Exception ex)
                {
                    AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                    return false;
                }

                using (MySqlCommand com = new MySqlCommand(createDatabaseScript, con))
                {
                    try
                    {
                        // Success requires the script to return a first value that ValueUtils does
                        // not treat as empty; a statement returning no rows yields false.
                        if (ValueUtils.IsNullOrEmpty(com.ExecuteScalar()))
                        {
                            AppManager.SendMessage(string.Format("База данных {0} не найдена", connector.DataBase), GetDisplayName(), MessageLevel.Error);
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppManager.SendMessage(ex, GetDisplayName(), MessageLevel.Error);
                        return false;
                    }
                }

                con.Close();
            }

            return true;
        } // CreateDatabase()

        /// <summary>
        /// Runs the script on the connector's own database and returns false when the connector is
        /// not a MySQL one.
        /// </summary>
        public bool ExecuteScript(int connectorID, string script)
        {
            MySQLDataConnector connector = AppManager.GetDataConnector(connectorID) as MySQLDataConnector;
            if (connector == null)
            {
                return false;
            }

            return connector.ExecuteSQLText(script);
        }

        protected override bool InitInstanceProperties()
        {
            // There are no instance properties to load, so initialisation always succeeds.
            return true;
        }
    }
}
