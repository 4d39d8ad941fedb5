/*
 * Runs the shell's update and configuration-delivery commands against real FTP and HTTP folders
 * and local files, then checks what lands on the server, in the home folder's TmpUpdates, in key
 * files and in the messages. The helpers build the fixtures: unique server folders from
 * environment variables, zip packages, and copies of the demo configuration with chosen
 * properties. Dialogs opened by a menu click are answered by WinForms timers that are started
 * before the click, because PerformClick returns only after the dialog closes. Messages are
 * collected through MessageOccured, so Messages must be called before the action whose messages
 * are checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using GingerCore;
using WeldaRel.Config;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The update jobs against the FTP and HTTP servers of .ci/servers/ftp.sh, each in a folder of
    /// its own there. The test host's folder has no gsu.exe, so the program reports it missing and
    /// leaves the update in TmpUpdates; gsu is then run on it as the program would run it.
    /// </summary>
    public class UpdatesTests
    {
        /// <summary>
        /// Reads a required environment variable. An unset or empty one throws at once with its
        /// name, so a fact fails before it touches the shell.
        /// </summary>
        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException(name + " is not set: the FTP and HTTP servers of .ci/servers/ftp.sh are needed");
            }
            return value;
        }

        private static string FtpUser => Env("FTP_USER");
        private static string FtpPass => Env("FTP_PASS");

        /// <summary>
        /// A new folder on the FTP server: its address and its path on disk.
        /// </summary>
        private static string FtpFolder(out string localPath)
        {
            // The name is t followed by the first eight hex digits of a new Guid, and it is
            // created on disk under FTP_ROOT; the returned URL reaches the same folder through the
            // server.
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            localPath = Path.Combine(Env("FTP_ROOT"), name);
            Directory.CreateDirectory(localPath);
            return "ftp://" + Env("FTP_HOST") + ":" + Env("FTP_PORT") + "/" + name;
        }

        /// <summary>
        /// Arguments alternate entry name and entry text, so ("version.txt", "2") makes one entry;
        /// a name with '/', such as lib/extra.dll, places the entry in a subfolder. The zip's
        /// parent folder is created first.
        /// </summary>
        private static void WriteZip(string zipFile, params string[] namesAndTexts)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(zipFile));
            using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(namesAndTexts[i]).Open()))
                    {
                        writer.Write(namesAndTexts[i + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// The sample configuration with the given configuration properties and component
        /// properties ("900:FtpAdress"), written into the folder.
        /// </summary>
        private static string ConfigCopy(string folder, string fileName, params string[] namesAndValues)
        {
            XDocument doc = XDocument.Load(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
            // Pairs are read two at a time, as name then value.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                string name = namesAndValues[i];
                string value = namesAndValues[i + 1];
                // A name with a colon addresses a component by its ID element and a key inside its
                // ComponentProperties, which holds newline-separated key=value lines.
                if (name.Contains(":"))
                {
                    string[] parts = name.Split(':');
                    // Single throws if no component, or more than one, has that ID.
                    XElement component = doc.Root.Elements("Components").Single(c => (string)c.Element("ID") == parts[0]);
                    // A missing ComponentProperties element counts as empty. Any line for the key
                    // is dropped and the new one is appended, so 900:FtpUser with value u ends
                    // with a single FtpUser=u line; empty lines are removed on write.
                    List<string> lines = ((string)component.Element("ComponentProperties") ?? string.Empty).Split('\n').Where(l => !l.StartsWith(parts[1] + "=")).ToList();
                    lines.Add(parts[1] + "=" + value);
                    component.SetElementValue("ComponentProperties", string.Join("\n", lines.Where(l => l.Length > 0)));
                    continue;
                }
                // Any existing ConfigurationProperties elements with that PropertyName are
                // removed, and one new element is added as the root's first child.
                doc.Root.Elements("ConfigurationProperties").Where(p => (string)p.Element("PropertyName") == name).Remove();
                doc.Root.AddFirst(new XElement("ConfigurationProperties", new XElement("PropertyName", name), new XElement("PropertyValue", value)));
            }
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, fileName);
            doc.Save(file);
            return file;
        }

        private static string NewFolder()
        {
            // Each call makes a fresh folder under the temp path, named by a full Guid; the facts
            // that use it delete it at the end.
            string folder = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static List<MessageEventArgs> Messages(ShellRun run)
        {
            var messages = new List<MessageEventArgs>();
            // The handler is attached to the current run's App, so after a restart the list has to
            // be fetched again.
            run.App.MessageOccured += (s, e) => messages.Add(e);
            return messages;
        }

        private static void Click(ShellRun run, string root, string item)
        {
            // Root menu and item are matched by exact text; Single throws when either is missing
            // or duplicated. DoEvents runs once after the click.
            var menu = (ToolStripMenuItem)run.Find<MenuStrip>().Items.Cast<ToolStripItem>().Single(i => i.Text == root);
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next file dialogs with the files in turn, as ShellRun.AnswerFileDialog does,
        /// clicking again while a dialog stays open: Mono's open dialog can miss a click that comes
        /// while it is still filling its list.
        /// </summary>
        private static void AnswerFileDialogs(params string[] fileNames)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            var answered = new List<Form>();
            timer.Tick += (s, e) =>
            {
                // The last visible form whose type name contains CommonDialog is taken as the open
                // dialog.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().FullName.Contains("CommonDialog"));
                if (dialog == null)
                {
                    return;
                }
                // A dialog is counted when it is first seen, so while it stays open each tick
                // gives it the same file again.
                if (!answered.Contains(dialog))
                {
                    answered.Add(dialog);
                }
                // The n-th dialog gets fileNames[n-1]. A dialog beyond the list stops the timer
                // without being answered; with two files, the third dialog is left alone.
                if (answered.Count > fileNames.Length)
                {
                    timer.Stop();
                    timer.Dispose();
                    return;
                }
                // The file goes into the first editable combo box, and the Open or Save button is
                // clicked.
                ShellRun.All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileNames[answered.Count - 1];
                ShellRun.All<Button>(dialog).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Fills the next form of the type as the user does and closes it with OK.
        /// </summary>
        private static void AnswerForm<T>(Action<T> fill) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // The timer waits for the first visible form of type T and stops before fill runs,
                // so each form is filled only once.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                fill(form);
                // The form must have exactly one button whose DialogResult is OK.
                ShellRun.All<Button>(form).Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            };
            timer.Start();
        }

        private static UpdateInfoConfig ReadKey(string fileName)
        {
            // A key file has .key and .iv files beside it with the same base name; the three byte
            // arrays are decrypted to the text that UpdateInfoConfig is built from.
            return new UpdateInfoConfig(CryptoUtils.DecryptStringFromBytes(File.ReadAllBytes(fileName),
                File.ReadAllBytes(Path.ChangeExtension(fileName, ".key")), File.ReadAllBytes(Path.ChangeExtension(fileName, ".iv"))));
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, and returns quietly if the
            // condition never holds, so the assertion that follows reports the failure.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
        }

        private static string Text(string file)
        {
            // Trimming drops the trailing newline that the shell script and the packages may
            // leave.
            return File.ReadAllText(file).Trim();
        }

        private static void AssertUpdaterMissing(List<MessageEventArgs> messages)
        {
            // The test host has no gsu.exe, so each download path must end with an error that
            // names the updater and TmpUpdates.
            Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message.Contains("gsu.exe") && m.Message.Contains("TmpUpdates"));
        }

        [Fact]
        public void PackageIsBuiltFromTheProgramFiles()
        {
            using (var run = new ShellRun())
            {
                string zip = Path.Combine(run.HomePath, "out", "GingerUpdates.zip");
                Directory.CreateDirectory(Path.GetDirectoryName(zip));
                // The save dialog is answered with a path whose folder already exists.
                AnswerFileDialogs(zip);
                Click(run, "Обновления", "Собрать пакет обновления");

                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    string[] names = archive.Entries.Select(e => e.FullName).ToArray();
                    Assert.Contains("WeldaRel.exe", names);
                    Assert.Contains("GingerCore.dll", names);
                    Assert.Contains("gsu.exe", names);
                    // The package must hold the program, the core library and the updater, but no
                    // .pdb files.
                    Assert.DoesNotContain(names, n => n.EndsWith(".pdb"));
                }
                // The temporary build folder must be gone once the package is written.
                Assert.False(Directory.Exists(Path.Combine(run.HomePath, "TempPackageFolder")));
            }
        }

        [Fact]
        public void DeployPutsThePackageIntoAFolderOfTheProgramVersion()
        {
            string folder = NewFolder();
            string ftp = FtpFolder(out string ftpPath);
            // The FtpAdress, FtpUser and FtpPass properties of component 900 point the publish
            // command at the fresh server folder.
            string config = ConfigCopy(folder, "demo.xml", "900:FtpAdress", ftp, "900:FtpUser", FtpUser, "900:FtpPass", FtpPass);
            using (var run = new ShellRun(config))
            {
                var messages = Messages(run);
                Click(run, "Обновления", "Опубликовать обновление");

                string version = Application.ProductVersion.Replace('.', '_');
                using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(ftpPath, version, "GingerUpdates.zip")))
                {
                    Assert.Contains(archive.Entries, e => e.FullName == "WeldaRel.exe");
                }
                Assert.Contains(messages, m => m.Message == "Deploy completed");

                // A second publish finds that folder already present and gives an error naming it.
                Click(run, "Обновления", "Опубликовать обновление");
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message == "Папка " + version + " уже существует!");
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CheckOverFtpDownloadsTheNewestVersionFolder()
        {
            string folder = NewFolder();
            string ftp = FtpFolder(out string ftpPath);
            int major = new Version(Application.ProductVersion).Major;
            // One folder sits at the current major version, and two at the next major with minor
            // parts 2 and 10; as text, 2 would sort after 10, so the check must compare the parts
            // as numbers and take 10.
            foreach (string version in new[] { major + "_0_0_0", (major + 1) + "_2_0_0", (major + 1) + "_10_0_0" })
            {
                WriteZip(Path.Combine(ftpPath, version, "GingerUpdates.zip"), "version.txt", version.Replace('_', '.'));
            }
            // A folder whose name is not a version is also listed.
            Directory.CreateDirectory(Path.Combine(ftpPath, "archive"));
            string config = ConfigCopy(folder, "demo.xml", "UpdaterAdress", ftp, "UpdaterUser", FtpUser, "UpdaterPass", FtpPass);
            using (var run = new ShellRun(config))
            {
                var messages = Messages(run);
                Click(run, WeldaRel.Properties.Resources.strHelp, WeldaRel.Properties.Resources.strCheckUpdates);

                string newest = (major + 1) + ".10.0.0";
                // The download asks for confirmation, unpacks the newest package into TmpUpdates
                // and leaves no updates.zip there.
                Assert.Contains(run.Boxes, b => b.Contains(WeldaRel.Properties.Resources.strConfirmRequied));
                Assert.Equal(newest, Text(Path.Combine(run.HomePath, "TmpUpdates", "version.txt")));
                Assert.False(File.Exists(Path.Combine(run.HomePath, "TmpUpdates", "updates.zip")));
                AssertUpdaterMissing(messages);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DownloadOverHttpIsAppliedByGsuWhichRestartsTheProgram()
        {
            string folder = NewFolder();
            string name = "h" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The package adds lib/extra.dll, so copying into a subfolder is checked as well.
            WriteZip(Path.Combine(Env("HTTP_ROOT"), name, "GingerUpdates.zip"), "version.txt", "2", "lib/extra.dll", "extra");
            // The HTTP server runs on the same host as the FTP server.
            string adress = "http://" + Env("FTP_HOST") + ":" + Env("HTTP_PORT") + "/" + name + "/GingerUpdates.zip";
            string config = ConfigCopy(folder, "demo.xml", "UpdaterAdress", adress);

            // A program folder of the test's own: app.sh logs the version it runs with and, the
            // first time, stays a while, so that gsu has to wait for it.
            string program = Path.Combine(folder, "program");
            Directory.CreateDirectory(program);
            File.WriteAllText(Path.Combine(program, "version.txt"), "1");
            File.WriteAllText(Path.Combine(program, "app.sh"),
                "#!/bin/sh\ndir=$(dirname \"$0\")\nv=$(cat \"$dir/version.txt\")\necho \"start $v $PWD $*\" >> \"$dir/log.txt\"\n" +
                "[ \"$v\" = 1 ] && sleep 2\necho \"exit $v\" >> \"$dir/log.txt\"\n");
            using (var run = new ShellRun(config))
            {
                var messages = Messages(run);
                Click(run, "Обновления", "Загрузить обновление");
                string tmp = Path.Combine(run.HomePath, "TmpUpdates");
                Assert.Equal("2", Text(Path.Combine(tmp, "version.txt")));
                AssertUpdaterMissing(messages);

                // The program is started as version 1, with demo.xml --dev as arguments and folder
                // as its working directory; the wait for log.txt ensures it is running before gsu
                // starts.
                Process.Start(new ProcessStartInfo("/bin/sh", "\"" + Path.Combine(program, "app.sh") + "\" demo.xml --dev") { UseShellExecute = false, WorkingDirectory = folder }).Dispose();
                string log = Path.Combine(program, "log.txt");
                WaitFor(() => File.Exists(log));
                // gsu gets the program name, the program folder, the home folder and the update
                // folder, each quoted. The fact expects it to wait for version 1 to exit, copy the
                // update over the program folder, and start it again with the same directory and
                // arguments.
                var gsu = new ProcessStartInfo(Path.Combine(ShellRun.RootPath, "bin", "gsu.exe"), " \"app.sh\" \"" + program + "\" \"" + run.HomePath + "\" \"" + tmp + "\"") { UseShellExecute = true };
                using (Process copier = Process.Start(gsu))
                {
                    Assert.True(copier.WaitForExit(20000));
                    Assert.Equal(0, copier.ExitCode);
                }
                WaitFor(() => File.ReadAllText(log).Contains("exit 2"));
                Assert.Equal(new[] { "start 1 " + folder + " demo.xml --dev", "exit 1", "start 2 " + folder + " demo.xml --dev", "exit 2" }, File.ReadAllLines(log));
                // The file from the package's subfolder must arrive under the program folder.
                Assert.Equal("extra", Text(Path.Combine(program, "lib", "extra.dll")));
                // TmpUpdates must be removed after it has been applied.
                Assert.False(Directory.Exists(tmp));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UpdateFromAZipFileIsUnpackedForTheUpdater()
        {
            using (var run = new ShellRun())
            {
                var messages = Messages(run);
                string zip = Path.Combine(run.HomePath, "GingerUpdates.zip");
                WriteZip(zip, "version.txt", "3", "WeldaRel.exe", "new program");
                // Each of the two commands below opens one file dialog, and both are answered with
                // the same zip.
                AnswerFileDialogs(zip, zip);
                Click(run, WeldaRel.Properties.Resources.strHelp, WeldaRel.Properties.Resources.strUpdatesFromFile);

                Assert.Contains(run.Boxes, b => b.Contains("Updates"));
                Assert.Equal("new program", Text(Path.Combine(run.HomePath, "TmpUpdates", "WeldaRel.exe")));
                AssertUpdaterMissing(messages);

                // The package the user picks is unpacked and kept.
                Click(run, "Обновления", "Обновить из пакета");
                // The second command only loads the files, so the chosen package must stay in
                // place.
                Assert.Contains(run.Boxes, b => b.Contains("Файлы для обновления загружены"));
                Assert.True(File.Exists(zip));
            }
        }

        [Fact]
        public void ConfigurationIsUpdatedFromTheNewestFolderOfItsSource()
        {
            string folder = NewFolder();
            string ftp = FtpFolder(out string ftpPath);
            string local = Path.Combine(folder, "local.xml");
            // These properties point the configuration at the configs folder on the server and
            // make local its local file name. The two source copies add ConfigurationVersion 10
            // and 2.
            string[] network = { "ConfigSource", ftp + "/configs", "ConfigurationUser", FtpUser, "ConfigurationPass", FtpPass, "ConfigLocalFileName", local };
            string newer = ConfigCopy(Path.Combine(folder, "new"), "local.xml", network.Concat(new[] { "ConfigurationVersion", "10" }).ToArray());
            string older = ConfigCopy(Path.Combine(folder, "old"), "local.xml", network.Concat(new[] { "ConfigurationVersion", "2" }).ToArray());
            // The folders 2 and 10 each hold a config.zip containing the matching copy as
            // local.xml; 10 must win by number.
            foreach (var version in new[] { Tuple.Create("2", older), Tuple.Create("10", newer) })
            {
                string zip = Path.Combine(ftpPath, "configs", version.Item1, "config.zip");
                Directory.CreateDirectory(Path.GetDirectoryName(zip));
                using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(version.Item2, "local.xml");
                }
            }
            // The starting local file has the network properties but no ConfigurationVersion
            // added.
            ConfigCopy(folder, "local.xml", network);
            string before = File.ReadAllText(local);
            using (var run = new ShellRun(local))
            {
                var messages = Messages(run);
                Click(run, "Обновления", "Обновить конфигурацию");
                Assert.Contains(messages, m => m.Message == "Новая конфигурация установлена. Необходимо перезапустить программу");
                Assert.Equal(File.ReadAllText(newer), File.ReadAllText(local));
                // The replaced configuration is kept under its own name with an underscore
                // appended.
                Assert.Equal(before, File.ReadAllText(local + "_"));

                run.Close();
                // After the restart, the title shows version 10, and a second update finds nothing
                // newer.
                run.Start(local);
                messages = Messages(run);
                Assert.EndsWith("версия - 10", run.Form.Text);
                Click(run, "Обновления", "Обновить конфигурацию");
                Assert.Contains(messages, m => m.Message == "Обновления отсутствуют");
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void VersionsCompareByTheirNumbersAndOnlyANewerFolderIsTaken()
        {
            // Parts compare as numbers, underscores count as dots, and missing parts count as
            // zero, so 1.10 is newer than 1.9 and 1.2 equals 1.2.0.0.
            Assert.True(GinUtils.IsVersionMore("1.10.0.0", "1.9.0.0"));
            Assert.Equal(0, GinUtils.CompareVersions("1_2_0_0", "1.2.0.0"));
            Assert.Equal(0, GinUtils.CompareVersions("1.2", "1.2.0.0"));
            Assert.True(GinUtils.CompareVersions("1.2.0.0", "1.2.0.1") < 0);

            string folder = NewFolder();
            string ftp = FtpFolder(out string ftpPath);
            // Only the current version's folder and an older one exist, so nothing is downloaded
            // and TmpUpdates is never created.
            Directory.CreateDirectory(Path.Combine(ftpPath, Application.ProductVersion.Replace('.', '_')));
            Directory.CreateDirectory(Path.Combine(ftpPath, "0_9_9_9"));
            string config = ConfigCopy(folder, "demo.xml", "UpdaterAdress", ftp, "UpdaterUser", FtpUser, "UpdaterPass", FtpPass);
            using (var run = new ShellRun(config))
            {
                var messages = Messages(run);
                Click(run, WeldaRel.Properties.Resources.strHelp, WeldaRel.Properties.Resources.strCheckUpdates);
                Assert.Contains(messages, m => m.Message == "Обновления отсутствуют");
                Assert.False(Directory.Exists(Path.Combine(run.HomePath, "TmpUpdates")));
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UpdateKeysAreCreatedClonedAndEdited()
        {
            using (var run = new ShellRun())
            {
                string key = Path.Combine(run.HomePath, "client.upd");
                // The form's answers and the save path are set before the click; the new key is
                // then read back by decrypting it.
                AnswerForm<FormUpdateInfoConfigEdit>(f => { f.Info.Description = "Аптека 1"; f.Info.BinFtp = "ftp://updates/bin"; });
                AnswerFileDialogs(key);
                Click(run, "Обновления", "Новый ключ обновления");
                Assert.Equal("Аптека 1", ReadKey(key).Description);
                Assert.Equal("ftp://updates/bin", ReadKey(key).BinFtp);

                string copy = Path.Combine(run.HomePath, "copy.upd");
                // The copy command opens the source key first and then asks where to save. The
                // copy keeps BinFtp, takes the new description, and must get a different .key
                // file.
                AnswerFileDialogs(key, copy);
                AnswerForm<FormUpdateInfoConfigEdit>(f => f.Info.Description = "Аптека 2");
                Click(run, "Обновления", "Копировать ключ обновления");
                Assert.Equal("Аптека 2", ReadKey(copy).Description);
                Assert.Equal("ftp://updates/bin", ReadKey(copy).BinFtp);
                Assert.NotEqual(File.ReadAllBytes(Path.ChangeExtension(key, ".key")), File.ReadAllBytes(Path.ChangeExtension(copy, ".key")));

                // Editing rewrites the key's contents but keeps its .key bytes and the fields that
                // were not changed.
                byte[] keyBytes = File.ReadAllBytes(Path.ChangeExtension(key, ".key"));
                AnswerFileDialogs(key);
                AnswerForm<FormUpdateInfoConfigEdit>(f => f.Info.ConfigFtp = "ftp://updates/config");
                Click(run, "Обновления", "Изменить ключ обновления");
                Assert.Equal("ftp://updates/config", ReadKey(key).ConfigFtp);
                Assert.Equal("Аптека 1", ReadKey(key).Description);
                Assert.Equal(keyBytes, File.ReadAllBytes(Path.ChangeExtension(key, ".key")));
            }
        }

        [Fact]
        public void ConfigurationIsEncryptedAndOpensOnlyWithItsAccount()
        {
            using (var run = new ShellRun())
            {
                string encrypted = Path.Combine(run.HomePath, "demo.ecfg");
                // The dialogs are answered in order: first the source configuration, then the
                // encrypted file to save.
                AnswerFileDialogs(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"), encrypted);
                AnswerForm<FormEditConfigUser>(f => { f.UserName = "admin"; f.UserPass = "s3cret"; });
                Click(run, "Обновления", "Зашифровать конфигурацию");
                // The configuration name must not appear in plain text, and a .txt file beside the
                // encrypted file records the account.
                Assert.DoesNotContain("Демонстрационная", File.ReadAllText(encrypted));
                Assert.Equal("User = admin Pass = s3cret", File.ReadAllText(Path.ChangeExtension(encrypted, ".txt")));

                // An ext_file source with the right account must load the same number of menu
                // items as the running shell.
                var source = new GingerCore.ConfigSourceItem { SourceType = ConfigSourceType.ext_file, Adress = encrypted, User = "admin", Pass = "s3cret" };
                var app = new GingerAppManager(run.HomePath, run.HomePath, "tester", false);
                Assert.True(app.LoadConfiguration(source, out string error), error);
                Assert.Equal(run.App.ConfigManager.ConfigDataSet.Tables["MenuItems"].Rows.Count, app.ConfigManager.ConfigDataSet.Tables["MenuItems"].Rows.Count);

                // A wrong password fails, and the error names the encrypted file.
                source.Pass = "wrong";
                Assert.False(new GingerAppManager(run.HomePath, run.HomePath, "tester", false).LoadConfiguration(source, out error));
                Assert.Contains("demo.ecfg", error);
            }
        }

        [Fact]
        public void RuntimeConfigurationIsConvertedBackToAProjectFile()
        {
            using (var run = new ShellRun())
            {
                string runtime = Path.Combine(run.HomePath, "demo.gcfg");
                // The runtime file is the binary form of a copy of the exported configuration data
                // set.
                File.WriteAllBytes(runtime, DataUtils.GetDataSetBinary(DataUtils.CopyDataSet(run.App.ConfigManager.ExportConfigDataSet())));
                string project = Path.Combine(run.HomePath, "restored.xml");
                AnswerFileDialogs(runtime, project);
                // The command reads that file and saves an .xml, which must load with the same
                // name and the same number of menu items.
                Click(run, "Обновления", "Конфигурация .gcfg в .xml");

                var app = new GingerAppManager(run.HomePath, run.HomePath, "tester", false);
                var source = new GingerCore.ConfigSourceItem { SourceType = ConfigSourceType.file, Adress = project };
                Assert.True(app.LoadConfiguration(source, out string error), error);
                Assert.Equal("Демонстрационная конфигурация", app.ConfigManager.ConfigurationName);
                Assert.Equal(run.App.ConfigManager.ConfigDataSet.Tables["MenuItems"].Rows.Count, app.ConfigManager.ConfigDataSet.Tables["MenuItems"].Rows.Count);
            }
        }

        [Fact]
        public void MistakesInTheUpdateSettingsGiveTheirMessages()
        {
            string folder = NewFolder();
            string ftp = FtpFolder(out string ftpPath);
            int major = new Version(Application.ProductVersion).Major;
            // A newer version folder with no package in it makes the check fail with an FTP reply
            // containing 550.
            Directory.CreateDirectory(Path.Combine(ftpPath, (major + 1) + "_0_0_0"));
            // Component 900 gets a wrong password, so publishing fails with a 530 reply inside a
            // message that starts with Ошибка проверки.
            string config = ConfigCopy(folder, "demo.xml", "UpdaterAdress", ftp, "UpdaterUser", FtpUser, "UpdaterPass", FtpPass,
                "900:FtpAdress", ftp, "900:FtpUser", FtpUser, "900:FtpPass", "wrong");
            using (var run = new ShellRun(config))
            {
                var messages = Messages(run);

                // a version folder without the updater file
                Click(run, WeldaRel.Properties.Resources.strHelp, WeldaRel.Properties.Resources.strCheckUpdates);
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message.Contains("550"));

                // a wrong FTP password
                Click(run, "Обновления", "Опубликовать обновление");
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Message.StartsWith("Ошибка проверки.") && m.Message.Contains("530"));

                // no server at the address
                run.App.ConfigManager.UpdaterAdress = "http://127.0.0.1:9/GingerUpdates.zip";
                // The earlier errors are cleared so that exactly one new error can be counted.
                messages.Clear();
                Click(run, "Обновления", "Загрузить обновление");
                Assert.Single(messages, m => m.Level == MessageLevel.Error);
            }
            Directory.Delete(folder, true);
        }
    }
}
