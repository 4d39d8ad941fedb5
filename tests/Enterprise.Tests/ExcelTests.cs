/*
 * Round-trips data through the Excel library. CSV files in two encodings are read into tables, and
 * a workbook is written, updated, exported and read back. The OLE DB reader and connector are
 * checked to report failure without throwing. Each test works in its own temporary folder, deleted
 * in Dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using DataConnectorExcel;
using GingerCore;
using GingerCore.Config;
using Xunit;

namespace Enterprise.Tests
{
    public class ExcelTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "excel-tests-" + Guid.NewGuid().ToString("N"));

        public ExcelTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string WriteCsv(string name, Encoding encoding)
        {
            string fileName = Path.Combine(_folder, name);
            // Semicolon separators and a comma decimal. The header line counts as a row, so three
            // rows are read.
            File.WriteAllText(fileName, "Товар;Цена\r\nМыло;12,5\r\nШампунь;40\r\n", encoding);
            return fileName;
        }

        [Fact]
        public void CsvInWindows1251AndUtf8AreReadIntoOneTable()
        {
            // No CodePage is set, so the default reading must handle the 1251 bytes.
            var reader = new ExcelDataSetReader { SourceString = WriteCsv("cp1251.csv", Encoding.GetEncoding(1251)) };
            DataTable table = reader.Read().Tables[0];
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Шампунь", table.Rows[2][0]);

            // UTF-8 without a BOM needs CodePage 65001; the decimal "12,5" comes back as text.
            reader = new ExcelDataSetReader { SourceString = WriteCsv("utf8.csv", new UTF8Encoding(false)), CodePage = 65001 };
            table = reader.Read().Tables[0];
            Assert.Equal("Мыло", table.Rows[1][0]);
            Assert.Equal("12,5", table.Rows[1][1]);
        }

        [Fact]
        public void WrittenWorkbookIsReadBackAndUpdatedCellsLand()
        {
            var writer = new ExcelWriter();
            string source = Path.Combine(_folder, "goods.xlsx");
            writer.WriteArray(new[] { new object[] { "Товар", "Кол-во" }, new object[] { "Мыло", 3 } }, "Остатки", source);

            // As the asserts below show, CellAdress takes sheet, row and column, all zero-based:
            // (0, 1, 1) lands in Rows[1][1].
            var cells = new CellValuesCollection { { new CellAdress(0, 1, 1), 7 }, { new CellAdress(0, 2, 0), "Шампунь" } };
            string updated = Path.Combine(_folder, "updated.xlsx");
            writer.UpdateFile(cells, source, updated);
            string exported = Path.Combine(_folder, "exported.xlsx");
            // Export takes the updated workbook as bytes and writes it with the extra cell into a
            // third file.
            writer.Export(new CellValuesCollection { { new CellAdress(0, 0, 2), "Итого" } }, File.ReadAllBytes(updated), exported);

            DataTable sheet = new ExcelDataSetReader { SourceString = exported }.Read().Tables["Остатки"];
            Assert.Equal(3, sheet.Rows.Count);
            // The number written comes back as a double.
            Assert.Equal(7.0, sheet.Rows[1][1]);
            Assert.Equal("Шампунь", sheet.Rows[2][0]);
            Assert.Equal("Итого", sheet.Rows[0][2]);

            var connector = new DataConnectorExcelReader { FileName = exported };
            Assert.Equal("Мыло", connector.SelectDataSet(null, new GingerContext()).Tables[0].Rows[1][0]);
        }

        [Fact]
        public void UpdateWithMissingWorksheetThrowsAndLeavesNoFile()
        {
            var writer = new ExcelWriter();
            string source = Path.Combine(_folder, "one.xlsx");
            writer.WriteArray(new[] { new object[] { 1 } }, "Лист1", source);
            string target = Path.Combine(_folder, "two.xlsx");
            // Sheet index 1 doesn't exist in a one-sheet book. Assert.Throws requires exactly
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => writer.UpdateFile(new CellValuesCollection { { new CellAdress(1, 0, 0), 2 } }, source, target));
            Assert.False(File.Exists(target));
        }

        [Fact]
        public void OleDbReadGivesItsMessageAndTheProcessSurvives()
        {
            string file = Path.Combine(_folder, "book.xlsx");
            new ExcelWriter().WriteArray(new[] { new object[] { 1 } }, "Лист1", file);

            var reader = new ExcelOleDBDataSetReader { SourceString = file };
            // Read returns null and hands back the error text instead of throwing.
            Assert.Null(reader.Read(out string error));
            Assert.Contains("OLE DB", error);

            var app = new GingerAppManager(_folder, _folder, "test", false);
            MessageEventArgs message = null;
            app.MessageOccured += (s, e) => message = e;
            var connector = new DataConnectorExcelMS { FileName = file };
            connector.SetAppManager(app, new ConfigDataConnector { ID = 1, DisplayName = "Excel" });
            // The connector reports the failure as an Error message through the app manager and
            // returns null.
            Assert.Null(connector.SelectTable(new ConfigCommand { Syntax = CommandSyntaxType.ExternalTable, CommandText = "Лист1$" }, new GingerContext()));
            Assert.Equal(MessageLevel.Error, message.Level);
            Assert.Empty(connector.GetTableNames());

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
