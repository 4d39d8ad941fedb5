/*
 * Runs the application shell and the SQL Server connector with no server available. The tests
 * check that connection failures come back as messages or exceptions and that the rest of the
 * program keeps working. They also check the SQL text the SQLUtils helpers and SQLDataConnector
 * build from DataTables, commands and procedure definitions. Each shell test collects
 * MessageOccured events into a list and clears it between steps, so each assertion only sees the
 * messages raised by its own call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectorMSSQL;
using GingerCore;
using GingerCore.Config;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// No SQL Server runs here: the sample's SQL Server connector points at a closed port of this
    /// machine, and the rest is the SQL the part writes.
    /// </summary>
    public class SqlServerTests
    {
        private const string Unreachable = "Нет подключения к базе данных 127.0.0.1,1433 Demo";

        [Fact]
        public void UnreachableServerIsReportedByTheConnectorAndTheProgramCarriesOn()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<MessageEventArgs>();
                run.App.MessageOccured += (s, e) => messages.Add(e);

                // Running menu item 403 must report the failure as an Error-level message with its
                // caption, instead of throwing.
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(403), null, null);
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Caption == "Склад на SQL Server" && m.Message.StartsWith(Unreachable));

                messages.Clear();
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(401), null, null);
                Assert.Contains(messages, m => m.Message.StartsWith(Unreachable));
                // Running 401 reports both the connection failure and the table that could not be
                // found.
                Assert.Contains(messages, m => m.Message == "dbo.Goods not found.");

                messages.Clear();
                // With no server, requesting data controller 401 returns null and adds an access
                // message.
                Assert.Null(run.App.GetDataController(401, null, null, true));
                Assert.Contains(messages, m => m.Message.StartsWith(Unreachable));
                Assert.Contains(messages, m => m.Message == "Access denied");

                var connector = (SQLDataConnector)run.App.GetDataConnector(400);
                // An unreachable connector returns an empty procedure definition and false from
                // ExecuteSQLText, rather than throwing.
                Assert.Equal(string.Empty, connector.GetProcedureDefinition("dbo.q_Goods"));
                Assert.False(connector.ExecuteSQLText("CREATE TABLE Notes (ID int)"));

                // Controller 1 still returns its three rows after the failures above, which shows
                // the program carries on.
                var goods = (IDataTableController)run.App.GetDataController(1, null, null, true);
                Assert.Equal(3, goods.Table.Rows.Count);
            }
        }

        [Fact]
        public void AFieldWithAnInplaceEditorIsWrittenByTheEditorsCommand()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<MessageEventArgs>();
                run.App.MessageOccured += (s, e) => messages.Add(e);
                var values = new GingerContext();
                // The editor type is given as an assembly-qualified name, and its command ID is
                // passed as an editor property string.
                values.Add("EditorType", "DataConnectorMSSQL.InplaceEditorProcRecIdVal, DataConnectorMSSQL");
                values.Add("EditorProperties", "CommandID=400");
                ConfigItem inEdit = run.App.ConfigManager.NewItem(typeof(ConfigInEditItem), values);
                var field = new DataField { FieldName = "Name", Editor = run.App.GetInplaceEditor(inEdit.ID) };

                // Without a server the controller stops at its select command, set up as far as SetValue needs.
                var controller = new DataTableControllerSQLProc();
                // SetAppManager returns false because the select command cannot reach the server.
                Assert.False(controller.SetAppManager(run.App, run.App.ConfigManager.DataTableControllers.Find(401)));
                Assert.False(controller.SetValue(new DataTable().NewRow(), field, "Мыло"));
                // The expected text must match the reported message exactly, character for
                // character.
                Assert.Contains(messages, m => m.Message == "Refresh command reequied for use Товары SQL Server: выборка as inplace edit command");
            }
        }

        [Fact]
        public void AConfigurationOnAnUnreachableServerStopsTheStartWithTheConnectionMessage()
        {
            using (var run = new ShellRun())
            {
                // The run is closed before Start is called with a configuration connection string
                // that points at the closed port; the two-second timeout keeps the failure short.
                run.Close();
                var stop = Assert.Throws<System.InvalidOperationException>(() => run.Start("Data Source=127.0.0.1,1433;Initial Catalog=DemoConfig;User ID=demo;Password=demo;Connect Timeout=2", true));
                Assert.StartsWith("Нет подключения к базе конфигурации: ", stop.Message);
            }
        }

        [Fact]
        public void CreateAndAlterScriptsOfADataSetTable()
        {
            var table = new DataTable("Goods");
            DataColumn id = table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Name", typeof(string)).MaxLength = 100;
            table.Columns["Name"].AllowDBNull = false;
            table.Columns.Add("Price", typeof(decimal));
            table.Columns.Add("Registered", typeof(bool));
            table.Columns.Add("Weight", typeof(double));
            table.Columns.Add("Note", typeof(string));
            table.PrimaryKey = new[] { id };

            // Types are mapped from each column: int to int, decimal to money, bool to bit and
            // double to float. A string with MaxLength 100 becomes nvarchar(100), and an unset
            // MaxLength becomes nvarchar(max). The key column and AllowDBNull=false both give NOT
            // NULL.
            Assert.Equal("CREATE TABLE Goods (\r\n" +
                         "ID int PRIMARY KEY  NOT NULL , \r\n" +
                         "Name nvarchar(100) NOT NULL , \r\n" +
                         "Price money NULL , \r\n" +
                         "Registered bit NULL , \r\n" +
                         "Weight float NULL , \r\n" +
                         "Note nvarchar(max) NULL \r\n" +
                         ");", SQLUtils.GenerateCreateTableSQL(table));

            var existing = new[] { new NativeInfoColumn("id"), new NativeInfoColumn("NAME"), new NativeInfoColumn("Price") };
            // Names match regardless of case, so "id" and "NAME" cover ID and Name. Only the three
            // absent columns are emitted, joined by ", " with a trailing space.
            Assert.Equal("Registered bit NULL , Weight float NULL , Note nvarchar(max) NULL ", SQLUtils.GenerateMissingColumnsSQL(table, existing));
            // Once every column exists on the server, the result is an empty string.
            Assert.Equal(string.Empty, SQLUtils.GenerateMissingColumnsSQL(table, existing.Concat(new[] { new NativeInfoColumn("Registered"), new NativeInfoColumn("Weight"), new NativeInfoColumn("Note") }).ToArray()));
        }

        [Fact]
        public void SelectTakesThePlainColumnsTheServerHasAndTheContextAsConditions()
        {
            var table = new DataTable("Goods");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Price", typeof(decimal));
            table.Columns.Add("Unit", typeof(string));
            // An expression column is computed locally, so it never appears in the SELECT.
            table.Columns.Add("Double", typeof(decimal), "Price * 2");
            var server = new[] { new NativeInfoColumn("ID"), new NativeInfoColumn("NAME"), new NativeInfoColumn("Price") };
            var context = new GingerContext();
            context.Add("Name", "O'Brien");
            context.Add("Price", 10);
            context.Add("Unit", "шт");

            // Unit is left out of both the column list and the WHERE clause because the server
            // list lacks it. The quote in O'Brien is doubled, the number stays unquoted, and
            // conditions are joined with AND.
            Assert.Equal("SELECT ID, Name, Price FROM dbo.Goods WHERE Name = 'O''Brien' AND Price = 10",
                         SQLUtils.GenerateSelectSQL(table, "dbo.Goods", context, server));
            // With no server list, every plain column is selected from the bare table name. An
            // empty context adds no WHERE.
            Assert.Equal("SELECT ID, Name, Price, Unit FROM Goods", SQLUtils.GenerateSelectSQL(table, new GingerContext()));
        }

        [Fact]
        public void ProcedureNameIsTakenFromItsDefinitionAndTextParametersFromTheText()
        {
            var connector = new SQLDataConnector();
            Assert.Equal("dbo.q_Goods", connector.ExtractProcedureName("CREATE PROCEDURE dbo.q_Goods @MinPrice money AS SELECT * FROM dbo.Goods"));
            // Keywords are matched regardless of case, and the bracketed name is returned
            // unchanged.
            Assert.Equal("[dbo].[cm_Update]", connector.ExtractProcedureName("alter procedure [dbo].[cm_Update] AS RETURN 0"));
            // A definition that is not a procedure yields null.
            Assert.Null(connector.ExtractProcedureName("CREATE VIEW dbo.v_Goods AS SELECT 1"));

            var command = new ConfigCommand
            {
                Syntax = CommandSyntaxType.SQL,
                CommandText = "SELECT * FROM dbo.Goods WHERE Price >= @MinPrice AND Name LIKE '@x%' AND Unit = @Unit AND ID <> @@IDENTITY -- @Note"
            };
            // Quoted text, @@ system variables and text after -- are skipped, leaving the
            // parameters in order of appearance.
            Assert.Equal(new[] { "@MinPrice", "@Unit" }, connector.GetNativeInfoParameters(command).Select(p => p.ParameterName));
        }
    }
}
