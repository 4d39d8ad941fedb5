/*
 * Drives the e-document menu of the sample application through its real windows and checks the UPD
 * 5.03 and XML files it writes. Each test starts a ShellRun and inserts invoices straight into the
 * run's demo.db with the Invoice helpers. It then either opens the invoice from the journal and
 * clicks a document tool, or calls a component directly. Dialogs that would block the click are
 * answered by WinForms timers started before the click; each timer polls the open forms and
 * confirms the one it finds. Output goes to a temporary folder per test instance, and any
 * exception raised on the UI thread is collected and fails the test in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using edoupd820.VER503;
using GingerCore;
using WeldaRel;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// E-documents (menu "ЭДО"): the UPD 5.03 and the XML export of an invoice from its document,
    /// and the XML export of the invoices of a period into one file.
    /// </summary>
    public class EdoTests : IDisposable
    {
        /// <summary>
        /// Component and document type IDs of the sample configuration. AnswerFolder stores
        /// OutFolder under the component ID, so the ID passed there must match the component that
        /// runs.
        /// </summary>
        private const int UpdComponentID = 501;
        private const int XmlComponentID = 502;
        private const int EdoDocumentTypeID = 500;

        /// <summary>
        /// Filled by Application.ThreadException, which receives exceptions thrown in UI event
        /// handlers that would otherwise show the standard WinForms error dialog.
        /// </summary>
        private readonly List<Exception> _uiErrors = new List<Exception>();
        private readonly ThreadExceptionEventHandler _uiErrorHandler;
        /// <summary>
        /// xUnit creates one instance per test, so every test gets its own folder and files of one
        /// test never satisfy the Single() lookups of another.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "edo-" + Guid.NewGuid().ToString("N"));

        public EdoTests()
        {
            _uiErrorHandler = (s, e) => _uiErrors.Add(e.Exception);
            Application.ThreadException += _uiErrorHandler;
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The handler is removed and the folder deleted before the assert, so a failing assert
            // still leaves no subscription or files behind.
            Application.ThreadException -= _uiErrorHandler;
            Directory.Delete(_folder, true);
            Assert.Empty(_uiErrors);
        }

        #region Helpers

        /// <summary>
        /// The path is walked level by level through DropDownItems, and only the last item is
        /// clicked. Each text must match exactly one item at its level; Single throws on a missing
        /// or duplicated caption.
        /// </summary>
        private static void Menu(ShellRun run, params string[] path)
        {
            ToolStripItemCollection items = run.Find<MenuStrip>().Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
            // Lets the click's queued messages run, so the window it opens exists before the
            // caller looks for it.
            Application.DoEvents();
        }

        /// <summary>
        /// Matches the exact type, not subclasses, and skips hidden or disposed instances; returns
        /// null when none is shown.
        /// </summary>
        private static T Shown<T>(ShellRun run) where T : Control
        {
            return ShellRun.All<T>(run.Form).FirstOrDefault(c => c.GetType() == typeof(T) && c.Visible && !c.IsDisposed);
        }

        private static void Execute(SQLiteConnection connection, string sql, params object[] values)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens a second connection to the run's demo.db beside the application's own; the caller
        /// owns and disposes it.
        /// </summary>
        private static SQLiteConnection Database(ShellRun run)
        {
            var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db"));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// A new invoice of today to the partner; each row is goods ID, quantity, price and codes.
        /// </summary>
        private static long Invoice(ShellRun run, long partnerID, params object[][] rows)
        {
            return Invoice(run, partnerID, DateTime.Today, rows);
        }

        private static long Invoice(ShellRun run, long partnerID, DateTime date, params object[][] rows)
        {
            using (SQLiteConnection connection = Database(run))
            {
                // The number is "Т-" plus six hex digits of a new GUID, so repeated inserts don't
                // share a number. The date is stored as yyyy-MM-dd text, and Registered starts at
                // 0.
                Execute(connection, "INSERT INTO Invoices (Number, InvoiceDate, PartnerID, Registered) VALUES (@p0, @p1, @p2, 0)", "Т-" + Guid.NewGuid().ToString("N").Substring(0, 6), date.ToString("yyyy-MM-dd"), partnerID);
                // Read right after the invoice insert, before the row inserts change the last row
                // ID on this connection.
                long id = connection.LastInsertRowId;
                foreach (object[] row in rows)
                {
                    // Every row gets VAT rate 22. row[3] is the space-separated code text and may
                    // be null.
                    Execute(connection, "INSERT INTO InvoiceRows (InvoiceID, GoodsID, Quantity, Price, VatRate, Codes) VALUES (@p0, @p1, @p2, @p3, 22, @p4)", id, row[0], row[1], row[2], row[3]);
                }
                return id;
            }
        }

        /// <summary>
        /// Opens the invoice from the journal "ЭДО / Накладные для ЭДО", as the user does.
        /// </summary>
        private static DocumentContainer OpenFromJournal(ShellRun run, long id)
        {
            Menu(run, "ЭДО", "Накладные для ЭДО");
            var journal = Shown<JournalDataObjectBrowserComponent>(run);
            // The journal's list may predate the insert, so it is refreshed to include the new
            // invoice; IndexOf then locates its row by ID.
            journal.Grid.DataList.ExecuteRefresh();
            journal.Grid.GoTo(journal.Grid.DataList.IndexOf(id));
            // OnKeyDown is protected, so reflection is used to deliver Enter to the grid as a key
            // press would.
            MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            onKeyDown.Invoke(journal.Grid, new object[] { new KeyEventArgs(Keys.Enter) });
            Application.DoEvents();
            DocumentContainer document = Shown<DocumentContainer>(run);
            // Fails if Enter opened some other document.
            Assert.Equal(id, Convert.ToInt64(document.DocumentID));
            return document;
        }

        private static void ClickTool(DocumentContainer document, string text)
        {
            // Searches every tool strip of the document and clicks the first item with the
            // caption; First throws if none has it.
            ShellRun.All<ToolStrip>(document).SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == text).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next folder dialog with the folder: the component's last folder is set to
        /// it, so the dialog opens there, and the user confirms.
        /// </summary>
        private void AnswerFolder(ShellRun run, int componentID)
        {
            // Storing the folder in the component's OutFolder setting makes the dialog open on it,
            // so pressing OK picks it.
            run.App.Settings.SaveStringProperty(componentID, "OutFolder", _folder);
            // A WinForms timer ticks on the UI thread, and the modal dialog's message loop keeps
            // it ticking. That is why this call must come before the click that opens the dialog:
            // the click does not return until the dialog closes.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The folder dialog is taken to be the last visible form, other than the main
                // form, that contains a TreeView; until one appears, each tick just returns.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !(f is GingerMainForm) && ShellRun.All<TreeView>(f).Any());
                if (dialog == null)
                {
                    return;
                }
                // Stopped on the first hit, so a later dialog is not answered too.
                timer.Stop();
                timer.Dispose();
                ShellRun.All<Button>(dialog).First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Fills the inputs of the next value dialog by caption and confirms it.
        /// </summary>
        private static void AnswerValues(params object[] captionsAndValues)
        {
            // Same timer approach as AnswerFolder: the call must precede the action that shows the
            // dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                ValueControllersAutoEditorForm form = Application.OpenForms.OfType<ValueControllersAutoEditorForm>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                // Arguments alternate caption and value; each caption must name exactly one field
                // of the form.
                for (int i = 0; i < captionsAndValues.Length; i += 2)
                {
                    form.ValuesController.Cast<ValueController>().Single(v => v.Field.Caption == (string)captionsAndValues[i]).Value = captionsAndValues[i + 1];
                }
                ShellRun.All<Button>(form).Single(b => b.Name == "btnOk").PerformClick();
            };
            timer.Start();
        }

        private static List<string> Messages(ShellRun run)
        {
            var messages = new List<string>();
            // The handler stays attached for the whole run, so the list collects every message
            // raised after this call.
            run.App.MessageOccured += (s, e) => messages.Add(e.Message);
            return messages;
        }

        /// <summary>
        /// Runs the UPD component of the sample on the invoice, with the settings changed as the
        /// test says, and reads the file it writes.
        /// </summary>
        private XDocument Upd(ShellRun run, long id, Action<UpdGenerator503> settings)
        {
            // Earlier UPD files are removed so the Single lookup at the end finds only the file of
            // this call.
            foreach (string old in UpdFiles())
            {
                File.Delete(old);
            }
            var upd = (UpdGenerator503)run.App.CreateComponent(UpdComponentID);
            // settings may be null, which leaves the component's own defaults.
            settings?.Invoke(upd);
            upd.SetDocument(run.App.GetDocument(EdoDocumentTypeID, id));
            AnswerFolder(run, UpdComponentID);
            // Runs without the document window; the folder dialog still appears and is answered by
            // the timer.
            upd.Execute();
            Assert.True(upd.ExecuteResult);
            return XDocument.Load(UpdFiles().Single());
        }

        private string[] UpdFiles()
        {
            return Directory.GetFiles(_folder, "ON_NSCHFDOPPR_*.xml");
        }

        /// <summary>
        /// The attributes hold numbers with a dot, so the invariant culture is used whatever the
        /// machine's culture.
        /// </summary>
        private static decimal Number(XElement element, string attribute)
        {
            return decimal.Parse((string)element.Attribute(attribute), CultureInfo.InvariantCulture);
        }

        #endregion

        [Fact]
        public void UpdOfAnInvoiceHoldsSellerBuyerRowsCodesAndTotalsInAWindows1251File()
        {
            using (var run = new ShellRun())
            {
                // Three rows of goods 1, 3 and 2: 2 × 45.5 = 91, 1 × 1890 = 1890 and 20 × 210 =
                // 4200. The first row carries two space-separated codes, the second one code and
                // the third none.
                long id = Invoice(run, 1,
                    new object[] { 1L, 2m, 45.5m, "0104607100010015215Ab3Cd4Ef5Gh6 0104607100010015215Jk7Lm8Np9Qr0" },
                    new object[] { 3L, 1m, 1890m, "0104607100010039215XyZ7wVu6tS5" },
                    new object[] { 2L, 20m, 210m, null });
                using (SQLiteConnection connection = Database(run))
                {
                    // A code is linked to the third row through MarkingCodes rather than the Codes
                    // column; it is expected back as НомУпак, not as КИЗ.
                    Execute(connection, "INSERT INTO MarkingCodes (InvoiceRowID, Code) SELECT ID, @p1 FROM InvoiceRows WHERE InvoiceID = @p0 AND GoodsID = 2", id, "046071000000012345");
                }
                DocumentContainer document = OpenFromJournal(run, id);

                AnswerFolder(run, UpdComponentID);
                ClickTool(document, "УПД 5.03");

                string file = UpdFiles().Single();
                string name = Path.GetFileNameWithoutExtension(file);
                // The name must hold the buyer's identifier before the seller's (their INNs are
                // asserted below), today's date as yyyyMMdd and a 36-character GUID.
                Assert.Matches("^ON_NSCHFDOPPR_2BM-7701234567-770101001-201903150000000000002_2BM-7708123450-770801001-202401150000000000001_" + DateTime.Today.ToString("yyyyMMdd") + "_[0-9A-F-]{36}_0_1_0_0_0_00$", name);
                byte[] bytes = File.ReadAllBytes(file);
                // The prolog is checked on the raw bytes. Decoding the same bytes as code page
                // 1251 and finding the Cyrillic root tag shows the body really is in that
                // encoding.
                Assert.StartsWith("<?xml version=\"1.0\" encoding=\"windows-1251\"?>", Encoding.ASCII.GetString(bytes));
                Assert.Contains("<Файл ", Encoding.GetEncoding(1251).GetString(bytes));

                XDocument upd = XDocument.Load(file);
                Assert.Equal(name, (string)upd.Root.Attribute("ИдФайл"));
                Assert.Equal("5.03", (string)upd.Root.Attribute("ВерсФорм"));
                XElement invoice = upd.Root.Element("Документ").Element("СвСчФакт");
                Assert.Equal(DateTime.Today.ToString("dd.MM.yyyy"), (string)invoice.Attribute("ДатаДок"));
                XElement seller = invoice.Element("СвПрод").Element("ИдСв").Element("СвЮЛУч");
                Assert.Equal("7708123450", (string)seller.Attribute("ИННЮЛ"));
                Assert.Equal("77", (string)invoice.Element("СвПрод").Element("Адрес").Element("АдрРФ").Attribute("КодРегион"));
                Assert.Equal("044525225", (string)invoice.Element("СвПрод").Element("БанкРекв").Element("СвБанк").Attribute("БИК"));
                XElement buyer = invoice.Element("СвПокуп");
                Assert.Equal("7701234567", (string)buyer.Element("ИдСв").Element("СвЮЛУч").Attribute("ИННЮЛ"));
                Assert.Equal("101000", (string)buyer.Element("Адрес").Element("АдрРФ").Attribute("Индекс"));

                XElement[] rows = upd.Descendants("СведТов").ToArray();
                Assert.Equal(new[] { "Мыло туалетное", "Туалетная вода 50 мл", "Шампунь 250 мл" }, rows.Select(r => (string)r.Attribute("НаимТов")));
                Assert.All(rows, r => Assert.Equal("22%", (string)r.Attribute("НалСт")));
                // Tax at 22% of each line: 91 × 0.22 = 20.02, 1890 × 0.22 = 415.80 and 4200 × 0.22
                // = 924.00.
                Assert.Equal(new[] { 20.02m, 415.80m, 924.00m }, rows.Select(r => decimal.Parse(r.Element("СумНал").Element("СумНал").Value, CultureInfo.InvariantCulture)));
                // The first row's two codes must become two КИЗ elements, so the code text is
                // split on the space.
                Assert.Equal(new[] { "0104607100010015215Ab3Cd4Ef5Gh6", "0104607100010015215Jk7Lm8Np9Qr0", "0104607100010039215XyZ7wVu6tS5" }, upd.Descendants("КИЗ").Select(e => e.Value));
                Assert.Equal("046071000000012345", upd.Descendants("НомУпак").Single().Value);

                XElement total = upd.Descendants("ВсегоОпл").Single();
                // Net 91 + 1890 + 4200 = 6181; tax 20.02 + 415.80 + 924.00 = 1359.82; gross
                // 7540.82; quantities 2 + 1 + 20 = 23.
                Assert.Equal(6181m, Number(total, "СтТовБезНДСВсего"));
                Assert.Equal(7540.82m, Number(total, "СтТовУчНалВсего"));
                Assert.Equal("1359.82", total.Element("СумНалВсего").Element("СумНал").Value);
                Assert.Equal("23", total.Element("КолНеттоВс").Value);
                Assert.Equal("15/26", (string)upd.Descendants("ОснПер").Single().Attribute("РеквНомерДок"));
            }
        }

        [Fact]
        public void UpdIsRefusedWithAMessageForAnInvoiceWithoutRowsOrWithoutSellerData()
        {
            using (var run = new ShellRun())
            {
                List<string> messages = Messages(run);
                // The invoice has no rows.
                DocumentContainer document = OpenFromJournal(run, Invoice(run, 1));
                AnswerFolder(run, UpdComponentID);
                ClickTool(document, "УПД 5.03");
                Assert.Equal("В документе нет строк с товарами: УПД не сформирован", messages.Single());

                using (SQLiteConnection connection = Database(run))
                {
                    // Deleting the own company's record removes the seller's data. The invoice
                    // still has no rows at the next click, yet the seller message is the one
                    // expected.
                    Execute(connection, "DELETE FROM OwnCompany");
                }
                ClickTool(document, "УПД 5.03");
                Assert.Equal("Не заполнены реквизиты продавца (ИНН, идентификатор ЭДО): УПД не сформирован", messages.Last());
                // Neither refusal left a file.
                Assert.Empty(UpdFiles());
            }
        }

        [Fact]
        public void VatAndTotalsFollowThePriceAndTaxSettings()
        {
            using (var run = new ShellRun())
            {
                // Same three lines as the first test, without codes.
                long id = Invoice(run, 1, new object[] { 1L, 2m, 45.5m, null }, new object[] { 3L, 1m, 1890m, null }, new object[] { 2L, 20m, 210m, null });

                // Gross prices: the tax is 22/122 of each line; the totals add up the lines.
                XElement table = Upd(run, id, upd => { upd.ProductPriceIncludeNDS = true; upd.NDSFromSumWithNDS = true; }).Descendants("ТаблСчФакт").Single();
                XElement first = table.Elements("СведТов").First();
                Assert.Equal(new[] { 37.30m, 74.59m, 91.00m }, new[] { Number(first, "ЦенаТов"), Number(first, "СтТовБезНДС"), Number(first, "СтТовУчНал") });
                Assert.Equal("16.41", first.Element("СумНал").Element("СумНал").Value);
                XElement total = table.Element("ВсегоОпл");
                // Gross 6181 includes 6181 × 22 / 122 = 1114.61 of tax, leaving 5066.39 net.
                Assert.Equal(new[] { 5066.39m, 6181m }, new[] { Number(total, "СтТовБезНДСВсего"), Number(total, "СтТовУчНалВсего") });
                Assert.Equal("1114.61", total.Element("СумНалВсего").Element("СумНал").Value);

                // A line without quantity: the unit price is the gross price less the tax.
                table = Upd(run, Invoice(run, 1, new object[] { 1L, 0m, 122m, null }), upd => upd.ProductPriceIncludeNDS = true).Descendants("ТаблСчФакт").Single();
                // Gross price 122 with quantity 0 gives 122 × 22 / 122 = 22 of tax, so the unit
                // price is 100.
                Assert.Equal(100m, Number(table.Element("СведТов"), "ЦенаТов"));

                // A seller without VAT: "без НДС" on every line, the totals without tax.
                table = Upd(run, id, upd => upd.SenderNDS = false).Descendants("ТаблСчФакт").Single();
                Assert.All(table.Elements("СведТов"), r => Assert.Equal("без НДС", (string)r.Attribute("НалСт")));
                Assert.All(table.Elements("СведТов"), r => Assert.Equal("без НДС", r.Element("СумНал").Element("БезНДС").Value));
                total = table.Element("ВсегоОпл");
                // Without VAT, the net and gross totals are both the plain 6181 and the tax total
                // is 0.
                Assert.Equal(new[] { 6181m, 6181m }, new[] { Number(total, "СтТовБезНДСВсего"), Number(total, "СтТовУчНалВсего") });
                Assert.Equal("0", total.Element("СумНалВсего").Element("СумНал").Value);
            }
        }

        [Fact]
        public void AnIndividualBuyerWithoutContractIsWrittenByNameWithoutBasisDocument()
        {
            using (var run = new ShellRun())
            {
                // Partner 2, with no setting changed.
                XDocument upd = Upd(run, Invoice(run, 2, new object[] { 1L, 3m, 45.5m, null }), null);
                XElement buyer = upd.Descendants("СвПокуп").Single();
                // Partner 2 is written as an individual entrepreneur: its INN and registration
                // number are checked, then surname, name and patronymic in attribute order.
                XElement ip = buyer.Element("ИдСв").Element("СвИП");
                Assert.Equal(new[] { "500100732259", "320715400012345" }, new[] { (string)ip.Attribute("ИННФЛ"), (string)ip.Attribute("СвГосРегИП") });
                Assert.Equal(new[] { "Петров", "Иван", "Сергеевич" }, ip.Element("ФИО").Attributes().Select(a => a.Value));
                Assert.Equal("Тульская обл.", (string)buyer.Element("Адрес").Element("АдрРФ").Attribute("НаимРегион"));
                // No bank details are written for this buyer.
                Assert.Null(buyer.Element("БанкРекв"));
                Assert.Equal("1", upd.Descendants("БезДокОснПер").Single().Value);
                Assert.Empty(upd.Descendants("ОснПер"));
            }
        }

        [Fact]
        public void InvoiceXmlExportWritesTheDocumentWithItsRowsAndCodes()
        {
            using (var run = new ShellRun())
            {
                long id = Invoice(run, 1, new object[] { 3L, 1m, 1890m, "0104607100010039215XyZ7wVu6tS5" }, new object[] { 2L, 2m, 210m, null });
                DocumentContainer document = OpenFromJournal(run, id);
                AnswerFolder(run, XmlComponentID);
                ClickTool(document, "Выгрузка в XML");

                // The export names its file after the invoice ID.
                XElement content = XDocument.Load(Path.Combine(_folder, id + ".xml")).Root;
                Assert.Equal("DocumentContent", content.Name.LocalName);
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), content.Element("DocumentDate").Value);
                Assert.Equal("7701234567", content.Element("PartnerINN").Value);
                Assert.Equal("101000, г. Москва, Москва, ул. Садовая, д. 1", content.Element("PartnerAdress").Value);
                Assert.Equal("15/26", content.Element("ContractNum").Value);
                XElement[] rows = content.Element("Rows").Elements("Row").ToArray();
                Assert.Equal(new[] { "Туалетная вода 50 мл", "Шампунь 250 мл" }, rows.Select(r => r.Element("ProductName").Value));
                // 1890 × 0.22 = 415.8 and 2 × 210 × 0.22 = 92.4.
                Assert.Equal(new[] { 415.8m, 92.4m }, rows.Select(r => decimal.Parse(r.Element("ProductSumOfNDS").Value, CultureInfo.InvariantCulture)));
                Assert.Equal(new[] { "0104607100010039215XyZ7wVu6tS5" }, rows[0].Element("CISES").Elements("CIS").Select(c => c.Value));
                // A row without codes still gets an empty CISES element.
                Assert.Empty(rows[1].Element("CISES").Elements());
            }
        }

        [Fact]
        public void InvoicesOfTheChosenPeriodAreExportedIntoOneFile()
        {
            using (var run = new ShellRun())
            {
                List<string> messages = Messages(run);
                // Only the first two invoices fall in the period chosen below; the third lies
                // after its end.
                long first = Invoice(run, 1, new DateTime(2030, 1, 10), new object[] { 1L, 2m, 45.5m, "0104607100010015215Ab3Cd4Ef5Gh6" });
                long second = Invoice(run, 2, new DateTime(2030, 1, 11), new object[] { 2L, 1m, 210m, null });
                Invoice(run, 1, new DateTime(2030, 1, 20), new object[] { 3L, 1m, 1890m, null });
                string file = Path.Combine(_folder, "pack.xml");

                // Both answers are queued before the menu click, which blocks while the value and
                // file dialogs are open.
                AnswerValues("Начало периода", "2030-01-10", "Конец периода", "2030-01-15");
                ShellRun.AnswerFileDialog(file);
                Menu(run, "ЭДО", "Выгрузка накладных в XML");

                XElement[] contents = XDocument.Load(file).Root.Elements("DocumentContent").ToArray();
                // Partner 1's invoice is expected first, then partner 2's.
                Assert.Equal(new[] { "7701234567", "500100732259" }, contents.Select(c => c.Element("PartnerINN").Value));
                Assert.Equal("0104607100010015215Ab3Cd4Ef5Gh6", contents[0].Descendants("CIS").Single().Value);
                Assert.Equal("Шампунь 250 мл", contents[1].Descendants("ProductName").Single().Value);

                // A period with no invoices, so no file dialog follows.
                AnswerValues("Начало периода", "2031-01-01", "Конец периода", "2031-01-31");
                Menu(run, "ЭДО", "Выгрузка накладных в XML");
                // Single also confirms that the first export raised no message.
                Assert.Equal("Нет документов для выгрузки", messages.Single());
            }
        }
    }
}
