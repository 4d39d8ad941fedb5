/*
 * Runs the MySQL connector, its database tester, the table browser and the user-defined connection
 * settings against a live MariaDB server named by TEST_MYSQL_* variables. Most tests first rebuild
 * the test database from the sample script over a server-level connection. They then write a
 * temporary copy of the sample configuration that points connector 300 at the server, start a
 * ShellRun on it and delete the copy in finally. Results are checked both through the application
 * and with direct queries on the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataConnectorMySQL;
using GingerCore;
using GingerCore.Config;
using MySqlConnector;
using WeldaRel;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The MySQL connector and tester against the MariaDB server .ci/servers/mariadb.sh starts;
    /// its address and account come in TEST_MYSQL_* variables. Each test writes a copy of the
    /// sample configuration whose MySQL connector points at that server.
    /// </summary>
    public class MySqlTests
    {
        /// <summary>
        /// Fails at once with a hint, instead of letting an empty host or account reach the driver.
        /// </summary>
        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable("TEST_MYSQL_" + name);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException("TEST_MYSQL_" + name + " is not set: start the server with .ci/servers/mariadb.sh");
            }
            return value;
        }

        /// <summary>
        /// Read anew on each use and inserted into SQL text as it stands.
        /// </summary>
        private static string Database => Env("DATABASE");

        private static string ServerConnectionString()
        {
            // No database is named, so the connection works while the test database is dropped or
            // not yet created.
            return new MySqlConnectionStringBuilder { Server = Env("HOST"), Port = uint.Parse(Env("PORT")), UserID = Env("USER"), Password = Env("PASSWORD"), SslMode = MySqlSslMode.None }.ConnectionString;
        }

        private static object Scalar(string sql)
        {
            using (var connection = new MySqlConnection(ServerConnectionString()))
            {
                connection.Open();
                // ResetDatabase passes a whole batch of statements here; ExecuteScalar returns the
                // first column of the first row.
                return new MySqlCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// The test database anew: empty, with the sample script run in it, or dropped.
        /// </summary>
        private static void ResetDatabase(bool create = true, bool sample = true)
        {
            // create: false leaves the database absent; sample: false leaves it empty.
            string sql = "DROP DATABASE IF EXISTS " + Database + ";";
            if (create)
            {
                sql += "CREATE DATABASE " + Database + "; USE " + Database + ";";
            }
            if (create && sample)
            {
                // The sample script runs after USE, so its tables land in the test database.
                sql += File.ReadAllText(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo-mysql.sql"));
            }
            Scalar(sql);
        }

        /// <summary>
        /// A copy of the sample configuration whose MySQL connector points at the test server;
        /// with checks, its table checks are MySQL ones (and the SQLite tester is off); with the
        /// tester at start, the MySQL tester checks the database when the connector is created.
        /// </summary>
        private static string WriteConfiguration(string password = null, bool withChecks = false, bool testerAtStart = false)
        {
            var config = new DataSet();
            config.ReadXml(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
            DataTable connectors = config.Tables["DataConnectors"];
            // ConnectionProperties is newline-separated key=value lines. A given password replaces
            // the real one, so a failed login can be tested.
            connectors.Select("ID = '300'").Single()["ConnectionProperties"] = string.Join("\n",
                "ServerName=" + Env("HOST"), "Port=" + Env("PORT"), "UserName=" + Env("USER"), "Password=" + (password ?? Env("PASSWORD")), "DataBase=" + Database);
            if (testerAtStart)
            {
                // Connector 300 gets tester component 300.
                connectors.Select("ID = '300'").Single()["DatabaseTesterComponentID"] = "300";
            }
            if (withChecks)
            {
                // Clears connector 1's tester, so only the MySQL checks run.
                connectors.Select("ID = '1'").Single()["DatabaseTesterComponentID"] = DBNull.Value;
                DataTable tables = config.Tables["TableCheckers"];
                // The sample checks are replaced: Contacts is checked first with no create script,
                // then Calls with one.
                tables.Clear();
                SetValues(tables.Rows.Add(), "ID", "300", "DisplayName", "Contacts", "TableName", "Contacts", "CheckOrder", "1");
                SetValues(tables.Rows.Add(), "ID", "301", "DisplayName", "Calls", "TableName", "Calls", "CheckOrder", "2",
                    "CreateScript", "CREATE TABLE Calls (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, ContactID INT NOT NULL, CallDate DATETIME)");
                // The table or some of its columns may be missing from the sample, so each is
                // added when absent.
                DataTable columns = config.Tables["ColumnChecks"] ?? config.Tables.Add("ColumnChecks");
                columns.Clear();
                foreach (string name in new[] { "ID", "DisplayName", "TableCheckID", "ColumnName", "CreateScript" })
                {
                    if (!columns.Columns.Contains(name))
                    {
                        columns.Columns.Add(name);
                    }
                }
                // One column check, Contacts.Email, with its ALTER script.
                SetValues(columns.Rows.Add(), "ID", "300", "DisplayName", "Email", "TableCheckID", "300", "ColumnName", "Email", "CreateScript", "ALTER TABLE Contacts ADD Email VARCHAR(100)");
            }
            // A unique temporary name; the caller deletes the file.
            string file = Path.Combine(Path.GetTempPath(), "mysql-" + Guid.NewGuid().ToString("N") + ".xml");
            config.WriteXml(file);
            return file;
        }

        /// <summary>
        /// Arguments alternate name and value.
        /// </summary>
        private static void SetValues(DataRow row, params string[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                row[namesAndValues[i]] = namesAndValues[i + 1];
            }
        }

        private static GingerContext Context(params object[] namesAndValues)
        {
            var context = new GingerContext();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                context.Add((string)namesAndValues[i], namesAndValues[i + 1]);
            }
            return context;
        }

        [Fact]
        public void TesterCreatesAndChecksTheDatabaseAndTheConnectorWorksOnIt()
        {
            ResetDatabase();
            string config = WriteConfiguration(withChecks: true, testerAtStart: true);
            try
            {
                using (var run = new ShellRun(config))
                {
                    GingerAppManager app = run.App;
                    // The tester is created while the database still exists. The drop that follows
                    // lets CheckExistance and CreateDatabase be tested on a missing database.
                    var tester = (IDatabaseTester)app.CreateComponent(300);
                    Scalar("DROP DATABASE " + Database);
                    Assert.False(tester.CheckExistance(300));
                    string script = File.ReadAllText(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo-mysql.sql"));
                    // The script starts with CREATE DATABASE and USE, so the sample objects go
                    // into the new database.
                    Assert.True(tester.CreateDatabase(300, "CREATE DATABASE " + Database + "; USE " + Database + ";\n" + script));
                    Assert.True(tester.CheckExistance(300));

                    // Recreating the connector makes it work on the new database, with the tester
                    // set at start.
                    app.RecreateObject(app.ConfigManager.DataConnectors.Find(300));
                    IDataConnector connector = app.GetDataConnector(300);
                    NativeInfoTable contactsTable = connector.GetNativeInfoTables().Single(t => t.TableName == "Contacts");
                    // Calls and Contacts.Email are the objects described by the checks
                    // WriteConfiguration writes.
                    Assert.Contains(connector.GetNativeInfoTables(), t => t.TableName == "Calls");
                    Assert.Contains(connector.GetNativeInfoColumns(contactsTable), c => c.ColumnName == "Email");

                    var contacts = (IDataTableController)app.GetDataController(300, null, null, true);
                    // Three contacts, as loaded by the sample script.
                    Assert.Equal(3, contacts.Table.Rows.Count);
                    Assert.True(contacts.Add(Context("Name", "Новиков Пётр", "City", "Казань")));
                    // COUNT(*) comes back as a 64-bit integer, hence 1L.
                    Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM " + Database + ".Contacts WHERE Name = 'Новиков Пётр' AND City = 'Казань'"));

                    // Command 302 selects by City and is expected to give the two Moscow contacts
                    // in this order.
                    DataTable moscow = app.ExecuteSelectCommand(302, new GingerContext("City", "Москва"));
                    Assert.Equal(new[] { "Васильева Ольга", "Смирнова Анна" }, moscow.Rows.Cast<DataRow>().Select(r => r["Name"]));
                    GingerContext counted = new GingerContext("City", "Москва");
                    // Command 303 writes Total into the same context object.
                    Assert.True(app.ExecuteCommand(303, counted));
                    Assert.Equal(2, Convert.ToInt32(counted["Total"]));
                    // The returned ID must equal the ID the server assigned to the inserted row.
                    Assert.True(app.ExecuteInsertCommandReturnID(app.ConfigManager.Commands.Find(301), Context("Name", "Орлова Мария", "Phone", "+7 482 100-00-01", "City", "Тверь"), out object id));
                    Assert.Equal(Scalar("SELECT ID FROM " + Database + ".Contacts WHERE Name = 'Орлова Мария'"), Convert.ToInt32(id));

                    var mysql = (MySQLDataConnector)connector;
                    Assert.Equal(new[] { "ContactsCount" }, mysql.GetProcedures());
                    Assert.Contains("SELECT COUNT(*) INTO pTotal", connector.GetProcedureDefinition("ContactsCount"));
                    // Parameters of the procedure behind command 303; pTotal must come back as an
                    // output.
                    NativeInfoParameter[] parameters = connector.GetNativeInfoParameters(app.ConfigManager.Commands.Find(303));
                    Assert.Equal(new[] { "pCity", "pTotal" }, parameters.Select(p => p.ParameterName));
                    Assert.Equal(ParameterDirectionConfig.Out, parameters[1].ParameterDirection);
                }
            }
            finally
            {
                File.Delete(config);
            }
        }

        /// <summary>
        /// Answers the next values dialog as a user: the fields named get the texts typed in, and
        /// the dialog is confirmed.
        /// </summary>
        private static void AnswerValuesDialog(Dictionary<string, string> values)
        {
            // Runs on the UI thread and is started before the action that opens the modal dialog,
            // because that action blocks until the dialog closes.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The dialog is the last modal form holding at least one value input.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && ShellRun.All<InputValueCtrl>(f).Any());
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                foreach (InputValueCtrl input in ShellRun.All<InputValueCtrl>(dialog))
                {
                    // Inputs are matched by field name, and fields not named keep their values.
                    // Only the first TextBox inside each input is typed into.
                    if (values.TryGetValue(input.Controller.Field.FieldName, out string value))
                    {
                        ShellRun.All<TextBox>(input).First().Text = value;
                    }
                }
                ShellRun.All<Button>(dialog).Single(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void TableBrowserShowsAndEditsTheRowsOfAMySqlTable()
        {
            ResetDatabase();
            string config = WriteConfiguration();
            try
            {
                using (var run = new ShellRun(config))
                {
                    // Menu item 301 is expected to open the browser on Contacts.
                    run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(301), null, null);
                    TableControllerBrowser browser = run.Find<TableControllerBrowser>();
                    // The first grid with rows is taken as the data grid.
                    DataGridView grid = ShellRun.All<DataGridView>(browser).First(g => g.RowCount > 0);
                    Assert.Equal(3, grid.RowCount);
                    // Columns are located by bound property, so their order in the grid doesn't
                    // matter.
                    int name = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").Index;
                    int city = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "City").Index;
                    int row = Enumerable.Range(0, grid.RowCount).Single(i => (string)grid.Rows[i].Cells[name].Value == "Кузнецов Олег");
                    grid.CurrentCell = grid.Rows[row].Cells[name];

                    // Answered before tsbEdit is clicked, because the edit dialog it opens is
                    // modal.
                    AnswerValuesDialog(new Dictionary<string, string> { ["City"] = "Казань" });
                    ShellRun.All<ToolStrip>(browser).SelectMany(t => t.Items.OfType<ToolStripButton>()).Single(b => b.Name == "tsbEdit").PerformClick();
                    // Checks both the server row and the grid cell, so the edit must reach the
                    // database and the grid.
                    Assert.Equal("Казань", Scalar("SELECT City FROM " + Database + ".Contacts WHERE Name = 'Кузнецов Олег'"));
                    Assert.Equal("Казань", grid.Rows[row].Cells[city].Value);
                }
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void CreateScriptMustEndWithASelectAndMissingTablesAreOnlyReportedWithoutRepair()
        {
            // The database is dropped and not created.
            ResetDatabase(create: false);
            string config = WriteConfiguration(withChecks: true);
            try
            {
                using (var run = new ShellRun(config))
                {
                    var messages = new List<MessageEventArgs>();
                    run.App.MessageOccured += (s, e) => messages.Add(e);
                    var tester = (IDatabaseTester)run.App.CreateComponent(300);
                    // This script has no select; CreateDatabase must fail and report the missing
                    // database as an error.
                    Assert.False(tester.CreateDatabase(300, "CREATE DATABASE " + Database));
                    Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message == "База данных " + Database + " не найдена");

                    // false asks for a check without repair, so the missing table is only
                    // reported.
                    Assert.False(tester.CheckStructure(run.App.GetDataConnector(300), false));
                    Assert.Contains(messages, m => m.Message.StartsWith("Table 'Contacts' not exists"));
                    // Nothing may have been created in the schema.
                    Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '" + Database + "'"));
                }
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void WrongPasswordGivesTheConnectorsMessage()
        {
            ResetDatabase();
            string config = WriteConfiguration(password: "wrong");
            try
            {
                using (var run = new ShellRun(config))
                {
                    var messages = new List<MessageEventArgs>();
                    run.App.MessageOccured += (s, e) => messages.Add(e);
                    // Null on failure, with the server's access-denied text passed on in an error
                    // message captioned with the connector's name.
                    Assert.Null(run.App.ExecuteSelectCommand(300, null));
                    Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Caption == "Демо-база MySQL" && m.Message.Contains("Access denied for user '" + Env("USER") + "'"));
                    // TestConnection gives the same failure as an out string.
                    Assert.False(run.App.GetDataConnector(300).TestConnection(out string error));
                    Assert.Contains("Access denied", error);
                }
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void UserDefinedConnectorConnectsWithTheUsersOwnSettings()
        {
            ResetDatabase();
            using (var run = new ShellRun())
            {
                // Command 304 fails before the user has entered connection settings.
                Assert.Null(run.App.ExecuteSelectCommand(304, null));

                // Answered before the menu click that opens the settings dialog.
                AnswerValuesDialog(new Dictionary<string, string>
                {
                    ["ServerName"] = Env("HOST"), ["Port"] = Env("PORT"), ["UserName"] = Env("USER"), ["Password"] = Env("PASSWORD"), ["DataBase"] = Database
                });
                // The help menu is found by its resource caption.
                ToolStripMenuItem help = run.Find<MenuStrip>().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == WeldaRel.Properties.Resources.strHelp);
                help.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Настройка соединений").PerformClick();
                var contacts = (IDataTableController)run.App.GetDataController(301, null, null, true);
                // Controller 301 is expected to list the three sample contacts in name order.
                Assert.Equal(new[] { "Васильева Ольга", "Кузнецов Олег", "Смирнова Анна" }, contacts.Table.Rows.Cast<DataRow>().Select(r => r["Name"]));

                // Restarting with the sample configuration shows that the settings entered above
                // carry over to the next run.
                run.Close();
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                Assert.Equal(3, run.App.ExecuteSelectCommand(304, null).Rows.Count);
            }
        }
    }
}
