/*
 * Holds two SQL Server services. TesterDatabaseMSSQL checks a data connector's database: whether
 * it is reachable, whether its tables match the configured table checkers (repairing them with fix
 * scripts on request), and creating the database followed by an optional script. UpdatesAdapterSQL
 * keeps program files in a SQL Server update repository through three stored procedures: one lists
 * the items, one returns a file's bytes by ID, and one stores an uploaded file with its version
 * and target location.
 */
using System;
using System.Collections.Generic;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace DataConnectorMSSQL
{
    [ConfigDisplayName("Тест MS SQL")]
    [ConfigDescription("Компонент тестирования БД MS SQL по ConfigCheckers")]
    public class TesterDatabaseMSSQL : TesterDatabaseComponent
    {
        /// <summary>
        /// Fails when the connector cannot be created as an SQLDataConnector; otherwise the result
        /// is its TestConnection outcome.
        /// </summary>
        public override bool CheckExistance(int connectorID)
        {
            SQLDataConnector connector = AppManager.CreateDataConnector(connectorID) as SQLDataConnector;
            if (connector == null)
                return false;
            return connector.TestConnection();
        }

        /// <summary>
        /// Checkers run in CheckOrder order, and the loop continues past failures so that every bad
        /// table gets reported. A fix script runs only when repairAuto is set and CheckTable
        /// produced a non-empty script. The result is true only if every failing table was
        /// repaired.
        /// </summary>
        public override bool CheckStructure(IDataConnector connector, bool repairAuto)
        {
            NativeInfoTable[] tables = connector.GetNativeInfoTables();
            List<ConfigTableCheck> cTables = new List<ConfigTableCheck>();
            cTables.AddRange(connector.AppManager.ConfigManager.TableCheckers.GetSortedItems("CheckOrder"));
            bool checkResults = true;
            for (int i = 0; i < cTables.Count; i++)
            {
                string script;
                if (!CheckTable(tables, cTables[i], connector, out script))
                {
                    bool fixResult = false;
                    if (repairAuto && !String.IsNullOrEmpty(script))
                    {
                        if (!((SQLDataConnector)connector).ExecuteSQLText(script))
                        {
                            connector.AppManager.SendMessage("Fail to auto fix database structure! Table name: '" + cTables[i].TableName + "', fix script: '" + cTables[i].CreateScript + "'", GetDisplayName(), MessageLevel.Error);
                        }
                        else
                        {
                            fixResult = true;
                        }
                    }
                    else
                    {
                        connector.AppManager.SendMessage("Table '" + cTables[i].TableName + "' not exists or have missing columns. Run check table utility", GetDisplayName(), MessageLevel.Error);
                    }
                    if (!fixResult)
                        checkResults = false;

                }
            }
            return checkResults;
        }

        /// <summary>
        /// DatabaseName is set to "master" for the CREATE statement, because the target database
        /// does not exist yet, and it is restored before the creation script runs. The name is
        /// bracket-quoted with "]" doubled, so "My]Db" becomes "[My]]Db]". A blank script counts as
        /// success once the database exists.
        /// </summary>
        public override bool CreateDatabase(int connectorID, string createDatabaseScript)
        {
            SQLDataConnector connector = AppManager.CreateDataConnector(connectorID) as SQLDataConnector;
            string dbName = connector.DatabaseName;
            connector.DatabaseName = "master"; 
            if (!connector.ExecuteSQLText("CREATE DATABASE [" + dbName.Replace("]", "]]") + "];"))
                return false;
            connector.DatabaseName = dbName;
            if (String.IsNullOrWhiteSpace(createDatabaseScript))
                return true;

            return connector.ExecuteSQLText(createDatabaseScript);
        }

        /// <summary>
        /// A blank script succeeds at once, without looking up a connector; the lookup here uses
        /// GetDataConnector rather than CreateDataConnector.
        /// </summary>
        public override bool ExecuteScript(int connectorID, string script)
        {
            if (String.IsNullOrWhiteSpace(script))
                return true;

            SQLDataConnector connector = AppManager.GetDataConnector(connectorID) as SQLDataConnector;
            if (connector == null)
                return false;

            return connector.ExecuteSQLText(script);
        }

        /// <summary>
        /// This component has no instance properties to prepare, so initialization always succeeds.
        /// </summary>
        protected override bool InitInstanceProperties() { return true; }

        
    }

    public class UpdatesAdapterSQL : IUpdatesAdapter
    {
        /// <summary>
        /// MODULE_NAME is the source shown on every message; the other three are the names of the
        /// repository's stored procedures for upload, listing and download.
        /// </summary>
        static string MODULE_NAME = "Update system";
        static string UPD_PROC = "cm_Update";
        static string LIST_PROC = "q_List";        
        static string SOURCE_PROC = "q_Source";

        /// <summary>
        /// The checks run in order: the source file, the repository setting, and then the file that
        /// setting points to. That file's text is the connection string, unlike UpdaterAdress,
        /// which is used as a connection string directly. DeriveParameters asks the server for
        /// UPD_PROC's parameter list, so the parameter names set below must exist on that
        /// procedure.
        /// </summary>
        bool FillRepository(string fileName, string outputFolder, string description = null)
        {
            if (!System.IO.File.Exists(fileName))
            {
                AppManager.SendMessage("Source file not found", MODULE_NAME, MessageLevel.Error);
                return false;
            }
            System.Diagnostics.FileVersionInfo fileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName);
            if (string.IsNullOrEmpty(AppManager.ConfigManager.FillRepositoryAdress))
            {
                AppManager.SendMessage("Access denied to update repository", MODULE_NAME, MessageLevel.Error);
                return false;
            }
            if (!System.IO.File.Exists(AppManager.ConfigManager.FillRepositoryAdress))
            {
                AppManager.SendMessage("Not found config connection file to update repository", MODULE_NAME, MessageLevel.Error);
                return false;
            }
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(System.IO.File.ReadAllText(AppManager.ConfigManager.FillRepositoryAdress)))
            {
                try
                {
                    conn.Open();
                }
                catch (Exception exc)
                {
                    AppManager.SendMessage(exc.Message, MODULE_NAME, MessageLevel.Error);
                    return false;
                }
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(UPD_PROC, conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(cmd);
                    
                    cmd.Parameters["@TargetFileName"].Value = System.IO.Path.GetFileName(fileName);
                    // The whole file is read into memory and sent as a single parameter value.
                    cmd.Parameters["@FileSource"].Value = System.IO.File.ReadAllBytes(fileName);
                    // Without a description an empty string is sent.
                    if (string.IsNullOrEmpty(description))
                        cmd.Parameters["@FileDescription"].Value = string.Empty;
                    else
                        cmd.Parameters["@FileDescription"].Value = description;
                    cmd.Parameters["@TargetFolder"].Value = outputFolder;
                    cmd.Parameters["@FileVersion"].Value = fileVer.FileVersion;
                    // Home is tested before Bin, so a file under a Bin folder that lies inside
                    // HomePath is tagged Home.
                    if (fileName.StartsWith(AppManager.HomePath, StringComparison.CurrentCultureIgnoreCase))
                        cmd.Parameters["@TargetPath"].Value = GinModUpdatePath.Home;
                    else
                        if (fileName.StartsWith(AppManager.BinPath, StringComparison.CurrentCultureIgnoreCase))
                        cmd.Parameters["@TargetPath"].Value = GinModUpdatePath.Bin;
                    else
                        cmd.Parameters["@TargetPath"].Value = GinModUpdatePath.None;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    {
                        AppManager.SendMessage(exc.Message, MODULE_NAME, MessageLevel.Error);
                        return false;
                    }
                }
                conn.Close();
            }
            return true;
        }

        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// Reading each row converts ID, FileDate and TargetPath by name; Enum.Parse accepts a
        /// member name or a number and throws on any other text, and such exceptions are not caught
        /// here. Each item keeps a reference to this adapter so that FillSource can later be called
        /// for it.
        /// </summary>
        public GinModUpdateInfo[] GetRepositoryItems()
        {
            if (string.IsNullOrEmpty(AppManager.ConfigManager.UpdaterAdress))
            {
                AppManager.SendMessage("Access denied to update repository", MODULE_NAME, MessageLevel.Error);
                return new GinModUpdateInfo[0];
            }
            List<GinModUpdateInfo> res = new List<GinModUpdateInfo>();

            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(AppManager.ConfigManager.UpdaterAdress))
            {
                try
                {
                    conn.Open();
                }
                catch (Exception exc)
                {
                    AppManager.SendMessage(exc.Message, MODULE_NAME, MessageLevel.Error);
                    return new GinModUpdateInfo[0];
                }
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(LIST_PROC, conn))
                {
                    // CloseConnection closes the connection as soon as the reader is closed.
                    System.Data.SqlClient.SqlDataReader sdr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                    while (sdr.Read())
                    {
                        GinModUpdateInfo info = new GinModUpdateInfo(AppManager);
                        info.ID = Convert.ToInt32(sdr["ID"]);
                        info.TargetFileName = sdr["TargetFileName"].ToString();
                        info.FileDescription = sdr["FileDescription"].ToString();
                        info.TargetFolder = sdr["TargetFolder"].ToString();
                        info.FileDate = Convert.ToDateTime(sdr["FileDate"]);
                        info.FileVersion = sdr["FileVersion"].ToString();
                        info.TargetPath = (GinModUpdatePath)(Enum.Parse(typeof(GinModUpdatePath), sdr["TargetPath"].ToString()));
                        info.UpdateAdapter = this;
                        res.Add(info);
                    }
                }
            }
            return res.ToArray();
        }

        /// <summary>
        /// The file bytes are fetched by ID into info.FileSource; a NULL or non-binary result
        /// leaves FileSource null while the method still returns true.
        /// </summary>
        public bool FillSource(GinModUpdateInfo info)
        {
            using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(AppManager.ConfigManager.UpdaterAdress))
            {
                try
                {
                    conn.Open();
                }
                catch (Exception exc)
                {
                    AppManager.SendMessage(exc.Message, MODULE_NAME, MessageLevel.Error);
                    return false;
                }
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(SOURCE_PROC, conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(cmd);
                    cmd.Parameters["@ID"].Value = info.ID;
                    try
                    {
                        info.FileSource = cmd.ExecuteScalar() as byte[];
                    }
                    catch (Exception exc)
                    {
                        AppManager.SendMessage(exc.Message, MODULE_NAME, MessageLevel.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The public entry point for uploading; it only forwards to FillRepository.
        /// </summary>
        public bool PostSource(string fileName, string outputFolder, string description = null)
        {
            return FillRepository(fileName, outputFolder, description);
        }

        /// <summary>
        /// DLLs are collected from all subfolders, but EXE files only from the top folder.
        /// </summary>
        public List<System.IO.FileInfo> GetUpdateProgramFilesList(string folder)
        {
            List<System.IO.FileInfo> files = new List<System.IO.FileInfo>();
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(folder);
            files.AddRange(di.GetFiles("*.dll", System.IO.SearchOption.AllDirectories));
            files.AddRange(di.GetFiles("*.exe", System.IO.SearchOption.TopDirectoryOnly));
            return files;
        }

        /// <summary>
        /// The separator after the base path is skipped; for home "C:\App" and "C:\App\Mod\x.dll"
        /// the result is "Mod", and a file directly in the base folder gives an empty string.
        /// </summary>
        public string GetOutputFolder(System.IO.FileInfo info)
        {
            if (info.FullName.StartsWith(AppManager.HomePath, StringComparison.CurrentCultureIgnoreCase))
            {
                return info.DirectoryName.Substring(AppManager.HomePath.Length).TrimStart(System.IO.Path.DirectorySeparatorChar);
            }
            if (info.FullName.StartsWith(AppManager.BinPath, StringComparison.CurrentCultureIgnoreCase))
            {
                return info.DirectoryName.Substring(AppManager.BinPath.Length).TrimStart(System.IO.Path.DirectorySeparatorChar);
            }
            // A file under neither base path gets its absolute directory back unchanged.
            return info.DirectoryName;
        }
    }
}
