/*
 * Drives the application's developer mode end to end through its WinForms UI: each test opens a
 * copy of the sample project in a ShellRun, clicks developer menu items and toolbar buttons, and
 * checks the configuration objects, the dataset and the files that result. Modal dialogs block the
 * calling code, so every answer is registered with OnDialog before the click that opens the
 * dialog. A WinForms timer then finds the dialog from inside its message loop and answers it.
 * Helpers nest the same way: an answer may itself register the answer for the next dialog it will
 * open. Several tests close and restart the shell to check what was written to disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using WeldaRel.Config;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test, so every test gets its own
    /// temporary folder and its own copy of the project, and Dispose removes that folder after the
    /// test.
    /// </summary>
    public class DeveloperTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the folder name keeps runs that happen at the same time from sharing
        /// files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "weldarel-dev-" + Guid.NewGuid().ToString("N"));
        private readonly string _project;

        /// <summary>
        /// Copies the sample project into the temporary folder so the tests save into the copy,
        /// never into the sample itself.
        /// </summary>
        public DeveloperTests()
        {
            Directory.CreateDirectory(_folder);
            _project = Path.Combine(_folder, "demo.xml");
            File.Copy(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"), _project);
        }

        public void Dispose()
        {
            // Deletes recursively, because the tests add exports, runtime files and child
            // configurations next to the project.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Answers the next modal window that matches, once it is shown.
        /// </summary>
        private static void OnDialog(Func<Form, bool> match, Action<Form> answer)
        {
            // A System.Windows.Forms.Timer ticks on the UI thread, so it also fires inside a modal
            // dialog's message loop or a DoEvents call. That is what lets it answer a dialog whose
            // ShowDialog call is still blocking the test.
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                // LastOrDefault takes the most recently opened visible modal form that matches,
                // which is the dialog on top when dialogs are nested.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && match(f));
                if (dialog == null)
                {
                    // No matching dialog yet: keep waiting for the next tick.
                    return;
                }
                // The timer is stopped and disposed before the answer runs, so each registration
                // answers exactly one dialog even if the answer opens another matching one.
                timer.Stop();
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        private static void TypeInto<T>(string text) where T : Form
        {
            // Fills the first text box of the next dialog of type T and confirms it with its btnOk
            // button.
            OnDialog(f => f is T, f =>
            {
                ShellRun.All<TextBox>(f).First().Text = text;
                ShellRun.All<Button>(f).Single(b => b.Name == "btnOk").PerformClick();
            });
        }

        private static void AcceptPropertiesDialog()
        {
            // Matches the next modal dialog that contains a properties editor and accepts it
            // unchanged with btnApply.
            OnDialog(f => ShellRun.All<ConfigComponentPropertiesEditor>(f).Any(), f => ShellRun.All<Button>(f).First(b => b.Name == "btnApply").PerformClick());
        }

        private static ToolStripMenuItem DeveloperMenu(ShellRun run)
        {
            // The developer menu is found by its resource caption; Single throws if the main menu
            // has no such item or more than one.
            return run.Find<MenuStrip>().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == WeldaRel.Properties.Resources.strDevelope);
        }

        private static void Click(ShellRun run, string text)
        {
            // The item is chosen by its visible text, so callers pass either a resource string or
            // a literal caption. DoEvents then lets the messages queued by the click run before
            // the test checks anything.
            DeveloperMenu(run).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
            Application.DoEvents();
        }

        private static void Press(Control control, Keys key)
        {
            // OnKeyDown is protected, so it is called by reflection to raise KeyDown on the list
            // as if the key had been pressed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Picks the item in the next list of configuration items and confirms it.
        /// </summary>
        private static void PickItem(int id)
        {
            // Used when no OK button is visible: the list is then expected to confirm its
            // selection on Return.
            OnDialog(f => ShellRun.All<ConfigObjectListView>(f).Any(), f =>
            {
                ConfigObjectListView list = ShellRun.All<ConfigObjectListView>(f).Single();
                // LocateID selects the row of the configuration item with this ID before it is
                // confirmed.
                list.LocateID(id);
                Button ok = ShellRun.All<Button>(f).FirstOrDefault(b => b.Visible && b.DialogResult == DialogResult.OK);
                if (ok != null)
                {
                    ok.PerformClick();
                }
                else
                {
                    Press(list, Keys.Return);
                }
            });
        }

        /// <summary>
        /// In the properties dialog of a new item: edits one property with its editor, then OK.
        /// </summary>
        private static void EditInPropertiesDialog(string propertyName, Action answerEditor)
        {
            // The caller's answerEditor must register its answer before btnEdit is clicked,
            // because btnEdit opens the property's own modal editor and blocks until that editor
            // is answered.
            OnDialog(f => ShellRun.All<ConfigComponentPropertiesEditor>(f).Any(), f =>
            {
                DataGridView grid = ShellRun.All<DataGridView>(f).Single();
                // Each grid row carries its ConfigComponentProperty in Tag, and the row is matched
                // on PropertyName. Column 1 is made current so btnEdit acts on that row.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((ConfigComponentProperty)r.Tag).PropertyName == propertyName);
                grid.CurrentCell = row.Cells[1];
                answerEditor();
                ShellRun.All<Button>(f).Single(b => b.Name == "btnEdit").PerformClick();
                ShellRun.All<Button>(f).Single(b => b.Name == "btnApply").PerformClick();
            });
        }

        /// <summary>
        /// Presses the edit button of a property row in an item's editor tab.
        /// </summary>
        private static void EditInItemEditor(ShellRun run, ConfigItem item, string propertyName)
        {
            // Finds the editor tab showing this exact item among all editors on the main form,
            // then its single property grid.
            ConfigItemEditor editor = ShellRun.All<ConfigItemEditor>(run.Form).Single(e => e.Item == item);
            DataGridView grid = ShellRun.All<DataGridView>(editor).Single();
            // Column 1 holds the property name.
            int row = Enumerable.Range(0, grid.RowCount).Single(i => (string)grid.Rows[i].Cells[1].Value == propertyName);
            // OnCellContentClick is protected, so it is invoked by reflection with column 3 to
            // raise CellContentClick as a click on that row's edit cell would. A dialog answer
            // must already be registered if the edit opens one.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(3, row) });
            Application.DoEvents();
        }

        /// <summary>
        /// Depth-first search over nodes already present in the tree, comparing each node's Tag
        /// with the item. It returns null when no loaded node holds the item.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, ConfigItem item)
        {
            foreach (TreeNode node in nodes)
            {
                if (item.Equals(node.Tag))
                {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, item);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes names and values as alternating arguments, so Context("DisplayName", "X") adds one
        /// entry. An odd number of arguments fails on the missing last value.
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

        private static void NodeClick(TreeView tree, TreeNode node)
        {
            // Raises NodeMouseClick for a left single click on the node through the protected
            // OnNodeMouseClick. A plain selection does not raise that event.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
            Application.DoEvents();
        }

        private static void SelectType(Type type)
        {
            // Answers the value selection dialog with a Type object, so the combo box items are
            // expected to be Types.
            OnDialog(f => f is FormDialogSelectValue, f =>
            {
                ((FormDialogSelectValue)f).ComboBox.SelectedItem = type;
                ShellRun.All<Button>(f).Single(b => b.Name == "btnOk").PerformClick();
            });
        }

        /// <summary>
        /// Edits one property in a properties editor that is on screen.
        /// </summary>
        private static void EditProperty(ConfigComponentPropertiesEditor editor, string propertyName)
        {
            // Puts the current cell on the named property and clicks btnEdit. The answer for the
            // editor it opens must be registered first.
            DataGridView grid = ShellRun.All<DataGridView>(editor).Single();
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((ConfigComponentProperty)r.Tag).PropertyName == propertyName).Cells[1];
            ShellRun.All<Button>(editor).Single(b => b.Name == "btnEdit").PerformClick();
        }

        [Fact]
        public void TreeAddsEachItemKindEditsDeletesAndSavesTheProject()
        {
            // developeMode: true opens the shell with the developer menu that Click relies on.
            using (var run = new ShellRun(_project, developeMode: true))
            {
                ConfigurationManager config = run.App.ConfigManager;
                Click(run, WeldaRel.Properties.Resources.strConfigObjectsView);
                ConfigurationTreeViewControl tree = run.Find<ConfigurationTreeViewControl>();
                ToolStrip toolbar = ShellRun.All<ToolStrip>(tree).First();
                ToolStripDropDownButton add = toolbar.Items.OfType<ToolStripDropDownButton>().Single();
                // Every kind in the add drop-down is exercised, so new kinds added to the menu are
                // covered by this loop without changing the test.
                ToolStripMenuItem[] kinds = add.DropDownItems.OfType<ToolStripMenuItem>().ToArray();
                foreach (ToolStripMenuItem kind in kinds)
                {
                    // Answers are queued in the order the dialogs appear after kind.PerformClick:
                    // first the name input, then the properties dialog of the new item.
                    TypeInto<FormDialogInputString>("Новый " + kind.Text);
                    if (kind.Text == "Команда")
                    {
                        // A command needs a data connector, so its DataConnectorID is set by
                        // picking item 1 from the list dialog.
                        EditInPropertiesDialog("DataConnectorID", () => PickItem(1));
                    }
                    else if (kind.Text == "Компонент")
                    {
                        // A component needs a type, so the nested TypeSelector answer chooses
                        // HelperTableControllerBrowser.
                        EditInPropertiesDialog("ComponentType", () => OnDialog(f => ShellRun.All<TypeSelector>(f).Any(), f =>
                        {
                            TypeSelector selector = ShellRun.All<TypeSelector>(f).Single();
                            selector.SetSelectedType(typeof(HelperTableControllerBrowser));
                            ShellRun.All<Button>(selector).Single(b => b.Name == "btnSelect").PerformClick();
                        }));
                    }
                    else
                    {
                        AcceptPropertiesDialog();
                    }
                    kind.PerformClick();
                    Application.DoEvents();
                }
                // Collects the new items from all collections by their prefixed names. The
                // equality check below then proves that each kind produced exactly one item.
                ConfigItem[] added = config.CollectionWrappersDict.Values.SelectMany(c => config.GetConfigItemsOfType(c.StoredType, true)).Where(i => kinds.Any(k => i.DisplayName == "Новый " + k.Text)).ToArray();
                Assert.Equal(kinds.Length, added.Length);

                var command = (ConfigCommand)added.Single(i => i is ConfigCommand);
                Assert.Equal(1, command.DataConnectorID);
                // Adding the command opened an SQL editor for it. Applying the editor's text must
                // write it back into CommandText.
                CodeEditorSQL sqlEditor = run.Find<CodeEditorSQL>(e => e.Command == command);
                sqlEditor.CommandText = "SELECT * FROM Goods WHERE Price > 100";
                ShellRun.All<ToolStrip>(sqlEditor).First().Items["tsbApply"].PerformClick();
                Assert.Equal("SELECT * FROM Goods WHERE Price > 100", command.CommandText);

                var component = (ConfigGingerComponent)added.Single(i => i is ConfigGingerComponent);
                // ComponentType holds a type name that Type.GetType must resolve, with throwing
                // enabled, to the chosen type.
                Assert.Equal(typeof(HelperTableControllerBrowser), Type.GetType(component.ComponentType, true));
                // The list answer is registered before the edit click that opens the list.
                PickItem(2);
                EditInItemEditor(run, component, "ConfigTableControllerID");
                // The component stores the edited value as name=value text in ComponentProperties.
                Assert.Equal("ConfigTableControllerID=2", component.ComponentProperties);

                var menu = (ConfigMenuItem)added.Single(i => i is ConfigMenuItem);
                PickItem(1);
                EditInItemEditor(run, menu, "ParentMenuItemID");
                OnDialog(f => f is FormDialogSelectValue, f =>
                {
                    ((FormDialogSelectValue)f).ComboBox.SelectedItem = "TabProperties";
                    ShellRun.All<Button>(f).Single(b => b.Name == "btnOk").PerformClick();
                });
                EditInItemEditor(run, menu, "Action");
                TypeInto<FormDialogInputNumber>(component.ID.ToString());
                EditInItemEditor(run, menu, "ConfigObjectID");
                TypeInto<FormDialogInputNumber>("9");
                EditInItemEditor(run, menu, "DisplayOrder");
                // ContextRequied is edited without answering any dialog, and the assertion expects
                // true afterwards.
                EditInItemEditor(run, menu, "ContextRequied");
                // Checks all five menu edits in one comparison: parent 1, action TabProperties,
                // the new component's ID, display order 9 and the context flag.
                Assert.Equal(new object[] { 1, MenuActionType.TabProperties, component.ID, 9, true }, new object[] { menu.ParentMenuItemID, menu.Action, menu.ConfigObjectID, menu.DisplayOrder, menu.ContextRequied });

                TreeView treeView = ShellRun.All<TreeView>(tree).Single();
                ConfigItem assembly = added.Single(i => i is ConfigAssembly);
                // Deleting from the context menu works on the selected node. The item must then be
                // gone from the collection and from the tree.
                treeView.SelectedNode = FindNode(treeView.Nodes, assembly);
                treeView.ContextMenuStrip.Items["menuDelete"].PerformClick();
                Assert.Null(config.Assemblies.Find(assembly.ID));
                Assert.Null(FindNode(treeView.Nodes, assembly));

                treeView.SelectedNode = FindNode(treeView.Nodes, component);
                treeView.ContextMenuStrip.Items["copyIDToClipboard"].PerformClick();
                Assert.Equal(component.ID.ToString(), Clipboard.GetText());

                // The tree toolbar's first button saves. Its confirmation message is captured in
                // run.Boxes instead of being shown.
                toolbar.Items["toolStripButton1"].PerformClick();
                Assert.Contains(run.Boxes, b => b.Contains("Изменения записаны"));
                // The XML of the saved dataset is kept so the restart below can prove that loading
                // gives back the same content.
                string saved = run.App.ConfigDeveloper.ConfigDataSet.GetXml();
                run.Close();

                run.Start(_project, true);
                Assert.Equal(saved, run.App.ConfigDeveloper.ConfigDataSet.GetXml());
                ToolStripMenuItem main = (ToolStripMenuItem)run.Find<MenuStrip>().Items[0];
                // The new menu item appears under the first main menu after restart, so saved menu
                // items are built into the running UI.
                Assert.Contains(main.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Новый Меню");

                // After the restart the command is found again by its ID, renamed through
                // SaveItemChanges, and Boxes is cleared so the next check sees only messages
                // raised while closing.
                ConfigItem renamed = run.App.ConfigManager.Commands.Find(command.ID);
                renamed.DisplayName = "Команда после перезапуска";
                Assert.True(run.App.ConfigDeveloper.SaveItemChanges(renamed, out string error));
                run.Boxes.Clear();
                run.Close();
                // Closing with unsaved changes asks whether to save the configuration. The file
                // then contains the new name, so that answer saved it.
                Assert.Contains(run.Boxes, b => b.Contains("Сохранить конфигурацию?"));
                Assert.Contains("Команда после перезапуска", File.ReadAllText(_project));
            }
        }
        [Fact]
        public void DatasetBrowserExportsImportsMergesAndSetsTheAccount()
        {
            string runtime = Path.Combine(_folder, "demo.gcfg");
            string export = Path.Combine(_folder, "export.xml");
            string fields = Path.Combine(_folder, "fields.xml");
            string item = Path.Combine(_folder, "item.txt");
            string external = Path.Combine(_folder, "external.xml");
            // A tab-separated file of property names and values for a single field, loaded later
            // by the single-object import.
            File.WriteAllLines(item, new[] { "DisplayName\tМасса нетто", "ColumnName\tNetWeight", "Caption\tМасса, кг" });
            // An external configuration that reuses field ID 2 and adds script 250, to check that
            // an external load replaces and adds items.
            File.WriteAllText(external, "<GingerConfiguration><DataFields><ID>2</ID><DisplayName>Единица</DisplayName><ColumnName>Unit</ColumnName></DataFields>"
                + "<Scripts><ID>250</ID><DisplayName>Внешний скрипт</DisplayName></Scripts></GingerConfiguration>");
            using (var run = new ShellRun(_project, developeMode: true))
            {
                ConfigurationManager config = run.App.ConfigManager;
                Click(run, WeldaRel.Properties.Resources.strConfigDataset);
                ConfigDatasetTreeView tables = run.Find<ConfigDatasetTreeView>();
                TreeNode fieldsNode = tables.Nodes.Cast<TreeNode>().Single(n => n.Text == "Поля данных");
                // Clicking the fields node opens the objects browser. Its virtual list shows one
                // row per field.
                NodeClick(tables, fieldsNode);
                ConfigObjectsBrowser browser = run.Find<ConfigObjectsBrowser>();
                int fieldCount = config.DataFields.Count;
                Assert.Equal(fieldCount, browser.ObjectListView.VirtualListSize);

                ToolStrip bar = ShellRun.All<ToolStrip>(browser).First();
                // The properties answer, with its nested name input, is registered before
                // toolStripButton1 adds the field. The new field then becomes the browser's
                // selection.
                EditInPropertiesDialog("DisplayName", () => TypeInto<FormDialogInputString>("Вес"));
                bar.Items["toolStripButton1"].PerformClick();
                ConfigDataField weight = config.DataFields.GetItems().Single(f => f.DisplayName == "Вес");
                Assert.Same(weight, browser.SelectedItem);
                // tsbShowProperties opens an editor inside the browser. The value for the
                // ColumnName editor is registered before EditProperty opens it.
                bar.Items["tsbShowProperties"].PerformClick();
                TypeInto<FormDialogInputString>("Weight");
                EditProperty(ShellRun.All<ConfigComponentPropertiesEditor>(browser).Single(), "ColumnName");
                Assert.Equal("Weight", weight.ColumnName);

                fieldsNode.Expand();
                NodeClick(tables, fieldsNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Вес"));
                // Clicking the field's tree node opens a separate editor tab for the same item.
                // The tab is told apart from the browser's own editor by not being contained in
                // the browser.
                ConfigComponentPropertiesEditor tab = run.Find<ConfigComponentPropertiesEditor>(e => e.ConfigItemInEdit == weight && !browser.Contains(e));
                TypeInto<FormDialogInputString>("Масса брутто, кг");
                EditProperty(tab, "Description");
                ShellRun.All<Button>(tab).Single(b => b.Name == "btnApply").PerformClick();
                Assert.Equal("Масса брутто, кг", weight.Description);

                // Each file dialog answer is registered before the menu click that opens the
                // dialog.
                ShellRun.AnswerFileDialog(runtime);
                Click(run, WeldaRel.Properties.Resources.strConfigurationExportRuntime);
                ShellRun.AnswerFileDialog(export);
                Click(run, WeldaRel.Properties.Resources.strConfigurationExportProject);
                DataSet exported = config.ProduceConfigDataSet();
                // ProduceConfigDataSet supplies the table structure and primary keys. IgnoreSchema
                // reads the export's rows into those tables, and Rows.Find needs those keys.
                exported.ReadXml(export, XmlReadMode.IgnoreSchema);
                Assert.Equal("Масса брутто, кг", exported.Tables["DataFields"].Rows.Find(weight.ID)["Description"]);

                SelectType(typeof(ConfigDataField));
                ShellRun.AnswerFileDialog(fields);
                Click(run, "Выгрузить таблицу конфигурации");
                // Field 3 is deleted after the export, so the table reload can restore it under
                // its own ID.
                browser.ObjectListView.LocateID(3);
                bar.Items["toolStripButton2"].PerformClick();
                Assert.Null(config.DataFields.Find(3));
                SelectType(typeof(ConfigDataField));
                ShellRun.AnswerFileDialog(fields);
                Click(run, "Загрузить таблицу конфигурации");
                Assert.Equal("Price", config.DataFields.Find(3).ColumnName);
                // With n fields at the start, n + 1 exist after adding the weight field and were
                // exported; n remain after deleting ID 3. The expected 2(n + 1) - 1 counts all n +
                // 1 imported rows as added: for n = 4 that is 4 + 5 = 9. The popup reports the IDs
                // already taken, such as the weight field's.
                Assert.Equal(2 * (fieldCount + 1) - 1, config.DataFields.Count);
                Assert.Contains(ShellRun.All<Control>(Application.OpenForms.OfType<FormPopupInfo>().Single()), c => c.Text.Contains("Код " + weight.ID + " уже занят объектом \"Вес\""));

                SelectType(typeof(ConfigDataField));
                ShellRun.AnswerFileDialog(item);
                Click(run, "Загрузить объект конфигурации");
                ConfigDataField net = config.DataFields.GetItems().Single(f => f.DisplayName == "Масса нетто");
                // The single-object import reads one field from the tab-separated name and value
                // lines written above.
                Assert.Equal(new[] { "NetWeight", "Масса, кг" }, new[] { net.ColumnName, net.Caption });

                ShellRun.AnswerFileDialog(external);
                Click(run, WeldaRel.Properties.Resources.strConfigurationLoadExternal);
                // The external load replaced field 2's name and added script 250.
                Assert.Equal("Единица", run.App.ConfigManager.DataFields.Find(2).DisplayName);
                Assert.Equal("Внешний скрипт", run.App.ConfigManager.Scripts.Find(250).DisplayName);

                // Registered before the properties menu click; the nested answer sets
                // ConfigurationVersion to 2 through its editor.
                OnDialog(f => ShellRun.All<ConfigComponentPropertiesEditor>(f).Any(), f =>
                {
                    TypeInto<FormDialogInputString>("2");
                    EditProperty(ShellRun.All<ConfigComponentPropertiesEditor>(f).Single(), "ConfigurationVersion");
                    ShellRun.All<Button>(f).Single(b => b.Name == "btnApply").PerformClick();
                });
                Click(run, WeldaRel.Properties.Resources.strConfigurationProperties);
                OnDialog(f => f is FormEditConfigUser, f =>
                {
                    ((FormEditConfigUser)f).UserName = "admin";
                    ((FormEditConfigUser)f).UserPass = "secret";
                    ShellRun.All<Button>(f).Single(b => b.Name == "btnOk").PerformClick();
                });
                Click(run, WeldaRel.Properties.Resources.strConfigurationAccount);
                // No pending changes after setting the account, so these commands saved the
                // dataset.
                Assert.False(run.App.ConfigDeveloper.ConfigDataSet.HasChanges());
                run.Close();

                run.Start(_project, true);
                Assert.Equal(new[] { "2", "admin", "secret" }, new[] { run.App.ConfigManager.ConfigurationVersion, run.App.ConfigManager.ConfigurationUser, run.App.ConfigManager.ConfigurationPass });
                // The restart keeps 2(n + 1) fields: the n + 1 reached after the table import plus
                // the one single-object import.
                Assert.Equal(2 * (fieldCount + 1), run.App.ConfigManager.DataFields.Count);
                run.Close();

                run.Start(runtime);
                // The runtime file was exported before the version was changed to 2, so its title
                // still shows version 1 while the weight description edited earlier is present.
                Assert.Equal("Демонстрационная конфигурация,  версия - 1", run.Form.Text);
                Assert.Equal("Масса брутто, кг", run.App.ConfigManager.DataFields.Find(weight.ID).Description);
                Assert.Equal(3, ((IDataTableController)run.App.GetDataController(1, null, null, true)).Table.Rows.Count);
            }
        }
        [Fact]
        public void DeveloperMenuToolsTestTheDatabaseAndTheConfiguration()
        {
            // The test needs a local HTTP server whose root folder, host and port come from
            // environment variables. It fails immediately when the root is not set.
            string httpRoot = Environment.GetEnvironmentVariable("DEV_HTTP_ROOT") ?? throw new InvalidOperationException("No HTTP server: .ci/servers/http.sh sets DEV_HTTP_ROOT");
            string url = "http://" + Environment.GetEnvironmentVariable("DEV_HTTP_HOST") + ":" + Environment.GetEnvironmentVariable("DEV_HTTP_PORT") + "/ping.txt";
            File.WriteAllText(Path.Combine(httpRoot, "ping.txt"), "pong: ответ сервера");
            using (var run = new ShellRun(_project, developeMode: true))
            {
                string database = Path.Combine(run.HomePath, "Data", "demo.db");
                using (var connection = new SQLiteConnection("Data Source=" + database))
                {
                    connection.Open();
                    // A two-column primary key and a default value are created so the generated
                    // checker script can be compared exactly.
                    new SQLiteCommand("CREATE TABLE Stock (GoodsID INTEGER NOT NULL, Store TEXT DEFAULT 'main', Quantity NUMERIC, PRIMARY KEY (GoodsID, Store))", connection).ExecuteNonQuery();
                }
                Click(run, "Сформировать тестеры БД");
                ConfigTableCheck stock = run.App.ConfigManager.TableCheckers.GetItems().Single(c => c.TableName == "Stock");
                // The generated CreateScript is the table's SQL plus a trailing semicolon.
                Assert.Equal("CREATE TABLE Stock (GoodsID INTEGER NOT NULL, Store TEXT DEFAULT 'main', Quantity NUMERIC, PRIMARY KEY (GoodsID, Store));", stock.CreateScript);

                OnDialog(f => f is FormDialogSelectValue, f =>
                {
                    ComboBox connectors = ((FormDialogSelectValue)f).ComboBox;
                    connectors.SelectedItem = connectors.Items.Cast<ConfigDataConnector>().Single(c => c.ID == 1);
                    ShellRun.All<Button>(f).Single(b => b.Name == "btnOk").PerformClick();
                });
                Click(run, "Показать строку подключения");
                // The connector shown is the one picked in the dialog registered above, ID 1.
                Assert.Equal("DataPath=Data\nFileName=demo.db", run.Find<TextEditorCtrl>().Content);

                OnDialog(f => f is FormImageResourceSelect, f =>
                {
                    ListBox images = ShellRun.All<ListBox>(f).Single();
                    // The image resource is picked by key name from the resources of the
                    // application assembly.
                    images.SelectedItem = images.Items.Cast<ConfigImageResource>().First(r => r.KeyName == "table_sql" && r.AssemblyName.StartsWith("WeldaRel,"));
                    ShellRun.All<Button>(f).Single(b => b.Text == "OK").PerformClick();
                });
                Click(run, WeldaRel.Properties.Resources.strConfigurationAddImage);
                ConfigImageResource image = run.App.ConfigManager.ImageResources.GetItems().Single(r => r.KeyName == "table_sql");
                Assert.NotNull(VisualComponentManagerWinForms.GetImage(image));
                ConfigMenuItem goods = run.App.ConfigManager.MenuItems.Find(5);
                run.App.ViewConfigItemProperties(goods);
                // The list answer sets the new image as the menu item's image when its
                // ConfigImageID property is edited.
                PickItem(image.ID);
                EditInItemEditor(run, goods, "ConfigImageID");

                Click(run, "Монитор контекста");
                GlobalContextMonitorList monitor = run.Find<GlobalContextMonitorList>();
                // Opening the monitor makes the right container at least 250 pixels wide.
                Assert.True(run.Find<LanbeVex.TabsContainer>().ContainerRight.Width >= 250);
                var context = new GingerEntityContext();
                context.AddEntityValue(7, 42);
                run.App.GlobalContextJoin(context);
                // Joining a context with entity 7 and value 42 adds a monitor row. Its four
                // columns read 7, empty, 42, empty.
                Assert.Equal(new[] { "7", "", "42", "" }, monitor.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text));
                // DoEvents lets the deferred lookup of entity 7 run. It must report the missing
                // entity exactly once.
                Application.DoEvents();
                Assert.Single(run.Boxes, b => b.Contains("Не найдена сущность с кодом 7"));

                // The URL is typed into the input dialog that the HTTP test opens; the fetched
                // file's text must appear in a text box on the main form.
                TypeInto<FormDialogInputString>(url);
                Click(run, "Тест http");
                Assert.Contains(ShellRun.All<TextBox>(run.Form), t => t.Text == "pong: ответ сервера");

                // A component whose type cannot be resolved, so the configuration check has a
                // known error to report.
                run.App.ConfigManager.NewItem(typeof(ConfigGingerComponent), Context("DisplayName", "Пропавший компонент", "ComponentType", "WeldaRel.NoSuchComponent, WeldaRel"));
                Click(run, "Проверка текущей конфигурации");
                ConfigTesterControl tester = run.Find<ConfigTesterControl>();
                ListViewItem missing = ShellRun.All<ListView>(tester).Single().Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text.StartsWith("Пропавший компонент"));
                Assert.Equal(new[] { "Ошибка", "Компонент", "Тип компонента не найден" }, new[] { missing.Text, missing.SubItems[1].Text, missing.SubItems[3].Text });

                Click(run, WeldaRel.Properties.Resources.strConfigurationNewReport);
                // The report designer is found by its type name. Its tool strip shows the new
                // report's tab.
                Assert.Contains(ShellRun.All<ToolStrip>(run.Find<UserControl>(c => c.GetType().FullName == "FastReport.frdesign")).Single().Items.Cast<ToolStripItem>(), i => i.Text == "Отчёт 1 (новый)");

                run.Close();
                // The database file is deleted while the shell is closed. The COUNT query after
                // the restart succeeds with zero rows, so startup created the Stock table again.
                File.Delete(database);
                run.Start(_project, true);
                using (var connection = new SQLiteConnection("Data Source=" + database))
                {
                    connection.Open();
                    Assert.Equal(0L, new SQLiteCommand("SELECT COUNT(*) FROM Stock", connection).ExecuteScalar());
                }
                ToolStripItem goodsButton = run.Form.QuickButtonsToolStrip.Items.Cast<ToolStripItem>().Single(b => b.Text == "Товары");
                // After restart the quick button for the menu item carries the image ID set in the
                // editor and shows an image.
                Assert.Equal(image.ID, ((ConfigMenuItem)goodsButton.Tag).ConfigImageID);
                Assert.NotNull(goodsButton.Image);
            }
        }
        [Fact]
        public void NewItemsTakeTheNextFreeIdAndAreKeptOnlyWhenAcceptedAndNamed()
        {
            using (var run = new ShellRun(_project, developeMode: true))
            {
                ConfigurationManager config = run.App.ConfigManager;
                ConfigurationDeveloper developer = run.App.ConfigDeveloper;
                int next = config.NewID();
                // NewID returns one more than the largest ID over all collections.
                Assert.Equal(config.CollectionWrappersDict.Values.SelectMany(c => config.GetConfigItemsOfType(c.StoredType, false)).Max(i => i.ID) + 1, next);

                AcceptPropertiesDialog();
                ConfigItem script = developer.NewItem(typeof(ConfigScript), Context("DisplayName", "Скрипт"));
                AcceptPropertiesDialog();
                ConfigItem assembly = developer.NewItem(typeof(ConfigAssembly), Context("DisplayName", "Сборка"));
                // Accepted new items take consecutive IDs starting at next.
                Assert.Equal(new[] { next, next + 1 }, new[] { script.ID, assembly.ID });

                // Cancelling the properties dialog makes NewItem return null. No item or dataset
                // row is kept, and the ID next + 2 is still free afterwards.
                OnDialog(f => ShellRun.All<ConfigComponentPropertiesEditor>(f).Any(), f => ShellRun.All<Button>(f).Single(b => b.Name == "btnCancel").PerformClick());
                Assert.Null(developer.NewItem(typeof(ConfigScript), Context("DisplayName", "Отменённый")));
                Assert.DoesNotContain(config.Scripts.GetItems(), i => i.DisplayName == "Отменённый");
                Assert.Empty(developer.ConfigDataSet.Tables["Scripts"].Select("DisplayName = 'Отменённый'"));
                Assert.Equal(next + 2, config.NewID());

                run.App.ViewConfigItemProperties(script);
                // A blank name is typed in. The edit must be refused with a message, and the old
                // name stays both on the item and in the dataset row.
                TypeInto<FormDialogInputString>(" ");
                EditInItemEditor(run, script, "DisplayName");
                Assert.Contains(run.Boxes, b => b.Contains("Не задано наименование объекта"));
                Assert.Equal("Скрипт", script.DisplayName);
                Assert.Equal("Скрипт", developer.ConfigDataSet.Tables["Scripts"].Rows.Find(script.ID)["DisplayName"]);
            }
        }

        [Fact]
        public void InheritedItemsAreNotDeletedUntilCopiedIntoTheChildConfiguration()
        {
            string child = Path.Combine(_folder, "child.xml");
            // A child configuration whose properties name demo.xml as parent and which owns only
            // script 250.
            File.WriteAllText(child, "<GingerConfiguration><ConfigurationProperties><PropertyName>ParentConfigurationAdress</PropertyName><PropertyValue>demo.xml</PropertyValue></ConfigurationProperties>"
                + "<Scripts><ID>250</ID><DisplayName>Свой скрипт</DisplayName></Scripts></GingerConfiguration>");
            using (var run = new ShellRun(child, developeMode: true))
            {
                ConfigurationManager config = run.App.ConfigManager;
                Click(run, WeldaRel.Properties.Resources.strConfigObjectsView);
                TreeView tree = ShellRun.All<TreeView>(run.Find<ConfigurationTreeViewControl>()).Single();
                ContextMenuStrip menu = tree.ContextMenuStrip;
                ConfigMenuItem inherited = config.MenuItems.Find(4);
                ConfigItem own = config.Scripts.Find(250);
                // The menu and script nodes are expanded before FindNode searches, because
                // FindNode only walks nodes already present in the tree.
                TreeNode menus = tree.Nodes.Cast<TreeNode>().Last();
                menus.Expand();
                menus.Nodes[0].Expand();
                tree.Nodes.Cast<TreeNode>().Single(n => n.Tag == config.Scripts).Expand();
                TreeNode inheritedNode = FindNode(tree.Nodes, inherited);
                // Items inherited from the parent configuration are drawn in gray.
                Assert.Equal(System.Drawing.Color.Gray, inheritedNode.ForeColor);

                tree.SelectedNode = inheritedNode;
                // Deleting an inherited item keeps it and explains why in a message.
                menu.Items["menuDelete"].PerformClick();
                Assert.Same(inherited, config.MenuItems.Find(4));
                Assert.Contains(run.Boxes, b => b.Contains("унаследован из родительской конфигурации и не удаляется"));

                // The child's own script is deleted normally.
                tree.SelectedNode = FindNode(tree.Nodes, own);
                menu.Items["menuDelete"].PerformClick();
                Assert.Null(config.Scripts.Find(250));

                tree.SelectedNode = inheritedNode;
                // Copying the inherited item into the current configuration makes it writable and
                // adds its row to the child dataset. After that, deleting it removes it from the
                // manager and the child table.
                menu.Items["mnuCopyToCurrentConfig"].PerformClick();
                Assert.True(inherited.CanWrite);
                DataTable childMenus = run.App.ConfigDeveloper.ConfigDataSet.Tables["MenuItems"];
                Assert.Equal("Справочники", childMenus.Rows.Find(4)["DisplayName"]);
                menu.Items["menuDelete"].PerformClick();
                Assert.Null(config.MenuItems.Find(4));
                Assert.Null(childMenus.Rows.Find(4));
                // Deleting it in the child leaves the parent project file with its menu item.
                Assert.Contains("<DisplayName>Справочники</DisplayName>", File.ReadAllText(_project));
            }
        }
    }
}
