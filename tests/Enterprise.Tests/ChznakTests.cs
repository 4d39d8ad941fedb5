/*
 * End-to-end xUnit tests drive the marking-system client inside a ShellRun host. They click
 * main-menu items, answer the modal dialogs those clicks open from WinForms timers, and then check
 * the SQLite database demo.db under the run's home path, the files written, and the windows shown.
 * Tests that call the marking API read its address from CZ_API_URL and route every URL property of
 * the service there through Service. Tests that only touch the database skip that. Token requests
 * sign with the certificate whose thumbprint is in CZ_CERT_THUMBPRINT. Each instance owns a temp
 * folder, its timers and forms, and Dispose closes them and fails the test if any UI-thread
 * exception was caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Windows.Forms;
using chznak;
using chznak.winforms;
using GingerCore;
using WeldaRel;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The marking system client (menu "Честный знак") against the API stand-in that
    /// .ci/servers/czapi.sh starts, signing with the test certificate it puts into the store.
    /// </summary>
    public class ChznakTests : IDisposable
    {
        /// <summary>
        /// Key passed to GetService and used as the settings key under which the INN is saved as
        /// OUR_INN.
        /// </summary>
        private const int ServiceID = 800;
        /// <summary>
        /// Expected as the receiver INN of the server's incoming documents, as the sender INN of
        /// shipments, and as the prefix of the token file names.
        /// </summary>
        private const string OurInn = "7708123450";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test writes UPDs and shipment files
        /// into its own folder, removed recursively in Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cz-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Filled by the Application.ThreadException handler with exceptions thrown in UI event
        /// handlers, including timer ticks and button clicks. Dispose asserts it is empty, so such
        /// an exception fails the test even if every assert passed.
        /// </summary>
        private readonly List<Exception> _uiErrors = new List<Exception>();
        /// <summary>
        /// Timers started by Answer and by the scanning test. They are kept so Dispose can dispose
        /// any that never found their dialog and would otherwise keep polling.
        /// </summary>
        private readonly List<System.Windows.Forms.Timer> _timers = new List<System.Windows.Forms.Timer>();
        /// <summary>
        /// Bare host forms made by Child. They are not FormHelper instances, so the OpenForms
        /// filter in Dispose would not close them on its own.
        /// </summary>
        private readonly List<Form> _forms = new List<Form>();
        /// <summary>
        /// Kept in a field because removing a handler needs the same delegate instance that was
        /// added.
        /// </summary>
        private readonly ThreadExceptionEventHandler _uiErrorHandler;

        public ChznakTests()
        {
            // The event is static, so the handler must be detached in Dispose or it would keep
            // collecting exceptions from later tests into this instance.
            _uiErrorHandler = (s, e) => _uiErrors.Add(e.Exception);
            Application.ThreadException += _uiErrorHandler;
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Detached before the cleanup below, so only exceptions raised while the test body ran
            // are counted.
            Application.ThreadException -= _uiErrorHandler;
            foreach (System.Windows.Forms.Timer timer in _timers)
            {
                timer.Dispose();
            }
            // ToArray takes a snapshot first, because closing a form removes it from
            // Application.OpenForms while the loop is running.
            foreach (Form form in Application.OpenForms.OfType<FormHelper>().Concat(_forms).ToArray())
            {
                form.Close();
            }
            Directory.Delete(_folder, true);
            // The assert comes last so the forms and folder are cleaned up even when it throws. An
            // exception from Dispose fails the test.
            Assert.Empty(_uiErrors);
        }

        #region Helpers

        /// <summary>
        /// Tests that need the server call this first and discard the result. When the variable is
        /// unset or empty the test fails with this message before a ShellRun is started.
        /// </summary>
        private static string ApiUrl()
        {
            string url = Environment.GetEnvironmentVariable("CZ_API_URL");
            Assert.False(string.IsNullOrEmpty(url), "CZ_API_URL is not set: the stand-in of the marking system API is not running (.ci/servers/czapi.sh)");
            return url;
        }

        /// <summary>
        /// The sample's service, pointed at the stand-in the test command started, with our INN
        /// set as "Настройка сервиса" sets it.
        /// </summary>
        private static CZService Service(ShellRun run, string url = null)
        {
            // The cast throws InvalidCastException if the service under this ID is of another
            // type.
            var service = (CZService)run.App.GetService(ServiceID);
            // The INN is only filled when empty, so a value set earlier through the settings menu
            // is kept. Both the input property and the effective property get it.
            if (string.IsNullOrEmpty(service.OurInn))
            {
                service.InputOurINN = service.OurInn = OurInn;
            }
            // Callers pass their own URL only to simulate an unreachable server; otherwise the
            // environment address is used.
            url = url ?? ApiUrl();
            // All address properties get the same URL, so every API variant the service uses (v3,
            // v4, True API, catalog) goes to one server.
            service.StendUrl = service.StendAdress = service.StendV4Adress = url;
            service.TrueAPIStend = service.TrueAPIStendV4 = service.NkatalogUrl = url;
            return service;
        }

        /// <summary>
        /// Walks the main MenuStrip one caption per level. Single throws if a level has no item
        /// with that text or more than one. An empty path leaves item null.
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
            // PerformClick runs the handler synchronously. A modal dialog it opens blocks here
            // until a timer set up beforehand by Answer closes it, and DoEvents then drains
            // messages the handler queued.
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Only messages raised after this call are captured. The returned list is live and grows
        /// as the app reports, which is why one test clears it to count new failures. The handler
        /// stays attached for the life of the run.
        /// </summary>
        private static List<string> Messages(ShellRun run)
        {
            var messages = new List<string>();
            run.App.MessageOccured += (s, e) => messages.Add(e.Message);
            return messages;
        }

        /// <summary>
        /// Answers the next dialog of the type: fill sets its inputs, then it is confirmed with OK.
        /// </summary>
        private void Answer<T>(Action<T> fill) where T : Form
        {
            // A modal dialog blocks the test thread inside the click that opened it. A WinForms
            // timer still ticks in the dialog's own message loop on that thread, so polling every
            // 100 ms is how the dialog is reached. The answer must therefore be set up before the
            // click.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            _timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                // The most recently opened visible form of the type is taken, so a hidden or older
                // instance is not answered.
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                // Stopped and disposed before fill runs, so a second tick cannot answer the same
                // or a later dialog of this type. Each call answers exactly one dialog.
                timer.Stop();
                timer.Dispose();
                fill(form);
                // The confirming button is recognised by its DialogResult, by the name btnOk, or
                // by the text OK, whichever comes first.
                ShellRun.All<Button>(form).First(b => b.DialogResult == DialogResult.OK || b.Name == "btnOk" || b.Text == "OK").PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// The certificate picker: the test certificate that the test command put into the store
        /// is chosen.
        /// </summary>
        private void AnswerCertificate()
        {
            // Thumbprints are compared ignoring case because the hex digits of a thumbprint may be
            // written in either case.
            string thumbprint = Environment.GetEnvironmentVariable("CZ_CERT_THUMBPRINT");
            // First throws if no certificate in the picker's combo box has the thumbprint from the
            // environment.
            Answer<FormDialogSelectValue>(f => f.ComboBox.SelectedItem = f.ComboBox.Items.Cast<CertificatHolder>().First(i => string.Equals(i.Certificat.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)));
        }

        private void AnswerCode(string code)
        {
            // The code goes into the first TextBox of the input form.
            Answer<InputCodeForm>(f => ShellRun.All<TextBox>(f).First().Text = code);
        }

        /// <summary>
        /// The control of the type shown last in a window of its own.
        /// </summary>
        private static T Window<T>() where T : Control
        {
            // Searches every visible form and flattens their controls. The last match overall is
            // returned, so a window opened after an older one of the same type wins. Returns null
            // when none is shown, which the error test relies on.
            return Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(f => ShellRun.All<T>(f)).LastOrDefault();
        }

        private void MakeTokens(ShellRun run)
        {
            // The certificate answer is scheduled before the menu click, because the click blocks
            // while the picker is open.
            AnswerCertificate();
            Menu(run, "Честный знак", "Получить токены");
        }

        private static SQLiteConnection Database(ShellRun run)
        {
            // A new connection is opened on every call and owned by the caller, which disposes it.
            var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db"));
            connection.Open();
            return connection;
        }

        private static DataTable Query(ShellRun run, string sql, params object[] values)
        {
            using (SQLiteConnection connection = Database(run))
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                var table = new DataTable();
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }

        /// <summary>
        /// The UPD 5.03 of the sample's invoice 1 (part 006, component "УПД 5.03"), written into
        /// the folder.
        /// </summary>
        private static string Upd(ShellRun run, string folder, long invoiceID = 1)
        {
            // The component is bound to the invoice of document type 500. Its output folder is set
            // through the settings store before Execute, so the XML lands in the test folder.
            const int updComponentID = 501;
            var upd = (IGingerDocumentExecutableComponent)run.App.CreateComponent(updComponentID);
            upd.SetDocument(run.App.GetDocument(500, invoiceID));
            run.App.Settings.SaveStringProperty(updComponentID, "OutFolder", folder);
            // Execute shows a modal dialog containing a TreeView. This timer confirms it with OK
            // every 200 ms until found. The filter excludes the main form, which may also hold a
            // TreeView.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f != run.Form && ShellRun.All<TreeView>(f).Any());
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                ShellRun.All<Button>(dialog).First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
            upd.Execute();
            // Disposed whether or not it ever fired, since it is not in _timers.
            timer.Dispose();
            Assert.True(upd.ExecuteResult);
            // Single requires exactly one ON_NSCHFDOPPR_*.xml in the folder, so each test makes
            // only one UPD in its folder. Callers use the file name without extension as the
            // FileID.
            return Directory.GetFiles(folder, "ON_NSCHFDOPPR_*.xml").Single();
        }

        /// <summary>
        /// Also used for UPDATE and DELETE. Because the connection is new, the returned
        /// LastInsertRowId only means something after an INSERT on it, and those callers ignore it.
        /// </summary>
        private static long Insert(ShellRun run, string sql, params object[] values)
        {
            using (SQLiteConnection connection = Database(run))
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
                return connection.LastInsertRowId;
            }
        }

        /// <summary>
        /// An invoice of today to partner 1 with marked goods: two pieces of goods 1 with codes A
        /// and B, one of goods 3 with code C.
        /// </summary>
        private static long MarkedInvoice(ShellRun run)
        {
            // date('now', 'localtime') stores today's local date as yyyy-MM-dd, which one test
            // compares with DateTime.Today.ToString("yyyy-MM-dd").
            long id = Insert(run, "INSERT INTO Invoices (Number, InvoiceDate, PartnerID, Registered) VALUES ('М-1', date('now', 'localtime'), 1, 0)");
            // The Codes column holds the codes separated by a space. Quantity 2 matches the two
            // codes A and B on this row; the goods 3 row has quantity 1 and code C.
            Insert(run, "INSERT INTO InvoiceRows (InvoiceID, GoodsID, Quantity, Price, VatRate, Codes) VALUES (@p0, 1, 2, 45.5, 22, @p1)", id, A + " " + B);
            Insert(run, "INSERT INTO InvoiceRows (InvoiceID, GoodsID, Quantity, Price, VatRate, Codes) VALUES (@p0, 3, 1, 1890, 22, @p1)", id, C);
            return id;
        }

        /// <summary>
        /// Characters 2 to 15 of A and B give the same GTIN 04607100010015, and those of C give
        /// 04607100010039. These are the GTINs the tests expect for goods 1 and goods 3, the same
        /// substring taken at the GTIN check in the first test.
        /// </summary>
        private const string A = "0104607100010015215Aa1Bb2Cc3Dd4";
        private const string B = "0104607100010015215Ee5Ff6Gg7Hh8";
        private const string C = "0104607100010039215Ii9Jj0Kk1Ll2";

        private static void RunMenuItem(ShellRun run, int menuItemID, object owner)
        {
            // Looks up the configured menu item by ID and runs it with the given owner, usually a
            // loaded document, or null. DoEvents lets queued UI work finish before the test
            // queries.
            run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(menuItemID), owner);
            Application.DoEvents();
        }

        /// <summary>
        /// A child component of the document, shown in a window as the document's tab shows it.
        /// </summary>
        private T Child<T>(ShellRun run, int componentID, IGingerDocument document) where T : Control, IGingerDocumentVisualComponent
        {
            // The component is hosted alone in a new Form, added to Controls by the initializer,
            // and recorded in _forms so Dispose closes it. Show plus DoEvents lets it load before
            // the test uses it.
            var child = (T)run.App.CreateComponent(componentID);
            child.SetDocument(document);
            var form = new Form { Controls = { child } };
            _forms.Add(form);
            form.Show();
            Application.DoEvents();
            return child;
        }

        private static void Click(Control control, string text)
        {
            // Searches every ToolStrip in the control's tree. First throws if no item has that
            // text.
            ShellRun.All<ToolStrip>(control).SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == text).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Binds the component to the document of the given type and ID without running it. Callers
        /// answer any dialog and then call Execute themselves.
        /// </summary>
        private static IGingerDocumentExecutableComponent DocumentComponent(ShellRun run, int componentID, int documentTypeID, object id)
        {
            var component = (IGingerDocumentExecutableComponent)run.App.CreateComponent(componentID);
            component.SetDocument(run.App.GetDocument(documentTypeID, id));
            return component;
        }

        #endregion

        [Fact]
        public void TokensComeForTheSignedChallengeAndTheListsContentCodesAndReceiptsAreShown()
        {
            // Fails early when the server address is missing.
            ApiUrl();
            using (var run = new ShellRun())
            {
                var service = (CZService)run.App.GetService(ServiceID);
                // A null INN counts as empty. A fresh run has no INN, so the settings dialog below
                // is what sets it.
                Assert.Empty(service.OurInn ?? string.Empty);
                // The settings dialog lists editable fields; only the field captioned "Наш ИНН" is
                // filled before OK.
                Answer<ValueControllersAutoEditorForm>(f => f.ValuesController.Cast<ValueController>().Single(v => v.Field.Caption == "Наш ИНН").Value = OurInn);
                Menu(run, "Честный знак", "Настройка сервиса");
                Assert.Equal(OurInn, service.OurInn);
                // The INN is persisted in settings under the service ID with key OUR_INN, as well
                // as held by the service.
                Assert.Equal(OurInn, run.App.Settings.ReadStringProperty(ServiceID, "OUR_INN", string.Empty));
                // Called after the INN is set, so it only redirects the URLs to the server.
                Service(run);
                // Subscribed before the token request so the success message is captured.
                List<string> messages = Messages(run);
                MakeTokens(run);

                Assert.False(string.IsNullOrEmpty(service.Token));
                Assert.False(string.IsNullOrEmpty(service.TokenTA));
                // Each token is also written under the home path to a file named after the INN,
                // with extension .token or .tokenTA.
                Assert.Equal(service.Token, File.ReadAllText(Path.Combine(run.HomePath, OurInn + ".token")));
                Assert.Equal(service.TokenTA, File.ReadAllText(Path.Combine(run.HomePath, OurInn + ".tokenTA")));
                Assert.Contains(messages, m => m.StartsWith("Новый токен TrueApi успешнр создан"));

                Menu(run, "Честный знак", "Входящие документы");
                CZObjectListViewer list = Window<CZObjectListViewer>();
                // Each list row carries its CZDoc in Tag.
                CZDoc[] docs = ShellRun.All<ListView>(list).Single().Items.Cast<ListViewItem>().Select(i => (CZDoc)i.Tag).ToArray();
                Assert.Equal(2, docs.Length);
                Assert.All(docs, d => Assert.Equal("ООО \"Участник 3450\"", d.receiverName));
                // Of the two incoming documents exactly one is a UPD. Single would throw
                // otherwise.
                CZDoc upd = docs.Single(d => d.type == "UNIVERSAL_TRANSFER_DOCUMENT");

                ShipmentDocument shipment = service.LoadShipmentDocumentUpd(upd);
                Assert.Equal(OurInn, shipment.trade_participant_inn_receiver);
                Assert.True(shipment.Incoming);
                Assert.Equal(2, shipment.products_list.Count);
                // The codes parsed from the loaded UPD body match those the service fetches for
                // the document: five in all across two products.
                Assert.Equal(service.GetDocumentCIS(upd), shipment.GetCIS());
                Assert.Equal(5, shipment.GetCIS().Length);

                string code = shipment.GetCIS()[0];
                CZCisInfo info = service.GetCisInfos(new[] { code }).Single();
                Assert.True(info.Requested);
                // The GTIN the server reports is characters 2 to 15 of the code. For A that is
                // 04607100010015.
                Assert.Equal(code.Substring(2, 14), info.gtin);
                Assert.Equal("INTRODUCED", info.status);
                Assert.StartsWith("10130010/", info.GTD);

                // The range runs from 30 days back to tomorrow, so receipts dated today are
                // included whatever the time of day.
                Assert.NotEmpty(service.GetReceipts(DateTime.Now.AddDays(-30), DateTime.Now.AddDays(1)));

                // The code input is answered before the menu item that asks for it.
                AnswerCode(code);
                Menu(run, "Честный знак", "Информация о товаре");
                CZObjectPropertiesViewer product = Window<CZObjectPropertiesViewer>();
                // The properties list shows the GTIN in the second column of some row; rows with
                // fewer columns are skipped.
                Assert.Contains(ShellRun.All<ListView>(product).Single().Items.Cast<ListViewItem>(), i => i.SubItems.Count > 1 && i.SubItems[1].Text == code.Substring(2, 14));

                string shipmentFile = Path.Combine(_folder, "shipment.xml");
                // The new-shipment dialog takes the receiver INN and the document number.
                Answer<InputNewShipmentForm>(f =>
                {
                    ShellRun.All<TextBox>(f).Single(t => t.Name == "txtInn").Text = "7701234567";
                    ShellRun.All<TextBox>(f).Single(t => t.Name == "txtNumber").Text = "15";
                });
                Menu(run, "Честный знак", "Новая отгрузка");
                ShipmentDocumentEditCtrl2 editor = Window<ShipmentDocumentEditCtrl2>();
                // The receiver name comes from the server. Like "Участник 3450" for 7708123450
                // above, it ends in the INN's last four digits.
                Assert.Contains(ShellRun.All<Label>(editor), l => l.Text.Contains("ООО \"Участник 4567\""));
                AnswerCode(code);
                // false is passed to ExecuteAddDialog, which opens the code input answered just
                // above and reports true when the code was added to the list.
                Assert.True(ShellRun.All<CheckList>(editor).Single().ExecuteAddDialog(false));
                // The save dialog is answered before the click that opens it.
                ShellRun.AnswerFileDialog(shipmentFile);
                Click(editor, "Сохранить");
                XDocument saved = XDocument.Load(shipmentFile);
                Assert.Equal("7701234567", saved.Root.Element("trade_participant_inn_receiver").Value);
                Assert.Equal(code, saved.Descendants("ki").Single().Value);

                // The same file is reopened through the open-shipment menu, and the editor must
                // show the one saved code.
                ShellRun.AnswerFileDialog(shipmentFile);
                Menu(run, "Честный знак", "Открыть отгрузку");
                Assert.Equal(code, Window<ShipmentDocumentEditCtrl2>().GetKI().Single().CIS);
            }
        }

        [Fact]
        public void FilesIncomesCodeInfoIntroductionAndTheMarkingSystemDocumentGoToTheDatabase()
        {
            ApiUrl();
            using (var run = new ShellRun())
            {
                // The service is redirected before anything that might contact the server.
                CZService service = Service(run);
                List<string> messages = Messages(run);
                string upd = Upd(run, _folder);
                string fileID = Path.GetFileNameWithoutExtension(upd);

                // The UPD is loaded as a file first, stored in CZFiles keyed by its file name,
                // with the raw XML in Content.
                ShellRun.AnswerFileDialog(upd);
                Menu(run, "Честный знак", "Загрузить файл УПД");
                DataRow file = Query(run, "SELECT * FROM CZFiles").Rows.Cast<DataRow>().Single();
                Assert.Equal(fileID, file["FileID"]);
                Assert.Contains("<Файл ", (string)file["Content"]);

                // The same file is loaded again as an income. Its DocDate comes from the sample
                // invoice's UPD, not from today.
                ShellRun.AnswerFileDialog(upd);
                Menu(run, "Честный знак", "Приход из XML");
                DataRow income = Query(run, "SELECT * FROM CZIncomes").Rows.Cast<DataRow>().Single();
                Assert.Equal(fileID, income["FileID"]);
                Assert.Equal(OurInn, income["PartnerINN"]);
                Assert.Equal("2026-12-01", income["DocDate"]);
                // The stored content keeps the ИдФайл attribute equal to the file name without
                // extension.
                Assert.Equal(fileID, (string)XDocument.Parse((string)income["Content"]).Root.Attribute("ИдФайл"));

                MakeTokens(run);
                // Code information is requested for the codes known to the database. Ten rows come
                // back introduced with one GTIN, and a code the server does not know is reported
                // as a message instead of a row.
                Menu(run, "Честный знак", "Сведения о кодах");
                DataTable info = Query(run, "SELECT * FROM CZCodeInfo ORDER BY Code");
                Assert.Equal(10, info.Rows.Count);
                Assert.All(info.Rows.Cast<DataRow>(), r => Assert.Equal("INTRODUCED", r["Status"]));
                Assert.All(info.Rows.Cast<DataRow>(), r => Assert.Equal("04607100010015", r["GTIN"]));
                Assert.Contains("Код 046071000000012345 не найден в ЧЗ", messages);

                string introduction = Path.Combine(_folder, "vvod.xml");
                ShellRun.AnswerFileDialog(introduction);
                // Component 803 is run on invoice 1 as document type 500. It writes its XML to the
                // path given in the pre-answered file dialog, and that file holds our INN and
                // eleven products.
                IGingerDocumentExecutableComponent introduce = DocumentComponent(run, 803, 500, 1L);
                introduce.Execute();
                Assert.True(introduce.ExecuteResult);
                XDocument vvod = XDocument.Load(introduction);
                Assert.Equal(OurInn, vvod.Root.Element("trade_participant_inn").Value);
                Assert.Equal(11, vvod.Root.Element("products_list").Elements("product").Count());

                IGingerDocumentExecutableComponent apply = DocumentComponent(run, 802, 500, 1L);
                // Component 802 asks to choose from a list; the first entry is selected before
                // Execute opens it.
                Answer<FormDialogSelectObject>(f => f.ListView.Items[0].Selected = true);
                apply.Execute();
                Assert.True(apply.ExecuteResult);
                DataRow doc = Query(run, "SELECT * FROM CZInvoiceDocs").Rows.Cast<DataRow>().Single();
                Assert.Equal(1L, doc["InvoiceID"]);
                // The stored marking-system document number is checked only by its length of 36
                // characters, and the content only by starting with an XML tag.
                Assert.Equal(36, ((string)doc["CZNumber"]).Length);
                Assert.StartsWith("<", (string)doc["Content"]);
            }
        }

        [Fact]
        public void AnIncomeIsAcceptedFromItsUpdAndAShipmentIsMadeFromTheInvoiceRows()
        {
            // No server is needed here; all steps work on the database and on documents built from
            // it.
            using (var run = new ShellRun())
            {
                long invoice = MarkedInvoice(run);
                string upd = Upd(run, _folder, invoice);
                // The income row is inserted directly with the UPD text as content, bypassing the
                // import dialogs.
                long incomeID = Insert(run, "INSERT INTO CZIncomes (FileID, DocDate, PartnerINN, Content) VALUES (@p0, date('now'), @p1, @p2)",
                    Path.GetFileNameWithoutExtension(upd), OurInn, XDocument.Load(upd).ToString());

                var income = (GingerShipmentDocumentDBIncome)run.App.GetDocument(800, incomeID);
                // The income document parses its stored content, and lists the codes in the
                // invoice's order: A, B, then C.
                Assert.Equal(new[] { A, B, C }, income.Shipment.GetCIS());
                // Menu item 833, run with the income as owner, creates one CZIncomeRows row per
                // product and its CZIncomeRowCodes. The query then expects goods 1 with A and B
                // joined by a space, and goods 3 with C.
                RunMenuItem(run, 833, income);
                DataTable rows = Query(run, "SELECT r.GoodsID, r.Quantity, (SELECT group_concat(Code, ' ') FROM CZIncomeRowCodes c WHERE c.RowID = r.ID) AS Codes FROM CZIncomeRows r WHERE r.IncomeID = @p0 ORDER BY r.ID", incomeID);
                Assert.Equal(new object[] { 1L, 3L }, rows.Rows.Cast<DataRow>().Select(r => r["GoodsID"]));
                Assert.Equal(new object[] { A + " " + B, C }, rows.Rows.Cast<DataRow>().Select(r => r["Codes"]));

                // Only A and C are marked accepted, so the three codes read back with Checked
                // flags true, false, true in that order.
                income.SaveAcceptedCIS(new[] { A, C });
                Assert.Equal(new[] { true, false, true }, income.Shipment.GetKI(true).Select(k => k.Checked));
                // After menu item 832 all three codes, B included, are in CZAcceptedCodes for the
                // income, in the order A, B, C.
                RunMenuItem(run, 832, income);
                Assert.Equal(new object[] { A, B, C }, Query(run, "SELECT Code FROM CZAcceptedCodes WHERE IncomeID = @p0 ORDER BY ID", incomeID).Rows.Cast<DataRow>().Select(r => r[0]));

                var sample = (GingerShipmentDocumentDBOutgoing)run.App.GetDocument(801, 1L);
                // In the sample outgoing document 1, the second product has an empty GTIN.
                Assert.Equal(new[] { "04607100010015", "" }, sample.Shipment.products_list.Select(p => p.GTIN));
                var outgoing = (GingerShipmentDocumentDBOutgoing)run.App.GetDocument(801, invoice);
                Assert.Equal(new[] { "04607100010015", "04607100010039" }, outgoing.Shipment.products_list.Select(p => p.GTIN));
                Assert.Empty(outgoing.Shipment.GetCIS());
                // The codes are saved in the order C, A, B but read back as A, B, C after
                // LoadData, so the order comes from loading and not from saving.
                outgoing.SaveAcceptedCIS(new[] { C, A, B });
                outgoing.LoadData();
                Assert.Equal(new[] { A, B, C }, outgoing.Shipment.GetCIS());
                // The shipment XML carries our INN as sender and partner 1's INN 7701234567 as
                // receiver.
                XDocument xml = XDocument.Parse(outgoing.Shipment.ToShipmentXML().OuterXml);
                Assert.Equal(OurInn, xml.Root.Element("trade_participant_inn_sender").Value);
                Assert.Equal("7701234567", xml.Root.Element("trade_participant_inn_receiver").Value);
                Assert.Equal(new[] { A, B, C }, xml.Descendants("ki").Select(k => k.Value));
            }
        }

        [Fact]
        public void CodesAreScannedIntoInvoiceRowsCheckedInTheMarkingSystemAndScannedForTheShipment()
        {
            ApiUrl();
            using (var run = new ShellRun())
            {
                Service(run);
                long invoice = MarkedInvoice(run);
                long[] rowIDs = Query(run, "SELECT ID FROM InvoiceRows WHERE InvoiceID = @p0 ORDER BY ID", invoice).Rows.Cast<DataRow>().Select(r => (long)r[0]).ToArray();

                // Menu item 827 without an owner opens the per-row code scanner in the shell,
                // found next by type.
                RunMenuItem(run, 827, null);
                var byRow = run.Find<CisByRowHelperComponent>();
                run.App.OpenDocument(100, invoice);
                Application.DoEvents();
                var invoiceRows = run.Find<DocumentChildTableControllerBrowserComponent>();
                // Sending the grid's current row to the context is what tells the scanner which
                // invoice row receives a code.
                Click(invoiceRows, "Отправлять в контекст");
                // GoTo(1) selects the second row by ID, the goods 3 row, so A is stored against
                // rowIDs[1].
                ShellRun.All<WeldaRel.Grids.GingerDataGridView>(invoiceRows).Single().GoTo(1);
                run.Form.ActivateControl((Control)byRow);
                byRow.TextBoxInput.Text = A;
                ShellRun.All<Button>(byRow).Single().PerformClick();
                Assert.Equal(1, byRow.Grid.RowCount);

                // Data controller 103, filtered by the InvoiceID context, gives the invoice rows
                // in a second browser that has its own codes panel.
                var rows = (IDataTableController)run.App.GetDataController(103, new GingerContext("InvoiceID", invoice), null, true);
                var browser = (GingerDataObjectsGridBroswer)run.App.VisualComponentsManager.ViewDataCollection(rows.CreateView(), rows.Configuration);
                // On row 1 the panel shows the one code, A, scanned above. Moving to row 0 shows
                // none, and C then goes to row 0.
                browser.Grid.CurrentCell = browser.Grid[browser.Grid.FirstDisplayedScrollingColumnIndex, 1];
                Click(browser, "Коды выбранной строки");
                var byTableRow = ShellRun.All<CisByRowTableHelperComponent>(browser).Single();
                Assert.Equal(1, byTableRow.Grid.RowCount);
                browser.Grid.Focus();
                browser.Grid.GoTo(0);
                Assert.Equal(0, byTableRow.Grid.RowCount);
                byTableRow.TextBoxInput.Text = C;
                ShellRun.All<Button>(byTableRow).Single().PerformClick();
                DataTable codes = Query(run, "SELECT m.Code, m.InvoiceRowID FROM MarkingCodes m JOIN InvoiceRows r ON r.ID = m.InvoiceRowID WHERE r.InvoiceID = @p0 ORDER BY m.ID", invoice);
                Assert.Equal(new object[] { A, C }, codes.Rows.Cast<DataRow>().Select(r => r["Code"]));
                // Codes are stored against whichever row is current, not matched by GTIN: A on the
                // second row, C on the first.
                Assert.Equal(new object[] { rowIDs[1], rowIDs[0] }, codes.Rows.Cast<DataRow>().Select(r => r["InvoiceRowID"]));

                MakeTokens(run);
                var checker = Child<CZOnlineCISChecker>(run, 806, run.App.GetDocument(500, invoice));
                // Component 806 is first asked to check the customs declarations online, then to
                // write them. CZCodeInfo gets a row for each of A and C with a declaration number
                // starting 10130010/.
                Click(checker, "Проверить ТД");
                Click(checker, "Записать ТД");
                DataTable gtd = Query(run, "SELECT Code, GTD FROM CZCodeInfo ORDER BY Code");
                Assert.Equal(new object[] { A, C }, gtd.Rows.Cast<DataRow>().Select(r => r["Code"]));
                Assert.All(gtd.Rows.Cast<DataRow>(), r => Assert.StartsWith("10130010/", (string)r["GTD"]));

                var outgoing = (GingerShipmentDocumentDBOutgoing)run.App.GetDocument(801, invoice);
                // Component 810 is the scanning list of the outgoing document. B is scanned and
                // saved, and it is the only code stored for the invoice in CZShipmentCodes.
                var scan = Child<ChildOutgoCheckList>(run, 810, outgoing);
                AnswerCode(B);
                Assert.True(scan.ExecuteAddDialog(false));
                Click(scan, "Сохранить");
                Assert.Equal(new object[] { B }, Query(run, "SELECT Code FROM CZShipmentCodes WHERE InvoiceID = @p0", invoice).Rows.Cast<DataRow>().Select(r => r[0]));
            }
        }

        [Fact]
        public void AnUpdBecomesAnIncomeWhoseCodesAreCheckedAndWhoseRowsAreLinkedToTheUpdGoods()
        {
            using (var run = new ShellRun())
            {
                string upd = Upd(run, _folder, MarkedInvoice(run));
                // A partner is added whose INN is ours; the UPD made from our invoice carries that
                // INN, and the import must pick this partner for the income.
                long supplier = Insert(run, "INSERT INTO Partners (Name, INN) VALUES ('ООО \"Лаванда\" (склад)', @p0)", OurInn);

                // Component 812 is shown, given the UPD text, and confirmed with btnOk. This
                // creates the income with its file ID, partner and three row codes.
                var import = (ImportShipmentDocumentComponent)run.App.CreateComponent(812);
                run.App.ShowVisualElement(import);
                import.LoadContent(XDocument.Load(upd).ToString());
                ShellRun.All<Button>(import).Single(b => b.Name == "btnOk").PerformClick();
                Application.DoEvents();
                DataRow income = Query(run, "SELECT * FROM CZIncomes").Rows.Cast<DataRow>().Single();
                long incomeID = (long)income["ID"];
                Assert.Equal(supplier, income["PartnerID"]);
                Assert.Equal(Path.GetFileNameWithoutExtension(upd), income["FileID"]);
                Assert.Equal(3L, Query(run, "SELECT COUNT(*) FROM CZIncomeRowCodes").Rows[0][0]);

                var document = (GingerShipmentDocumentDBIncome)run.App.GetDocument(800, incomeID);
                // Component 807 is the income's check list; B is scanned and saved as the only
                // accepted code.
                var check = Child<ChildCheckList>(run, 807, document);
                AnswerCode(B);
                Assert.True(check.ExecuteAddDialog(false));
                Click(check, "Сохранить");
                Assert.Equal(new object[] { B }, Query(run, "SELECT Code FROM CZAcceptedCodes WHERE IncomeID = @p0", incomeID).Rows.Cast<DataRow>().Select(r => r[0]));

                // Component 808 lists the income's two products.
                var goods = Child<ChildShipmentDocumentRowsLinker>(run, 808, document);
                Assert.Equal(2, ShellRun.All<DataGridView>(goods).Single().RowCount);

                // Names, declarations and row codes are cleared, so the values checked below can
                // only come from the linking step.
                Insert(run, "UPDATE CZIncomeRows SET NativeName = NULL, GTD = NULL");
                Insert(run, "DELETE FROM CZIncomeRowCodes");
                var linker = Child<InvoiceToShipmentLinkerComponent>(run, 809, document);
                DataGridView linkerGrid = ShellRun.All<DataGridView>(linker).First();
                linkerGrid.CurrentCell = linkerGrid[linkerGrid.FirstDisplayedScrollingColumnIndex, 0];
                Answer<FormDialogSelectObject>(f => f.ListView.Items[0].Selected = true);
                // Linking the first row to the first object offered restores its name "Мыло
                // туалетное" and its codes A and B.
                linkerGrid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Сопоставить").PerformClick();
                DataRow linked = Query(run, "SELECT * FROM CZIncomeRows ORDER BY ID").Rows[0];
                Assert.Equal("Мыло туалетное", linked["NativeName"]);
                Assert.Equal(new object[] { A, B }, Query(run, "SELECT Code FROM CZIncomeRowCodes WHERE RowID = @p0 ORDER BY ID", linked["ID"]).Rows.Cast<DataRow>().Select(r => r[0]));

                // Goods are assigned by name: rows named "Мыло…" get goods 1, all others goods 3.
                Insert(run, "UPDATE CZIncomeRows SET GoodsID = CASE WHEN NativeName LIKE 'Мыло%' THEN 1 ELSE 3 END");
                // The same income opened as document type 802 is shown by component 811. It groups
                // by GTIN into two products and two grid rows.
                var byGtin = Child<GingerShipmentDocumentRowsBrowserComponent>(run, 811, run.App.GetDocument(802, incomeID));
                Assert.Equal(2, byGtin.Shipment.products_list.Count);
                Assert.Equal(2, ShellRun.All<DataGridView>(byGtin).First().RowCount);
            }
        }

        [Fact]
        public void AnUnknownCodeAMissingTokenAndAnUnreachableServerAreReported()
        {
            // The address is kept, although the later steps only use the unreachable one.
            string url = ApiUrl();
            using (var run = new ShellRun())
            {
                CZService service = Service(run);
                List<string> messages = Messages(run);
                // Before any token exists the list request is rejected with 401, and no list
                // window opens.
                Menu(run, "Честный знак", "Входящие документы");
                Assert.Contains(messages, m => m.Contains("(401) Unauthorized"));
                Assert.Null(Window<CZObjectListViewer>());

                MakeTokens(run);
                // For an unknown code the service returns an entry not marked as requested and
                // carrying the server's error text, instead of throwing.
                CZCisInfo unknown = service.GetCisInfos(new[] { "123" }).Single();
                Assert.False(unknown.Requested);
                Assert.Equal("Код идентификации 123 не найден", unknown.errorMessage);
                // Through the menu, the same unknown code ends in a 404 message.
                AnswerCode("123");
                Menu(run, "Честный знак", "Информация о товаре");
                Assert.Contains(messages, m => m.Contains("(404) Not Found"));
                // A document number the server does not know only yields the message "Document not
                // loaded".
                service.ViewDocumentBody(new CZDoc { number = "no-such-doc", type = "UNIVERSAL_TRANSFER_DOCUMENT" });
                Assert.Contains("Document not loaded", messages);

                // The token is kept to show that the token file is not overwritten by the failed
                // request below.
                string token = service.Token;
                // Nothing listens on port 1 of the loopback address, so every request fails to
                // connect.
                Service(run, "http://127.0.0.1:1");
                messages.Clear();
                // Both the outgoing list and the token request fail to connect, hence two such
                // messages after the clear.
                Menu(run, "Честный знак", "Исходящие документы");
                Assert.Contains(messages, m => m.Contains("ConnectFailure") || m.Contains("refused"));
                AnswerCertificate();
                Menu(run, "Честный знак", "Получить токены");
                Assert.Equal(2, messages.Count(m => m.Contains("ConnectFailure") || m.Contains("refused")));
                // The failed request empties the in-memory token but leaves the earlier token file
                // untouched.
                Assert.Empty(service.Token);
                Assert.Equal(token, File.ReadAllText(Path.Combine(run.HomePath, OurInn + ".token")));
            }
        }

        [Fact]
        public void TheReceiptsListShowsTheReceiptsOwnColumns()
        {
            ApiUrl();
            using (var run = new ShellRun())
            {
                Service(run);
                MakeTokens(run);
                Menu(run, "Честный знак", "Чеки");
                // The receipts list opens in the same list viewer as documents, but with the
                // receipt columns.
                ListView list = ShellRun.All<ListView>(Window<CZObjectListViewer>()).Single();
                Assert.Equal("Идентификатор", list.Columns[0].Text);
                Assert.NotEmpty(list.Items);
                // Each row's text is the did of the CZReceipt in its Tag.
                Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.Equal(((CZReceipt)i.Tag).did, i.Text));
            }
        }

        [Fact]
        public void AnIncomeFromXmlOpensAndIsListedInTheJournalForItsDate()
        {
            using (var run = new ShellRun())
            {
                // The UPD comes from today's invoice, so the income's DocDate is today.
                ShellRun.AnswerFileDialog(Upd(run, _folder, MarkedInvoice(run)));
                Menu(run, "Честный знак", "Приход из XML");
                DataRow income = Query(run, "SELECT * FROM CZIncomes").Rows.Cast<DataRow>().Single();
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), income["DocDate"]);
                // Loading the XML opens the new income. With no DocumentContainer shown, the ?.
                // yields null, which Convert.ToInt64 turns into 0, and the assert fails.
                Assert.Equal(income["ID"], Convert.ToInt64(Window<DocumentContainer>()?.DocumentID));

                Menu(run, "Честный знак", "Поступления маркированного товара");
                // The journal lists the income first, at index 0 of its data list.
                Assert.Equal(0, Window<JournalDataObjectBrowserComponent>().Grid.DataList.IndexOf(income["ID"]));
            }
        }

        [Fact]
        public void LinkingAnIncomeRowToItsUpdGoodsAgainLeavesEachCodeOnce()
        {
            using (var run = new ShellRun())
            {
                string upd = Upd(run, _folder, MarkedInvoice(run));
                long incomeID = Insert(run, "INSERT INTO CZIncomes (FileID, DocDate, PartnerINN, Content) VALUES (@p0, date('now'), @p1, @p2)",
                    Path.GetFileNameWithoutExtension(upd), OurInn, XDocument.Load(upd).ToString());
                var income = (GingerShipmentDocumentDBIncome)run.App.GetDocument(800, incomeID);
                // Menu item 833 has already created the rows and their codes before linking runs
                // again.
                RunMenuItem(run, 833, income);

                var linker = Child<InvoiceToShipmentLinkerComponent>(run, 809, income);
                DataGridView grid = ShellRun.All<DataGridView>(linker).First();
                grid.CurrentCell = grid[grid.FirstDisplayedScrollingColumnIndex, 0];
                Answer<FormDialogSelectObject>(f => f.ListView.Items[0].Selected = true);
                // The whole-list linking variant runs over the rows that already have codes; the
                // first row must still hold exactly A and B, each once.
                grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Сопоставить (весь список)").PerformClick();
                Assert.Equal("Мыло туалетное", Query(run, "SELECT NativeName FROM CZIncomeRows ORDER BY ID").Rows[0][0]);
                Assert.Equal(new object[] { A, B }, Query(run, "SELECT Code FROM CZIncomeRowCodes WHERE RowID = (SELECT MIN(ID) FROM CZIncomeRows) ORDER BY ID").Rows.Cast<DataRow>().Select(r => r[0]));
            }
        }

        [Fact]
        public void ACodeScannedInTheShipmentsScanningTabIsStoredAndShown()
        {
            using (var run = new ShellRun())
            {
                // The sample outgoing document 1 is opened, and its "Сканирование" item is found
                // in the "Ввод" drop-down of the document's toolbar.
                run.App.OpenDocument(801, 1L);
                Application.DoEvents();
                var document = Window<DocumentContainer>();
                ToolStripItem scan = ShellRun.All<ToolStrip>(document).SelectMany(t => t.Items.OfType<ToolStripDropDownItem>()).Where(i => i.Text == "Ввод")
                    .SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Text == "Сканирование");

                // The scanner types the code and Enter; the next scan window is left with Escape.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Kept in _timers because this tick never disposes the timer itself; Dispose does.
                _timers.Add(timer);
                // Remembers the first scan window, so the filter below skips it while it is still
                // in OpenForms and only the next window is treated as the second.
                ScanCodeForm scanned = null;
                timer.Tick += (s, e) =>
                {
                    ScanCodeForm form = Application.OpenForms.OfType<ScanCodeForm>().LastOrDefault(f => f.Visible && f != scanned);
                    if (form == null)
                    {
                        return;
                    }
                    // First window: the code is typed and the window confirmed. Second window: the
                    // timer stops and the window is cancelled, which ends the scanning loop.
                    if (scanned == null)
                    {
                        scanned = form;
                        foreach (char c in A)
                        {
                            // OnKeyPress is protected on Control, so it is invoked through
                            // reflection. Each character arrives as a keyboard key press would.
                            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { new KeyPressEventArgs(c) });
                        }
                        // Setting DialogResult on a modal form closes it and returns that result
                        // to the code that showed it.
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                    timer.Stop();
                    form.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                scan.PerformClick();
                Application.DoEvents();

                // The scanned code is stored once for invoice 1.
                Assert.Equal(new object[] { A }, Query(run, "SELECT Code FROM CZShipmentCodes WHERE InvoiceID = 1").Rows.Cast<DataRow>().Select(r => r[0]));
                // The visible grid whose first column is "Код маркировки" shows that one code.
                Assert.Equal(1, ShellRun.All<DataGridView>(document).Single(g => g.Visible && g.Columns[0].HeaderText == "Код маркировки").RowCount);
            }
        }
    }
}
