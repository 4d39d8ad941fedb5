/*
 * Stores each data table as its own XML file in a folder built from the application's HomePath and
 * the configured DataPath. A table name maps to a file name by adding .xml unless the name already
 * ends with it, so names from GetTableNames, which keep the extension, resolve to the same files.
 * Reads use DataTable.ReadXml and writes use WriteXml with the schema included, so a saved table
 * reloads with its columns. SetAppManager must run first, because path building, messages and the
 * display name depend on the app manager and configuration it stores. The load, save and select
 * methods catch file errors, report them as messages and return false or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace DataConnectorFile
{
    /// <summary>
    /// Connector without a database behind it: no transactions, output parameters, quick load or
    /// bulk post, and every table grants full access.
    /// </summary>
    public class XMLDataConnector : DataConnectorBase, IDataConnector
    {

        /// <summary>
        /// Explicit interface member so IDataConnector callers get the base class's command handler
        /// manager.
        /// </summary>
        DataCommandHandlersManager IDataConnector.CommandHandlers => base.CommandHandlers;

        /// <summary>
        /// Set by SetAppManager or SetConfig and cleared by Release; members that read it without a
        /// null check need it set first.
        /// </summary>
        private ConfigDataConnector _config;
        private GingerAppManager _appManager;

        #region Send message methods

        /// <summary>
        /// Drops the message quietly when no app manager is attached. The message source is the
        /// configured display name, or the DataPath when no configuration is set.
        /// </summary>
        private void SendMessage(string message, MessageLevel level)
        {
            if (_appManager == null)
                return;

            string logFileName = this.DataPath;
            if (_config != null)
            {
                logFileName = _config.DisplayName;
            }

            _appManager.SendMessage(message, logFileName, level, false);
        }

        /// <summary>
        /// Same source naming as SendMessage, but the message is shown as a popup.
        /// </summary>
        private void SendPopupMessage(string message, MessageLevel level)
        {
            if (_appManager == null)
                return;

            string logFileName = this.DataPath;
            if (_config != null)
            {
                logFileName = _config.DisplayName;
            }

            _appManager.SendPopupMessage(message, logFileName, level);
        }
        #endregion

        /// <summary>
        /// Reads _appManager without a check, so it throws before SetAppManager or after Release.
        /// </summary>
        private string GetPath()
        {
            return Path.Combine(_appManager.HomePath, this.DataPath);
        }

        private string GetTableFileName(DataTable table)
        {
            return GetTableFileName(table.TableName);
        }

        private string GetTableFileName(ConfigCommand cmd)
        {
            return GetTableFileName(cmd.CommandText);
        }

        /// <summary>
        /// Example: 'Orders' and 'Orders.xml' both map to Orders.xml in the data folder; the
        /// extension test ignores case, so 'Orders.XML' is kept as is and does not become
        /// 'Orders.XML.xml'.
        /// </summary>
        private string GetTableFileName(string tableName)
        {

            if (tableName.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
            {
                return System.IO.Path.Combine(GetPath(), tableName);
            }

            string fileName = tableName + ".xml";
            return System.IO.Path.Combine(GetPath(), fileName);
        }

        /// <summary>
        /// Strips a trailing .xml of any case by dropping the last four characters, so 'Orders.xml'
        /// gives 'Orders'; any other text is returned unchanged.
        /// </summary>
        private string GetTableName(ConfigCommand cmd)
        {
            if (cmd.CommandText.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
            {
                return cmd.CommandText.Substring(0, cmd.CommandText.Length - 4);
            }

            return cmd.CommandText;
        }

        #region IDataConnector
        [Configurable]
        public string DataPath { get; set; }


        public bool QuickLoadSupported => false;


        /// <summary>
        /// A table without a name takes it from the select command text, without the extension. A
        /// missing file counts as success and leaves the table untouched. Otherwise rows are
        /// cleared first so the file's rows replace the old ones, and AcceptChanges marks the
        /// loaded rows as unchanged rather than added.
        /// </summary>
        public bool Fill(IDataTableController controller)
        {
            if(string.IsNullOrEmpty(controller.Table.TableName))
            {
                controller.Table.TableName = GetTableName(controller.CommandsSet.SelectCommand);
            }
            string fileName = GetTableFileName(controller.Table);

            if (!File.Exists(fileName))
                return true;

            try
            {
                controller.Table.Rows.Clear();
                controller.Table.ReadXml(fileName);
                controller.Table.AcceptChanges();
            }
            catch (Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return false;
            }
            

            return true;
        }

        /// <summary>
        /// Without a select command, the file comes from the table's own name; with one, only
        /// FilePath syntax is accepted and its command text names the file. In both cases a missing
        /// file is success with no rows read, and nothing is cleared first, so read rows are added
        /// to any the table already holds.
        /// </summary>
        public bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            if(selectCommand == null)
            {
                string fileName = GetTableFileName(table);
                if(File.Exists(fileName))
                { 
                    try
                    {
                        table.ReadXml(fileName);
                    }
                    catch(Exception ex)
                    {
                        SendMessage(ex.Message, MessageLevel.Error);
                        return false;
                    }
                }
                return true;
            }

            if(selectCommand.Syntax == CommandSyntaxType.FilePath)
            {
                string fileName = GetTableFileName(selectCommand);
                if (File.Exists(fileName))
                {
                    try
                    {
                        table.ReadXml(fileName);
                    }
                    catch (Exception ex)
                    {
                        SendMessage(ex.Message, MessageLevel.Error);
                        return false;
                    }
                }
            }
            else
            {
                SendMessage("Incorrect command type " + selectCommand.DisplayName, MessageLevel.Error);
                return false;
            }

            return true;
        }

        public string GetDescription()
        {
            if (_config == null)
                return string.Empty;

            return _config.Description;
        }

        public string GetDisplayName()
        {
            if (_config == null)
                return string.Empty;

            return _config.DisplayName;
        }

        /// <summary>
        /// Reads the whole file into a temporary table only to learn its columns; a missing or
        /// unreadable file gives an empty array, and no message is sent.
        /// </summary>
        public NativeInfoColumn[] GetNativeInfoColumns(ConfigCommand command)
        {

            string fileName = GetTableFileName(command.CommandText);

            if (File.Exists(fileName))
            {
                DataTable tableTemp = new DataTable();
                try
                {
                    tableTemp.ReadXml(fileName);
                }
                catch
                {
                    tableTemp.Dispose();
                    return new NativeInfoColumn[0];
                }

                // create columns list
                List<GingerCore.Config.NativeInfoColumn> columns = new List<GingerCore.Config.NativeInfoColumn>();
                for (int i = 0; i < tableTemp.Columns.Count; i++)
                {
                    columns.Add(new GingerCore.Config.NativeInfoColumn(tableTemp.Columns[i]));
                }
                tableTemp.Clear();
                tableTemp.Dispose();

                return columns.ToArray();
            }
            return new GingerCore.Config.NativeInfoColumn[0];
        }

        public NativeInfoParameter[] GetNativeInfoParameters(ConfigCommand command)
        {
            return new GingerCore.Config.NativeInfoParameter[0];
        }

        /// <summary>
        /// Files carry no permissions, so every operation is reported as allowed.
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
        /// Fills a DataPermissionSet from the four-flag overload, which here always returns true.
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
            return false;
        }

        /// <summary>
        /// Returns file names with their extension, such as Orders.xml, which GetTableFileName
        /// accepts unchanged. Directory.GetFiles throws if the folder does not exist.
        /// </summary>
        public string[] GetTableNames()
        {
            string[] files = Directory.GetFiles(GetPath(), "*.xml");
            List<string> tables = new List<string>();

            for (int i = 0; i < files.Length; i++)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(files[i]);
                tables.Add(info.Name);
            }

            return tables.ToArray();
        }

        /// <summary>
        /// A folder of files has no connection string to build.
        /// </summary>
        public void InitConnectionString()
        {
            return;
        }

        /// <summary>
        /// Unlike FillTable, there is no existence check: a missing file makes ReadXml throw, which
        /// is reported and gives false. A wrong command type is reported through _appManager under
        /// a fixed source name.
        /// </summary>
        public bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            if(selectCommand.Syntax == CommandSyntaxType.FilePath)
            {
                try
                {
                    table.ReadXml(GetTableFileName(selectCommand.CommandText));
                }
                catch(Exception ex)
                {
                    SendMessage(ex.Message, MessageLevel.Error);
                    return false;
                }
            }
            else
            {
                _appManager.SendMessage("Configuration command is not file", "Error configuration", MessageLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overwrites the file named after the table's current name with the whole table and its
        /// schema, then AcceptChanges clears the row states. Unlike PostTable, an empty name is
        /// used as it is.
        /// </summary>
        public bool Post(IDataTableController controller)
        {
            try
            {
                controller.Table.WriteXml(GetTableFileName(controller.Table), XmlWriteMode.WriteSchema);
                controller.Table.AcceptChanges();
            }
            catch(Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty table name is first taken from the select command text without .xml, the same
        /// way Fill names a table, so both resolve to one file.
        /// </summary>
        public bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            if (string.IsNullOrEmpty(table.TableName))
            {
                table.TableName = GetTableName(cmdSet.SelectCommand);
            }

            string fileName = GetTableFileName(table.TableName);
            
            try
            {
                table.WriteXml(fileName, XmlWriteMode.WriteSchema);
                table.AcceptChanges();
            }
            catch(Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return false;
            }

            return true;
        }


        /// <summary>
        /// After this, path building and ConfigID fail and messages are dropped until SetAppManager
        /// is called again.
        /// </summary>
        public void Release()
        {
            _appManager = null;
            _config = null;
        }

        /// <summary>
        /// The new table is named from the command without .xml, and its path is rebuilt from that
        /// name, which gives the same file. Any read failure, a missing file included, is reported
        /// and gives null.
        /// </summary>
        public DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext)
        {
            string fileName = GetTableFileName(selectCommand.CommandText);

            try
            {
                DataTable resultTable = new DataTable(GetTableName(selectCommand));
                resultTable.ReadXml(GetTableFileName(resultTable));
                return resultTable;
            }
            catch (Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Reads the file only for its column layout, then removes all rows and accepts changes,
        /// which leaves an empty table with the stored schema; null on failure.
        /// </summary>
        public DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            string fileName = GetTableFileName(selectCommand.CommandText);

            try
            {
                DataTable resultTable = new DataTable(GetTableName(selectCommand));
                resultTable.ReadXml(GetTableFileName(resultTable));
                resultTable.Rows.Clear();
                resultTable.AcceptChanges();
                return resultTable;
            }
            catch (Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return null;
            }
        }


        /// <summary>
        /// The app manager is stored before the null check, so passing null also detaches the
        /// previous one. Extended configuration properties are applied before the folder is
        /// checked, because GetPath reads DataPath. A config item that is not a connector
        /// configuration is reported and fails; otherwise a missing folder is created.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem configItem)
        {
            _appManager = value;

            if (_appManager == null)
                return false;

            if (configItem is ConfigDataConnector)
            {
                _config = configItem as ConfigDataConnector;
                _config.GetExtendedConfigProperties().Apply(this);
            }
            else
            {
                _appManager.SendConfigurationError(this, configItem);
                return false;
            }

            if (Directory.Exists(GetPath()))
                return true;

            try
            {
                Directory.CreateDirectory(GetPath());
            }
            catch (Exception ex)
            {
                SendMessage(ex.Message, MessageLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies a connector configuration without an app manager; any other config item is
        /// ignored without a message, and no folder is created.
        /// </summary>
        public void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataConnector)
            {
                _config = configItem as ConfigDataConnector;
                _config.GetExtendedConfigProperties().Apply(this);
            }
        }

        /// <summary>
        /// The test only checks that the data folder exists or can be created; the overload below
        /// also returns the exception text.
        /// </summary>
        public bool TestConnection()
        {
            if (Directory.Exists(GetPath()))
                return true;

            try
            {
                Directory.CreateDirectory(GetPath());
            }
            catch
            {
                return false;
            }
            return true;

        }

        public bool TestConnection(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (Directory.Exists(GetPath()))
                return true;

            try
            {
                Directory.CreateDirectory(GetPath());
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only CommandText commands with FilePath syntax name a table file; every other
        /// combination is rejected.
        /// </summary>
        public bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            if (cmdInfo.Method == CommandMethod.CommandText && cmdInfo.Syntax == CommandSyntaxType.FilePath)
                return true;
            return false;
        }

        public string GetProcedureDefinition(string procedureName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Reports through the AppManager property and always returns false.
        /// </summary>
        public bool ExecuteBulkPost(DataTable sourceTable, string targetTableName, bool identityInsert = false, bool clearBefore = false)
        {
            AppManager.SendConfigurationError("Not supported");
            return false;
        }
        #endregion


        /// <summary>
        /// Reads _config directly, so it throws when no configuration is set or after Release.
        /// </summary>
        public int ConfigID => _config.ID;

        public GingerAppManager AppManager => _appManager;

        /// <summary>
        /// The data source is the configured folder name, not the full path.
        /// </summary>
        public string DataSourceName => this.DataPath;

        public bool IsDatabaseConnector => false;

        public bool OutputParametersSupported => false;

        public bool TransactionSupported => false;
    }
}
