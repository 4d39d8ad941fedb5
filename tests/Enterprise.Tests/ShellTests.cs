/*
 * Drives the WinForms shell through xUnit facts, each opening a ShellRun on the demo sample and
 * working its real controls with PerformClick and Application.DoEvents, then asserting on the
 * texts, counts and files left behind. Controls are located with run.Find<T> on the main form or
 * ShellRun.All<T> under a given control, so the assertions depend on the demo configuration's menu
 * texts and on the program's resource strings. One fact invokes the program's non-public static
 * Main by reflection to check its exit codes and startup. Others build GingerAppManager or
 * AppUtils directly, with no window. Facts that close and restart the shell rely on settings files
 * written into run.HomePath between the two runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using LanbeVex;
using WeldaRel;
using WeldaRel.Welcome;
using Xunit;

namespace Enterprise.Tests
{
    public class ShellTests
    {
        [Fact]
        public void MainWindowShowsTheConfigurationItsMenusQuickButtonsAndStatus()
        {
            // The using block disposes the run even when an assertion throws.
            using (var run = new ShellRun())
            {
                // The caption joins the configuration name and its version, with a comma and two
                // spaces between them, and the exact spacing is compared.
                Assert.Equal("Демонстрационная конфигурация,  версия - 1", run.Form.Text);
                MenuStrip menu = run.Find<MenuStrip>();
                // The demo configuration's first root menu is expected at Items[0]; the cast
                // throws if that item is not a ToolStripMenuItem.
                var main = (ToolStripMenuItem)menu.Items[0];
                Assert.Equal("Главная", main.Text);
                // Assert.Equal compares the sequences element by element, so both the order and
                // the count of the demo menu items are checked.
                Assert.Equal(new[] { "Начало работы", "Собрать пакет обновления", "Проверить демо-базу" }, main.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == WeldaRel.Properties.Resources.strHelp);
                Assert.Equal(3, run.Form.QuickButtonsToolStrip.Items.Count);
                StatusStrip status = run.Find<StatusStrip>();
                // The expected label is built from the same resource format string the program
                // uses, with the user tester and a mode text naming the project file, so a changed
                // resource text does not break the fact.
                Assert.Equal(string.Format(WeldaRel.Properties.Resources.strCurrentUserAndMode, "tester", "файл проекта demo"), status.Items["toolStripStatusLabel1"].Text);
            }
        }

        [Fact]
        public void MissingOrUnreadableConfigurationIsRefusedWithAMessage()
        {
            // The temp folder is passed as both path arguments of the manager, and no window is
            // shown.
            string home = Path.GetTempPath();
            var app = new GingerAppManager(home, home, "tester", false);
            var source = new ConfigSourceItem { DisplayName = "none", SourceType = ConfigSourceType.file, Adress = Path.Combine(home, "no-such-config.xml") };
            // For a missing file, LoadConfiguration returns false and puts the file name into its
            // error text rather than throwing.
            Assert.False(app.LoadConfiguration(source, out string error));
            Assert.Contains("no-such-config.xml", error);

            string broken = Path.Combine(home, "broken-config.xml");
            // The XML stops after two opening tags, so the file exists but cannot be parsed; only
            // a non-empty error is required here.
            File.WriteAllText(broken, "<GingerConfiguration><MenuItems>");
            source.Adress = broken;
            Assert.False(app.LoadConfiguration(source, out error));
            Assert.False(string.IsNullOrEmpty(error));
            File.Delete(broken);
        }
    
        [Fact]
        public void AStartOnAFileWhoseNameHoldsAnEqualsSignOpensItAndAnUnreadableConnectionStringStops()
        {
            // Main is non-public and static, so it is looked up by reflection in the program
            // assembly; it takes the argument array as its single parameter and returns an int
            // exit code.
            MethodInfo main = typeof(GingerMainForm).Assembly.GetType("WeldaRel.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            using (var run = new ShellRun())
            {
                // The run's own window is closed before Main is invoked, while the run's Boxes and
                // HomePath stay in use below.
                run.Close();
                // An argument in key=value form with a server and a port is read as a connection
                // string; this one is rejected, so Main returns 1 and a box with the
                // invalid-connection-string text is recorded.
                Assert.Equal(1, (int)main.Invoke(null, new object[] { new[] { "Server=127.0.0.1,1;Databse=cfg" } }));
                Assert.Contains(run.Boxes, b => b.Contains("Неверная строка подключения: "));

                // The file name itself holds '=', so an existing file path must be opened as a
                // project file and not read as a connection string.
                string copy = Path.Combine(run.HomePath, "demo=copy.xml");
                File.Copy(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"), copy);
                string status = null;
                // Main stays in its message loop until its form closes. A WinForms timer on the
                // same thread therefore finds the visible main form, reads its status label, sets
                // SilenceExit and closes it, which lets Main return.
                var closer = new Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    GingerMainForm form = Application.OpenForms.OfType<GingerMainForm>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        // The timer is stopped before the form is touched, so later ticks cannot
                        // act on a closing form.
                        closer.Stop();
                        status = ShellRun.All<StatusStrip>(form).Single().Items["toolStripStatusLabel1"].Text;
                        form.AppManager.SilenceExit = true;
                        form.Close();
                    }
                };
                closer.Start();
                // The program's home folder for this file is computed from the display name
                // demo=copy, so it can be removed afterwards.
                string home = AppUtils.GetHomePath(new ConfigSourceItem { DisplayName = "demo=copy" });
                try
                {
                    // Exit code 0 means Main opened the copied file and returned after the timer
                    // closed the form.
                    Assert.Equal(0, (int)main.Invoke(null, new object[] { new[] { copy } }));
                }
                finally
                {
                    // The timer is disposed and the home folder is deleted with its contents, even
                    // if Main throws.
                    closer.Dispose();
                    if (Directory.Exists(home))
                    {
                        Directory.Delete(home, true);
                    }
                }
                // The status is checked only after Main has returned; here the user part is
                // Environment.UserName and not tester.
                Assert.Equal(string.Format(WeldaRel.Properties.Resources.strCurrentUserAndMode, Environment.UserName, "файл проекта demo=copy"), status);
            }
        }

        [Fact]
        public void TheHomeFolderThatTheWorkingFolderItemOpensIsTheConfigurationsFolderOfTheUser()
        {
            // With only DisplayName set, the home path is that name under the roaming
            // application-data folder: demo gives ApplicationData/demo.
            string home = AppUtils.GetHomePath(new ConfigSourceItem { DisplayName = "demo" });
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "demo"), home);
        }

        [Fact]
        public void WelcomeListsRootItemsAndItsItemsRunThroughTheMenuActions()
        {
            using (var run = new ShellRun())
            {
                var welcome = run.Find<WelcomeMenuComponent>();
                Assert.NotNull(welcome);
                // Clicking the Главная button in the left panel fills the welcome component with
                // that root's items, and their captions must match the main menu's three entries.
                Button root = ShellRun.All<Button>(run.Find<WelcomeLeftPanel>()).Single(b => b.Text == "Главная");
                root.PerformClick();
                WelcomeMenuItem[] items = ShellRun.All<WelcomeMenuItem>(welcome).ToArray();
                Assert.Equal(new[] { "Начало работы", "Собрать пакет обновления", "Проверить демо-базу" }, items.Select(i => i.Caption));

                // The welcome tab is removed, then the first main-menu item must bring it back;
                // DoEvents lets the work posted by the click run before the check.
                run.Find<TabsContainer>().DeleteControl(welcome);
                Assert.Null(run.Find<WelcomeMenuComponent>());
                ToolStripMenuItem main = (ToolStripMenuItem)run.Find<MenuStrip>().Items[0];
                main.DropDownItems[0].PerformClick();
                Application.DoEvents();
                Assert.NotNull(run.Find<WelcomeMenuComponent>());
            }
        }

        [Fact]
        public void MessagesGoToAPopupOrNowhereWhileBusyAndTheLogShowsThemAll()
        {
            using (var run = new ShellRun())
            {
                // A warning sent while nothing is in progress opens exactly one FormPopupInfo that
                // carries the text; Single fails if a second popup is open.
                run.App.SendMessage("Первое сообщение", "Проверка", MessageLevel.Warning);
                Application.DoEvents();
                FormPopupInfo popup = Application.OpenForms.OfType<FormPopupInfo>().Single();
                Assert.Contains(ShellRun.All<Control>(popup), c => c.Text.Contains("Первое сообщение"));
                popup.Close();

                // While a progress started by SendProgressStart is running, the error message
                // opens no popup; SendProgressEnd ends that progress afterwards.
                run.App.SendProgressStart("Работа", 3, true);
                run.App.SendMessage("Второе сообщение", "Проверка", MessageLevel.Error);
                Application.DoEvents();
                Assert.Empty(Application.OpenForms.OfType<FormPopupInfo>());
                run.App.SendProgressEnd();

                // The log holds both messages, including the one that never showed a popup, so its
                // virtual list size is 2.
                run.App.ShowLog(false, VisualElementLocation.main);
                Application.DoEvents();
                ListView log = run.Find<MessageLogViewer>().Controls.OfType<ListView>().Single();
                Assert.Equal(2, log.VirtualListSize);
                BitButtonTabContainer tabs = run.Find<TabsContainer>().ContainerMain;
                // The log's tab is found among the main container's tabs by its hosted control and
                // closed through its close event, which must remove the viewer from the form.
                Enumerable.Range(0, tabs.Count).Select(i => tabs[i]).Single(t => t.HostedControl is MessageLogViewer).RaiseCloseEvent();
                Application.DoEvents();
                Assert.Null(run.Find<MessageLogViewer>());
            }
        }

        [Fact]
        public void HiddenMenuItemsWindowBoundsAndAppearanceComeBackAfterARestart()
        {
            using (var run = new ShellRun())
            {
                // Настроить меню under the help menu opens the setup control. Unchecking one node
                // under the first tree root and pressing Применить hides that item, leaving two
                // entries in the first menu.
                ToolStripMenuItem help = run.Find<MenuStrip>().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == WeldaRel.Properties.Resources.strHelp);
                help.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Настроить меню").PerformClick();
                MenuSetupControl setup = run.Find<MenuSetupControl>();
                TreeNode package = ShellRun.All<TreeView>(setup).Single().Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Собрать пакет обновления");
                package.Checked = false;
                ShellRun.All<Button>(setup).Single(b => b.Text == "Применить").PerformClick();
                Assert.Equal(2, ((ToolStripMenuItem)run.Find<MenuStrip>().Items[0]).DropDownItems.Count);

                // Внешний вид shows a PropertyGrid. Closing the run after this and after setting
                // the bounds must write Settings.xml and vstyler.xml into the home folder.
                help.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Внешний вид").PerformClick();
                Assert.NotNull(run.Find<PropertyGrid>());
                run.Form.Bounds = new Rectangle(30, 20, 520, 400);
                run.Close();
                Assert.True(File.Exists(Path.Combine(run.HomePath, "Settings.xml")));
                Assert.True(File.Exists(Path.Combine(run.HomePath, "vstyler.xml")));

                // Restarting on the same sample reads those files back, so the hidden item stays
                // hidden and the window bounds come back exactly.
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                ToolStripMenuItem main = (ToolStripMenuItem)run.Find<MenuStrip>().Items[0];
                Assert.Equal(new[] { "Начало работы", "Проверить демо-базу" }, main.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new Rectangle(30, 20, 520, 400), run.Form.Bounds);
            }
        }

        [Fact]
        public void BellMenuOpensClosesAndReopensTheConfiguredHelpers()
        {
            using (var run = new ShellRun())
            {
                // The helpers drop-down is found by name on any status strip of the form; its
                // Подсказка: товары item opens a helper browser.
                ToolStripDropDownButton bell = ShellRun.All<StatusStrip>(run.Form).SelectMany(s => s.Items.OfType<ToolStripDropDownButton>()).Single(b => b.Name == "toolStripDropDownButtonHelpers");
                ToolStripItem goods = bell.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Подсказка: товары");
                goods.PerformClick();
                Application.DoEvents();
                // Searches every open form and skips disposed browsers, so once the helpers are
                // closed the lookup returns null.
                Func<HelperTableControllerBrowser> open = () => Application.OpenForms.Cast<Form>().SelectMany(f => ShellRun.All<HelperTableControllerBrowser>(f)).FirstOrDefault(h => !h.IsDisposed);
                Assert.Equal(3, open().TableController.Table.Rows.Count);

                // Closing all helpers must leave no live browser, and opening the last set must
                // bring one back.
                bell.DropDownItems["closeAllToolStripMenuItem"].PerformClick();
                Application.DoEvents();
                Assert.Null(open());
                bell.DropDownItems["openLastSetToolStripMenuItem"].PerformClick();
                Application.DoEvents();
                Assert.NotNull(open());
            }
        }
    }
}
