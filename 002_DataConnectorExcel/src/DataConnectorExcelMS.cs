//INFO: https://www.microsoft.com/en-us/download/details.aspx?id=13255 - This is what needed on for connstring.
//INFO:  https://www.connectionstrings.com/how-to-insert-into-and-select-from-excel-via-oledb/ 

using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace DataConnectorExcel
{
    /// <summary>
    /// Reads an Excel workbook through an OLE DB provider, and only the select members do any work.
    /// Every select call builds its own connection string from LoaderType, FileName and NoHeaders,
    /// then opens and closes its own connection. Failures are reported through ErrorHandle, and the
    /// call returns null or an empty array instead of throwing.
    /// </summary>
    public class DataConnectorExcelMS : IDataConnectorDataSets
    {
        public ConfigDataConnector Config { get; private set; }

        /// <summary>
        /// _appManager stays null until SetAppManager receives a non-null manager.
        /// </summary>
        GingerAppManager _appManager = null;
        /// <summary>
        /// This flag decides where ErrorHandle sends a message. It becomes true only when a
        /// SetAppManager call gets through to its end with a ConfigDataConnector.
        /// </summary>
        bool _managerExists = false;

        /// <summary>
        /// FileName, NoHeaders and LoaderType are the only inputs to Utils.GetConnectionString, so
        /// set them before any select or GetTableNames call.
        /// </summary>
        [Configurable]
        public string FileName { get; set; }

        [Configurable]
        public bool NoHeaders { get; set; }

        [Configurable]
        public ExcelLoaderType LoaderType { get; set; }

        /// <summary>
        /// The value is 0 while no ConfigDataConnector has been supplied through SetAppManager or
        /// SetConfig.
        /// </summary>
        public int ConfigID
        {
            get
            {
                return GetConfigID();
            }
        }

        /// <summary>
        /// This is true because SelectTable is the one table-level member here that does not throw.
        /// </summary>
        public bool TableSelectSupported
        {
            get { return true; }
        }

        public bool TableUpdateSupposted
        {
            get { return false; }
        }

        public bool DataSetSelectSupported
        {
            get { return true; }
        }

        public GingerCore.GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
        }

        /// <summary>
        /// A message goes either to the app manager or to subscribers of the Error event, never to
        /// both. If there is no manager and no subscriber, the message is dropped.
        /// </summary>
        private void ErrorHandle(string error)
        {
            if (_managerExists)
            {
                _appManager.SendMessage(error,"Excel loader", MessageLevel.Error, false, false);
            }
            else
            {
                Error?.Invoke(this, new StringEventArgs(error));
            }
        }

        private int GetConfigID()
        {
            return (Config == null ? 0 : Config.ID);
        }

        /// <summary>
        /// Returns one name for each row of the provider's Tables schema, read from the table_name
        /// column, in the order the schema lists them. A schema with no rows gives an empty array.
        /// </summary>
        private string[] GetSheetNames(OleDbConnection connection)
        {
            var dt = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[0]);
            string[] sheetNames = new string[dt.Rows.Count];
            for (int i = 0; i < sheetNames.Length; i++)
            {
                sheetNames[i] = dt.Rows[i][_tableName].ToString();
            }
            return sheetNames;
        }

        /// <summary>
        /// Removes every ']' so the name cannot close the bracketed identifier in _selectStatement
        /// early, e.g. "Sheet]1$" becomes "Sheet1$". A null name stays null.
        /// </summary>
        private static string SafeTableName(string name)
        {
            return name == null ? null : name.Replace("]", string.Empty);
        }

        /// <summary>
        /// This is the column name in the OLE DB Tables schema that holds each sheet or range name.
        /// </summary>
        static readonly string _tableName = "table_name";

        /// <summary>
        /// Writing is not available through this connector. This member and the others below that
        /// throw NotSupportedException report that to the caller.
        /// </summary>
        public DataTable AddData(ConfigCommandSet cmdSet, GingerCore.GingerContext context)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }

        public bool ExecuteCommand(ConfigCommand command, GingerCore.GingerContext context)
        {
            throw new NotSupportedException();
        }

        public bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            throw new NotSupportedException();
        }

        public void InitConnectionString()
        {
            throw new NotSupportedException();
        }

        public bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            throw new NotSupportedException();
        }

        public bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            throw new NotSupportedException();
        }

        public bool RefreshRow(DataRow row, ConfigCommand commnad)
        {
            throw new NotSupportedException();
        }

        public void Release()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// {0} is a sheet name as the provider reports it, e.g. "Sheet1$", which gives "SELECT *
        /// FROM [Sheet1$]".
        /// </summary>
        private static readonly string _selectStatement = "SELECT * FROM [{0}]";

        public DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext)
        {
            // Only ExternalTable commands are accepted here, and their CommandText is taken as the
            // sheet name. Any other syntax throws rather than returning null.
            if (selectCommand.Syntax != CommandSyntaxType.ExternalTable)
            {
                throw new Exception("Unsupported command");
            }
            //SELECT * FROM [Sheet1$]

            if (!Utils.OleDbAvailable(out string oleDbError))
            {
                // The check comes before the OleDbConnection is constructed because, as Utils
                // notes, merely constructing one off Windows ends the process.
                ErrorHandle(oleDbError);
                return null;
            }

            using (var connection = new OleDbConnection(Utils.GetConnectionString(LoaderType, FileName, NoHeaders)))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // An open failure is reported and null is returned, so a missing file or
                    // provider never reaches the adapter.
                    ErrorHandle(ex.Message);
                    return null;
                }

                // The query uses the bracket-stripped name, but the DataTable keeps the raw
                // CommandText as its name. For example, "Sheet1$" is selected and the table is
                // named "Sheet1$".
                var adapter = new OleDbDataAdapter(string.Format(_selectStatement, SafeTableName(selectCommand.CommandText)), connection);
                var table = new DataTable(selectCommand.CommandText);
                try
                {
                    adapter.Fill(table);
                }
                catch (Exception ex)
                {
                    // On a fill failure, the adapter, the partly filled table and the connection
                    // are all released. The caller therefore gets either a complete table or null.
                    ErrorHandle(ex.Message);
                    adapter.Dispose();
                    table.Dispose();
                    connection.Close();
                    return null;
                }

                adapter.Dispose();
                connection.Close();

                return table;
            }
        }

        public DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null manager returns false and changes nothing. A config item that is not a
        /// ConfigDataConnector still stores the manager but returns false before _managerExists is
        /// updated.
        /// </summary>
        public bool SetAppManager(GingerCore.GingerAppManager value, ConfigItem configItem)
        {
            if (value == null)
                return false;
            _appManager = value;
            if (configItem is ConfigDataConnector)
                Config = (ConfigDataConnector)configItem;
            else
                return false;
            _managerExists = _appManager != null;
            return true;
        }

        public void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataConnector)
                Config = (ConfigDataConnector)configItem;
        }

        public bool TestConnection()
        {
            throw new NotSupportedException();
        }

        public bool TestConnection(out string errorMessage)
        {
            throw new NotSupportedException();
        }

        public bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the select methods, this returns an empty array rather than null when the
        /// provider or the connection is unavailable.
        /// </summary>
        public string[] GetTableNames()
        {
            if (!Utils.OleDbAvailable(out string oleDbError))
            {
                ErrorHandle(oleDbError);
                return new string[0];
            }

            using (var connection = new OleDbConnection(Utils.GetConnectionString(LoaderType,FileName, NoHeaders)))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    ErrorHandle(ex.Message);
                    return new string[0];
                }

                connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[0]);
                var names = GetSheetNames(connection);

                connection.Close();

                return names;
            }
        }

        /// <summary>
        /// Loads every sheet the provider lists into one DataSet, with one DataTable per sheet
        /// named exactly as the schema names it.
        /// </summary>
        public DataSet SelectDataSet()
        {
            //SELECT * FROM [Sheet1$]
            DataSet ds = null;

            if (!Utils.OleDbAvailable(out string oleDbError))
            {
                ErrorHandle(oleDbError);
                return null;
            }

            using (var connection = new OleDbConnection(Utils.GetConnectionString(LoaderType, FileName, NoHeaders)))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    ErrorHandle(ex.Message);
                    return null;
                }

                var names = GetSheetNames(connection);

                // The command text is empty here and is replaced for each sheet inside the loop,
                // so one adapter serves all sheets.
                var adapter = new OleDbDataAdapter("", connection);

                // Fill names its result "Table" by default. This single mapping is re-pointed at
                // the current sheet's DataTable before each Fill, so the rows land in that table
                // instead of a new one named "Table".
                adapter.TableMappings.Add("Table", String.Empty);

                for (var i = 0; i < names.Length; i++)
                {
                    var name = names[i];
                    // The DataSet is created lazily, so a workbook whose schema lists no sheets
                    // yields null rather than an empty DataSet.
                    if (ds == null)
                        ds = new DataSet();

                    var table = ds.Tables.Add(name);
                    adapter.TableMappings[0].DataSetTable = table.TableName;

                    adapter.SelectCommand.CommandText = string.Format(_selectStatement, name);
                    try
                    {
                        adapter.Fill(ds);
                    }
                    catch (Exception)
                    {
                        // A sheet that fails to load is removed without being reported, so the
                        // result holds only the sheets that filled.
                        ds.Tables.Remove(table);
                    }
                }

                adapter.Dispose();
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Works like SelectDataSet() but loads only sheets named by a command's CommandText. The
        /// context argument is not read.
        /// </summary>
        public DataSet SelectDataSet(ConfigCommand[] selectCommands, GingerContext selectContext)
        {
            DataSet ds = null;

            if (!Utils.OleDbAvailable(out string oleDbError))
            {
                ErrorHandle(oleDbError);
                return null;
            }

            using (var connection = new OleDbConnection(Utils.GetConnectionString(LoaderType, FileName, NoHeaders)))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    ErrorHandle(ex.Message);
                    return null;
                }

                var names = GetSheetNames(connection);

                var adapter = new OleDbDataAdapter("", connection);

                adapter.TableMappings.Add("Table", String.Empty);

                for (var i = 0; i < names.Length; i++)
                {
                    var name = names[i];
                    // Passing true means a null or empty command array selects every sheet.
                    if (TableIsInSelectCommands(name, selectCommands, true))
                    {
                        if (ds == null)
                            ds = new DataSet();
                        var table = ds.Tables.Add(name);
                        adapter.TableMappings[0].DataSetTable = table.TableName;

                        adapter.SelectCommand.CommandText = string.Format(_selectStatement, name);
                        try
                        {
                            adapter.Fill(ds);
                        }
                        catch (Exception)
                        {
                            ds.Tables.Remove(table);
                        }
                    }
                }

                adapter.Dispose();
                connection.Close();
            }

            return ds;
        }

        /// <summary>
        /// Returns emptyCommandsResult when there are no commands to match against, so the caller
        /// decides whether "no filter" means all sheets or none.
        /// </summary>
        private bool TableIsInSelectCommands(string tableName, ConfigCommand[] commands,bool emptyCommandsResult)
        {
            if (commands == null)
                return emptyCommandsResult;
            if (commands.Length == 0)
                return emptyCommandsResult;

            for (int i = 0; i < commands.Length; i++)
            {
                // The match ignores case under the current culture, so a command "sheet1$" selects
                // the sheet "Sheet1$".
                if (commands[i].CommandText.Equals(tableName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Both description getters return an empty string until a ConfigDataConnector is set.
        /// </summary>
        public string GetDisplayName()
        {
            return Config == null ? string.Empty : Config.DisplayName;
        }
        public string GetDescription()
        {
            return Config == null ? string.Empty : Config.Description;
        }
        /// <summary>
        /// This event is raised only while no app manager has been accepted, as ErrorHandle
        /// decides.
        /// </summary>
        public event EventHandler<StringEventArgs> Error;
    }

    /// <summary>
    /// Selects the provider and the Excel version written into the connection string by
    /// Utils.GetConnectionString.
    /// </summary>
    public enum ExcelLoaderType
    {
        ACEOLEDB_8,
        ACEOLEDB_12,
        JETOLEDB_4
    }
}
