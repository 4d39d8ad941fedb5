using System.IO;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using Xunit;

namespace Enterprise.Tests
{
    public class ShellTests
    {
        [Fact]
        public void MainWindowShowsTheConfigurationItsMenusQuickButtonsAndStatus()
        {
            using (var run = new ShellRun())
            {
                Assert.Equal("Демонстрационная конфигурация,  версия - 1", run.Form.Text);
                MenuStrip menu = run.Find<MenuStrip>();
                var main = (ToolStripMenuItem)menu.Items[0];
                Assert.Equal("Главная", main.Text);
                Assert.Equal(new[] { "Начало работы", "Собрать пакет обновления" }, main.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), i => i.Text == WeldaRel.Properties.Resources.strHelp);
                Assert.Equal(2, run.Form.QuickButtonsToolStrip.Items.Count);
                StatusStrip status = run.Find<StatusStrip>();
                Assert.Equal(string.Format(WeldaRel.Properties.Resources.strCurrentUserAndMode, "tester", "файл проекта demo"), status.Items["toolStripStatusLabel1"].Text);
            }
        }

        [Fact]
        public void MissingOrUnreadableConfigurationIsRefusedWithAMessage()
        {
            string home = Path.GetTempPath();
            var app = new GingerAppManager(home, home, "tester", false);
            var source = new ConfigSourceItem { DisplayName = "none", SourceType = ConfigSourceType.file, Adress = Path.Combine(home, "no-such-config.xml") };
            Assert.False(app.LoadConfiguration(source, out string error));
            Assert.Contains("no-such-config.xml", error);

            string broken = Path.Combine(home, "broken-config.xml");
            File.WriteAllText(broken, "<GingerConfiguration><MenuItems>");
            source.Adress = broken;
            Assert.False(app.LoadConfiguration(source, out error));
            Assert.False(string.IsNullOrEmpty(error));
            File.Delete(broken);
        }
    }
}
