/*
 * Drives the data screens of the sample configuration through their real WinForms controls inside
 * a ShellRun. Input comes as menu clicks, toolbar and context items, reflected key, key-press and
 * mouse handlers, and modal dialogs answered by a timer. Each result is checked in the grid's data
 * list and, independently, in demo.db through Count. The constructor hooks
 * Application.ThreadException and Dispose unhooks it, then fails the test if any UI exception was
 * caught, so an exception the message loop swallowed still fails. Answer must be called before the
 * click that opens the dialog, because that click blocks until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GingerCore;
using WeldaRel;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The data screens of the sample configuration (menu "Данные"): browsing, editing, trees,
    /// master/detail, reference books, the invoice journal and document, and the pickers.
    /// </summary>
    public class ScreensTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the list only collects exceptions from
        /// the test running now.
        /// </summary>
        private readonly List<Exception> _uiErrors = new List<Exception>();
        /// <summary>
        /// Kept in a field so Dispose removes the same delegate instance; removing a new lambda
        /// would leave the first handler attached.
        /// </summary>
        private readonly ThreadExceptionEventHandler _uiErrorHandler;

        public ScreensTests()
        {
            _uiErrorHandler = (s, e) => _uiErrors.Add(e.Exception);
            Application.ThreadException += _uiErrorHandler;
        }

        public void Dispose()
        {
            Application.ThreadException -= _uiErrorHandler;
            // Asserting in Dispose fails the test after its body has finished when a UI-thread
            // exception was caught.
            Assert.Empty(_uiErrors);
        }

        #region Helpers

        /// <summary>
        /// Clicks the items of the main menu along the path, as the user does.
        /// </summary>
        private static void Menu(ShellRun run, params string[] path)
        {
            // Walks one menu level per path element, and Single fails on a missing or duplicated
            // caption. Only the last item is clicked, so intermediate drop-downs are never opened.
            // An empty path would leave item null.
            ToolStripItemCollection items = run.Find<MenuStrip>().Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// The screen of exactly this type shown in the main window.
        /// </summary>
        private static T Shown<T>(ShellRun run) where T : Control
        {
            // The exact type match skips subclasses, so asking for a base type does not find a
            // derived screen. Hidden or disposed screens left from earlier menu choices are
            // skipped, and null is returned when none is shown.
            return ShellRun.All<T>(run.Form).FirstOrDefault(c => c.GetType() == typeof(T) && c.Visible && !c.IsDisposed);
        }

        private static ToolStripItem Tool(ToolStrip strip, string nameOrText)
        {
            // Matches by either designer Name or Text, so callers may pass names like "tsbAdd" or
            // captions like "Добавить". First throws when nothing matches; the same holds for Item
            // and ContextItem.
            return strip.Items.Cast<ToolStripItem>().First(i => i.Name == nameOrText || i.Text == nameOrText);
        }

        private static ToolStripItem Item(ToolStripDropDownItem parent, string name)
        {
            return parent.DropDownItems.Cast<ToolStripItem>().First(i => i.Name == name || i.Text == name);
        }

        private static ToolStripItem ContextItem(GingerDataObjectsGridBroswer browser, string nameOrText)
        {
            return browser.Grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Name == nameOrText || i.Text == nameOrText);
        }

        private static T Named<T>(Control parent, string name) where T : Control
        {
            return ShellRun.All<T>(parent).First(c => c.Name == name);
        }

        private static string[] Column(GingerDataObjectsGridBroswer browser, string field)
        {
            IGingerDataObjectsCollection list = browser.Grid.DataList;
            // Reads the data list rather than grid cells, so fields behind hidden columns can be
            // read, in the list's current order. Convert.ToString uses the current culture, which
            // is why price checks replace ',' with '.', and null becomes an empty string.
            return Enumerable.Range(0, list.Count).Select(i => Convert.ToString(list.GetValue(field, i))).ToArray();
        }

        private static string Current(GingerDataObjectsGridBroswer browser, string field)
        {
            // Reads the field at the grid's current row index, so the current row in the grid and
            // in the data list must be the same row.
            return Convert.ToString(browser.Grid.DataList.GetValue(field, browser.Grid.CurrentCellRowIndex));
        }

        private static void GoToCell(GingerDataObjectsGridBroswer browser, string caption, int row)
        {
            // Takes the first visible column with this caption, so a hidden column with the same
            // header text is skipped. Setting CurrentCell moves the current row as well.
            int column = browser.Grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption && c.Visible).Index;
            browser.Grid.CurrentCell = browser.Grid[column, row];
        }

        private static void Type(Control control, string text)
        {
            // Calls the protected OnKeyPress once per character through reflection. The control's
            // type-to-find logic sees the keys without a real focused window, but no KeyDown or
            // KeyUp is raised.
            MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (char c in text)
            {
                onKeyPress.Invoke(control, new object[] { new KeyPressEventArgs(c) });
            }
        }

        /// <summary>
        /// Chooses the condition of a filter or colour editor by the method its item stands for.
        /// </summary>
        private static void SelectMethod(ComboBox methods, GingerCore.Data.TokenMethod method)
        {
            // Each combo item exposes a Method property, read by reflection and compared with the
            // wanted method. If no item stands for it, FindIndex gives -1, and the combo's
            // selection is cleared.
            methods.SelectedIndex = methods.Items.Cast<object>().ToList().FindIndex(i => method.Equals(i.GetType().GetProperty("Method").GetValue(i)));
        }

        private static void Invoke(Control control, string method, EventArgs args)
        {
            // Looks for a non-public overload whose single parameter has the argument's runtime
            // type, for example OnMouseDown(MouseEventArgs). If none is found, GetMethod returns
            // null and the call throws.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        private static void Key(Control control, Keys key)
        {
            // Raises only OnKeyDown, no KeyPress, so navigation keys such as Enter, Back, Escape
            // and the arrows reach handlers that read key codes.
            MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            onKeyDown.Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Answers the next modal window of the type: the action fills it in and closes it.
        /// </summary>
        private static void Answer<TForm>(Action<TForm> answer) where TForm : Form
        {
            // The WinForms timer ticks on the UI thread every 100 ms, so it runs inside the modal
            // loop of the dialog that the caller's next click opens. It keeps ticking until a
            // visible form of the type is listed, then stops and disposes itself before answering,
            // so one call answers one dialog. With Form as the type, any visible form qualifies,
            // so nothing else may pump messages between scheduling and the click.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                TForm form = Application.OpenForms.OfType<TForm>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Fills the inputs of the value dialog by caption and confirms it.
        /// </summary>
        private static void AnswerValues(params object[] captionsAndValues)
        {
            Answer<ValueControllersAutoEditorForm>(form =>
            {
                for (int i = 0; i < captionsAndValues.Length; i += 2)
                {
                    // Single requires exactly one input with each caption. Values are set on the
                    // controllers, and OK is then clicked, so the dialog's own checks on OK still
                    // run.
                    ValueController controller = form.ValuesController.Cast<ValueController>().Single(v => v.Field.Caption == (string)captionsAndValues[i]);
                    controller.Value = captionsAndValues[i + 1];
                }
                Named<Button>(form, "btnOk").PerformClick();
            });
        }

        private static long Count(ShellRun run, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Data", "demo.db")))
            {
                connection.Open();
                // Convert.ToInt64 also takes a scalar that is not a count, so tests read single
                // values such as Registered or PartnerID with it. A null result converts to 0.
                return Convert.ToInt64(new SQLiteCommand(sql, connection).ExecuteScalar());
            }
        }

        private static void EditHeaderValue(DocumentContainer document, string fieldName)
        {
            // Calls the grid editor's non-public EditValueController for one header field. In
            // these tests that call opens a picker, which the caller must have scheduled with
            // Answer first.
            ValueControllerSetGridEditor editor = ShellRun.All<ValueControllerSetGridEditor>(document).Single();
            MethodInfo edit = typeof(ValueControllerSetGridEditor).GetMethod("EditValueController", BindingFlags.Instance | BindingFlags.NonPublic);
            edit.Invoke(editor, new object[] { editor.ValuesController[fieldName] });
        }

        #endregion

        [Fact]
        public void GoodsBrowserSortsFiltersFindsTotalsAndKeepsItsLayout()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Товары (просмотр)");
                var browser = Shown<DataObjectsBrowserComponent>(run);
                // Before any sorting, the three demo goods come in name order.
                Assert.Equal(new[] { "Мыло туалетное", "Туалетная вода 50 мл", "Шампунь 250 мл" }, Column(browser, "Name"));
                TotalViewControl totals = ShellRun.All<TotalViewControl>(browser).Single();
                // 715.17 is formatted with N2 in the current culture, so the check matches the
                // totals text on any locale.
                Assert.Contains(totals.TotalCalculator.GetTotalStrings(), t => t.Contains(715.17m.ToString("N2")));

                GoToCell(browser, "Цена", 0);
                // Two quick-sort clicks on the price column leave the prices descending: 1890,
                // 210, 45.5.
                ContextItem(browser, "menuQuickSort").PerformClick();
                ContextItem(browser, "menuQuickSort").PerformClick();
                Assert.Equal(new[] { "1890", "210", "45.5" }, Column(browser, "Price").Select(p => p.Replace(',', '.')));

                var filter = (ToolStripDropDownItem)Tool(browser.ToolStrip, "tsbFilter");
                Item(filter, "tsmQuickFilter").PerformClick();
                QuickFilterLineControl quick = ShellRun.All<QuickFilterLineControl>(browser).Single();
                // Lower-case "шамп" finds the capitalised name, so the quick filter ignores case.
                // The totals are recalculated for the one remaining row.
                ShellRun.All<TextBox>(quick).Single().Text = "шамп";
                Named<Button>(quick, "btnApply").PerformClick();
                Assert.Equal(new[] { "Шампунь 250 мл" }, Column(browser, "Name"));
                Assert.Contains(totals.TotalCalculator.GetTotalStrings(), t => t.Contains(210m.ToString("N2")));
                Named<Button>(quick, "btnClear").PerformClick();
                Assert.Equal(3, browser.Grid.DataList.Count);

                GoToCell(browser, "Наименование", 0);
                // Typing into the name column moves the current row to the goods whose name
                // matches the letters typed.
                Type(browser.Grid, "мы");
                Assert.Equal("Мыло туалетное", Current(browser, "Name"));

                Tool(browser.ToolStrip, "tsbFind").PerformClick();
                DataObjectsLocatorControl locator = ShellRun.All<DataObjectsLocatorControl>(browser).Single();
                // The locator matches "250" inside the name, not only at its start.
                Named<TextBox>(locator, "tbPattern").Text = "250";
                Named<Button>(locator, "btnNext").PerformClick();
                Assert.Equal("Шампунь 250 мл", Current(browser, "Name"));

                Tool(browser.ToolStrip, "tsbColumnsSetup").PerformClick();
                DataFieldDisplayManagerEditControl columns = ShellRun.All<DataFieldDisplayManagerEditControl>(browser).Single();
                // Hides the unit column through the display manager's item for field Unit; Apply
                // must carry it to the grid.
                columns.DisplayManager.Cast<DataFieldDisplayItem>().Single(d => d.Field.FieldName == "Unit").Visible = false;
                Named<Button>(columns, "btnApply").PerformClick();
                Assert.DoesNotContain(browser.Grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "Ед. изм." && c.Visible);

                // After closing and starting again on the sample configuration, the unit column is
                // still hidden while the price column is still visible, so the layout was stored
                // rather than rebuilt from defaults.
                run.Close();
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                Menu(run, "Данные", "Товары (просмотр)");
                browser = Shown<DataObjectsBrowserComponent>(run);
                Assert.DoesNotContain(browser.Grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "Ед. изм." && c.Visible);
                Assert.Contains(browser.Grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "Цена" && c.Visible);
            }
        }
        [Fact]
        public void GoodsAreAddedChangedAndDeletedThroughTheDialogsTheGridAndPackEdit()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Товары (просмотр)");
                var browser = Shown<DataObjectsBrowserComponent>(run);

                // The values are scheduled before the click, because tsbAdd opens the modal dialog
                // and blocks until it closes.
                AnswerValues("Наименование", "Крем для рук", "Ед. изм.", "шт", "Цена", 99m, "НДС, %", 22);
                Tool(browser.ToolStrip, "tsbAdd").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Крем для рук' AND Price = 99"));
                // The newly added row becomes the current one.
                Assert.Equal("Крем для рук", Current(browser, "Name"));

                // Only the price is given; OK keeps the other fields of the current row, which is
                // the new goods row.
                AnswerValues("Цена", 120m);
                Tool(browser.ToolStrip, "tsbEdit").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Крем для рук' AND Price = 120"));

                // A required name left empty gives the dialog's message; the dialog stays open.
                Answer<ValueControllersAutoEditorForm>(form =>
                {
                    Named<Button>(form, "btnOk").PerformClick();
                    Application.DoEvents();
                    Named<Button>(form, "btnCancel").PerformClick();
                });
                Tool(browser.ToolStrip, "tsbAdd").PerformClick();
                // The blocked OK leaves a message box about adding, and the row count stays at the
                // three demo rows plus the one added above.
                Assert.Contains(run.Boxes, b => b.Contains("Добавление"));
                Assert.Equal(4, Count(run, "SELECT COUNT(*) FROM Goods"));

                // Inline editing only works between the two toggles of editable mode. The row is
                // found by name because the new row's position depends on the list order.
                Tool(browser.ToolStrip, "tsbEditableMode").PerformClick();
                GoToCell(browser, "Ед. изм.", Array.IndexOf(Column(browser, "Name"), "Крем для рук"));
                browser.Grid.BeginEdit(true);
                browser.Grid.EditingControl.Text = "упак";
                // Ending the cell edit writes the unit straight to the database, with no separate
                // save.
                browser.Grid.EndEdit();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Крем для рук' AND Unit = 'упак'"));
                Tool(browser.ToolStrip, "tsbEditableMode").PerformClick();

                // With the VAT column current and every row selected, pack edit sets 10 on all
                // four rows at once.
                GoToCell(browser, "НДС, %", 0);
                browser.Grid.SelectAll();
                Answer<PackEditForm>(form =>
                {
                    ShellRun.All<InputValueCtrl>(form).Single().Controller.Value = 10;
                    Named<Button>(form, "btnOk").PerformClick();
                });
                ContextItem(browser, "editCellsToolStripMenuItem").PerformClick();
                Assert.Equal(4, Count(run, "SELECT COUNT(*) FROM Goods WHERE VatRate = 10"));

                // With EmbedDialog set, adding shows the editor in a panel inside the grid instead
                // of a modal dialog, so no Answer is needed. The panel disappears after OK.
                browser.EmbedDialog = true;
                Tool(browser.ToolStrip, "tsbAdd").PerformClick();
                LanbeVex.WinPanel panel = ShellRun.All<LanbeVex.WinPanel>(browser.Grid).Single();
                ValueControllerSet values = ShellRun.All<ValueControllerSetEditor>(panel).Single().ValuesController;
                values.Cast<ValueController>().Single(v => v.Field.FieldName == "Name").Value = "Гель для душа";
                values.Cast<ValueController>().Single(v => v.Field.FieldName == "Price").Value = 150m;
                Named<Button>(panel, "btnOk").PerformClick();
                Application.DoEvents();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Гель для душа'"));
                Assert.Empty(ShellRun.All<LanbeVex.WinPanel>(browser.Grid));

                // Goes to the name column while keeping the current row, which is the row just
                // added, so Delete removes that row.
                GoToCell(browser, "Наименование", browser.Grid.DataList.IndexOf(browser.Grid.DataList.GetKey(browser.Grid.CurrentCellRowIndex)));
                Tool(browser.ToolStrip, "tsbDelete").PerformClick();
                Application.DoEvents();
                Assert.Equal(0, Count(run, "SELECT COUNT(*) FROM Goods WHERE Name = 'Гель для душа'"));
            }
        }
        [Fact]
        public void GroupsTreeExpandsAndTakesChildsAndContactsFollowThePartnerChosenOnTheLeft()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Группы товаров");
                var tree = Shown<TreeDataObjectBrowserComponent>(run);
                // The tree starts collapsed, with only the top-level groups listed.
                Assert.Equal(new[] { "Косметика", "Парфюмерия" }, Column(tree, "Name"));
                tree.Grid.GoTo(0);
                // A click into the current row starts no edit over it.
                System.Drawing.Rectangle cell = tree.Grid.GetCellDisplayRectangle(0, 0, false);
                Invoke(tree.Grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
                Assert.False(tree.Grid.IsCurrentCellInEditMode);
                // Right expands the current group: its two children are inserted right after it,
                // at level 1.
                Key(tree.Grid, Keys.Right);
                Assert.Equal(new[] { "Косметика", "Уход за волосами", "Уход за телом", "Парфюмерия" }, Column(tree, "Name"));
                Assert.Equal(1, ((IGingerTreeList)tree.Grid.DataList).GetLevel(1));

                tree.Grid.GoTo(1);
                // The new group is given its parent explicitly; expanding row 1 again then shows
                // it between that group's children.
                AnswerValues("Группа", "Шампуни", "Родительская группа", 3);
                Tool(tree.ToolStrip, "tsbAdd").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM GoodsGroups WHERE Name = 'Шампуни' AND ParentID = 3"));
                tree.Grid.GoTo(1);
                Key(tree.Grid, Keys.Right);
                Assert.Equal(new[] { "Косметика", "Уход за волосами", "Шампуни", "Уход за телом", "Парфюмерия" }, Column(tree, "Name"));
                tree.Grid.GoTo(2);
                // Left on a child row collapses its parent, so the new group disappears while the
                // parent row stays.
                Key(tree.Grid, Keys.Left);
                Assert.Equal(new[] { "Косметика", "Уход за волосами", "Уход за телом", "Парфюмерия" }, Column(tree, "Name"));

                Menu(run, "Данные", "Контакты контрагентов");
                var contacts = Shown<ReferenceDataObjectBrowserComponent>(run);
                // IsParentBrowser picks the partner list on the left out of the screen's nested
                // browsers.
                GingerDataObjectsGridBroswer partners = ShellRun.All<GingerDataObjectsGridBroswer>(contacts).Single(b => b.IsParentBrowser);
                Assert.Equal(new[] { "ИП Петров Иван Сергеевич", "ООО \"Ромашка\"" }, Column(partners, "Name"));
                partners.Grid.GoTo(0);
                // Enter on a partner loads only that partner's contacts into the right-hand list.
                Key(partners.Grid, Keys.Enter);
                Assert.Equal(new[] { "Петров Иван" }, Column(contacts, "Name"));
                partners.Grid.GoTo(1);
                Key(partners.Grid, Keys.Enter);
                Assert.Equal(new[] { "Козлов Олег", "Смирнова Анна" }, Column(contacts, "Name"));
                Answer<ValueControllersAutoEditorForm>(form =>
                {
                    form.ValuesController["Name"].Value = "Новиков Пётр";
                    // The dialog is confirmed only when PartnerID was already filled from the
                    // partner chosen on the left. Otherwise it is cancelled, and the database
                    // check below fails.
                    Named<Button>(form, form.ValuesController["PartnerID"].Value == null ? "btnCancel" : "btnOk").PerformClick();
                });
                Tool(contacts.ToolStrip, "tsbAdd").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM PartnerContacts WHERE Name = 'Новиков Пётр' AND PartnerID = 1"));

                // The form has to be active for Focus to take. Back from the contacts grid then
                // moves focus to the partner list.
                run.Form.Activate();
                contacts.Grid.Focus();
                Application.DoEvents();
                Assert.True(contacts.Grid.Focused);
                Key(contacts.Grid, Keys.Back);
                Application.DoEvents();
                Assert.True(partners.Grid.Focused);

                ToolStripButton groups = (ToolStripButton)Tool(contacts.ToolStrip, "tsbShowGroups");
                Assert.True(groups.Visible && groups.Checked);
                // Turning the groups button off shows all four contacts in one list and hides or
                // disposes the partner browser.
                groups.PerformClick();
                Assert.Equal(4, contacts.Grid.DataList.Count);
                Assert.DoesNotContain(ShellRun.All<GingerDataObjectsGridBroswer>(contacts), b => b.IsParentBrowser && !b.IsDisposed && b.Visible);
            }
        }
        [Fact]
        public void ReferenceBooksFilterAndSearchTheirItemsAndAPartnerOpensItsCard()
        {
            using (var run = new ShellRun())
            {
                var popups = new List<string>();
                run.App.MessagePopupOccured += (s, e) => popups.Add(e.Message);

                Menu(run, "Данные", "Справочник товаров");
                var picker = Shown<ReferenceItemSelectControl>(run);
                ReferenceBookListView list = ShellRun.All<ReferenceBookListView>(picker).Single();
                Assert.Equal(3, list.VirtualListSize);
                // In filter mode, the typed text is applied when Space follows it, leaving one
                // item, and the label echoes the filter text.
                Tool(Named<ToolStrip>(picker, "toolStrip1"), "tsbFilterModeEnable").PerformClick();
                Type(list, "шамп");
                Key(list, Keys.Space);
                Assert.Equal(1, list.VirtualListSize);
                Assert.Contains("шамп", Named<Label>(picker, "lblFilterStr").Text);
                list.LocateIndex(0);
                // Confirming an item when no open document can take it gives a popup message
                // instead of an error.
                Named<Button>(picker, "btnOk").PerformClick();
                Application.DoEvents();
                Assert.Contains("Нет документа, принимающего выбранную запись", popups);

                Menu(run, "Данные", "Контрагенты");
                var partners = Shown<ReferenceDataObjectBrowserComponent>(run);
                Assert.Equal(new[] { "ИП Петров Иван Сергеевич", "ООО \"Ромашка\"" }, Column(partners, "Name"));
                Type(partners.Grid, "ООО");
                Assert.Equal("ООО \"Ромашка\"", Current(partners, "Name"));
                // Enter on the found partner opens its card, titled with the partner's name.
                Key(partners.Grid, Keys.Enter);
                Application.DoEvents();
                var card = Shown<DocumentContainer>(run);
                Assert.Equal("Контрагент ООО \"Ромашка\"", card.Document.GetTitleString());
                // Setting a value on the card's controller is written to the database at once,
                // with no save button.
                card.Document.ValuesController["Address"].Value = "г. Москва, ул. Садовая, д. 2";
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Partners WHERE Address = 'г. Москва, ул. Садовая, д. 2'"));
            }
        }
        [Fact]
        public void InvoiceIsCreatedFromTheJournalFilledInItsDocumentRegisteredAndDeleted()
        {
            using (var run = new ShellRun())
            {
                // The SQL and the document title both compare against the date as yyyy-MM-dd text.
                string today = DateTime.Today.ToString("yyyy-MM-dd");
                Menu(run, "Данные", "Накладные");
                var journal = Shown<JournalDataObjectBrowserComponent>(run);
                int before = journal.Grid.DataList.Count;

                // The new-invoice dialog is accepted with its default values; the invoice gets
                // number 2 and today's date.
                Answer<ValueControllersAutoEditorForm>(form => Named<Button>(form, "btnOk").PerformClick());
                Tool(journal.ToolStrip, "Добавить").PerformClick();
                Application.DoEvents();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Invoices WHERE Number = '2' AND InvoiceDate = '" + today + "'"));
                var document = Shown<DocumentContainer>(run);
                Assert.Equal("Накладная № 2 от " + today, document.Document.GetTitleString());
                object id = document.DocumentID;

                // The picker that EditHeaderValue opens is answered by going to the row with key
                // 2L. Both PartnerID and the derived PartnerName follow the choice.
                Answer<FormDataCollectionSelector>(form =>
                {
                    form.Browser.Grid.GoTo(form.Browser.Grid.DataList.IndexOf(2L));
                    Named<Button>(form, "btnSelect").PerformClick();
                });
                EditHeaderValue(document, "PartnerID");
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Invoices WHERE ID = " + id + " AND PartnerID = 2"));
                Assert.Equal("ИП Петров Иван Сергеевич", document.Document.ValuesController.GetValue("PartnerName"));

                var rows = ShellRun.All<DocumentChildTableControllerBrowserComponent>(document).Single();
                // The row dialog gets goods 2, quantity 3 and price 210. The GoodsID field then
                // shows the goods name, not the key.
                Answer<ValueControllersAutoEditorForm>(form =>
                {
                    form.ValuesController["GoodsID"].Value = 2L;
                    form.ValuesController["Quantity"].Value = 3m;
                    form.ValuesController["Price"].Value = 210m;
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Tool(ShellRun.All<ToolStrip>(rows).First(), "tsbAdd").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM InvoiceRows WHERE InvoiceID = " + id + " AND GoodsID = 2 AND Quantity = 3"));
                Assert.Equal("Шампунь 250 мл", rows.TableController.DataFields.Find("GoodsID").GetDisplayValue(2L));

                // The journal does not refresh itself from the document, so it is refreshed before
                // it is read. Worked amount: 3 × 210 = 630.
                journal.Grid.DataList.ExecuteRefresh();
                int row = journal.Grid.DataList.IndexOf(id);
                Assert.Equal(before + 1, journal.Grid.DataList.Count);
                Assert.Equal("630", Convert.ToString(journal.Grid.DataList.GetValue("Amount", row)));

                // Registering sets the flag in the database and makes the document read-only. The
                // shown container is looked up again after registering before it is checked.
                Tool(ShellRun.All<ToolStrip>(document).First(t => t.Items.ContainsKey("tsbRegister")), "tsbRegister").PerformClick();
                Application.DoEvents();
                Assert.Equal(1, Count(run, "SELECT Registered FROM Invoices WHERE ID = " + id));
                document = Shown<DocumentContainer>(run);
                Assert.True(document.Document.IsReadOnly());
                Assert.Equal("Да", document.Document.ValuesController["Registered"].DisplayValue);

                journal.Grid.DataList.ExecuteRefresh();
                row = journal.Grid.DataList.IndexOf(id);
                journal.Grid.GoTo(row);
                // Deleting a registered invoice from the journal leaves it in the database.
                ContextItem(journal, "deleteDocumentMenuItem").PerformClick();
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Invoices WHERE ID = " + id));

                // A second, unregistered invoice is created only so it can be deleted; it must
                // leave both the table and the journal list.
                Answer<ValueControllersAutoEditorForm>(form => Named<Button>(form, "btnOk").PerformClick());
                Tool(journal.ToolStrip, "Добавить").PerformClick();
                Application.DoEvents();
                object second = Shown<DocumentContainer>(run).DocumentID;
                journal.Grid.DataList.ExecuteRefresh();
                journal.Grid.GoTo(journal.Grid.DataList.IndexOf(second));
                ContextItem(journal, "deleteDocumentMenuItem").PerformClick();
                Application.DoEvents();
                Assert.Equal(0, Count(run, "SELECT COUNT(*) FROM Invoices WHERE ID = " + second));
                Assert.Equal(-1, journal.Grid.DataList.IndexOf(second));

                // The period dialog opens with 30. Entering 1 leaves the journal showing only
                // invoices dated today, as many as the database holds for that date.
                Answer<FormDialogInputNumber>(form =>
                {
                    Assert.Equal("30", form.Value);
                    form.Value = "1";
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Tool(journal.ToolStrip, "Период").PerformClick();
                Assert.Equal(Count(run, "SELECT COUNT(*) FROM Invoices WHERE InvoiceDate = '" + today + "'"), journal.Grid.DataList.Count);
                Assert.All(Column(journal, "InvoiceDate"), d => Assert.Equal(today, d));
            }
        }
        [Fact]
        public void GoodsChosenInTheBottomPickerBecomeRowsOfTheOpenInvoice()
        {
            using (var run = new ShellRun())
            {
                // Opening a new invoice from the menu shows the same header dialog, answered with
                // its defaults.
                Answer<ValueControllersAutoEditorForm>(form => Named<Button>(form, "btnOk").PerformClick());
                Menu(run, "Данные", "Новая накладная");
                Application.DoEvents();
                var document = Shown<DocumentContainer>(run);
                var rows = ShellRun.All<DocumentChildTableControllerBrowserComponent>(document).Single();
                // "Подбор" opens the goods picker in the bottom container, which must be at least
                // 200 pixels high to be usable.
                Tool(ShellRun.All<ToolStrip>(rows).First(), "Подбор").PerformClick();
                Application.DoEvents();
                var picker = Shown<ReferenceItemSelectControl>(run);
                Assert.True(run.Find<LanbeVex.TabsContainer>().ContainerBottom.Height >= 200);
                ReferenceBookListView list = ShellRun.All<ReferenceBookListView>(picker).Single();

                foreach (string goods in new[] { "Шампунь 250 мл", "Мыло туалетное" })
                {
                    // Each goods item is located by its text, and its quantity dialog is scheduled
                    // before OK, which opens that dialog.
                    list.LocateIndex(Enumerable.Range(0, list.VirtualListSize).Single(i => list.Items[i].Text == goods));
                    AnswerValues("Количество", 2m);
                    Named<Button>(picker, "btnOk").PerformClick();
                    Application.DoEvents();
                }
                // Both picks land as rows of the open invoice with quantity 2, and no message box
                // says that no document accepts them.
                Assert.Equal(2, Count(run, "SELECT COUNT(*) FROM InvoiceRows WHERE InvoiceID = " + document.DocumentID + " AND Quantity = 2 AND GoodsID IN (1, 2)"));
                Assert.DoesNotContain(run.Boxes, b => b.Contains("Нет документа"));
            }
        }
        [Fact]
        public void SqlWindowRunsAStatementAndReportsNoSuccessForAFailingOne()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<string>();
                run.App.MessageOccured += (s, e) => messages.Add(e.Message);
                // Opening the SQL window first asks for a data connector; the one with ID 1 is
                // chosen.
                Answer<FormDialogSelectValue>(form =>
                {
                    form.ComboBox.SelectedItem = form.ComboBox.Items.Cast<GingerCore.Config.ConfigDataConnector>().Single(c => c.ID == 1);
                    Named<Button>(form, "btnOk").PerformClick();
                });
                // These menu captions come from resources rather than literals.
                Menu(run, WeldaRel.Properties.Resources.strHelp, WeldaRel.Properties.Resources.strQueryDB);
                var editor = Shown<WeldaRel.Config.CodeEditorSQL>(run);
                ToolStripItem execute = Tool(ShellRun.All<ToolStrip>(editor).First(), "tsbExecute");

                // A misspelled statement must not produce the success message.
                editor.CommandText = "SELEC 1";
                execute.PerformClick();
                Assert.DoesNotContain("Команда выполнена успешно", messages);
                // A valid UPDATE reports success and is written to the database.
                editor.CommandText = "UPDATE Goods SET Price = 46 WHERE ID = 1";
                execute.PerformClick();
                Assert.Contains("Команда выполнена успешно", messages);
                Assert.Equal(1, Count(run, "SELECT COUNT(*) FROM Goods WHERE ID = 1 AND Price = 46"));
            }
        }
        [Fact]
        public void PickersReturnTheChosenRowAndTheMarkedRecords()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Контакты контрагентов");
                var contacts = Shown<ReferenceDataObjectBrowserComponent>(run);
                contacts.Grid.GoTo(Array.IndexOf(Column(contacts, "Name"), "Смирнова Анна"));
                // Enter on a contact opens its card, titled with the contact's name.
                Key(contacts.Grid, Keys.Enter);
                Application.DoEvents();
                var card = Shown<DocumentContainer>(run);
                Assert.Equal("Контакт Смирнова Анна", card.Document.GetTitleString());

                // Inside the partner picker, the text filter leaves one row; that row is selected
                // and returned with the dialog's button.
                Answer<Form>(form =>
                {
                    DataRowSelector selector = ShellRun.All<DataRowSelector>(form).Single();
                    ToolStrip strip = Named<ToolStrip>(selector, "toolStrip1");
                    ((ToolStripTextBox)Tool(strip, "toolStripTextBox1")).Text = "Петров";
                    Tool(strip, "tsbFilterApply").PerformClick();
                    ListView rows = Named<ListView>(selector, "listView1");
                    Assert.Equal(1, rows.VirtualListSize);
                    rows.SelectedIndices.Add(0);
                    Named<Button>(selector, "button1").PerformClick();
                });
                EditHeaderValue(card, "PartnerID");
                // Count returns the PartnerID value here, showing that the contact moved to
                // partner 2.
                Assert.Equal(2, Count(run, "SELECT PartnerID FROM PartnerContacts WHERE Name = 'Смирнова Анна'"));

                IDataTableController goods = (IDataTableController)run.App.GetDataController(104);
                IGingerDataObjectsCollection list = goods.CreateView();
                Answer<FormDataCollectionSelector>(form =>
                {
                    GingerDataObjectsGridBroswer browser = form.Browser;
                    int check = browser.Grid.Columns.Cast<DataGridViewColumn>().Single(c => c is DataGridViewCheckBoxColumn).Index;
                    // Check-box clicks on the rows for keys 3 and 1 add both records to the marked
                    // list below the grid.
                    Invoke(browser.Grid, "OnCellContentClick", new DataGridViewCellEventArgs(check, list.IndexOf(3L)));
                    Invoke(browser.Grid, "OnCellContentClick", new DataGridViewCellEventArgs(check, list.IndexOf(1L)));
                    SelectedItemsGridControl marked = ShellRun.All<SelectedItemsGridControl>(browser).Single();
                    Assert.Equal(2, ShellRun.All<DataGridView>(marked).Single().RowCount);
                    Named<Button>(form, "btnSelect").PerformClick();
                });
                Assert.True(run.App.VisualComponentsManager.SelectFromDataCollection(list, goods.Configuration, out GingerContext current, -1, DataBrowserSelectionMode.Multi));
                // The selection array keeps the order of marking: 3 and then 1.
                Assert.Equal(new object[] { 3L, 1L }, ((IGingerDataArraySelector)list).GetSelectionArray());

                // Escape closes the picker as a cancel: the call returns false and the context
                // comes back empty.
                Answer<FormDataCollectionSelector>(form => Key(form.Browser.Grid, Keys.Escape));
                Assert.False(run.App.VisualComponentsManager.SelectFromDataCollection(list, goods.Configuration, out current, list.IndexOf(2L), DataBrowserSelectionMode.Single));
                Assert.True(current.IsEmpty);
            }
        }
        [Fact]
        public void ExtendedFiltersAreSavedAndLoadedAndColourConditionsAreKeptPerConfiguration()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Товары (просмотр)");
                var browser = Shown<DataObjectsBrowserComponent>(run);
                var filter = (ToolStripDropDownItem)Tool(browser.ToolStrip, "tsbFilter");

                Item(filter, "tsmExtendedFilterTop").PerformClick();
                DataFieldFilterBuilderControl top = ShellRun.All<DataFieldFilterBuilderControl>(browser).Single();
                ComboBox fields = Named<ComboBox>(top, "cmbField");
                fields.SelectedIndex = fields.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Цена");
                DataFieldFilterTokenEditControl token = ShellRun.All<DataFieldFilterTokenEditControl>(top).Single();
                ComboBox methods = Named<ComboBox>(token, "cmbMethod");
                // Top filter Price >= 200 leaves the two dearer goods.
                SelectMethod(methods, GingerCore.Data.TokenMethod.GreaterOrEqual);
                Named<TextBox>(token, "tbValue").Text = "200";
                Named<Button>(top, "btnAdd").PerformClick();
                Assert.Equal(new[] { "Туалетная вода 50 мл", "Шампунь 250 мл" }, Column(browser, "Name"));

                // Save asks for a name, so the name dialog is scheduled before the click. After
                // Clear, Load with that name brings back the two-row result.
                Answer<FormDialogInputString>(form =>
                {
                    Named<TextBox>(form, "tbValue").Text = "Дорогие";
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Named<Button>(top, "btnSave").PerformClick();
                Named<Button>(top, "btnClear").PerformClick();
                Assert.Equal(3, browser.Grid.DataList.Count);
                Answer<FormDialogSelectValue>(form =>
                {
                    form.ComboBox.SelectedItem = "Дорогие";
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Named<Button>(top, "btnLoad").PerformClick();
                Assert.Equal(2, browser.Grid.DataList.Count);

                // Switching to the vertical builder removes the top one, but the filter already
                // applied stays in force.
                Item(filter, "tsmExtendedFilter").PerformClick();
                Assert.Empty(ShellRun.All<DataFieldFilterBuilderControl>(browser));
                DataFieldFilterBuilderVertControl right = ShellRun.All<DataFieldFilterBuilderVertControl>(browser).Single();
                Assert.Equal(2, browser.Grid.DataList.Count);
                // The drop-down is opened around the clear item's click and closed afterwards.
                filter.ShowDropDown();
                Item(filter, "clearFilterToolStripMenuItem").PerformClick();
                filter.HideDropDown();
                Assert.Equal(3, browser.Grid.DataList.Count);
                Item(filter, "tsmExtendedFilter").PerformClick();
                right = ShellRun.All<DataFieldFilterBuilderVertControl>(browser).Single();
                ComboBox rightFields = Named<ComboBox>(right, "comboBoxFieldSelect");
                rightFields.SelectedIndex = rightFields.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Наименование");
                // The lower-case name condition "мыло" finds the capitalised goods name.
                Named<TextBox>(right, "tbText").Text = "мыло";
                Named<Button>(right, "btnAddFilterCondition").PerformClick();
                Assert.Equal(new[] { "Мыло туалетное" }, Column(browser, "Name"));
                filter.ShowDropDown();
                Item(filter, "clearFilterToolStripMenuItem").PerformClick();
                filter.HideDropDown();

                Tool(browser.ToolStrip, "tsbBrush").PerformClick();
                ConditionEditor colours = ShellRun.All<ConditionEditor>(browser).Single();
                Tool(Named<ToolStrip>(colours, "toolStrip1"), "tsbAdd").PerformClick();
                ComboBox field = Named<ComboBox>(colours, "cmbField");
                field.SelectedIndex = field.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Цена");
                ComboBox method = Named<ComboBox>(colours, "cmbMethod");
                SelectMethod(method, GingerCore.Data.TokenMethod.GreaterOrEqual);
                Named<TextBox>(colours, "tbValue").Text = "1000";
                Named<ComboBox>(colours, "cmbStyle").SelectedIndex = (int)StyleFont.Bold;
                var formatter = (IDataListColorFormatter)browser.Grid.DataList;
                DataField price = browser.Grid.DataList.DataFields.Find("Price");
                // A colour condition Price >= 1000 in bold applies to the row with key 3 and not
                // to the row with key 1.
                Assert.True(formatter.CheckColors(price, browser.Grid.DataList.IndexOf(3L), new ColorsValue(), out ColorsValue colors));
                Assert.False(formatter.CheckColors(price, browser.Grid.DataList.IndexOf(1L), new ColorsValue(), out colors));

                // After a restart, the colour condition and its bold style are still there.
                run.Close();
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                Menu(run, "Данные", "Товары (просмотр)");
                browser = Shown<DataObjectsBrowserComponent>(run);
                formatter = (IDataListColorFormatter)browser.Grid.DataList;
                price = browser.Grid.DataList.DataFields.Find("Price");
                Assert.True(formatter.CheckColors(price, browser.Grid.DataList.IndexOf(3L), new ColorsValue(), out colors));
                Assert.Equal(StyleFont.Bold, ((IColorFormatEditable)browser.Grid.DataList).ColorFormatBuilder.Conditions.Single().Style);
            }
        }
        [Fact]
        public void GoodsTableFindsFiltersColoursSetsItsColumnsAndPackEditsInTheTable()
        {
            using (var run = new ShellRun())
            {
                Menu(run, "Данные", "Товары (таблица)");
                var table = Shown<TableControllerBrowser>(run);
                GridViewBase view = ShellRun.All<GridViewBase>(table).Single();
                DataGridView grid = ShellRun.All<WeldaRel.Grids.GingerDataGridView>(view).First();
                // The table's tool strip is the one that holds tsbFind.
                ToolStrip tools = ShellRun.All<ToolStrip>(table).First(t => t.Items.ContainsKey("tsbFind"));
                Assert.Equal(3, grid.RowCount);

                Tool(tools, "tsbFind").PerformClick();
                // The search form is not modal: it is already listed after the click, needs no
                // Answer, and is closed by the test.
                FormSearchData search = Application.OpenForms.OfType<FormSearchData>().Single();
                Named<TextBox>(search, "tbText").Text = "вода";
                Named<Button>(search, "btnFind").PerformClick();
                Assert.Equal("Туалетная вода 50 мл", view.GetDataView()[grid.CurrentCell.RowIndex]["Name"]);
                search.Close();

                // Filter Price < 1000 leaves two rows. It is saved, cleared and loaded like the
                // browser's top filter, and clicking tsbFilter again closes the builder and shows
                // all three rows.
                Tool(tools, "tsbFilter").PerformClick();
                DataFieldFilterBuilderControl filter = ShellRun.All<DataFieldFilterBuilderControl>(view).Single();
                ComboBox fields = Named<ComboBox>(filter, "cmbField");
                fields.SelectedIndex = fields.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Цена");
                DataFieldFilterTokenEditControl token = ShellRun.All<DataFieldFilterTokenEditControl>(filter).Single();
                SelectMethod(Named<ComboBox>(token, "cmbMethod"), GingerCore.Data.TokenMethod.Less);
                Named<TextBox>(token, "tbValue").Text = "1000";
                Named<Button>(filter, "btnAdd").PerformClick();
                Assert.Equal(2, view.GetDataView().Count);
                Answer<FormDialogInputString>(form =>
                {
                    Named<TextBox>(form, "tbValue").Text = "Недорогие";
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Named<Button>(filter, "btnSave").PerformClick();
                Named<Button>(filter, "btnClear").PerformClick();
                Assert.Equal(3, view.GetDataView().Count);
                Answer<FormDialogSelectValue>(form =>
                {
                    form.ComboBox.SelectedItem = "Недорогие";
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Named<Button>(filter, "btnLoad").PerformClick();
                Assert.Equal(2, view.GetDataView().Count);
                Tool(tools, "tsbFilter").PerformClick();
                Assert.Equal(3, view.GetDataView().Count);

                // The colour dialog is closed without OK; the condition is still kept by the view.
                Answer<Form>(form =>
                {
                    ConditionEditor colours = ShellRun.All<ConditionEditor>(form).Single();
                    Tool(Named<ToolStrip>(colours, "toolStrip1"), "tsbAdd").PerformClick();
                    ComboBox field = Named<ComboBox>(colours, "cmbField");
                    field.SelectedIndex = field.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Цена");
                    SelectMethod(Named<ComboBox>(colours, "cmbMethod"), GingerCore.Data.TokenMethod.GreaterOrEqual);
                    Named<TextBox>(colours, "tbValue").Text = "1000";
                    Named<ComboBox>(colours, "cmbStyle").SelectedIndex = (int)StyleFont.Bold;
                    form.Close();
                });
                Tool(tools, "tsbColorFormatting").PerformClick();
                Assert.Equal("Price", view.Conditions.Single().FieldName);

                // Unticking colVisible for the unit row in the settings dialog hides that grid
                // column.
                Answer<FormSettingsFieldSetEdit>(form =>
                {
                    DataGridView columns = Named<DataGridView>(form, "gridFields");
                    DataGridViewRow unit = columns.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["colCaption"].Value) == "Ед. изм.");
                    unit.Cells["colVisible"].Value = false;
                    Named<Button>(form, "btnOk").PerformClick();
                });
                Tool(tools, "tsbPreferences").PerformClick();
                Assert.False(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Ед. изм.").Visible);

                grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "НДС, %").Index, 0];
                grid.SelectAll();
                Answer<PackEditForm>(form =>
                {
                    ShellRun.All<InputValueCtrl>(form).Single().Controller.Value = 20;
                    Named<Button>(form, "btnOk").PerformClick();
                });
                var editUtils = (ToolStripDropDownItem)Tool(tools, "tsbEditUtils");
                editUtils.ShowDropDown();
                // The pack edit item has to be enabled while the VAT column is current and all
                // rows are selected. It sets 20 on all three rows.
                Assert.True(Item(editUtils, "packEditToolStripMenuItem").Enabled);
                Item(editUtils, "packEditToolStripMenuItem").PerformClick();
                editUtils.HideDropDown();
                Assert.Equal(3, Count(run, "SELECT COUNT(*) FROM Goods WHERE VatRate = 20"));

                // After a restart, both the bold colour condition and the hidden unit column are
                // still there.
                run.Close();
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                Menu(run, "Данные", "Товары (таблица)");
                view = ShellRun.All<GridViewBase>(Shown<TableControllerBrowser>(run)).Single();
                grid = ShellRun.All<WeldaRel.Grids.GingerDataGridView>(view).First();
                Assert.Equal(StyleFont.Bold, view.Conditions.Single().Style);
                Assert.False(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Ед. изм.").Visible);
            }
        }
    }
}
