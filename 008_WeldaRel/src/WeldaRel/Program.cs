/*
 * Starts the application from the command line. It takes the configuration address from the
 * arguments and decides whether it is a database connection string or a file. It builds a
 * ConfigSourceItem from it, asks for a login when the address ends in .ecfg, and loads the
 * configuration into a GingerAppManager before running the main form. Each failure goes through
 * Fail and ends with exit code 1; closing the main form normally returns 0.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    static class Program
    {
        /// <summary>
        /// WeldaRel.exe &lt;configuration file&gt; [--dev]: an .xml project file, a .gcfg/.ecfg
        /// runtime file, or the connection string of an SQL Server database holding the
        /// configuration; an .ecfg opens with the account the user is asked for.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string adress = null;
            bool developeMode = false;
            // Each argument other than --dev overwrites the address, so the last one wins.
            foreach (string arg in args)
            {
                if (arg == "--dev")
                {
                    developeMode = true;
                }
                else
                {
                    adress = AppUtils.GetConfigFile(arg);
                }
            }
            if (string.IsNullOrEmpty(adress))
            {
                return Fail("Укажите файл конфигурации: WeldaRel.exe <файл | строка подключения> [--dev]");
            }

            // A string containing '=' that names no existing file is taken as a connection string;
            // for example "Server=.;Database=Cfg" gives catalog and display name "Cfg".
            bool database = adress.Contains("=") && !File.Exists(adress);
            string catalog = null;
            try
            {
                // SqlConnectionStringBuilder throws ArgumentException on a malformed string, and
                // that exception is reported through Fail.
                catalog = database ? new SqlConnectionStringBuilder(adress).InitialCatalog : null;
            }
            catch (ArgumentException ex)
            {
                return Fail("Неверная строка подключения: " + ex.Message);
            }
            ConfigSourceItem source = new ConfigSourceItem
            {
                DisplayName = database ? catalog : Path.GetFileNameWithoutExtension(adress),
                SourceType = database ? ConfigSourceType.database : Path.GetExtension(adress).Equals(".xml", StringComparison.OrdinalIgnoreCase) ? ConfigSourceType.file : ConfigSourceType.ext_file,
                Adress = adress
            };
            if (Path.GetExtension(adress).Equals(".ecfg", StringComparison.OrdinalIgnoreCase))
            {
                if (!InputUtils.SelectLoginPass(out string user, out string pass, "Доступ к конфигурации"))
                {
                    // Cancelling the login dialog exits with code 1 and shows no message.
                    return 1;
                }
                source.User = user;
                source.Pass = pass;
            }
            // The home path is derived from the source only after the login fields are filled in.
            GingerAppManager app = new GingerAppManager(Application.StartupPath, AppUtils.GetHomePath(source), Environment.UserName, developeMode);
            if (!app.LoadConfiguration(source, out string errorMessage))
            {
                return Fail(errorMessage);
            }
            Application.Run(new GingerMainForm { AppManager = app });
            return 0;
        }

        /// <summary>
        /// Writes to standard error for console callers and shows the same text in a dialog.
        /// </summary>
        private static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}
