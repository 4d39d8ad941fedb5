/*
 * Checks and builds SQLite database files for data connectors against table and column rules kept
 * in the configuration. CheckStructure walks the configured table checkers in CheckOrder. For each
 * checker, CheckTable and CheckTableColumn compare it with the tables and columns the connector
 * reports and collect the SQL needed to add whatever is absent; with auto repair on, that SQL is
 * run through the connector. CreateNew, CreateDatabase and ExecuteScript create or open the
 * database file given by HomePath, the connector's DataPath and its FileName, and run a script as
 * one command. Execute runs the check with repair for ExecutingDataConnectorID and stores the
 * outcome in ExecuteResult.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace DataConnectorFile
{
    /// <summary>
    /// Configurable tester component for connectors whose database file is SQLite, implementing
    /// IDatabaseTester.
    /// </summary>
    [ConfigDisplayName("Тест SQLite")]
    [ConfigDescription("Компонент тестирования БД SQLite по ConfigCheckers")]
    public class TesterDatabaseLight : GingerComponentBase, IDatabaseTester
    {
        /// <summary>
        /// Context handed out by ExecuteContext; created once per instance and never replaced here.
        /// </summary>
        GingerContext _execContext = new GingerContext();

        /// <summary>
        /// Builds the database path from HomePath, then the connector's DataPath, then its
        /// FileName; for example a DataPath of data and a FileName of main.db give HomePath
        /// combined with data and main.db. Returns false with an empty name when the connector made
        /// for the id is not a DataConnectorLite.
        /// </summary>
        private bool TryGetFileNameDB(int connectorID, out string fileName)
        {
            fileName = String.Empty;
            DataConnectorLite connector = AppManager.CreateDataConnector(connectorID) as DataConnectorLite;

            if (connector == null)
                return false;

            string path = System.IO.Path.Combine(AppManager.HomePath, connector.DataPath);
            fileName = System.IO.Path.Combine(path, connector.FileName);
            return true;
        }


        #region IDatabaseTester methods
        /// <summary>
        /// Linear, case-insensitive match under the current culture; an empty array gives false.
        /// </summary>
        private bool ColumnExists(NativeInfoColumn[] nativeColumns, string columnName)
        {
            foreach(NativeInfoColumn col in nativeColumns)
            {
                if (col.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the connector for the table's real columns, then appends the create script of each
        /// required column that is absent. Each script is trimmed and ends with a semicolon and a
        /// space, so several scripts join into one batch; for example 'ALTER TABLE t ADD a INT' and
        /// 'ALTER TABLE t ADD b INT;' give 'ALTER TABLE t ADD a INT; ALTER TABLE t ADD b INT; '.
        /// Returns false if any column is absent, so a false result can come with an empty script.
        /// </summary>
        private bool CheckTableColumn(NativeInfoTable nt, ConfigColumnCheck[] columnCheckers, IDataConnector connector, out string createScript)
        {
            StringBuilder sb = new StringBuilder();
            bool result = true;
            createScript = string.Empty;

            NativeInfoColumn[] cols = connector.GetNativeInfoColumns(nt);

            foreach (ConfigColumnCheck check in columnCheckers)
            {
                if (!ColumnExists(cols, check.ColumnName))
                {
                    // column not found
                    result = false;
                    string scriptAdd = check.CreateScript;
                    // A missing column with no script still fails the check but adds nothing to
                    // the batch.
                    if (!string.IsNullOrWhiteSpace(scriptAdd))
                    {
                        scriptAdd = scriptAdd.Trim();
                        sb.Append(scriptAdd);
                        if (!scriptAdd.EndsWith(";"))
                            sb.Append("; ");
                        else
                            sb.Append(" ");
                    }
                }
            }

            createScript = sb.ToString();
            return result;
        }

        /// <summary>
        /// Finds the configured table among the existing ones by case-insensitive name. If it is
        /// found, the result and script come from the column check; if it is absent, the table's
        /// own create script is returned with false. A false result with an empty script means
        /// nothing can be repaired automatically.
        /// </summary>
        private bool CheckTable(NativeInfoTable[] existTables, ConfigTableCheck checker, IDataConnector connector, out string script)
        {
            foreach(NativeInfoTable nt in existTables)
            {
                if(nt.TableName.Equals(checker.TableName, StringComparison.CurrentCultureIgnoreCase))
                {
                    string scriptFixColumn;
                    if (!CheckTableColumn(nt, checker.GetColumnChecker(), connector, out scriptFixColumn))
                    {
                        script = scriptFixColumn;
                        return false;
                    }
                    else
                    {
                        script = string.Empty;
                        return true;
                    }
                }
            }
            // The table is not present at all, so the whole-table create script becomes the
            // repair.
            script = checker.CreateScript;
            return false;
        }

        /// <summary>
        /// File name relative to AppManager.BinPath; CreateNew fails when it is blank, while
        /// CreateDatabaseByScriptFile then lets the user pick a script file.
        /// </summary>
        [Configurable]
        [PropertyDescription("Используется для создания БД. Файл должен находиться в папке с бинарниками.")]
        public string CreateScriptFileName
        {
            get; set;
        }

        /// <summary>
        /// Read only by Execute to choose which connector to check and repair.
        /// </summary>
        [Configurable(typeof(ConfigDataConnector))]
        [PropertyDescription("Коннектор БД для запуска пользовательского метода Execute. В иных случаях коннектор сам запускает тестер")]
        public int ExecutingDataConnectorID
        {
            get; set;
        }

        public string ScriptCreateDB
        {
            get;set;
        }

        public GingerContext ExecuteContext
        {
            get
            {
                return _execContext;
            }           
        }

        /// <summary>
        /// Written only by Execute.
        /// </summary>
        public bool ExecuteResult
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when the connector for the id is a DataConnectorLite and its database file
        /// exists under HomePath and DataPath. A missing data directory is created along the way,
        /// so the folder exists even when the result is false.
        /// </summary>
        public bool CheckExistance(int connectorID)
        {
            ConfigDataConnector config = AppManager.ConfigManager.DataConnectors.Find(connectorID);
            DataConnectorLite connector = AppManager.GetDataConnector(connectorID) as DataConnectorLite;
            if (connector == null)
                return false;

            string path = System.IO.Path.Combine(AppManager.HomePath, connector.DataPath);
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            if (!System.IO.File.Exists(System.IO.Path.Combine(path, connector.FileName)))
                return false;

            return true;
        }

        /// <summary>
        /// Runs every configured table checker in CheckOrder against one snapshot of the
        /// connector's tables, taken before any repair. A failing checker is repaired only when
        /// repairAuto is set and a script was produced; otherwise an error is reported. The loop
        /// does not stop at a failure, so every problem is reported, and the result is false if any
        /// checker stayed unrepaired.
        /// </summary>
        public bool CheckStructure(IDataConnector connector, bool repairAuto)
        {

            NativeInfoTable[] nativeTable = connector.GetNativeInfoTables();

            List<ConfigTableCheck> checkers = new List<ConfigTableCheck>();
            checkers.AddRange(connector.AppManager.ConfigManager.TableCheckers.GetSortedItems("CheckOrder"));

            bool repairResult = true;

            int i;
            for (i = 0; i < checkers.Count; i++)
            {
                string createScript;
                if (!CheckTable(nativeTable, checkers[i], connector, out createScript))
                {
                    // incorrect table
                    bool fixResult = false;
                    // Repair needs ExecuteSQLText from DataConnectorLite, so the connector is cast
                    // to that type here.
                    if (repairAuto && !string.IsNullOrEmpty(createScript))
                    {
                        if (!(connector as DataConnectorLite).ExecuteSQLText(createScript))
                        {
                            connector.AppManager.SendMessage("Fail to auto fix database structure! Table name: '" + checkers[i].TableName + "', fix script: '" + checkers[i].CreateScript + "'", GetDisplayName(), MessageLevel.Error, false);
                        }
                        else
                        {
                            fixResult = true;
                        }
                    }
                    else
                    {
                        connector.AppManager.SendMessage("Table '" + checkers[i].TableName + "' not exists or have missing columns. Run check table utility", GetDisplayName(), MessageLevel.Error, false);
                    }

                    if (!fixResult)
                        repairResult = false;
                }
            }
            return repairResult;
        }

        /// <summary>
        /// Steps run in this order: the script name is checked, an empty SQLite file is created
        /// under HomePath, DataPath and FileName, the connection is tested, and only then is the
        /// script read from BinPath and run. If the script file is missing, the newly created
        /// database file stays on disk.
        /// </summary>
        public bool CreateNew(int connectorID)
        {
            if (string.IsNullOrWhiteSpace(CreateScriptFileName))
            {
                AppManager.SendConfigurationError("Не задан файл скрипта создания БД");
                return false;
            }

            ConfigDataConnector config = AppManager.ConfigManager.DataConnectors.Find(connectorID);
            DataConnectorLite connector = AppManager.Factory.CreateDataConnector(config) as DataConnectorLite;
            if (connector == null)
                return false;

            SQLiteConnection.CreateFile(System.IO.Path.Combine(AppManager.HomePath, connector.DataPath, connector.FileName));


            string errorMessage;
            if (!connector.TestConnection(out errorMessage))
            {
                AppManager.SendMessage(errorMessage, GetDisplayName(), MessageLevel.Error);
                return false;
            }

            string scriptFile = System.IO.Path.Combine(AppManager.BinPath, CreateScriptFileName);
            if(!System.IO.File.Exists(scriptFile))
            {
                AppManager.SendMessage("Не найден файл '" + scriptFile + "' необходимый для создания БД", GetDisplayName(), MessageLevel.Error);
                return false;

            }

            // The whole script text is run by one ExecuteNonQuery call; an exception is reported
            // and gives false.
            using (SQLiteConnection sqlCon = new SQLiteConnection(connector.GetConnectionString()))
            {
                if (!connector.TryConnectionOpen(sqlCon))
                    return false;

                using (SQLiteCommand cmd = new SQLiteCommand(System.IO.File.ReadAllText(scriptFile), sqlCon))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        AppManager.SendMessage(ex, GetDisplayName());
                        return false;
                    }
                }
                
            }


            return true;
        }

        /// <summary>
        /// Returns false without touching the connector.
        /// </summary>
        public bool ModifyStructure(IDataConnector connector)
        {
            return false;
        }

        #endregion


        #region Utility methods
        /// <summary>
        /// Reads the script from BinPath or, when that file is absent, from a file the user picks;
        /// cancelling reports the missing file and stops. The user then picks where to save the new
        /// .db file, and cancelling that step ends the method quietly. The result of CreateDatabase
        /// is not used, so failures show only through its messages.
        /// </summary>
        public void CreateDatabaseByScriptFile()
        {
            string scriptFile = System.IO.Path.Combine(AppManager.BinPath, CreateScriptFileName);
            string sqlScript;
            if (!System.IO.File.Exists(scriptFile))
            {
                string file;
                if (AppManager.SelectFile("all files|*", out file))
                {
                    scriptFile = file;
                }
                else
                {
                    AppManager.SendMessage("Не найден файл '" + scriptFile + "' необходимый для создания БД", GetDisplayName(), MessageLevel.Error);
                    return;
                }
            }
            sqlScript = System.IO.File.ReadAllText(scriptFile);

            // get target database filename
            string dbFileName;
            if (AppManager.SelectFileNameToSave("Database|*.db", out dbFileName, ".db"))
            {
                CreateDatabase(dbFileName, sqlScript);
            }
        }
        #endregion

        /// <summary>
        /// Creates the file, opens it with a connection string that holds only the data source, and
        /// runs the script as one command. An execution error is reported and returns false;
        /// failures while creating or opening the file are not caught here.
        /// </summary>
        public bool CreateDatabase(string dbFileName, string script)
        {
            SQLiteConnection.CreateFile(dbFileName);

            SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
            sb.DataSource = dbFileName;

            using (SQLiteConnection conn = new SQLiteConnection(sb.ConnectionString))
            {
                conn.Open();

                using (SQLiteCommand cmd = new SQLiteCommand(script, conn))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        this.AppManager.SendMessage(ex, GetDisplayName());
                        return false;
                    }                 
                }
                conn.Close();
            }

            return true;
        }

        /// <summary>
        /// Resolves the path through TryGetFileNameDB and returns false when the id does not give a
        /// DataConnectorLite.
        /// </summary>
        public bool CreateDatabase(int connectorID, string script)
        {
            string fileName;
            if (!TryGetFileNameDB(connectorID, out fileName))
                return false;

            return CreateDatabase(fileName, script);
        }

        /// <summary>
        /// Uses the same single-command execution as CreateDatabase, but against the file the
        /// connector points to, without creating it first.
        /// </summary>
        public bool ExecuteScript(int connectorID, string script)
        {
            string fileName;
            if (TryGetFileNameDB(connectorID, out fileName))
            {
                SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
                sb.DataSource = fileName;

                using (SQLiteConnection conn = new SQLiteConnection(sb.ConnectionString))
                {
                    conn.Open();

                    using (SQLiteCommand cmd = new SQLiteCommand(script, conn))
                    {
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            this.AppManager.SendMessage(ex, GetDisplayName());
                            return false;
                        }
                    }
                    conn.Close();
                }

                return true;
            }
            return false;
        }





        /// <summary>
        /// No instance properties need preparing, so this always succeeds.
        /// </summary>
        protected override bool InitInstanceProperties()
        {
            return true;
        }

        public void Execute()
        {
            // Reset first so ExecuteResult reads false if CheckStructure throws.
            ExecuteResult = false;
            ExecuteResult = CheckStructure(this.AppManager.GetDataConnector(ExecutingDataConnectorID), true);
        }


    }

}
