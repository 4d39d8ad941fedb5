/*
 * Checks each item of an application's configuration and lists the findings in a grid. RunTest
 * walks components, then data connectors, then services, and passes each item to its own Test
 * method. Every finding goes through AddResult, which adds a row and raises one of three counters
 * shared across the run. The summary line is written from those counters once all items are done.
 * The repeat button does nothing until RunTest has been called, because it reuses the manager that
 * RunTest stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Configuration test: every configured component must resolve to a type, every data connector
    /// must have been created and every service must be running. Components and services that
    /// implement ITestable check their own settings; their findings are listed too.
    /// </summary>
    public partial class ConfigTesterControl : UserControl
    {
        /// <summary>
        /// Texts for the Kind column; each finding row carries one of these three.
        /// </summary>
        private const string KIND_COMPONENT = "Компонент";
        private const string KIND_CONNECTOR = "Источник данных";
        private const string KIND_SERVICE = "Сервис";

        /// <summary>
        /// Kept from the last RunTest so the repeat button and the Test methods can reach it; it
        /// stays null until the first run.
        /// </summary>
        private GingerAppManager _appManager;
        /// <summary>
        /// Row counts per level, reset at the start of each run and read for the summary.
        /// </summary>
        private int _errors;
        private int _warnings;
        private int _infos;

        public ConfigTesterControl()
        {
            InitializeComponent();
            // The order of these three adds fixes the image indexes that AddResult uses: 0 for
            // information, 1 for warning and 2 for error.
            imageList1.Images.Add(SystemIcons.Information.ToBitmap());
            imageList1.Images.Add(SystemIcons.Warning.ToBitmap());
            imageList1.Images.Add(SystemIcons.Error.ToBitmap());
        }

        public void RunTest(GingerAppManager appManager)
        {
            _appManager = appManager;
            _errors = 0;
            _warnings = 0;
            _infos = 0;
            // Counts configuration items checked, not rows: a component with no findings still
            // adds one here but no row.
            int tested = 0;

            Cursor = Cursors.WaitCursor;
            // Drawing is suspended while rows are added, and EndUpdate in the finally block
            // resumes it even if a check throws. Only the component and service checks catch their
            // own exceptions, so an exception escaping from elsewhere skips the summary update and
            // leaves the previous run's text.
            lvResults.BeginUpdate();
            lvResults.Items.Clear();
            try
            {
                foreach (ConfigGingerComponent config in appManager.ConfigManager.Components.GetItems())
                {
                    TestComponent(config);
                    tested++;
                }
                foreach (ConfigDataConnector config in appManager.ConfigManager.DataConnectors.GetItems())
                {
                    TestDataConnector(config);
                    tested++;
                }
                foreach (ConfigService config in appManager.ConfigManager.Services.GetItems())
                {
                    TestService(config);
                    tested++;
                }
            }
            finally
            {
                lvResults.EndUpdate();
                Cursor = Cursors.Default;
            }

            lblSummary.Text = string.Format("Проверено объектов: {0}. Ошибок: {1}, предупреждений: {2}, сообщений: {3}.",
                tested, _errors, _warnings, _infos);
        }

        private void TestComponent(ConfigGingerComponent config)
        {
            Type type;
            try
            {
                // A type lookup that throws is reported with its message as an error row, so the
                // run continues.
                type = config.GetComponentType();
            }
            catch (Exception ex)
            {
                AddResult(MessageLevel.Error, KIND_COMPONENT, config, ex.Message);
                return;
            }
            if (type == null)
            {
                AddResult(MessageLevel.Error, KIND_COMPONENT, config, "Тип компонента не найден");
                return;
            }
            // Components without ITestable only need to resolve to a type; they get no row.
            if (!typeof(ITestable).IsAssignableFrom(type))
            {
                return;
            }

            object instance = null;
            try
            {
                // A fresh instance is built with the type's parameterless constructor just to run
                // TestConfig, and the finally block disposes it if it is IDisposable, whether or
                // not the test threw. A missing constructor ends up in the catch as an error row.
                instance = Activator.CreateInstance(type);
                AddResults(KIND_COMPONENT, config, ((ITestable)instance).TestConfig(_appManager, config));
            }
            catch (Exception ex)
            {
                AddResult(MessageLevel.Error, KIND_COMPONENT, config, ex.Message);
            }
            finally
            {
                (instance as IDisposable)?.Dispose();
            }
        }

        private void TestDataConnector(ConfigDataConnector config)
        {
            // A connector counts as created when the manager returns one for the configured ID.
            if (_appManager.GetDataConnector(config.ID) == null)
            {
                AddResult(MessageLevel.Error, KIND_CONNECTOR, config, "Источник данных не создан");
            }
        }

        private void TestService(ConfigService config)
        {
            object service = _appManager.GetService(config.ID);
            if (service == null)
            {
                // A service that is not running is only a warning, while a missing component type
                // or connector is an error.
                AddResult(MessageLevel.Warning, KIND_SERVICE, config, "Сервис не запущен");
                return;
            }
            ITestable testable = service as ITestable;
            if (testable == null)
            {
                return;
            }
            try
            {
                // Unlike components, the running service instance tests itself, so nothing is
                // created or disposed here.
                AddResults(KIND_SERVICE, config, testable.TestConfig(_appManager, config));
            }
            catch (Exception ex)
            {
                AddResult(MessageLevel.Error, KIND_SERVICE, config, ex.Message);
            }
        }

        private void AddResults(string kind, ConfigItem tested, ConfigTestingResult[] results)
        {
            // A null array from TestConfig means there are no findings.
            if (results == null)
            {
                return;
            }
            foreach (ConfigTestingResult result in results)
            {
                // A finding may name a different item; when it names none, it is attributed to the
                // item under test.
                AddResult(result.Level, kind, result.Item ?? tested, result.Message);
            }
        }

        private void AddResult(MessageLevel level, string kind, ConfigItem config, string message)
        {
            int imageIndex;
            string levelText;
            // Any level other than Error and Warning is shown and counted as information.
            if (level == MessageLevel.Error)
            {
                imageIndex = 2;
                levelText = "Ошибка";
                _errors++;
            }
            else if (level == MessageLevel.Warning)
            {
                imageIndex = 1;
                levelText = "Предупреждение";
                _warnings++;
            }
            else
            {
                imageIndex = 0;
                levelText = "Сообщение";
                _infos++;
            }

            ListViewItem item = new ListViewItem(levelText, imageIndex);
            item.SubItems.Add(kind);
            // The Object column shows DisplayName followed by the ID in brackets, so name Pump and
            // ID 7 give Pump [7]; a null item leaves the column empty.
            item.SubItems.Add(config == null ? string.Empty : config.DisplayName + " [" + config.ID + "]");
            item.SubItems.Add(message);
            // The item is kept on the row so code reading the list can get back to it.
            item.Tag = config;
            lvResults.Items.Add(item);
        }

        private void TsbRepeat_Click(object sender, EventArgs e)
        {
            // Before the first RunTest there is no manager to repeat with, so the click does
            // nothing.
            if (_appManager != null)
            {
                RunTest(_appManager);
            }
        }
    }
}
