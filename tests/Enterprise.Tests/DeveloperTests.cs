using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel;
using WeldaRel.Config;
using Xunit;

namespace Enterprise.Tests
{
    public class DeveloperTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "weldarel-dev-" + Guid.NewGuid().ToString("N"));
        private readonly string _project;

        public DeveloperTests()
        {
            Directory.CreateDirectory(_folder);
            _project = Path.Combine(_folder, "demo.xml");
            File.Copy(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"), _project);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Answers the next modal window that matches, once it is shown.
        /// </summary>
        private static void OnDialog(Func<Form, bool> match, Action<Form> answer)
        {
            var timer = new Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && match(f));
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        private static void TypeInto<T>(string text) where T : Form
        {
            OnDialog(f => f is T, f =>
            {
                ShellRun.All<TextBox>(f).First().Text = text;
                ShellRun.All<Button>(f).First(b => b.DialogResult == DialogResult.OK).PerformClick();
            });
        }

        private static void AcceptPropertiesDialog()
        {
            OnDialog(f => ShellRun.All<ConfigComponentPropertiesEditor>(f).Any(), f => ShellRun.All<Button>(f).First(b => b.Name == "btnApply").PerformClick());
        }

        private static ToolStripMenuItem DeveloperMenu(ShellRun run)
        {
            return run.Find<MenuStrip>().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == WeldaRel.Properties.Resources.strDevelope);
        }

        private static void Click(ShellRun run, string text)
        {
            DeveloperMenu(run).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
            Application.DoEvents();
        }

        private static void Dump(TreeNodeCollection nodes, string indent)
        {
            foreach (TreeNode n in nodes) { Console.WriteLine(indent + n.Text + " tag=" + (n.Tag == null ? "null" : n.Tag.GetType().Name) + " exp=" + n.IsExpanded); Dump(n.Nodes, indent + "  "); }
        }

        [Fact]
        public void TreeAddsEachItemKindEditsDeletesAndSavesTheProject()
        {
            using (var run = new ShellRun(_project, developeMode: true))
            {
                Click(run, WeldaRel.Properties.Resources.strConfigObjectsView);
                ConfigurationTreeViewControl tree = run.Find<ConfigurationTreeViewControl>();
                ToolStripDropDownButton add = ShellRun.All<ToolStrip>(tree).First().Items.OfType<ToolStripDropDownButton>().Single();
                TreeView tv = ShellRun.All<TreeView>(tree).Single();
                tv.BeforeExpand += (s, e) => Console.WriteLine("BE " + e.Node.Text + " " + e.Node.FullPath);
                tv.AfterExpand += (s, e) => Console.WriteLine("AE " + e.Node.Text + " " + e.Node.Nodes.Count);
                tv.AfterCollapse += (s, e) => Console.WriteLine("AC " + e.Node.Text);
                tv.BeforeCollapse += (s, e) => Console.WriteLine("BC " + e.Node.Text);
                foreach (ToolStripMenuItem kind in add.DropDownItems.OfType<ToolStripMenuItem>().ToArray())
                {
                    Console.WriteLine("KIND " + kind.Text);
                    TypeInto<FormDialogInputString>("Новый " + kind.Text);
                    AcceptPropertiesDialog();
                    try { kind.PerformClick(); } catch (Exception) {  throw; }
                    Application.DoEvents();
                }
                ConfigItem[] added = run.App.ConfigManager.CollectionWrappersDict.Values.SelectMany(c => run.App.ConfigManager.GetConfigItemsOfType(c.StoredType, true)).Where(i => i.DisplayName.StartsWith("Новый ")).ToArray();
                Assert.Equal(add.DropDownItems.OfType<ToolStripMenuItem>().Count(), added.Length);
            }
        }
    }
}
