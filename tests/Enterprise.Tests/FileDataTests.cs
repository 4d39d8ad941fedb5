/*
 * Tests run the program's app manager inside a ShellRun and check that it reads and writes the
 * sample SQLite database, an XML-backed table and workbook, text and XML files, and that two
 * configuration menu items write a table script and a configuration export. The helpers Count and
 * TableNames open the SQLite files directly with System.Data.SQLite, so each check sees what was
 * actually stored, not the program's own reading of it. Each test owns its ShellRun in a using
 * block. Wherever the program asks for a file, the test first calls ShellRun.AnswerFileDialog with
 * the path.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using GingerCore;
using GingerCore.Config;
using Xunit;

namespace Enterprise.Tests
{
    public class FileDataTests
    {
        /// <summary>
        /// Runs a scalar query against Data/demo.db under the run's home folder. The unboxing cast
        /// fits COUNT(*) and integer columns, which SQLite returns as Int64. A query that finds no
        /// row gives null, and the cast then throws.
        /// </summary>
        private static long Count(ShellRun run, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db")))
            {
                connection.Open();
                return (long)new SQLiteCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Takes alternating names and values: Context("Name", "X", "Unit", "шт") adds two entries.
        /// With an odd count the last name reads past the array and throws. A name that is not a
        /// string fails its cast.
        /// </summary>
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
        public void SampleDatabaseIsCreatedAtStartAndItsTablesAreReadAndWritten()
        {
            using (var run = new ShellRun())
            {
                GingerAppManager app = run.App;
                Assert.Equal(3, Count(run, "SELECT COUNT(*) FROM Goods"));

                // Controller 1 serves the goods table: it holds the same three rows that were
                // counted directly in the file.
                var goods = (IDataTableController)app.GetDataController(1, null, null, true);
                Assert.Equal(3, goods.Table.Rows.Count);
                Assert.True(goods.Add(Context("Name", "Крем для рук", "Unit", "шт", "Price", 99m, "VatRate", 22)));
                // Add is written through to the file at once, so a direct count already finds the
                // new row.
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Крем для рук'"));

                var partners = (IDataTableController)app.GetDataController(2, null, null, true);
                Assert.True(partners.Add(Context("Name", "АО Лютик", "INN", "7702000001")));
                // Single fails the test if the add produced no row or several rows with this name.
                DataRow added = partners.Table.Select("Name = 'АО Лютик'").Single();
                // Update gets the whole added row with only Address replaced; Delete below gets
                // nothing but the ID.
                var changed = new GingerContext(added) { ["Address"] = "г. Казань" };
                Assert.True(partners.Update(changed));
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Partners WHERE Address = 'г. Казань'"));
                Assert.True(partners.Delete(new GingerContext("ID", added["ID"])));
                Assert.Equal(0, Count(run, "SELECT COUNT(*) FROM Partners WHERE Name = 'АО Лютик'"));

                DataTable expensive = app.ExecuteSelectCommand(6, new GingerContext("MinPrice", 200));
                // The sequence is compared in order, so select command 6 must return the two goods
                // priced above MinPrice in this order.
                Assert.Equal(new[] { "Шампунь 250 мл", "Туалетная вода 50 мл" }, expensive.Rows.Cast<DataRow>().Select(r => r["Name"]));

                Assert.True(app.ExecuteInsertCommandReturnID(app.ConfigManager.Commands.Find(3), new GingerContext("Name", "ООО Василёк"), out object id));
                // The returned ID is converted before comparing, because its boxed type may differ
                // from SQLite's Int64.
                Assert.Equal(Count(run, "SELECT ID FROM Partners WHERE Name = 'ООО Василёк'"), System.Convert.ToInt64(id));

                IDataConnector connector = app.GetDataConnector(1);
                Assert.Contains(connector.GetNativeInfoTables(), t => t.TableName == "InvoiceRows");
                NativeInfoTable invoices = connector.GetNativeInfoTables().Single(t => t.TableName == "Invoices");
                Assert.Contains(connector.GetNativeInfoColumns(invoices), c => c.ColumnName == "InvoiceDate");
            }
        }

        [Fact]
        public void CommandOnAMissingTableGivesTheConnectorsMessage()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<MessageEventArgs>();
                run.App.MessageOccured += (s, e) => messages.Add(e);
                // The command is built in code rather than taken from the configuration. A missing
                // table must give an empty result and an error message naming the table, not an
                // exception.
                ConfigCommand broken = new ConfigCommand { DataConnectorID = 1, CommandText = "SELECT * FROM NoSuchTable" };
                Assert.Empty(run.App.GetDataConnector(1).SelectTable(broken, new GingerContext()).Rows);
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message.Contains("NoSuchTable"));
            }
        }

        [Fact]
        public void XmlConnectorFillsAndPostsATableKeptAsAFile()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<string>();
                run.App.MessageOccured += (s, e) => messages.Add(e.Message);
                // Controller 3 is kept in Notes.xml: at the start it has no rows and reports
                // nothing; after the first Add the file exists.
                var controller = (IDataTableController)run.App.GetDataController(3, null, null, true);
                Assert.Empty(controller.Table.Rows);
                Assert.Empty(messages);
                Assert.True(controller.Add(Context("ID", 1, "Text", "Позвонить поставщику")));
                Assert.True(File.Exists(Path.Combine(run.HomePath, "Data", "Notes.xml")));

                // A new controller must read the saved row back from the file. Reading connector 2
                // directly with the controller's own select command must give the same single row.
                controller = (IDataTableController)run.App.GetDataController(3, null, null, true);
                Assert.Equal("Позвонить поставщику", controller.Table.Rows[0]["Text"]);
                Assert.Single(run.App.GetDataConnector(2).SelectTable(controller.CommandsSet.SelectCommand, new GingerContext()).Rows);
                Assert.True(controller.Add(Context("ID", 2, "Text", "Сверить остатки")));
                // A plain DataSet reads the file outside the program, to show that both rows were
                // stored in order.
                var saved = new DataSet();
                saved.ReadXml(Path.Combine(run.HomePath, "Data", "Notes.xml"));
                Assert.Equal(new[] { "Позвонить поставщику", "Сверить остатки" }, saved.Tables["Notes"].Rows.Cast<DataRow>().Select(r => r["Text"]));
            }
        }

        [Fact]
        public void FilesAreReadThroughTheProgramsReaders()
        {
            using (var run = new ShellRun())
            {
                string workbook = Path.Combine(run.HomePath, "prices.xlsx");
                // The header row is written too, so in the table read back "Мыло" is at row 1 and
                // the header at row 0.
                new DataConnectorExcel.ExcelWriter().WriteArray(new[] { new object[] { "Товар", "Цена" }, new object[] { "Мыло", 45 } }, "Цены", workbook);
                string text = Path.Combine(run.HomePath, "prices.csv");
                // The text file is semicolon-separated in code page 1251, so the reader must
                // handle both the separator and the Cyrillic encoding.
                File.WriteAllText(text, "Товар;Цена\r\nШампунь;210\r\n", System.Text.Encoding.GetEncoding(1251));

                ShellRun.AnswerFileDialog(workbook);
                Assert.True(run.App.LoadDatasetFromFile(out DataSet read));
                Assert.Equal("Мыло", read.Tables["Цены"].Rows[1][0]);
                ShellRun.AnswerFileDialog(text);
                Assert.True(run.App.LoadDatasetFromFile(out read));
                Assert.Equal("Шампунь", read.Tables[0].Rows[1][0]);
                // A SQLite file is read as one table per database table, named after it.
                ShellRun.AnswerFileDialog(Path.Combine(run.HomePath, "Data", "demo.db"));
                Assert.True(run.App.LoadDatasetFromFile(out read));
                Assert.Equal(3, read.Tables["Goods"].Rows.Count);
                Assert.Equal(2, read.Tables["InvoiceRows"].Rows.Count);
                string xml = Path.Combine(run.HomePath, "goods.xml");
                // The schema is written into the XML so that the reader finds the table and its
                // columns.
                read.Tables["Goods"].WriteXml(xml, XmlWriteMode.WriteSchema);
                ShellRun.AnswerFileDialog(xml);
                Assert.True(run.App.LoadDatasetFromFile(out read));
                Assert.Equal(3, read.Tables["Goods"].Rows.Count);
            }
        }

        /// <summary>
        /// Lists the user tables of a SQLite file in name order; the NOT LIKE filter skips SQLite's
        /// own tables such as sqlite_sequence.
        /// </summary>
        private static string[] TableNames(string databaseFile)
        {
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                var names = new List<string>();
                using (SQLiteDataReader reader = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name", connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
                return names.ToArray();
            }
        }

        [Fact]
        public void CreateScriptRecreatesTheTablesOfTheDatabase()
        {
            using (var run = new ShellRun())
            {
                string script = Path.Combine(run.HomePath, "tables.sql");
                ShellRun.AnswerFileDialog(script);
                // Menu item 9 writes a create script to the chosen file. Running that script in an
                // empty copy.db must produce exactly the tables of demo.db.
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(9), null, null);

                string copy = Path.Combine(run.HomePath, "copy.db");
                using (var connection = new SQLiteConnection("Data Source=" + copy))
                {
                    connection.Open();
                    new SQLiteCommand(File.ReadAllText(script), connection).ExecuteNonQuery();
                }
                Assert.Equal(TableNames(Path.Combine(run.HomePath, "Data", "demo.db")), TableNames(copy));

                ShellRun.AnswerFileDialog(Path.Combine(run.HomePath, "again.sql"));
                // Component 4 is also run with a new target file and must report success.
                Assert.True(run.App.ExecuteComponentOnContect(4, new GingerContext(), null));
            }
        }

        [Fact]
        public void ConfigurationIsExportedToSQLiteInDeveloperMode()
        {
            using (var run = new ShellRun(developeMode: true))
            {
                DataTable menu = run.App.ConfigDeveloper.ConfigDataSet.Tables["MenuItems"];
                // The extra row copies the first menu row with a new ID, so the export has to
                // include rows added in memory.
                DataRow added = menu.NewRow();
                added.ItemArray = menu.Rows[0].ItemArray;
                added["ID"] = 999;
                menu.Rows.Add(added);
                string export = Path.Combine(run.HomePath, "config.db");
                ShellRun.AnswerFileDialog(export);
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(10), null, null);
                // Names are sorted ordinally to match SQLite's ORDER BY name, which uses binary
                // collation by default.
                string[] expected = run.App.ConfigDeveloper.ConfigDataSet.Tables.Cast<DataTable>().Select(t => t.TableName).OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
                Assert.Equal(expected, TableNames(export));
                using (var connection = new SQLiteConnection("Data Source=" + export))
                {
                    connection.Open();
                    Assert.Equal((long)menu.Rows.Count, new SQLiteCommand("SELECT COUNT(*) FROM MenuItems", connection).ExecuteScalar());
                }
                // run.Boxes holds the texts of the message boxes shown; one must mention the
                // export.
                Assert.Contains(run.Boxes, b => b.Contains("Экспорт конфигурации в SQLite"));
            }
        }
    }
}
