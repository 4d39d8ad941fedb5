using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>
    /// The program as Program.Main starts it: the sample configuration loaded into a home folder
    /// of the test's own and the main form shown.
    /// </summary>
    public sealed class ShellRun : IDisposable
    {
        public static readonly string RootPath = FindRoot();

        public string HomePath { get; } = Path.Combine(Path.GetTempPath(), "weldarel-" + Guid.NewGuid().ToString("N"));
        public GingerAppManager App { get; private set; }
        public GingerMainForm Form { get; private set; }

        /// <summary>
        /// Texts of the message boxes shown so far; each is answered with its first button.
        /// </summary>
        public System.Collections.Generic.List<string> Boxes { get; } = new System.Collections.Generic.List<string>();

        private readonly Timer _boxAnswerer = new Timer { Interval = 200 };

        public ShellRun(string configFile = null, bool developeMode = false)
        {
            Directory.CreateDirectory(HomePath);
            _boxAnswerer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().FullName.Contains("MessageBox")).ToArray())
                {
                    // Mono's message box draws its text itself and keeps it in a field.
                    object message = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box);
                    Boxes.Add(string.Join(" ", All<Control>(box).Select(c => c.Text)) + " " + box.Text + " " + message);
                    All<Button>(box).First().PerformClick();
                }
            };
            _boxAnswerer.Start();
            Start(configFile ?? Path.Combine(RootPath, "samples", "demo", "demo.xml"), developeMode);
        }

        /// <summary>
        /// Starts the program as Program.Main does: an .xml project file, a .gcfg/.ecfg
        /// runtime file, or a connection string.
        /// </summary>
        public void Start(string configFile, bool developeMode = false)
        {
            bool database = configFile.Contains("=") && !File.Exists(configFile);
            var source = new ConfigSourceItem { DisplayName = database ? new System.Data.SqlClient.SqlConnectionStringBuilder(configFile).InitialCatalog : Path.GetFileNameWithoutExtension(configFile), SourceType = database ? ConfigSourceType.database : Path.GetExtension(configFile) == ".xml" ? ConfigSourceType.file : ConfigSourceType.ext_file, Adress = configFile, HomePath = HomePath };
            App = new GingerAppManager(Path.Combine(RootPath, "bin"), HomePath, "tester", developeMode);
            if (!App.LoadConfiguration(source, out string error))
            {
                throw new InvalidOperationException(error);
            }
            App.SilenceExit = true;
            Form = new GingerMainForm { AppManager = App };
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the main form as the user does; the settings are written on the way.
        /// </summary>
        public void Close()
        {
            Form.Close();
            Application.DoEvents();
            Form.Dispose();
        }

        public T Find<T>(Func<T, bool> match = null) where T : Control
        {
            return All<T>(Form).FirstOrDefault(c => match == null || match(c));
        }

        public static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                {
                    yield return found;
                }
                foreach (T inner in All<T>(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// Answers the next open or save file dialog with the file, as a user typing its name.
        /// </summary>
        public static void AnswerFileDialog(string fileName)
        {
            // Mono's file dialog opens on the desktop folder and will not close while it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var timer = new Timer { Interval = 200 };
            Form answered = null;
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().FullName.Contains("CommonDialog"));
                if (answered != null && dialog != answered)
                {
                    timer.Stop();
                    timer.Dispose();
                    return;
                }
                if (dialog == null || !dialog.Visible)
                {
                    return;
                }
                // Mono's dialog may ignore a click made before it is ready: click until it closes.
                All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                All<Button>(dialog).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                answered = dialog;
            };
            timer.Start();
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                Close();
            }
            _boxAnswerer.Dispose();
            Directory.Delete(HomePath, true);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Enterprise.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }
}
