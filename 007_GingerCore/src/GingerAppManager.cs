/*
 * Runs the program around a loaded configuration, and LoadConfiguration must succeed first, since
 * nearly every other method looks items up through ConfigManager, which is null until then.
 * Connectors, services, reference books and entity managers are cached in dictionaries by
 * configuration ID and built on first request through Factory and CreateConfiguredObject;
 * components, documents, controllers and presentations are built anew for each request. Menu items
 * and scripts enter through ConfigMenuExec and ExecuteScript, have their argument reduced to
 * GingerContext values by ToGingerContext, and are dispatched to connector commands, to components
 * or to views. Every message is appended to an in-memory log and raised as an event, and whatever
 * goes on screen passes through VisualComponentsManager, which the main form assigns after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The application: holds the loaded configuration, creates every object it names (connectors,
    /// services, components, controllers, documents, reference books) and carries messages,
    /// progress and dialogs to the visual manager the main form sets.
    /// </summary>
    public class GingerAppManager
    {
        /// <summary>
        /// File name under HomePath that LoadConfiguration reads the user's settings from.
        /// </summary>
        private const string SETTINGS_FILE_NAME = "Settings.xml";
        /// <summary>
        /// Settings key for the hidden menu item IDs; it is stored together with the configuration
        /// ID, so each configuration keeps a list of its own.
        /// </summary>
        private const string HIDDEN_MENU_ITEMS_KEY = "HiddenMenuItems";
        /// <summary>
        /// Caption that every SendConfigurationError message carries. GetStartupItems picks
        /// configuration errors out of the log by comparing captions with exactly this text, so any
        /// message sent with this caption elsewhere is listed there too.
        /// </summary>
        private const string CONFIG_ERROR_CAPTION = "Ошибка конфигурации";
        /// <summary>
        /// Full type name compared with each component's type during LoadConfiguration; the first
        /// component whose type has this name becomes the welcome component.
        /// </summary>
        private const string WELCOME_COMPONENT_TYPE = "WeldaRel.Welcome.WelcomeMenuComponent";

        /// <summary>
        /// Connectors cached by configuration ID. GetDataConnector fills it, RecreateObject drops
        /// and rebuilds one entry, ExecuteEnd empties it; CreateDataConnector on its own never adds
        /// to it.
        /// </summary>
        private readonly Dictionary<int, IDataConnector> _dataConnectors = new Dictionary<int, IDataConnector>();
        /// <summary>
        /// Services cached by configuration ID, filled by GetService. GetService(Type) and
        /// GetServices search only these, so a configured service that was never requested is not
        /// found by type.
        /// </summary>
        private readonly Dictionary<int, IGingerService> _services = new Dictionary<int, IGingerService>();
        /// <summary>
        /// Shared reference books by configuration ID; an entry holding a released
        /// GingerReferenceBook is replaced on the next GetReferenceBook.
        /// </summary>
        private readonly Dictionary<int, IReferenceBook> _referenceBooks = new Dictionary<int, IReferenceBook>();
        /// <summary>
        /// Entity managers by entity ID; only successfully built managers are stored, and
        /// RecreateObject drops one so it is rebuilt on demand.
        /// </summary>
        private readonly Dictionary<int, IEntityManager> _entityManagers = new Dictionary<int, IEntityManager>();
        /// <summary>
        /// Entity IDs already reported as missing. HashSet.Add returns false for an ID already
        /// present, which is how GetEntityManager sends the error only the first time.
        /// </summary>
        private readonly HashSet<int> _missingEntities = new HashSet<int>();
        /// <summary>
        /// Every message passed to SendMessage, in arrival order, plus the silent entries Log
        /// writes directly; nothing is ever removed. ShowLog filters it and GetStartupItems reads
        /// configuration errors from it.
        /// </summary>
        private readonly List<ErrorInfoItem> _log = new List<ErrorInfoItem>();
        /// <summary>
        /// Rows from the last select script whose result had Method and Title columns; each such
        /// run clears and refills the list.
        /// </summary>
        private readonly List<StartupItem> _startupItems = new List<StartupItem>();
        /// <summary>
        /// Current values by entity ID, set by GlobalContextJoin and never removed; a later join
        /// for the same entity replaces the value.
        /// </summary>
        private readonly Dictionary<int, object> _globalEntityValues = new Dictionary<int, object>();
        /// <summary>
        /// Current values by name, set by GlobalContextJoin the same way as the entity values.
        /// </summary>
        private readonly Dictionary<string, object> _globalNamedValues = new Dictionary<string, object>();
        /// <summary>
        /// Records copied for exchange between views. Every SetExchangeContext replaces the whole
        /// array, and it starts as an empty array rather than null so the count and readers need no
        /// null test.
        /// </summary>
        private GingerContext[] _exchangeContext = new GingerContext[0];
        /// <summary>
        /// Zero means the configuration has no welcome component; UseWelcome and ShowWelcome both
        /// test it.
        /// </summary>
        private int _welcomeComponentID;
        /// <summary>
        /// Depth of nested WaitBegin calls; WaitEnd counts it down but never below zero.
        /// </summary>
        private int _waitLevel;
        /// <summary>
        /// Count of progress runs started as busy; SendProgressEnd lowers it while it is above
        /// zero.
        /// </summary>
        private int _progressBusyLevel;

        /// <summary>
        /// Raised for every message that is not a popup, including those that ask for a modal box;
        /// the box flag is passed in the event arguments.
        /// </summary>
        public event EventHandler<MessageEventArgs> MessageOccured;
        /// <summary>
        /// Raised instead of MessageOccured for popup messages, unless the sender also asked for a
        /// box.
        /// </summary>
        public event EventHandler<MessageEventArgs> MessagePopupOccured;
        /// <summary>
        /// Raised around LoadData of a table controller inside GetDataController; the end event is
        /// raised from a finally block, so it follows the start even when loading throws.
        /// </summary>
        public event EventHandler<DataControllerEventArgs> StartLoadController;
        public event EventHandler<DataControllerEventArgs> EndLoadController;
        /// <summary>
        /// The three progress events carry, in turn, the text and step count at start, the number
        /// of steps reached, and a bare end notice.
        /// </summary>
        public event EventHandler<StringIntegerEventArgs> RuntimeProgressStart;
        public event EventHandler<IntegerEventArgs> RuntimeProgress;
        public event EventHandler RuntimeProgressEnd;
        /// <summary>
        /// Raised by GlobalContextJoin after the global values have been updated and before the
        /// helpers reload.
        /// </summary>
        public event EventHandler GlobalContextChanged;

        /// <summary>
        /// Only stores the paths and creates the helper objects; no configuration is read here, so
        /// ConfigManager stays null until LoadConfiguration runs.
        /// </summary>
        public GingerAppManager(string binPath, string homePath, string userName, bool developeMode)
        {
            BinPath = binPath;
            HomePath = homePath;
            UserName = userName;
            DevelopeMode = developeMode;
            // A settings object with no file behind it, so Settings is never null before
            // LoadConfiguration replaces it.
            Settings = new SettingsManager();
            // Factory and Helpers both receive this manager while it is still being constructed.
            Factory = new GingerFactoryBase(this);
            Helpers = new HelpersManager(this);
            ApplicationVariables = new GingerContext();
        }

        #region State

        /// <summary>
        /// The program folder.
        /// </summary>
        public string BinPath { get; }

        /// <summary>
        /// The user's data folder: Settings.xml, vstyler.xml, temporary update files.
        /// </summary>
        public string HomePath { get; }

        public string UserName { get; }

        /// <summary>
        /// Switches on developer tools: ConfigDeveloper is built only when it is set, and
        /// ProjectSourceAdress is empty unless it is set.
        /// </summary>
        public bool DevelopeMode { get; }

        /// <summary>
        /// Null until LoadConfiguration assigns it; it stays assigned even when Load then reports a
        /// failure.
        /// </summary>
        public ConfigurationManager ConfigManager { get; private set; }

        /// <summary>
        /// Null outside developer mode; CreateConfigItemDialog and FillTableCheckers refuse to work
        /// while it is null.
        /// </summary>
        public ConfigurationDeveloper ConfigDeveloper { get; private set; }

        /// <summary>
        /// The address the configuration was loaded from.
        /// </summary>
        public string ConfigSourceAdress { get; private set; }

        /// <summary>
        /// The address of the project being developed; empty outside developer mode.
        /// </summary>
        public string ProjectSourceAdress
        {
            get { return DevelopeMode ? ConfigSourceAdress : string.Empty; }
        }

        /// <summary>
        /// LoadConfiguration replaces it with the one read from the settings file, or with a fresh
        /// empty one when that file cannot be read.
        /// </summary>
        public SettingsManager Settings { get; private set; }

        public GingerFactoryBase Factory { get; }

        public HelpersManager Helpers { get; }

        /// <summary>
        /// Values that live while the program runs, shared by components and services.
        /// </summary>
        public GingerContext ApplicationVariables { get; }

        /// <summary>
        /// Returns the live cache itself, not a copy, so callers see connectors created later.
        /// </summary>
        public Dictionary<int, IDataConnector> DataConnectors
        {
            get { return _dataConnectors; }
        }

        /// <summary>
        /// Set by the main form. Methods such as ShowLog and ShowVisualElement call it directly and
        /// need it set; WaitBegin, WaitEnd, Confirm, ShowWelcome and RecreateObject test it and do
        /// nothing, or return false, while it is null.
        /// </summary>
        public IVisualElementManager VisualComponentsManager { get; set; }

        /// <summary>
        /// True when the configuration has a welcome component; the main form then shows it.
        /// </summary>
        public bool UseWelcome
        {
            get { return _welcomeComponentID > 0; }
        }

        /// <summary>
        /// Closes the main form without asking (an update that restarts the program sets it).
        /// </summary>
        public bool SilenceExit { get; set; }

        /// <summary>
        /// True while a wait window or a busy progress is shown.
        /// </summary>
        public bool IsBusy
        {
            // Example: two nested WaitBegin calls and one busy progress give _waitLevel 2 and
            // _progressBusyLevel 1; IsBusy stays true until both have returned to zero.
            get { return _waitLevel > 0 || _progressBusyLevel > 0; }
        }

        /// <summary>
        /// Set at the start of ExecuteEnd and never cleared, so other code can tell that shutdown
        /// has begun.
        /// </summary>
        public bool IsExiting { get; private set; }

        #endregion

        #region Life cycle

        /// <summary>
        /// Reads the user's settings and the configuration, then creates the data connectors and
        /// services it names. False with a message when the configuration cannot be read.
        /// </summary>
        public bool LoadConfiguration(ConfigSourceItem source, out string errorMessage)
        {
            // Empty on success; the early failures below set their own text, and
            // ConfigManager.Load fills it for failures of its own.
            errorMessage = string.Empty;
            if (source == null)
            {
                errorMessage = "Не задан источник конфигурации";
                return false;
            }
            // Recorded before anything can fail, so ConfigSourceAdress names the attempted source
            // even when loading stops early.
            ConfigSourceAdress = source.Adress;
            try
            {
                // CreateDirectory does nothing for a folder that already exists; failing to create
                // it ends the load because the settings file lives there.
                Directory.CreateDirectory(HomePath);
            }
            catch (Exception ex)
            {
                errorMessage = "Не удалось создать папку пользователя '" + HomePath + "': " + ex.Message;
                return false;
            }
            string settingsFile = Path.Combine(HomePath, SETTINGS_FILE_NAME);
            // An unreadable settings file is not fatal: the program continues with empty settings,
            // and the problem goes only into the log, raising no message event.
            try
            {
                Settings = new SettingsManager(settingsFile);
            }
            catch (Exception ex)
            {
                Settings = new SettingsManager();
                Log(new ErrorInfoItem("Настройки", "Файл настроек '" + settingsFile + "' не прочитан: " + ex.Message, MessageLevel.Warning));
            }

            // Assigned before Load runs, so ConfigManager is non-null even when this method
            // returns false.
            ConfigManager = new ConfigurationManager(this);
            if (!ConfigManager.Load(source, out errorMessage))
            {
                return false;
            }
            // The developer object gets the loaded data set, the source kind and address, and a
            // save adapter that is null for any source that is not a database.
            if (DevelopeMode)
            {
                ConfigDeveloper = new ConfigurationDeveloper(ConfigManager, ConfigManager.ConfigDataSet, source.SourceType, source.Adress, CreateConfigDataAdapter(source));
            }

            // Every configured connector and service is created now rather than on first use. Each
            // new connector also runs its database tester through GetDataConnector, so a missing
            // database is checked and possibly created during startup. One that comes back null is
            // simply not cached and does not stop the load.
            foreach (ConfigDataConnector config in ConfigManager.DataConnectors.GetItems())
            {
                GetDataConnector(config.ID);
            }
            foreach (ConfigService config in ConfigManager.Services.GetItems())
            {
                GetService(config.ID);
            }
            // Stops at the first component whose type matches; components whose type cannot be
            // resolved give null and are passed over.
            foreach (ConfigGingerComponent config in ConfigManager.Components.GetItems())
            {
                Type type = config.GetComponentType();
                if (type != null && type.FullName == WELCOME_COMPONENT_TYPE)
                {
                    _welcomeComponentID = config.ID;
                    break;
                }
            }
            // True even when some connectors or services could not be created; those were reported
            // separately.
            return true;
        }

        /// <summary>
        /// A configuration kept on a database is saved through the adapter of the SQL Server part;
        /// file projects need none.
        /// </summary>
        private IConfigDataAdapter CreateConfigDataAdapter(ConfigSourceItem source)
        {
            // Only a database source needs an adapter for saving developer changes; every other
            // source kind gets null.
            if (source.SourceType != ConfigSourceType.database)
            {
                return null;
            }
            // Candidate types are public, concrete and have a parameterless constructor; the first
            // one whose created object implements the interface is used.
            foreach (Type type in FindPluginTypes(typeof(IConfigDataAdapter), "DataConnectorMSSQL"))
            {
                IConfigDataAdapter adapter = Factory.CreateObject(type) as IConfigDataAdapter;
                if (adapter != null)
                {
                    // The adapter is handed this manager before the developer object receives it.
                    adapter.AppManager = this;
                    return adapter;
                }
            }
            // Reached when the assembly is missing or has no usable type; developer mode then goes
            // on with a null adapter.
            SendConfigurationError("Не найден модуль сохранения конфигурации в базе данных");
            return null;
        }

        /// <summary>
        /// Runs the start work of every cached service; a service that throws is reported and the
        /// rest still run. Iterating a snapshot keeps the loop from failing if a start method adds
        /// services through GetService.
        /// </summary>
        public void ExecuteServicesStartMethods()
        {
            foreach (IGingerService service in _services.Values.ToArray())
            {
                try
                {
                    service.RunStartWorkMethods();
                }
                catch (Exception ex)
                {
                    SendMessage(ex, service.GetDisplayName(), MessageLevel.Error);
                }
            }
        }

        /// <summary>
        /// Runs when the main form closes: services finish their work, helpers remember what was
        /// open, connectors and services are released. Settings stay for the form to write.
        /// </summary>
        public void ExecuteEnd()
        {
            // Set first, so anything called during shutdown already sees IsExiting.
            IsExiting = true;
            // The end work of every service runs before any service is released, so end methods
            // can still reach other services and connectors. Exceptions here go only into the log
            // and raise no message event.
            foreach (IGingerService service in _services.Values)
            {
                try
                {
                    service.RunEndWorkMethods();
                }
                catch (Exception ex)
                {
                    Log(new ErrorInfoItem(service.GetDisplayName(), ex.Message, MessageLevel.Error));
                }
            }
            // Runs after all end methods and before anything is released.
            Helpers.SaveLastIDs();
            // Services are released before connectors; both caches are then cleared, so a later
            // GetService or GetDataConnector would build new objects.
            foreach (IGingerService service in _services.Values)
            {
                service.Release();
            }
            _services.Clear();
            foreach (IDataConnector connector in _dataConnectors.Values)
            {
                connector.Release();
            }
            _dataConnectors.Clear();
        }

        /// <summary>
        /// Menu items the user hid are kept per configuration as a list of IDs.
        /// </summary>
        public void LoadUserMenuSettings()
        {
            int[] hidden = Settings.ReadIntegerArray(ConfigManager.ConfigurationID, HIDDEN_MENU_ITEMS_KEY, 0);
            // Every item's Hidden flag is overwritten: an item whose ID is in the stored list is
            // hidden, and every other item becomes visible again.
            foreach (ConfigMenuItem item in ConfigManager.MenuItems.GetItems())
            {
                item.Hidden = hidden.Contains(item.ID);
            }
        }

        public void SaveUserMenuSettings()
        {
            // Collects the IDs of all items now hidden, in the order the menu list gives them, and
            // stores them for this configuration.
            int[] hidden = ConfigManager.MenuItems.GetItems().Where(i => i.Hidden).Select(i => i.ID).ToArray();
            Settings.SaveIntegerArray(ConfigManager.ConfigurationID, HIDDEN_MENU_ITEMS_KEY, hidden);
        }

        public void ShowWelcome()
        {
            // Does nothing before the form sets the visual manager or when no welcome component
            // was found.
            if (_welcomeComponentID == 0 || VisualComponentsManager == null)
            {
                return;
            }
            VisualComponentsManager.ShowOrActivate(_welcomeComponentID, VisualElementLocation.Main);
        }

        /// <summary>
        /// What the welcome screen lists: the rows the start script gave, then the configuration
        /// errors met so far.
        /// </summary>
        public StartupItem[] GetStartupItems()
        {
            // Works on a copy, so the script's list is never changed by the error rows added
            // below.
            List<StartupItem> items = new List<StartupItem>(_startupItems);
            // An error whose message already appears as a CONFIG item is not added again; two
            // identical error messages in the log therefore give one row.
            foreach (ErrorInfoItem error in _log.Where(e => e.Caption == CONFIG_ERROR_CAPTION))
            {
                if (!items.Any(i => i.Method == StartupItemMethod.CONFIG && i.Message == error.Message))
                {
                    // Error rows carry config ID 0 because the log does not record which item
                    // caused the error.
                    items.Add(new StartupItem(StartupItemMethod.CONFIG, 0, error.Caption, error.Message));
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Runs the command a configured script names. Rows the command returns with the columns
        /// Method, ConfigID, Title and Message become the welcome screen's startup items.
        /// </summary>
        public bool ExecuteScript(int scriptID, object context)
        {
            // An unknown script, or a script without a command, is reported as a configuration
            // error and returns false.
            ConfigScript script = ConfigManager.Scripts.Find(scriptID);
            if (script == null)
            {
                SendConfigurationError("Не найден сценарий с кодом " + scriptID);
                return false;
            }
            ConfigCommand command = ConfigManager.Commands.Find(script.CommandID);
            if (command == null)
            {
                SendConfigurationError("Сценарий '" + script.DisplayName + "' не содержит команды");
                return false;
            }
            // The context may be a document, a row, a values object or an array; ToGingerContext
            // reduces it to one context.
            GingerContext executeContext = ToGingerContext(context);
            // Only a select command can produce startup rows; any other method simply runs and its
            // success is returned.
            if (command.Method != CommandMethod.Select)
            {
                return ExecuteCommand(command, executeContext);
            }
            DataTable table = ExecuteSelectCommand(command.ID, executeContext);
            if (table == null)
            {
                return false;
            }
            // A table lacking Method or Title leaves the existing startup items untouched and
            // still counts as success; with both columns the list is replaced, even by an empty
            // result.
            if (table.Columns.Contains("Method") && table.Columns.Contains("Title"))
            {
                _startupItems.Clear();
                foreach (DataRow row in table.Rows)
                {
                    _startupItems.Add(StartupItem.FromRow(row));
                }
            }
            return true;
        }

        #endregion

        #region Messages and progress

        /// <summary>
        /// A message with no caption, logged and raised through MessageOccured as an ordinary
        /// message.
        /// </summary>
        public void SendMessage(string message, MessageLevel level)
        {
            SendMessage(message, string.Empty, level, false, false);
        }

        public void SendMessage(string message, string caption, MessageLevel level = MessageLevel.Info, bool messageInBox = false)
        {
            SendMessage(message, caption, level, messageInBox, false);
        }

        /// <summary>
        /// A message in a box is shown modally; a popup message goes to MessagePopupOccured.
        /// Every message is also kept in the log ShowLog shows.
        /// </summary>
        public void SendMessage(string message, string caption, MessageLevel level, bool messageInBox, bool popup)
        {
            // Logged before the event is raised, so a handler that opens the log already finds
            // this message in it.
            Log(new ErrorInfoItem(caption, message, level));
            // With both popup and messageInBox set, the box wins and MessageOccured is raised.
            if (popup && !messageInBox)
                MessagePopupOccured?.Invoke(this, new MessageEventArgs(message, caption, level));
            else
                MessageOccured?.Invoke(this, new MessageEventArgs(message, caption, level, messageInBox));
        }

        /// <summary>
        /// Only the exception's Message text is kept; its type and stack trace are not logged.
        /// </summary>
        public void SendMessage(Exception exception, string caption, MessageLevel level = MessageLevel.Error)
        {
            SendMessage(exception.Message, caption, level, false, false);
        }

        public void SendPopupMessage(string message, string caption, MessageLevel level)
        {
            SendMessage(message, caption, level, false, true);
        }

        /// <summary>
        /// A popup for an exception is always at Error level.
        /// </summary>
        public void SendPopupMessage(Exception exception, string caption)
        {
            SendMessage(exception.Message, caption, MessageLevel.Error, false, true);
        }

        /// <summary>
        /// All configuration errors funnel through here with the fixed caption, which is what lets
        /// GetStartupItems find them in the log.
        /// </summary>
        public void SendConfigurationError(string message)
        {
            SendMessage(message, CONFIG_ERROR_CAPTION, MessageLevel.Error);
        }

        /// <summary>
        /// The caption becomes a prefix of the text, since the caption slot is taken by the fixed
        /// configuration-error caption; caption Orders and message Bad link give the text "Orders:
        /// Bad link".
        /// </summary>
        public void SendConfigurationError(string message, string caption)
        {
            SendConfigurationError(caption + ": " + message);
        }

        public void SendConfigurationError(string message, IGingerComponent component)
        {
            // The component's display name is prefixed the same way.
            SendConfigurationError(component.GetDisplayName() + ": " + message);
        }

        /// <summary>
        /// Reports an object given a configuration it cannot work with.
        /// </summary>
        public void SendConfigurationError(object source, ConfigItem config)
        {
            // A null config is described in the text rather than failing; otherwise the item's
            // display name and its configuration class name are quoted.
            string target = config == null ? "не задана" : "'" + config.DisplayName + "' (" + config.GetType().Name + ")";
            SendConfigurationError("Неверная конфигурация объекта " + source.GetType().Name + ": " + target);
        }

        /// <summary>
        /// Without a visual manager nothing is asked and the answer is false, so callers do not go
        /// on.
        /// </summary>
        public bool Confirm(string message, MessageLevel level = MessageLevel.Info)
        {
            if (VisualComponentsManager == null)
            {
                return false;
            }
            return VisualComponentsManager.ConfirmToContinueDialog(message, level);
        }

        /// <summary>
        /// Asks at Warning level before a field's value is cleared, quoting the field's caption.
        /// </summary>
        public bool ConfirmDismiss(DataField field)
        {
            return Confirm("Очистить значение поля '" + field.Caption + "'", MessageLevel.Warning);
        }

        /// <summary>
        /// Starts the progress bar for count steps; a busy progress also keeps messages from
        /// interrupting the work (see IsBusy).
        /// </summary>
        public void SendProgressStart(string text, int count, bool busy = false)
        {
            // Each busy start raises the busy level and needs a matching SendProgressEnd, or
            // IsBusy stays true.
            if (busy)
            {
                _progressBusyLevel++;
            }
            RuntimeProgressStart?.Invoke(this, new StringIntegerEventArgs(text, count));
        }

        /// <summary>
        /// The step is passed on as given; callers send the number of steps done so far, counting
        /// from 1.
        /// </summary>
        public void SendProgressStep(int step)
        {
            RuntimeProgress?.Invoke(this, new IntegerEventArgs(step));
        }

        public void SendProgressEnd()
        {
            // Keeps the busy level from going negative when ends outnumber busy starts.
            if (_progressBusyLevel > 0)
            {
                _progressBusyLevel--;
            }
            RuntimeProgressEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each WaitBegin needs a matching WaitEnd; the level rises even while no visual manager is
        /// set.
        /// </summary>
        public void WaitBegin(string description)
        {
            _waitLevel++;
            VisualComponentsManager?.ShowWait(description);
        }

        /// <summary>
        /// Changes the wait text without touching the nesting level.
        /// </summary>
        public void WaitUpdate(string description)
        {
            VisualComponentsManager?.ShowWaitDuring(description);
        }

        /// <summary>
        /// Nested waits close the window only at the outermost end.
        /// </summary>
        public void WaitEnd()
        {
            if (_waitLevel > 0)
            {
                _waitLevel--;
            }
            // An extra WaitEnd at level zero still asks the manager to close the wait window.
            if (_waitLevel == 0)
            {
                VisualComponentsManager?.ShowWaitEnd();
            }
        }

        public void ShowLog(bool errorsOnly, VisualElementLocation location)
        {
            // With errorsOnly, only Error entries are kept, so warnings are left out as well.
            ErrorInfoItem[] items = _log.Where(i => !errorsOnly || i.Level == MessageLevel.Error).ToArray();
            VisualComponentsManager.ViewMessages(items, location);
        }

        /// <summary>
        /// The only writer of the log; every SendMessage variant passes through here, as do the
        /// failures that are logged without an event.
        /// </summary>
        private void Log(ErrorInfoItem item)
        {
            _log.Add(item);
        }

        #endregion

        #region Components and menus

        /// <summary>
        /// Creates the component a Components row names and hands it this manager and its
        /// configuration. Null, with a message, when that fails.
        /// </summary>
        public IGingerComponent CreateComponent(int configID)
        {
            // An unknown ID is reported; a known one still gives null when its type cannot be
            // found, created or set up, or is not a component.
            ConfigGingerComponent config = ConfigManager.Components.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден компонент с кодом " + configID);
                return null;
            }
            return CreateConfiguredObject<IGingerComponent>(config, config.GetComponentType(), "компонентом");
        }

        public bool ShowVisualComponent(int configID, VisualElementLocation location)
        {
            IGingerComponent component = CreateComponent(configID);
            if (component == null)
            {
                return false;
            }
            // A visual component is shown; one that is also a helper is first registered with
            // Helpers.
            if (component is IVisualGingerElement element)
            {
                if (component is IHelper helper)
                {
                    Helpers.Add(helper);
                }
                return ShowVisualElement(element, location);
            }
            // A component that only executes runs once, is disposed, and its ExecuteResult is
            // returned.
            if (component is IGingerExecutableComponent executable)
            {
                executable.Execute();
                bool result = executable.ExecuteResult;
                component.Dispose();
                return result;
            }
            // A component that is neither visual nor executable is reported and disposed at once.
            SendConfigurationError(component.GetDisplayName() + " не является визуальным компонентом");
            component.Dispose();
            return false;
        }

        public bool ShowVisualElement(IVisualGingerElement element)
        {
            return ShowVisualElement(element, VisualElementLocation.Main);
        }

        /// <summary>
        /// A dialog location shows the element in a modal window of its own; the others go to
        /// the visual manager.
        /// </summary>
        public bool ShowVisualElement(IVisualGingerElement element, VisualElementLocation location)
        {
            // Only the Dialog location gets a modal form of its own here; every other location
            // goes straight to the visual manager.
            if (location != VisualElementLocation.Dialog)
            {
                return VisualComponentsManager.Show(element, location);
            }
            // An element that is not a WinForms control cannot be placed on a form, so it is shown
            // in a separate window instead.
            Control control = element as Control;
            if (control == null)
            {
                return VisualComponentsManager.Show(element, VisualElementLocation.Separate);
            }
            using (Form form = new Form())
            {
                // Naming the form after the element type gives each kind of dialog a distinct form
                // name.
                form.Name = "Dialog_" + element.GetType().Name;
                form.Text = element.Caption;
                form.StartPosition = FormStartPosition.CenterScreen;
                // The dialog is at least 640 by 480: a control of 500 by 700 gives a form of 640
                // by 700.
                form.Size = new System.Drawing.Size(Math.Max(control.Width, 640), Math.Max(control.Height, 480));
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                // Any saved layout is restored after the default size has been set.
                VisualComponentsManager.FormRestoreLayout(form);
                // Top-most windows are turned off while the modal dialog is open and restored once
                // it closes; the layout is saved after that.
                VisualComponentsManager.FormsTopMostDisable();
                form.ShowDialog();
                VisualComponentsManager.FormsTopMostRestore();
                VisualComponentsManager.FormSaveLayout(form);
                // The element is released when the dialog closes; leaving the using block disposes
                // the form and the controls it holds.
                element.Release();
            }
            // True for a dialog whatever the user did in it.
            return true;
        }

        public void ConfigMenuExec(ConfigMenuItem item)
        {
            // A menu item run with neither owner nor values.
            ConfigMenuExec(item, null, null);
        }

        /// <summary>
        /// Runs a menu item. The argument is either the values the item works on (a context, an
        /// array of contexts) or the object it was called from (a document, a list).
        /// </summary>
        public void ConfigMenuExec(ConfigMenuItem item, object context)
        {
            if (context is IGingerDocument document)
            {
                // A document is both the owner and, through its values controller, the values.
                ConfigMenuExec(item, document, document.ValuesController.GetContext());
            }
            else if (context is IGingerDataObjectsCollection || context is IDataTableController)
            {
                // A list or table controller is the owner, and the item then gets no values of its
                // own.
                ConfigMenuExec(item, context, null);
            }
            else
            {
                // Anything else, null included, is treated as values with no owner.
                ConfigMenuExec(item, null, context);
            }
        }

        /// <summary>
        /// Runs a menu item for an owner (the list, controller or document it was called from)
        /// on values: a context, contexts or data rows. The item's ObjectID names the target
        /// (command, component, controller, document type, reference book) and MethodName the
        /// method or link where the action needs one.
        /// </summary>
        public void ConfigMenuExec(ConfigMenuItem item, object owner, object context)
        {
            // A null item does nothing.
            if (item == null)
            {
                return;
            }
            // Any exception from the action becomes an error message captioned with the item's
            // name instead of reaching the menu.
            try
            {
                ExecuteMenuAction(item, owner, context);
            }
            catch (Exception ex)
            {
                SendMessage(ex, item.DisplayName, MessageLevel.Error);
            }
        }

        private void ExecuteMenuAction(ConfigMenuItem item, object owner, object context)
        {
            // Each action kind maps to one branch; ConfigObjectID is read as a command, component,
            // controller, document type, reference book or entity ID depending on the branch.
            switch (item.Action)
            {
                case MenuActionType.None:
                case MenuActionType.Group:
                    // A group only holds the items under it; opening it runs nothing.
                    break;
                // Command and Batch behave the same: the command runs once per given context.
                case MenuActionType.Command:
                case MenuActionType.Batch:
                    ExecuteMenuCommand(item, context);
                    break;
                // Flash and Form run the component with the item's method, exactly as the row and
                // request actions below do.
                case MenuActionType.Flash:
                case MenuActionType.Form:
                    RunComponent(item.ConfigObjectID, owner, context, item.MethodName);
                    break;
                // Shows the component on the main page, ignoring owner and values.
                case MenuActionType.TabProperties:
                    ShowVisualComponent(item.ConfigObjectID, VisualElementLocation.Main);
                    break;
                case MenuActionType.RowsComponentMethodCall:
                case MenuActionType.RequestComplex:
                    RunComponent(item.ConfigObjectID, owner, context, item.MethodName);
                    break;
                // Calls the method named by the item on the object the menu was opened from;
                // without an owner there is nothing to call it on.
                case MenuActionType.REFLECTG_SENDER:
                    if (owner == null)
                    {
                        SendConfigurationError("Пункт '" + item.DisplayName + "' вызывается только из списка");
                        break;
                    }
                    InvokeMethod(owner, item.MethodName, ToGingerContext(context));
                    break;
                // The controller is built with the owner document's values and loaded; it is shown
                // only when it is a table controller, and anything else shows nothing.
                case MenuActionType.DBNavig:
                    IDataTableController controller = GetDataController(item.ConfigObjectID, ToGingerContext(context), owner, true) as IDataTableController;
                    if (controller != null)
                    {
                        VisualComponentsManager.ViewDataTableController(controller);
                    }
                    break;
                // Shows a view of the controller's data as a collection.
                case MenuActionType.OpenDataTable:
                    ViewDataCollection(item.ConfigObjectID, ToGingerContext(context));
                    break;
                // The document ID is the context value named by MethodName, or the first key the
                // context lists when MethodName is empty. For example, a context holding only
                // OrderID = 15 and no MethodName opens document 15 of the configured type.
                case MenuActionType.Document:
                    GingerContext documentContext = ToGingerContext(context);
                    string keyName = string.IsNullOrEmpty(item.MethodName) ? documentContext.Keys.FirstOrDefault() : item.MethodName;
                    // No key at all, or a MethodName absent from the context, gives a warning
                    // instead of opening anything.
                    if (keyName == null || !documentContext.Contains(keyName))
                    {
                        SendMessage("Не задан номер документа", item.DisplayName, MessageLevel.Warning);
                        break;
                    }
                    OpenDocument(item.ConfigObjectID, documentContext[keyName]);
                    break;
                // Asks for the insert parameters, creates the document and shows it; a cancel or a
                // failed creation shows nothing.
                case MenuActionType.OpenFormCreateDocument:
                    IGingerDocument created = DocumentProduceWithDialog(item.ConfigObjectID, ToGingerContext(context));
                    if (created != null)
                    {
                        ShowDocument(created);
                    }
                    break;
                // Shows the reference book on the main page.
                case MenuActionType.ShowReference:
                    ViewReferenceBook(item.ConfigObjectID);
                    break;
                // Opens an entity's reference book on the main page; the user picks one when the
                // entity has several.
                case MenuActionType.WindowEntityDocumentBrowser:
                    ShowEntityReferenceBook(item.ConfigObjectID, false);
                    break;
                // MethodName, when set, is the link; otherwise the item's help link is opened.
                case MenuActionType.OpenUrl:
                    OpenLink(string.IsNullOrEmpty(item.MethodName) ? item.HelpLink : item.MethodName);
                    break;
                // The command's scalar result is shown as text; a null result, including one from
                // a failed command, shows empty text.
                case MenuActionType.WindowNativeString:
                    object text = ExecuteScalar(item.ConfigObjectID, ToGingerContext(context));
                    VisualComponentsManager.ShowText(text == null ? string.Empty : text.ToString(), item.DisplayName, VisualElementLocation.Main);
                    break;
                // The scalar is shown as HTML through the message viewer, wrapped in an Info item
                // that is not added to the log.
                case MenuActionType.WindowHtml:
                    object html = ExecuteScalar(item.ConfigObjectID, ToGingerContext(context));
                    VisualComponentsManager.ViewMessageHTML(new ErrorInfoItem(item.DisplayName, html == null ? string.Empty : html.ToString(), MessageLevel.Info));
                    break;
                // Any action kind without a branch here is a configuration error.
                default:
                    SendConfigurationError("Действие " + item.Action + " пункта '" + item.DisplayName + "' не поддерживается");
                    break;
            }
        }

        /// <summary>
        /// A command run from a menu: once for each context or row it is given; without any, the
        /// user is asked for the command's parameters.
        /// </summary>
        private void ExecuteMenuCommand(ConfigMenuItem item, object context)
        {
            ConfigCommand command = ConfigManager.Commands.Find(item.ConfigObjectID);
            if (command == null)
            {
                SendConfigurationError("Пункт '" + item.DisplayName + "': не найдена команда с кодом " + item.ConfigObjectID);
                return;
            }
            // Arrays of contexts, rows or values give one run per element; a single context,
            // document, values object or row gives one run; anything else gives none.
            GingerContext[] contexts = ToGingerContexts(context);
            // With no values the parameters come from a dialog; cancel ends quietly, and the popup
            // confirms only a successful run.
            if (contexts.Length == 0)
            {
                GingerContext input;
                if (!GetContextForCommandDialog(command, out input, null))
                {
                    return;
                }
                if (ExecuteCommand(command, input))
                {
                    SendPopupMessage("Выполнено", item.DisplayName, MessageLevel.Info);
                }
                return;
            }
            // Several runs are a busy progress; a single run shows progress without marking the
            // program busy.
            SendProgressStart(item.DisplayName, contexts.Length, contexts.Length > 1);
            try
            {
                for (int i = 0; i < contexts.Length; i++)
                {
                    // The first failing run stops the rest, and runs already done are not undone:
                    // with three rows and the second failing, the command runs twice and progress
                    // reaches step 1.
                    if (!ExecuteCommand(command, contexts[i]))
                    {
                        break;
                    }
                    SendProgressStep(i + 1);
                }
            }
            finally
            {
                // Ends the progress even when a run throws, so the busy level stays balanced.
                SendProgressEnd();
            }
        }

        /// <summary>
        /// Runs a component on what the caller gives: its method MethodName if named, else
        /// Execute for an executable component, else it is shown. Owner, rows and context reach
        /// the component through its properties of the same kind (Document, Collection,
        /// TableController, Rows, ExecuteContext).
        /// </summary>
        private bool RunComponent(int componentID, object owner, object context, string methodName)
        {
            // A method of a service (its commands: CZService.CreateToken, ...) is called on the
            // program's one instance of the service.
            if (!string.IsNullOrEmpty(methodName) && ConfigManager.Components.Find(componentID) == null && ConfigManager.Services.Find(componentID) != null)
            {
                IGingerService service = GetService(componentID);
                // The method gets the context reduced to one value set; a null service or a failed
                // call gives false.
                return service != null && InvokeMethod(service, methodName, ToGingerContext(context));
            }
            // Otherwise a new component is created for this run alone.
            IGingerComponent component = CreateComponent(componentID);
            if (component == null)
            {
                return false;
            }
            // The values are reduced to one context; rows keep their full array through the Rows
            // property below.
            GingerContext values = ToGingerContext(context);
            if (context is DataRow[] rows)
            {
                // ReflectionSetProperty assigns only when the component has a public writable Rows
                // property of a fitting type; otherwise nothing happens.
                ReflectionSetProperty(component, "Rows", rows);
            }
            // A document owner is handed over only to document components; other components never
            // get it.
            if (owner is IGingerDocument document && component is IGingerDocumentExecutableComponent documentComponent)
            {
                documentComponent.SetDocument(document);
            }
            // A component working on rows of a collection, run from a table controller, gets a
            // view of the controller for the run.
            IGingerDataObjectsCollection controllerView = null;
            // A table controller owner is offered through a TableController property; a component
            // that works on rows of a collection also gets a fresh view of the controller as its
            // collection.
            if (owner is IDataTableController controller)
            {
                ReflectionSetProperty(component, "TableController", controller);
                if (component is IGingerExecutableDataRowsFromCollectionComponent rowsComponent)
                {
                    controllerView = controller.CreateView();
                    rowsComponent.Collection = controllerView as IGingerDataRowsCollection;
                }
            }
            // A collection owner is offered to a Collection property by reflection.
            if (owner is IGingerDataObjectsCollection)
            {
                ReflectionSetProperty(component, "Collection", owner);
            }
            // A named method wins over Execute and over showing; visual components are not
            // disposed after the call, others are.
            if (!string.IsNullOrEmpty(methodName))
            {
                bool invoked = InvokeMethod(component, methodName, values);
                if (!(component is IVisualGingerElement))
                {
                    component.Dispose();
                }
                // The view made for the run is released whether the call succeeded or not.
                controllerView?.Release();
                return invoked;
            }
            if (component is IGingerExecutableComponent executable)
            {
                // The given values are joined into the component's own execute context before it
                // runs.
                executable.ExecuteContext.Join(values, true);
                executable.Execute();
                bool result = executable.ExecuteResult;
                component.Dispose();
                controllerView?.Release();
                return result;
            }
            // A component that is neither called by name nor executable is shown on the main page,
            // and the manager's answer is returned.
            if (component is IVisualGingerElement element)
            {
                return ShowVisualElement(element, VisualElementLocation.Main);
            }
            SendConfigurationError("Компонент не выполняется и не показывается", component);
            component.Dispose();
            return false;
        }

        public bool ExecuteComponentOnContect(int componentID, GingerContext context, string methodName)
        {
            // Runs a component, or a service method, on one context with no owner.
            return RunComponent(componentID, null, context, methodName);
        }

        public bool ExecuteComponentOnDataRows(int componentID, IDataTableController controller, DataRow[] rows)
        {
            // Runs a component on chosen rows with the controller as owner, so a rows component
            // gets a view of that controller.
            return RunComponent(componentID, controller, rows, null);
        }

        /// <summary>
        /// Calls a public method by name with the context, or without arguments when it takes
        /// none.
        /// </summary>
        private bool InvokeMethod(object target, string methodName, GingerContext context)
        {
            // Among public instance methods of that name, one taking a single parameter that
            // accepts a GingerContext is preferred over a parameterless one, and other signatures
            // are ignored. With Run(GingerContext) and Run() both present, Run(GingerContext) is
            // called; with only Run(string), nothing matches.
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName)
                .OrderByDescending(m => m.GetParameters().Length)
                .FirstOrDefault(m => m.GetParameters().Length == 0
                    || (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(GingerContext))));
            // No matching method is reported as a configuration error naming the type and the
            // method.
            if (method == null)
            {
                SendConfigurationError("У объекта " + target.GetType().Name + " нет метода '" + methodName + "'");
                return false;
            }
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? new object[0] : new object[] { context });
                // A void method or a non-bool result counts as success; only a returned false
                // fails.
                return !(result is bool) || (bool)result;
            }
            catch (TargetInvocationException ex)
            {
                // Only TargetInvocationException is caught here; the exception thrown inside the
                // method is reported, and anything else reaches the caller.
                SendMessage(ex.InnerException ?? ex, methodName, MessageLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Sets a public writable property only when the value fits its type; a missing or
        /// read-only property, or a null value, leaves the target unchanged because
        /// IsInstanceOfType is false for null.
        /// </summary>
        private static void ReflectionSetProperty(object target, string name, object value)
        {
            PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && property.PropertyType.IsInstanceOfType(value))
            {
                property.SetValue(target, value);
            }
        }

        /// <summary>
        /// Developer mode: a new item of the type, named by the user; it is added to the
        /// configuration being developed.
        /// </summary>
        public ConfigItem CreateConfigItemDialog(Type configType, object context)
        {
            if (ConfigDeveloper == null)
            {
                SendMessage("Доступно только в режиме разработки", configType.Name, MessageLevel.Warning);
                return null;
            }
            string name;
            // Cancelling the dialog or entering only blank text creates nothing.
            if (!VisualComponentsManager.EditStringShort(string.Empty, "Новый объект", "Наименование нового объекта конфигурации", out name) || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            // The name is added as DisplayName to this context, which is the caller's own object
            // when a GingerContext was passed in, so the caller sees it too.
            GingerContext values = ToGingerContext(context);
            values.Add("DisplayName", name);
            return ConfigDeveloper.NewItem(configType, values);
        }

        public void ViewConfigItemProperties(ConfigItem item)
        {
            VisualComponentsManager.ShowConfigItemProperties(item);
        }

        /// <summary>
        /// Creates again the runtime object built from a configuration item, so that changes of
        /// the item take effect, and refreshes the views showing its data.
        /// </summary>
        public void RecreateObject(ConfigItem item)
        {
            if (item is ConfigDataConnector)
            {
                // A connector is released, dropped and created again at once, which also runs its
                // database tester again.
                if (_dataConnectors.TryGetValue(item.ID, out IDataConnector connector))
                {
                    connector.Release();
                    _dataConnectors.Remove(item.ID);
                }
                GetDataConnector(item.ID);
            }
            else if (item is ConfigService)
            {
                // A service is rebuilt the same way, and its start methods run here because a
                // rebuilt service never passes through ExecuteServicesStartMethods.
                if (_services.TryGetValue(item.ID, out IGingerService service))
                {
                    service.Release();
                    _services.Remove(item.ID);
                }
                GetService(item.ID)?.RunStartWorkMethods();
            }
            else if (item is ConfigReferenceBook)
            {
                // Reference books and entity managers are only dropped from their caches; the next
                // request builds them from the changed item.
                _referenceBooks.Remove(item.ID);
            }
            else if (item is ConfigEntityInfo)
            {
                _entityManagers.Remove(item.ID);
            }
            // Views bound to the item's ID are asked to refresh, whatever the kind of item.
            VisualComponentsManager?.ResetControllerView(item.ID);
        }

        #endregion

        #region Services

        public IGingerService GetService(int configID)
        {
            // The cached instance comes first; otherwise one is built from the configuration and
            // cached only when the factory returns one, so a failed build is tried again on the
            // next call.
            if (_services.TryGetValue(configID, out IGingerService service))
            {
                return service;
            }
            ConfigService config = ConfigManager.Services.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден сервис с кодом " + configID);
                return null;
            }
            service = Factory.CreateService(config);
            if (service != null)
            {
                _services[configID] = service;
            }
            return service;
        }

        public IGingerService GetService(Type serviceType)
        {
            // The first cached service of that type in the cache's order; services never requested
            // are not found.
            return GetServices(serviceType).FirstOrDefault();
        }

        public IGingerService[] GetServices(Type serviceType)
        {
            // IsInstanceOfType also matches subclasses and implemented interfaces.
            return _services.Values.Where(s => serviceType.IsInstanceOfType(s)).ToArray();
        }

        #endregion

        #region User properties

        /// <summary>
        /// Edits the [UserProperty] properties of the component configured under the ID: the one
        /// on screen if there is one, else a service or connector of that ID, else a new one.
        /// </summary>
        public bool EditUserProperties(int configID)
        {
            // The target is looked for in this order: a component already on screen, a cached
            // service, a cached connector, and only then a new component.
            object target = VisualComponentsManager?.FindVisualComponent(configID);
            if (target == null && _services.ContainsKey(configID))
            {
                target = _services[configID];
            }
            if (target == null && _dataConnectors.ContainsKey(configID))
            {
                target = _dataConnectors[configID];
            }
            // A component made just for this edit is disposed afterwards; objects that were found
            // stay alive.
            bool created = false;
            if (target == null)
            {
                target = CreateComponent(configID);
                created = true;
            }
            if (target == null)
            {
                return false;
            }
            IGingerComponent component = target as IGingerComponent;
            string caption = component != null ? component.GetDisplayName() : target.GetType().Name;
            string description = component != null ? component.GetDescription() : string.Empty;
            // The stored settings are loaded into the object first, so the dialog starts from the
            // user's saved values.
            Settings.ReadUserProperties(configID, target);
            bool result = EditUserProperties(target, configID, caption, description);
            if (created)
            {
                (target as IDisposable)?.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Edits an object's [UserProperty] properties in a dialog and keeps them in the settings
        /// under the configuration ID.
        /// </summary>
        public bool EditUserProperties(object target, int configID, string caption, string description)
        {
            // An object with no user properties gets an info message and false, and no dialog is
            // shown.
            ValueControllerSet values = GetValueControllerForUserProperties(target);
            if (values.Count == 0)
            {
                SendMessage("Нет настраиваемых пользователем свойств", caption, MessageLevel.Info);
                return false;
            }
            if (!ExecuteValueControllersDialog(values, caption, description, InputDialogType.InputParams))
            {
                return false;
            }
            // The values are applied to the object, then the object's user properties are saved
            // under the ID.
            ApplyUserProperties(target, values);
            Settings.SaveUserProperties(configID, target);
            // A connector rebuilds its connection string from the new values.
            if (target is IDataConnector connector)
            {
                connector.InitConnectionString();
            }
            return true;
        }

        /// <summary>
        /// Public entry for a component; the object overload below does the work.
        /// </summary>
        public ValueControllerSet GetValueControllerForUserProperties(IGingerComponent component)
        {
            return GetValueControllerForUserProperties((object)component);
        }

        /// <summary>
        /// One value controller per user property, each starting from the object's current value.
        /// </summary>
        private ValueControllerSet GetValueControllerForUserProperties(object target)
        {
            ValueControllerSet values = new ValueControllerSet(this);
            foreach (PropertyInfo property in SettingsManager.GetUserProperties(target.GetType()))
            {
                ValueController controller = new ValueController(this.CreateDataField(property));
                values.Add(controller);
                controller.Value = property.GetValue(target);
            }
            return values;
        }

        /// <summary>
        /// Applies dialog values to a component and saves them under its configuration ID without
        /// showing any dialog.
        /// </summary>
        public void SetPropertiesValuesFromValueController(IGingerComponent component, ValueControllerSet values)
        {
            ApplyUserProperties(component, values);
            Settings.SaveUserProperties(component.ConfigID, component);
        }

        /// <summary>
        /// Each value goes to the property named by its field; missing or read-only properties are
        /// skipped, and a value that fails to convert or set is reported as a warning while the
        /// remaining values are still applied.
        /// </summary>
        private void ApplyUserProperties(object target, ValueControllerSet values)
        {
            foreach (ValueController controller in values)
            {
                PropertyInfo property = target.GetType().GetProperty(controller.Field.FieldName);
                if (property == null || !property.CanWrite)
                {
                    continue;
                }
                try
                {
                    property.SetValue(target, SettingsManager.ConvertValue(controller.Value, property.PropertyType));
                }
                catch (Exception ex)
                {
                    SendMessage(ex, controller.Field.Caption, MessageLevel.Warning);
                }
            }
        }

        public void EditUserPropertiesOfServices()
        {
            Dictionary<ConfigItem, object> targets = new Dictionary<ConfigItem, object>();
            // Only services already created are offered; each is keyed by its configuration item,
            // found by ID.
            foreach (KeyValuePair<int, IGingerService> service in _services)
            {
                targets[ConfigManager.Services.Find(service.Key)] = service.Value;
            }
            EditUserPropertiesOfOne(targets, "Настройка сервисов");
        }

        public void EditUserProprtiesOfDataConnectors()
        {
            Dictionary<ConfigItem, object> targets = new Dictionary<ConfigItem, object>();
            // Only connectors already created are offered, keyed the same way.
            foreach (KeyValuePair<int, IDataConnector> connector in _dataConnectors)
            {
                targets[ConfigManager.DataConnectors.Find(connector.Key)] = connector.Value;
            }
            EditUserPropertiesOfOne(targets, "Настройка подключений");
        }

        /// <summary>
        /// The user picks one of the objects that have user properties (when there are several)
        /// and edits them.
        /// </summary>
        private void EditUserPropertiesOfOne(Dictionary<ConfigItem, object> targets, string caption)
        {
            // Objects whose type declares no user properties are left out of the choice.
            ConfigItem[] editable = targets.Where(t => SettingsManager.GetUserProperties(t.Value.GetType()).Length > 0).Select(t => t.Key).ToArray();
            if (editable.Length == 0)
            {
                SendMessage("Нет объектов с настраиваемыми свойствами", caption, MessageLevel.Info);
                return;
            }
            // A single candidate is edited directly; with several the user picks one by display
            // name, and cancelling ends without editing.
            object selected = editable[0];
            if (editable.Length > 1 && !VisualComponentsManager.SelectItem(editable, caption, string.Empty, out selected, "DisplayName"))
            {
                return;
            }
            ConfigItem config = (ConfigItem)selected;
            EditUserProperties(targets[config], config.ID, config.DisplayName, config.Description);
        }

        #endregion

        #region Data connectors and commands

        /// <summary>
        /// The connector of the configuration, created on first use.
        /// </summary>
        public IDataConnector GetDataConnector(int configID)
        {
            if (_dataConnectors.TryGetValue(configID, out IDataConnector connector))
            {
                return connector;
            }
            connector = CreateDataConnector(configID);
            if (connector != null)
            {
                _dataConnectors[configID] = connector;
                // The tester runs only when a connector is first created and cached, never on a
                // cache hit or for a connector made by CreateDataConnector alone.
                RunDatabaseTester(connector);
            }
            return connector;
        }

        /// <summary>
        /// The database tester the connector's configuration names checks the database when the
        /// connector is first created: a missing database is created, from the tester's own
        /// script (its CreateNew) where it has one, and missing tables are added from the table
        /// checks.
        /// </summary>
        private void RunDatabaseTester(IDataConnector connector)
        {
            ConfigDataConnector config = ConfigManager.DataConnectors.Find(connector.ConfigID);
            // No configuration, or a tester ID of 0, means nothing is checked.
            if (config == null || config.DatabaseTesterComponentID == 0)
            {
                return;
            }
            IGingerComponent component = CreateComponent(config.DatabaseTesterComponentID);
            IDatabaseTester tester = component as IDatabaseTester;
            // A component that is not a tester is disposed unused; a null component is tolerated.
            if (tester == null)
            {
                component?.Dispose();
                return;
            }
            bool ready = true;
            // CreateNew is looked up by reflection with one int parameter. A tester without it
            // counts as ready, so the structure check still runs; when it exists, its bool result
            // decides whether the structure is checked.
            if (!tester.CheckExistance(config.ID))
            {
                MethodInfo createNew = tester.GetType().GetMethod("CreateNew", new[] { typeof(int) });
                ready = createNew == null || (bool)createNew.Invoke(tester, new object[] { config.ID });
            }
            if (ready)
            {
                tester.CheckStructure(connector, true);
            }
            // The tester component is disposed once the check is done.
            component.Dispose();
        }

        /// <summary>
        /// A new connector, not shared with the rest of the program.
        /// </summary>
        public IDataConnector CreateDataConnector(int configID)
        {
            ConfigDataConnector config = ConfigManager.DataConnectors.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден коннектор данных с кодом " + configID);
                return null;
            }
            IDataConnector connector = Factory.CreateDataConnector(config);
            // Saved user properties are read, and the connection string rebuilt, only when the
            // connector type declares user properties.
            if (connector != null && SettingsManager.GetUserProperties(connector.GetType()).Length > 0)
            {
                Settings.ReadUserProperties(configID, connector);
                connector.InitConnectionString();
            }
            return connector;
        }

        public bool HaveDatabaseConnectors()
        {
            return _dataConnectors.Values.Any(c => c.IsDatabaseConnector);
        }

        public bool SelectDatabaseConnector(out IDataConnector connector)
        {
            connector = null;
            // Only cached connectors are considered, so one never created is not offered.
            IDataConnector[] connectors = _dataConnectors.Values.Where(c => c.IsDatabaseConnector).ToArray();
            if (connectors.Length == 0)
            {
                SendMessage("В конфигурации нет подключений к базам данных", "Подключения", MessageLevel.Warning);
                return false;
            }
            // With one database connector it is taken without asking; with several the user picks
            // one by its configuration's display name.
            if (connectors.Length == 1)
            {
                connector = connectors[0];
                return true;
            }
            ConfigDataConnector[] configs = connectors.Select(c => ConfigManager.DataConnectors.Find(c.ConfigID)).ToArray();
            object selected;
            if (!VisualComponentsManager.SelectItem(configs, "Выберите подключение", string.Empty, out selected, "DisplayName"))
            {
                return false;
            }
            // The chosen configuration maps back to the cached connector through its ID.
            connector = _dataConnectors[((ConfigDataConnector)selected).ID];
            return true;
        }

        /// <summary>
        /// Lets the user pick a table of the connector's database and opens it for editing.
        /// </summary>
        public void SelectEditTableDB(IDataConnector connector)
        {
            if (connector == null)
            {
                return;
            }
            NativeInfoTable[] tables = connector.GetNativeInfoTables();
            object selected;
            if (VisualComponentsManager.SelectItem(tables, "Выберите таблицу", connector.GetDisplayName(), out selected, "FullName", true))
            {
                VisualComponentsManager.ShowEditorTableDB(connector, (NativeInfoTable)selected);
            }
        }

        public void ShowConnectionString()
        {
            object selected;
            // Lists every configured connector, created or not, and shows the chosen one's
            // ConnectionProperties as text.
            ConfigDataConnector[] configs = ConfigManager.DataConnectors.GetItems();
            if (VisualComponentsManager.SelectItem(configs, "Выберите подключение", string.Empty, out selected, "DisplayName"))
            {
                ConfigDataConnector config = (ConfigDataConnector)selected;
                VisualComponentsManager.ViewContent(config.ConnectionProperties, config.DisplayName);
            }
        }

        /// <summary>
        /// Developer mode: adds a table checker for every table of the databases that have a
        /// database tester and no checker for that table yet. A checker holds the table's
        /// structure as the database describes it, as the script that creates the table, so the
        /// tester can create it in a database that lacks it.
        /// </summary>
        public void FillTableCheckers()
        {
            if (ConfigDeveloper == null)
            {
                SendMessage("Доступно только в режиме разработки", "Тестеры БД", MessageLevel.Warning);
                return;
            }
            int added = 0;
            // Numbering continues after the highest existing CheckOrder, or starts at 1 when there
            // are none: with checkers at 3 and 7, new ones get 8, 9 and so on.
            int order = ConfigManager.TableCheckers.GetItems().Select(c => c.CheckOrder).DefaultIfEmpty(0).Max();
            foreach (ConfigDataConnector config in ConfigManager.DataConnectors.GetItems())
            {
                // Only connectors whose tester component exists are scanned; getting the connector
                // creates and caches it if needed, which runs its tester as well.
                if (!ConfigManager.Components.Exists(config.DatabaseTesterComponentID))
                {
                    continue;
                }
                IDataConnector connector = GetDataConnector(config.ID);
                if (connector == null)
                {
                    continue;
                }
                foreach (NativeInfoTable table in connector.GetNativeInfoTables())
                {
                    // Table names are matched ignoring case and across all connectors, so a table
                    // name already checked for one database is skipped for another.
                    if (ConfigManager.TableCheckers.GetItems().Any(c => string.Equals(c.TableName, table.TableName, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    GingerContext values = new GingerContext();
                    values.Add("DisplayName", table.TableName);
                    values.Add("TableName", table.TableName);
                    values.Add("CheckOrder", ++order);
                    values.Add("CreateScript", GetCreateTableScript(table, connector.GetNativeInfoColumns(table)));
                    // Items are added through ConfigManager.NewItem; only those it returns count
                    // as added.
                    if (ConfigManager.NewItem(typeof(ConfigTableCheck), values) != null)
                    {
                        added++;
                    }
                }
            }
            // The count is shown as a popup even when it is zero.
            SendPopupMessage("Добавлено тестеров таблиц: " + added, "Тестеры БД", MessageLevel.Info);
        }

        /// <summary>
        /// CREATE TABLE with the columns, types, defaults, NOT NULL and primary key the database
        /// reports.
        /// </summary>
        private static string GetCreateTableScript(NativeInfoTable table, NativeInfoColumn[] columns)
        {
            List<string> definitions = new List<string>();
            // The key columns, in ordinal order, decide the key form: a single key column gets
            // PRIMARY KEY inline, while two or more get a table constraint at the end.
            List<string> keys = columns.Where(c => c.IsPrimaryKey).OrderBy(c => c.OrdinalPosition).Select(c => c.ColumnName).ToList();
            foreach (NativeInfoColumn column in columns.OrderBy(c => c.OrdinalPosition))
            {
                StringBuilder definition = new StringBuilder(column.ColumnName);
                if (!string.IsNullOrWhiteSpace(column.DataType))
                {
                    definition.Append(' ').Append(column.DataType);
                }
                // NOT NULL is not written for a single inline key column.
                if (keys.Count == 1 && column.IsPrimaryKey)
                {
                    definition.Append(" PRIMARY KEY");
                }
                else if (string.Equals(column.IsNullable, bool.FalseString, StringComparison.OrdinalIgnoreCase) || string.Equals(column.IsNullable, "NO", StringComparison.OrdinalIgnoreCase))
                {
                    // A column is NOT NULL when IsNullable reads False or NO in any letter case,
                    // which covers both boolean text and INFORMATION_SCHEMA style values.
                    definition.Append(" NOT NULL");
                }
                // The default is appended exactly as reported, with no quoting added.
                if (!string.IsNullOrEmpty(column.ColumnDefault))
                {
                    definition.Append(" DEFAULT ").Append(column.ColumnDefault);
                }
                definitions.Add(definition.ToString());
            }
            if (keys.Count > 1)
            {
                // Example: key columns A and B, both reported as not nullable, in table T give
                // CREATE TABLE T (A int NOT NULL, B int NOT NULL, PRIMARY KEY (A, B));
                definitions.Add("PRIMARY KEY (" + string.Join(", ", keys) + ")");
            }
            // Table and column names are written unquoted, as the database reports them.
            return "CREATE TABLE " + table.TableName + " (" + string.Join(", ", definitions) + ");";
        }

        public bool CheckCommandAvailable(int commandID, bool sendError = false)
        {
            // Checks only the configuration: the command exists and names a configured connector.
            // No connector is created, and errors are sent only when sendError is set.
            ConfigCommand command = ConfigManager.Commands.Find(commandID);
            if (command == null)
            {
                if (sendError)
                {
                    SendConfigurationError("Не найдена команда с кодом " + commandID);
                }
                return false;
            }
            if (!ConfigManager.DataConnectors.Exists(command.DataConnectorID))
            {
                if (sendError)
                {
                    SendConfigurationError("Команда '" + command.DisplayName + "': не найден коннектор данных");
                }
                return false;
            }
            return true;
        }

        private bool TryGetCommand(int commandID, out ConfigCommand command, out IDataConnector connector)
        {
            connector = null;
            // Finds the command and then its connector, creating the connector if needed; on
            // failure the connector is null.
            command = ConfigManager.Commands.Find(commandID);
            if (command == null)
            {
                SendConfigurationError("Не найдена команда с кодом " + commandID);
                return false;
            }
            return TryGetConnector(command, out connector);
        }

        private bool TryGetConnector(ConfigCommand command, out IDataConnector connector)
        {
            connector = null;
            // A null command is reported as a configuration error.
            if (command == null)
            {
                SendConfigurationError("Не задана команда");
                return false;
            }
            // The connector comes from the shared cache, so commands of the same connector share
            // one instance.
            connector = GetDataConnector(command.DataConnectorID);
            return connector != null;
        }

        public bool ExecuteCommand(int commandID, GingerContext context)
        {
            ConfigCommand command;
            IDataConnector connector;
            return TryGetCommand(commandID, out command, out connector) && ExecuteCommand(command, context);
        }

        /// <summary>
        /// An ID the command hands back into the context (SQLite gives Int64) reaches it as the
        /// int the program's IDs are.
        /// </summary>
        public bool ExecuteCommand(ConfigCommand command, GingerContext context)
        {
            IDataConnector connector;
            // A null context becomes an empty one so the connector always has somewhere to write
            // outputs; a caller that passed null does not see them.
            context = context ?? new GingerContext();
            if (!TryGetConnector(command, out connector) || !connector.ExecuteCommand(command, context))
            {
                return false;
            }
            foreach (ConfigParameter parameter in command.GetOutputParameters())
            {
                // An output of 42L is added again as 42 under the same name; a value beyond the
                // int range, such as 5000000000, stays long, and non-long values are left alone.
                if (context[parameter.ContextName] is long id && id >= int.MinValue && id <= int.MaxValue)
                {
                    context.Add(parameter.ContextName, (int)id);
                }
            }
            return true;
        }

        /// <summary>
        /// Output values the command writes into its context are copied into resultContext too.
        /// </summary>
        public bool ExecuteCommand(int commandID, GingerContext context, GingerContext resultContext)
        {
            // When a context is given the command writes into it directly; resultContext gets
            // those values joined in afterwards, and only on success.
            GingerContext executeContext = context ?? new GingerContext();
            if (!ExecuteCommand(commandID, executeContext))
            {
                return false;
            }
            resultContext?.Join(executeContext, true);
            return true;
        }

        /// <summary>
        /// Runs the command once for each row of the table, the row's columns being its values.
        /// </summary>
        public bool ExecuteCommand(int commandID, DataTable table)
        {
            ConfigCommand command;
            IDataConnector connector;
            // The connector runs the command once per row of the table.
            return TryGetCommand(commandID, out command, out connector) && connector.ExecuteCommand(command, table);
        }

        public bool ExecuteCommand(int commandID, GingerContext[] contexts)
        {
            ConfigCommand command;
            IDataConnector connector;
            // The whole array goes to the connector in a single call.
            return TryGetCommand(commandID, out command, out connector) && connector.ExecuteCommand(command, contexts);
        }

        /// <summary>
        /// Null both when the command fails and when it returns null; the bool overload tells these
        /// apart.
        /// </summary>
        public object ExecuteScalar(int commandID, GingerContext context)
        {
            object result;
            ExecuteScalar(commandID, context, out result);
            return result;
        }

        public bool ExecuteScalar(int commandID, GingerContext context, out object result)
        {
            result = null;
            ConfigCommand command;
            IDataConnector connector;
            if (!TryGetCommand(commandID, out command, out connector))
            {
                return false;
            }
            try
            {
                // An exception from the connector becomes an error message and false, with result
                // left null.
                result = connector.ExecuteScalar(command, context ?? new GingerContext());
            }
            catch (Exception ex)
            {
                SendMessage(ex, command.DisplayName, MessageLevel.Error);
                return false;
            }
            return true;
        }

        public DataTable ExecuteSelectCommand(int commandID, GingerContext context)
        {
            ConfigCommand command;
            IDataConnector connector;
            if (!TryGetCommand(commandID, out command, out connector))
            {
                return null;
            }
            // Null when the command or its connector cannot be found; otherwise whatever the
            // connector's SelectTable returns.
            return connector.SelectTable(command, context ?? new GingerContext());
        }

        /// <summary>
        /// The first row the command selects, as a context; empty when it selects nothing. The
        /// row's values are also written into the given context (a detect command "returns" the
        /// found key there).
        /// </summary>
        public GingerContext ExecuteContext(int commandID, GingerContext context)
        {
            DataTable table = ExecuteSelectCommand(commandID, context);
            // Only the first row is used; further rows are ignored.
            if (table == null || table.Rows.Count == 0)
            {
                return new GingerContext();
            }
            GingerContext row = new GingerContext(table.Rows[0]);
            // The row's values are joined into the caller's context as well as returned.
            context?.Join(row, true);
            return row;
        }

        /// <summary>
        /// The first column of the selected rows as text.
        /// </summary>
        public string[] SelectStrings(int commandID, GingerContext context, bool distinct)
        {
            DataTable table = ExecuteSelectCommand(commandID, context);
            if (table == null || table.Columns.Count == 0)
            {
                return new string[0];
            }
            // Null cells are skipped rather than turned into empty text; distinct uses the default
            // string comparison, so "A" and "a" are both kept.
            IEnumerable<string> values = table.Rows.Cast<DataRow>().Where(r => !r.IsNull(0)).Select(r => r[0].ToString());
            return distinct ? values.Distinct().ToArray() : values.ToArray();
        }

        /// <summary>
        /// Runs the insert command for every row.
        /// </summary>
        public bool ExecuteInsertCommand(int commandID, DataTable table)
        {
            return ExecuteCommand(commandID, table);
        }

        /// <summary>
        /// Inserts row by row and writes the key each insert returns into the row's key column.
        /// </summary>
        public bool ExecuteInsertCommand(int commandID, DataTable table, string keyFieldName, bool sendProgress)
        {
            ConfigCommand command;
            IDataConnector connector;
            if (!TryGetCommand(commandID, out command, out connector))
            {
                return false;
            }
            // Without the key column nothing is inserted.
            if (!table.Columns.Contains(keyFieldName))
            {
                SendConfigurationError("Нет колонки ключа '" + keyFieldName + "' для команды '" + command.DisplayName + "'");
                return false;
            }
            // The key column may be read-only in the caller's table; it is opened for writing here
            // and its original flag is restored in finally, even if an insert throws.
            bool keyReadOnly = table.Columns[keyFieldName].ReadOnly;
            table.Columns[keyFieldName].ReadOnly = false;
            if (sendProgress)
            {
                SendProgressStart(command.DisplayName, table.Rows.Count, true);
            }
            bool result = true;
            try
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    object key;
                    // Each row becomes a context of its own. The first failed insert stops the
                    // loop, leaving earlier rows inserted with their keys and later rows
                    // untouched.
                    if (!connector.InsertDataReturnID(command, new GingerContext(table.Rows[i]), out key))
                    {
                        result = false;
                        break;
                    }
                    // A null key is stored as DBNull.
                    table.Rows[i][keyFieldName] = key ?? DBNull.Value;
                    if (sendProgress)
                    {
                        SendProgressStep(i + 1);
                    }
                }
            }
            finally
            {
                table.Columns[keyFieldName].ReadOnly = keyReadOnly;
                if (sendProgress)
                {
                    SendProgressEnd();
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the insert; it succeeds when the command put the new record's key into the
        /// context under outputName.
        /// </summary>
        public bool ExecuteInsertCommand(ConfigCommand command, GingerContext context, string outputName)
        {
            if (!ExecuteCommand(command, context))
            {
                return false;
            }
            // The command can succeed without giving a key, and that counts as failure here: NewID
            // = 17 in the context after the run gives true, NewID missing or DBNull gives false.
            return context.Contains(outputName) && context[outputName] != null && context[outputName] != DBNull.Value;
        }

        public bool ExecuteInsertCommandReturnID(ConfigCommand command, GingerContext context, out object id)
        {
            id = null;
            IDataConnector connector;
            // The connector returns the new key directly instead of through the context.
            return TryGetConnector(command, out connector) && connector.InsertDataReturnID(command, context, out id);
        }

        /// <summary>
        /// Writes one value of one record through an in-place edit command (@RecID, @RecVal).
        /// </summary>
        public bool ExecuteInplaceEdit(int commandID, object keyValue, object value)
        {
            ConfigCommand command;
            IDataConnector connector;
            if (!TryGetCommand(commandID, out command, out connector))
            {
                return false;
            }
            string outputMacros;
            // The connector gets the key and the value separately; any text it hands back is shown
            // as an info message.
            if (!connector.ExecuteCommand(command, keyValue, value, out outputMacros))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(outputMacros))
            {
                SendMessage(outputMacros, command.DisplayName, MessageLevel.Info);
            }
            return true;
        }

        public IInplaceEditor GetInplaceEditor(int configID)
        {
            ConfigInEdit config = ConfigManager.InPlaceEditors.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден редактор значений с кодом " + configID);
                return null;
            }
            // Built from the item's extended type; every call gives a new editor.
            return CreateConfiguredObject<IInplaceEditor>(config, config.GetExtendedConfigurableType(), "редактором значений");
        }

        /// <summary>
        /// Asks the user for the command's parameters. The context starts from initialContext and
        /// ends with the values entered; true when there is nothing to ask or the user confirms.
        /// </summary>
        public bool GetContextForCommandDialog(ConfigCommand command, out GingerContext context, GingerContext initialContext)
        {
            // A new context is produced even on failure, so the out value is never null.
            context = new GingerContext();
            if (initialContext != null)
            {
                // The initial values are joined into the new context, and the dialog's values are
                // later joined into that new context, not into initialContext.
                context.Join(initialContext, true);
            }
            if (command == null)
            {
                SendConfigurationError("Не задана команда");
                return false;
            }
            ValueControllerSet values = new ValueControllerSet(this);
            // Value controllers are built from the command's configured parameters.
            DataUtils.RetriveValuesController(values, command.GetConfigParametersList());
            if (values.Count == 0)
            {
                // A command with no parameters needs no dialog and succeeds with the initial
                // values.
                return true;
            }
            // Defaults are set first; a value already in the context then replaces the default of
            // the field with the same name.
            values.ResetToDefaultValues();
            foreach (ValueController controller in values)
            {
                if (context.Contains(controller.Field.FieldName))
                {
                    controller.Value = context[controller.Field.FieldName];
                }
            }
            if (!ExecuteValueControllersDialog(values, command.DisplayName, command.Description, InputDialogType.InputParams))
            {
                return false;
            }
            // The entered values are joined over the initial ones.
            context.Join(values.GetContext(), true);
            return true;
        }

        /// <summary>
        /// The command's parameters as fields, for mapping data onto them. Output parameters are
        /// left out when inputOnly; parameters the database declares but the configuration does
        /// not are added unless configuredOnly.
        /// </summary>
        public DataFieldSet GetParametersDataFieldSet(ConfigCommand command, bool inputOnly, bool configuredOnly)
        {
            DataFieldSet fields = new DataFieldSet(this);
            ConfigParametersList parameters = command.GetConfigParametersList();
            foreach (ConfigParameter parameter in parameters)
            {
                if (inputOnly && parameter.Direction == ParameterDirectionConfig.Output)
                {
                    continue;
                }
                fields.Add(new ValueController(parameter).Field);
            }
            if (configuredOnly)
            {
                return fields;
            }
            IDataConnector connector;
            if (!TryGetConnector(command, out connector))
            {
                return fields;
            }
            foreach (NativeInfoParameter native in connector.GetNativeInfoParameters(command))
            {
                // The two filters differ: configured parameters drop only Output, while native
                // parameters are kept only when In. A native parameter already configured under
                // the same name is never added twice.
                if ((inputOnly && native.ParameterDirection != ParameterDirectionConfig.In) || parameters.GetParameterByName(native.ParameterName) != null)
                {
                    continue;
                }
                fields.Add(native.ToDataField());
            }
            return fields;
        }

        #endregion

        #region Controllers and presentations

        public object GetDataController(int configID)
        {
            return GetDataController(configID, null, null, true);
        }

        public object GetDataController(int configID, GingerContext selectContext)
        {
            return GetDataController(configID, selectContext, null, true);
        }

        /// <summary>
        /// Creates the controller a table or list controller row names, with the select context
        /// (plus the owner document's values) and, if asked, its data loaded.
        /// </summary>
        public object GetDataController(int configID, GingerContext selectContext, object owner, bool loadData)
        {
            // Table controllers are searched before list controllers, so an ID present in both
            // gives the table controller.
            ConfigItem config = (ConfigItem)ConfigManager.DataTableControllers.Find(configID) ?? ConfigManager.DataListControllers.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден контроллер данных с кодом " + configID);
                return null;
            }
            Type type = config.GetExtendedConfigurableType();
            object controller = CreateConfiguredObject(config, type);
            if (controller == null)
            {
                return null;
            }
            // The owner document's values are joined in first and the select context after them.
            GingerContext context = new GingerContext();
            if (owner is IGingerDocument document)
            {
                context.Join(document.ValuesController.GetContext(), true);
            }
            if (selectContext != null)
            {
                context.Join(selectContext, true);
            }
            // The context reaches the controller only through a readable SelectContext property
            // holding a GingerContext; controllers without one do not get it.
            PropertyInfo selectProperty = controller.GetType().GetProperty("SelectContext");
            if (selectProperty != null && selectProperty.GetValue(controller) is GingerContext controllerContext)
            {
                controllerContext.Join(context, true);
            }
            // Only table controllers whose load model is not Manual load here; list controllers
            // and manual ones are returned without loading.
            if (loadData && controller is IDataTableController tableController && tableController.LoadModel != DataLoadModel.Manual)
            {
                IGingerComponent loading = tableController as IGingerComponent;
                if (loading != null)
                {
                    StartLoadController?.Invoke(this, new DataControllerEventArgs(loading));
                }
                try
                {
                    tableController.LoadData();
                }
                finally
                {
                    if (loading != null)
                    {
                        EndLoadController?.Invoke(this, new DataControllerEventArgs(loading));
                    }
                }
            }
            return controller;
        }

        /// <summary>
        /// Shows the data of a controller in a window of its own.
        /// </summary>
        public void ViewDataControllerSeparate(IConfigController config)
        {
            // The config is cast to ConfigItem to read its ID; the loaded controller's view is
            // shown in a separate browser.
            IDataTableController controller = GetDataController(((ConfigItem)config).ID, null, null, true) as IDataTableController;
            if (controller == null)
            {
                return;
            }
            IVisualGingerDataBrowser browser = VisualComponentsManager.CreateDataBrowser(controller.CreateView(), (ConfigItem)config);
            VisualComponentsManager.Show((IVisualGingerElement)browser, VisualElementLocation.Separate);
        }

        private void ViewDataCollection(int controllerID, GingerContext selectContext)
        {
            IDataTableController controller = GetDataController(controllerID, selectContext, null, true) as IDataTableController;
            if (controller != null)
            {
                // A view of the controller's data is shown along with the controller's
                // configuration.
                VisualComponentsManager.ViewDataCollection(controller.CreateView(), controller.Configuration);
            }
        }

        public IDataPresentation CreateDataPresentation(int configID)
        {
            ConfigDataPresentation config = ConfigManager.DataPresentations.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найдено представление данных с кодом " + configID);
                return null;
            }
            return CreateConfiguredObject<IDataPresentation>(config, config.GetExtendedConfigurableType(), "представлением данных");
        }

        public void ViewDataPresentation(int configID)
        {
            IDataPresentation presentation = CreateDataPresentation(configID);
            if (presentation == null)
            {
                return;
            }
            // An empty select context is set and the data refreshed before the type check, so a
            // presentation that cannot be listed has still been refreshed.
            presentation.SetSelectContext(new GingerContext());
            presentation.ExecuteRefresh();
            IGingerDataObjectsCollection collection = presentation as IGingerDataObjectsCollection;
            if (collection == null)
            {
                SendConfigurationError("Представление данных не может быть показано списком");
                return;
            }
            VisualComponentsManager.ViewDataCollection(collection, ConfigManager.DataPresentations.Find(configID));
        }

        #endregion

        #region Reference books and entities

        /// <summary>
        /// The reference book of the configuration, shared by everyone who asks for it.
        /// </summary>
        public IReferenceBook GetReferenceBook(int configID)
        {
            // A cached GingerReferenceBook that has been released is replaced by a new one; books
            // of any other type are reused as long as they stay cached.
            if (_referenceBooks.TryGetValue(configID, out IReferenceBook book) && !(book is GingerReferenceBook && ((GingerReferenceBook)book).Released))
            {
                return book;
            }
            book = GetReferenceBookAlone(configID);
            if (book != null)
            {
                _referenceBooks[configID] = book;
            }
            return book;
        }

        /// <summary>
        /// A new instance of the reference book, for a caller that filters or changes it.
        /// </summary>
        public IReferenceBook GetReferenceBookAlone(int configID)
        {
            ConfigReferenceBook config = ConfigManager.ReferenceBooks.Find(configID);
            if (config == null)
            {
                SendConfigurationError("Не найден справочник с кодом " + configID);
                return null;
            }
            // A book with no extended type is a plain GingerReferenceBook.
            return CreateConfiguredObject<IReferenceBook>(config, config.GetExtendedConfigurableType() ?? typeof(GingerReferenceBook), "справочником");
        }

        public void ViewReferenceBook(int configID)
        {
            VisualComponentsManager.ShowMainPageReferenceBrowser(configID);
        }

        /// <summary>
        /// A list of the book's items of its own (a new instance of the book), which its viewer
        /// may release; each row's context holds the item under "ReferenceItem".
        /// </summary>
        public IGingerDataObjectsCollection CreateViewListFromReference(IReferenceBook book)
        {
            // A fresh instance found by the book's ConfigID, not the instance passed in; null in
            // gives null out.
            return book == null ? null : GetReferenceBookAlone(book.ConfigID);
        }

        /// <summary>
        /// An item chosen in a reference browser goes to the element on the main page that
        /// accepts it; failing that, its card document is opened.
        /// </summary>
        public void ProcessReferenceItem(IReferenceItem item)
        {
            if (item == null)
            {
                return;
            }
            // The main page element gets the first chance; the card document is the fallback, and
            // with neither a warning popup names the book.
            if (VisualComponentsManager.MainElementAcceptReferenceItem(item))
            {
                return;
            }
            ConfigReferenceBook config = ConfigManager.ReferenceBooks.Find(item.ReferenceBook.ConfigID);
            if (config != null && config.CardID > 0)
            {
                OpenCardDocument(item);
                return;
            }
            SendPopupMessage("Нет документа, принимающего выбранную запись", config == null ? string.Empty : config.DisplayName, MessageLevel.Warning);
        }

        public void ShowSuggestReference(int referenceID)
        {
            // Shows the reference book at the bottom of the main form.
            VisualComponentsManager.ShowBottomReferenceBrowser(referenceID);
        }

        public void ShowSuggestEntities(int entityID)
        {
            // Shows an entity's book at the bottom.
            ShowEntityReferenceBook(entityID, true);
        }

        /// <summary>
        /// Opens a reference book of the entity (the user chooses when there are several), at the
        /// bottom or on the main page.
        /// </summary>
        private void ShowEntityReferenceBook(int entityID, bool bottom)
        {
            ConfigReferenceBook book;
            if (!SelectEntityReferenceBook(entityID, out book))
            {
                return;
            }
            if (bottom)
            {
                VisualComponentsManager.ShowBottomReferenceBrowser(book.ID);
            }
            else
            {
                VisualComponentsManager.ShowMainPageReferenceBrowser(book.ID);
            }
        }

        private bool SelectEntityReferenceBook(int entityID, out ConfigReferenceBook book)
        {
            book = null;
            // No book is an error, a single book is taken without asking, and several let the user
            // choose by display name.
            ConfigReferenceBook[] books = ConfigManager.GetReferenceBooksOfEntity(entityID);
            if (books.Length == 0)
            {
                SendConfigurationError("Для сущности с кодом " + entityID + " нет справочников");
                return false;
            }
            if (books.Length == 1)
            {
                book = books[0];
                return true;
            }
            object selected;
            if (!VisualComponentsManager.SelectItem(books, "Выберите справочник", string.Empty, out selected, "DisplayName"))
            {
                return false;
            }
            book = (ConfigReferenceBook)selected;
            return true;
        }

        public IEntityManager GetEntityManager(int entityID)
        {
            if (_entityManagers.TryGetValue(entityID, out IEntityManager manager))
            {
                return manager;
            }
            ConfigEntityInfo config = ConfigManager.Entities.Find(entityID);
            if (config == null)
            {
                // Views ask again on every repaint: the missing entity is reported once.
                if (_missingEntities.Add(entityID))
                {
                    SendConfigurationError("Не найдена сущность с кодом " + entityID);
                }
                return null;
            }
            // Managers are cached only once created, so a configured entity that fails to build is
            // retried and reported on every call.
            manager = CreateConfiguredObject<IEntityManager>(config, config.GetExtendedConfigurableType(), "сущностью");
            if (manager != null)
            {
                _entityManagers[entityID] = manager;
            }
            return manager;
        }

        /// <summary>
        /// The entity's text for a key; the key itself when the entity does not know it and
        /// keyIfNotFound is set.
        /// </summary>
        public string GetEntityDisplayText(int entityID, object value, bool keyIfNotFound)
        {
            IEntityManager manager = GetEntityManager(entityID);
            // No manager, or a display that is null, DBNull or empty, falls back to the key text
            // when keyIfNotFound is set and to empty text otherwise; a value 7 unknown to the
            // entity gives "7" with the flag and "" without it.
            object display = manager?.Formatter.GetDisplayValue(value);
            if (display != null && display != DBNull.Value && display.ToString().Length > 0)
            {
                return display.ToString();
            }
            return keyIfNotFound && value != null ? value.ToString() : string.Empty;
        }

        public bool SelectCompaundItem(int referenceID, out CompaundItem item)
        {
            return SelectCompaundItem(referenceID, out item, null, null);
        }

        public bool SelectCompaundItem(int referenceID, out CompaundItem item, object initialKeyValue)
        {
            return SelectCompaundItem(referenceID, out item, initialKeyValue, null);
        }

        /// <summary>
        /// Lets the user choose a record of the reference book: in the book's table when the book
        /// is browsed with a component of its own, else in its list. The context, when given,
        /// narrows the book (a new instance is used then).
        /// </summary>
        public bool SelectCompaundItem(int referenceID, out CompaundItem item, object initialKeyValue, GingerContext context)
        {
            item = null;
            // Without a context the shared book is used as it is; with one, a new instance is
            // refreshed with that context, so the shared book is never narrowed.
            IReferenceBook book = context == null ? GetReferenceBook(referenceID) : GetReferenceBookAlone(referenceID);
            if (book == null)
            {
                return false;
            }
            if (context != null)
            {
                book.ExecuteRefresh(context);
            }
            ConfigReferenceBook config = ConfigManager.ReferenceBooks.Find(referenceID);
            // Table selection needs both a browse component on the book's configuration and a
            // GingerReferenceBook instance; otherwise the reference item dialog is used.
            if (config.ComponentID > 0 && book is GingerReferenceBook)
            {
                return SelectCompaundItemInTable((GingerReferenceBook)book, config, initialKeyValue, out item);
            }
            IReferenceItem selected;
            if (!VisualComponentsManager.SelectReferenceItem(book, out selected, initialKeyValue))
            {
                return false;
            }
            // The result carries the chosen item's key and display value.
            item = new CompaundItem(selected.KeyValue, selected.DisplayValue);
            return true;
        }

        private bool SelectCompaundItemInTable(GingerReferenceBook book, ConfigReferenceBook config, object initialKeyValue, out CompaundItem item)
        {
            item = null;
            // A separate list instance is browsed, and it is released in finally whatever the
            // outcome.
            IGingerDataObjectsCollection list = CreateViewListFromReference(book);
            if (list == null)
            {
                return false;
            }
            try
            {
                GingerContext selected;
                // A null or DBNull initial key starts with no row selected (-1); otherwise the row
                // holding that key is preselected.
                int initialRow = ValueUtils.IsNullOrDBNull(initialKeyValue) ? -1 : list.IndexOf(initialKeyValue);
                // A selection that lacks the book's key member counts as no selection.
                if (!VisualComponentsManager.SelectFromDataCollection(list, config, out selected, initialRow, DataBrowserSelectionMode.Single)
                    || !selected.Contains(book.KeyMember))
                {
                    return false;
                }
                object key = selected[book.KeyMember];
                string display;
                // When the book cannot name the key, the key's own text becomes the display.
                if (!book.KeyValueToDisplayName(key, out display))
                {
                    display = ValueUtils.ValueToString(key);
                }
                item = new CompaundItem(key, display);
                return true;
            }
            finally
            {
                list.Release();
            }
        }

        /// <summary>
        /// Lets the user choose one of the field's fixed pairs.
        /// </summary>
        public bool SelectCompaundItem(DataFieldKeyValuePair field, out CompaundItem item, object initialKeyValue)
        {
            item = null;
            CompaundItem[] items = field.GetItems();
            // The initial pair is matched by comparing key texts, so a key 5 matches an initial
            // value of "5".
            object initial = items.FirstOrDefault(i => Equals(Convert.ToString(i.Key), Convert.ToString(initialKeyValue)));
            object selected;
            if (!VisualComponentsManager.SelectItem(items, field.Caption, field.Description, out selected, "Display", true, null, initial))
            {
                return false;
            }
            // A selection that is not a CompaundItem gives false.
            item = selected as CompaundItem;
            return item != null;
        }

        public bool SelectEntity(int entityID, out CompaundItem item, object initialKeyValue)
        {
            item = null;
            ConfigReferenceBook book;
            // The book is chosen first, then the record in it; cancelling either step gives false.
            return SelectEntityReferenceBook(entityID, out book) && SelectCompaundItem(book.ID, out item, initialKeyValue);
        }

        /// <summary>
        /// Adds a new record to the entity's reference book through the add dialog and returns it.
        /// </summary>
        public bool CreateCompaundItem(int entityID, out CompaundItem item, GingerContext context)
        {
            item = null;
            ConfigReferenceBook config;
            if (!SelectEntityReferenceBook(entityID, out config))
            {
                return false;
            }
            IReferenceBook book = GetReferenceBook(config.ID);
            // A missing book and a book that forbids adding get the same warning.
            if (book == null || !book.AllowAdd)
            {
                SendMessage("Справочник не позволяет добавлять записи", config.DisplayName, MessageLevel.Warning);
                return false;
            }
            // The add dialog gives the new row's index in the book, or -1 when cancelled.
            int index = ExecuteDialogAdd(book, context, config.DisplayName, config.Description);
            if (index < 0)
            {
                return false;
            }
            // The new record is read back from the shared book at that index.
            item = new CompaundItem(book[index].KeyValue, book[index].DisplayValue);
            return true;
        }

        #endregion

        #region Documents

        /// <summary>
        /// The document of the type with the ID, loaded; null when it cannot be opened.
        /// </summary>
        public IGingerDocument GetDocument(int documentTypeID, object documentID)
        {
            IGingerDocument document = CreateDocument(documentTypeID);
            if (document == null)
            {
                return null;
            }
            // A document that fails to open is disposed, when disposable, before null is returned.
            if (!document.Open(documentID))
            {
                (document as IDisposable)?.Dispose();
                return null;
            }
            return document;
        }

        private IGingerDocument CreateDocument(int documentTypeID)
        {
            ConfigDocument config = ConfigManager.Documents.Find(documentTypeID);
            if (config == null)
            {
                SendConfigurationError("Не найден тип документа с кодом " + documentTypeID);
                return null;
            }
            return CreateConfiguredObject<IGingerDocument>(config, config.GetExtendedConfigurableType(), "документом");
        }

        /// <summary>
        /// Brings an open document forward, or opens it.
        /// </summary>
        public void OpenDocument(int documentTypeID, object documentID)
        {
            // Null and DBNull IDs get a warning and nothing is opened.
            if (documentID == null || documentID == DBNull.Value)
            {
                SendMessage("Не задан номер документа", "Документ", MessageLevel.Warning);
                return;
            }
            // An open view of the same type and ID is brought forward instead of a second copy
            // being opened.
            if (VisualComponentsManager.ActivateDocument(documentTypeID, documentID))
            {
                return;
            }
            IGingerDocument document = GetDocument(documentTypeID, documentID);
            if (document != null)
            {
                ShowDocument(document);
            }
        }

        public void OpenCardDocument(IReferenceItem item)
        {
            if (item == null)
            {
                return;
            }
            ConfigReferenceBook config = ConfigManager.ReferenceBooks.Find(item.ReferenceBook.ConfigID);
            // The book's CardID must name a configured document type.
            if (config == null || !ConfigManager.Documents.Exists(config.CardID))
            {
                SendConfigurationError("У справочника не настроена карточка");
                return;
            }
            OpenCardDocument(config.CardID, item.KeyValue);
        }

        public void OpenCardDocument(int cardID, object keyValue)
        {
            // A card is an ordinary document type, opened with the record's key as its ID.
            OpenDocument(cardID, keyValue);
        }

        public bool ShowDocument(IGingerDocument document)
        {
            return VisualComponentsManager.ShowDocument(document);
        }

        public void CloseDocument(IGingerDocument document)
        {
            // The view is found by the document's type and ID.
            VisualComponentsManager.CloseDocument(document.DocumentTypeID, document.DocumentID);
        }

        /// <summary>
        /// Deletes the document after the user confirms. The caller closes its view.
        /// </summary>
        public bool DeleteDocument(IGingerDocument document)
        {
            // A document that does not allow deletion is refused before anything is asked.
            if (!document.AllowDelete)
            {
                SendMessage("Удаление документа не допускается", document.GetTitleString(), MessageLevel.Warning);
                return false;
            }
            // Without a visual manager no confirmation is asked and deletion goes ahead.
            if (VisualComponentsManager != null && !VisualComponentsManager.ConfirmDeleteDialog(document))
            {
                return false;
            }
            return document.Delete();
        }

        /// <summary>
        /// Deletes a document given by type and ID, closing its open views first.
        /// </summary>
        public bool DeleteDocument(int documentTypeID, object documentID)
        {
            IGingerDocument document = GetDocument(documentTypeID, documentID);
            if (document == null)
            {
                return false;
            }
            // A refused or failed delete disposes the loaded document and leaves open views alone.
            if (!DeleteDocument(document))
            {
                (document as IDisposable)?.Dispose();
                return false;
            }
            // After deletion the open views are closed and the delete script runs with the loaded
            // document as its context, and only then is the document disposed.
            VisualComponentsManager.CloseDocument(documentTypeID, documentID);
            ScriptDeleteDocumentExecute(document);
            (document as IDisposable)?.Dispose();
            return true;
        }

        /// <summary>
        /// A new document of the type from the creation dialog (the parameters of its insert
        /// command), or null when cancelled.
        /// </summary>
        public IGingerDocument DocumentProduceWithDialog(int documentTypeID, GingerContext context)
        {
            IGingerDocument document = CreateDocument(documentTypeID);
            if (document == null)
            {
                return null;
            }
            // Only a document that is a single-record controller with an insert command asks for
            // parameters; the dialog's result then replaces the context, starting from the given
            // values.
            ConfigCommand insert = (document as IDataSingleController)?.CommandsSet.InsertCommand;
            if (insert != null && !GetContextForCommandDialog(insert, out context, context))
            {
                (document as IDisposable)?.Dispose();
                return null;
            }
            // A null context becomes empty; a failed creation disposes the document.
            if (!document.CreateNew(context ?? new GingerContext()))
            {
                (document as IDisposable)?.Dispose();
                return null;
            }
            return document;
        }

        public void DocumentCreate(string documentTypeID)
        {
            int typeID;
            // The type arrives as text; anything that does not parse as an integer is a
            // configuration error.
            if (!int.TryParse(documentTypeID, out typeID))
            {
                SendConfigurationError("Неверный тип документа '" + documentTypeID + "'");
                return;
            }
            IGingerDocument document = DocumentProduceWithDialog(typeID, null);
            if (document != null)
            {
                ShowDocument(document);
            }
        }

        /// <summary>
        /// Posts the document, or takes the posting back.
        /// </summary>
        public bool DocumentRegister(int documentTypeID, object documentID, bool unregister)
        {
            IGingerDocument document = GetDocument(documentTypeID, documentID);
            if (document == null)
            {
                return false;
            }
            IRegisterable registerable = document as IRegisterable;
            bool result = false;
            // A document that cannot be posted is reported, and false is returned after the
            // document is disposed.
            if (registerable == null)
            {
                SendConfigurationError("Документ '" + document.GetTitleString() + "' не проводится");
            }
            else
            {
                result = unregister ? registerable.Unregister() : registerable.Register();
            }
            int openedID;
            // Open views are reloaded only after success and only when the ID reads as an integer,
            // since the reload takes an int ID.
            if (result && VisualComponentsManager != null && int.TryParse(Convert.ToString(documentID), out openedID))
            {
                VisualComponentsManager.ReloadOpenedDocument(documentTypeID, openedID);
            }
            (document as IDisposable)?.Dispose();
            return result;
        }

        public void ScriptCloseDocumentExecute(IGingerDocument document)
        {
            ConfigDocument config = document.Configuration;
            // Runs the close script, with the document as its context, only when one is configured
            // (an ID above 0).
            if (config != null && config.CloseScriptID > 0)
            {
                ExecuteScript(config.CloseScriptID, document);
            }
        }

        public void ScriptDeleteDocumentExecute(IGingerDocument document)
        {
            ConfigDocument config = document.Configuration;
            if (config != null && config.DeleteScriptID > 0)
            {
                ExecuteScript(config.DeleteScriptID, document);
            }
        }

        #endregion

        #region Dialogs

        public int ExecuteDialogAdd(IGingerDataObjectsCollection list, GingerContext defaults, string caption, string description)
        {
            // The list builds the dialog from the defaults; a null controller set or a cancel
            // gives -1, otherwise the append's result is returned, which CreateCompaundItem uses
            // as the new row's index.
            ValueControllerSet values = list.GetValuesControllerAdd(defaults ?? new GingerContext());
            if (values == null || !ExecuteValueControllersDialog(values, caption, description, InputDialogType.AddDialog))
            {
                return -1;
            }
            return list.ExecuteAppend(values.GetContext());
        }

        public int ExecuteDialogAdd(IGingerDataObjectsCollection list, IGingerValuesContext defaults, string caption, string description)
        {
            // A values context is turned into a GingerContext first; null stays null and becomes
            // empty in the overload it calls.
            return ExecuteDialogAdd(list, defaults == null ? null : new GingerContext(defaults), caption, description);
        }

        public int ExecuteDialogAdd(IReferenceBook book, GingerContext defaults, string caption, string description)
        {
            // A book is changed through its collection form; a book that is not one is reported
            // and gives -1.
            IGingerDataObjectsCollection list = ReferenceBookList(book);
            return list == null ? -1 : ExecuteDialogAdd(list, defaults, caption, description);
        }

        public bool ExecuteDialogUpdate(IGingerDataObjectsCollection list, int index, string caption, string description)
        {
            // Same pattern for editing: the list builds the controllers for the row and the
            // update's result is returned.
            ValueControllerSet values = list.GetValuesControllerUpdate(index);
            if (values == null || !ExecuteValueControllersDialog(values, caption, description, InputDialogType.UpdateDialog))
            {
                return false;
            }
            return list.ExecuteUpdate(index, values.GetContext());
        }

        public bool ExecuteDialogUpdate(IReferenceBook book, int index, string caption, string description)
        {
            IGingerDataObjectsCollection list = ReferenceBookList(book);
            return list != null && ExecuteDialogUpdate(list, index, caption, description);
        }

        public bool ExecuteDialogRemove(IGingerDataObjectsCollection list, int index, string caption, string description)
        {
            // Asks to confirm the removal of one record; true means the user confirmed and the
            // removal was requested.
            if (!VisualComponentsManager.ConfirmDeleteDialog(1, caption))
            {
                return false;
            }
            list.ExecuteRemove(list.GetContext(index));
            return true;
        }

        public bool ExecuteDialogRemove(IReferenceBook book, int index, string caption, string description)
        {
            IGingerDataObjectsCollection list = ReferenceBookList(book);
            return list != null && ExecuteDialogRemove(list, index, caption, description);
        }

        private IGingerDataObjectsCollection ReferenceBookList(IReferenceBook book)
        {
            // A book that is not a collection cannot be changed and is reported as a configuration
            // error.
            IGingerDataObjectsCollection list = book as IGingerDataObjectsCollection;
            if (list == null)
            {
                SendConfigurationError("Справочник '" + book.GetDisplayName() + "' не изменяется");
            }
            return list;
        }

        public bool ExecuteDialogInput(int value, string caption, string description, out int result)
        {
            return VisualComponentsManager.EditInteger(value, caption, description, out result);
        }

        public bool ExecuteValueControllersDialog(ValueControllerSet values, string caption, string description = "", InputDialogType dialogType = InputDialogType.Default)
        {
            // Every value dialog of the manager passes through here; the dialog type selects the
            // form's mode.
            return VisualComponentsManager.ExecuteValuesDialog(values, caption, description, dialogType);
        }

        public bool ExecuteValueControllerDialog(ValueController controller)
        {
            // A switch field gets the single-value dialog; any other field is wrapped in a
            // one-item set and shown in the set dialog.
            if (controller.Field.ValueType == GingerValueType.SwitchBool)
            {
                return VisualComponentsManager.ExecuteValueDialog(controller, controller.Field.Caption, controller.Field.Description);
            }
            ValueControllerSet values = new ValueControllerSet(this);
            values.Add(controller);
            return ExecuteValueControllersDialog(values, controller.Field.Caption, controller.Field.Description);
        }

        /// <summary>
        /// Edits one value with the editor its field asks for: a custom editor, a serial object,
        /// a choice from a reference book or entity, or the value dialog.
        /// </summary>
        public bool EditValueController(ValueController controller, IGingerValuesContext context)
        {
            DataField field = controller.Field;
            // A null context becomes an empty one.
            GingerContext values = context == null ? new GingerContext() : new GingerContext(context);
            object result;
            // The checks run in order: custom editor, serial object, reference combo, entity
            // selector, then the plain dialog. The first that applies decides, and a cancel in it
            // returns false without trying the next.
            if (field is DataFieldWithCustomEditor customField)
            {
                if (!EditCustomDataField(customField, controller.Value, out result, values))
                {
                    return false;
                }
                controller.Value = result;
                return true;
            }
            // A serial value is turned into its object, edited, and stored back as its serialized
            // text.
            if (field.ValueType == GingerValueType.Serial && field.GetObject(controller.Value) is IGingerSerialObject serial)
            {
                if (!EditSerialDialog(serial, field.Caption, field.Description))
                {
                    return false;
                }
                controller.Value = serial.GetSerializeString();
                return true;
            }
            CompaundItem item;
            CompaundSelectType selectType = field.GetCompaundSelectorType();
            if (selectType == CompaundSelectType.ComboReference)
            {
                if (!SelectCompaundItem(field.GetSelectorReferenceID(), out item, controller.Value, values))
                {
                    return false;
                }
                // Only the chosen key is stored; the display text is dropped.
                controller.Value = item.Key;
                return true;
            }
            if (selectType == CompaundSelectType.EntitySelect)
            {
                if (!SelectEntity(field.GetSelectorEntityID(), out item, controller.Value))
                {
                    return false;
                }
                controller.Value = item.Key;
                return true;
            }
            return ExecuteValueControllerDialog(controller);
        }

        /// <summary>
        /// Edits a serial object's public properties in the value dialog; the object keeps the
        /// new values only when it validates them.
        /// </summary>
        public bool EditSerialDialog(IGingerSerialObject serialObject, string caption, string description)
        {
            if (serialObject == null)
            {
                return false;
            }
            // Only readable, writable, non-indexed properties of primitive, enum, string, decimal
            // or DateTime type, or their nullable forms, are edited.
            PropertyInfo[] properties = serialObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsEditableType(p.PropertyType)).ToArray();
            ValueControllerSet values = new ValueControllerSet(this);
            foreach (PropertyInfo property in properties)
            {
                ValueController controller = new ValueController(this.CreateDataField(property));
                values.Add(controller);
                controller.Value = property.GetValue(serialObject);
            }
            // The serialized text is kept before editing so that an invalid result can be rolled
            // back.
            string before = serialObject.GetSerializeString();
            if (!ExecuteValueControllersDialog(values, caption, description, InputDialogType.UpdateDialog))
            {
                return false;
            }
            ApplyUserProperties(serialObject, values);
            // The values are applied first and validated afterwards; a failed validation restores
            // the saved text and warns.
            if (!serialObject.Validate())
            {
                serialObject.SetSerializeString(before);
                SendMessage("Значение не прошло проверку", caption, MessageLevel.Warning);
                return false;
            }
            return true;
        }

        private static bool IsEditableType(Type type)
        {
            // Nullable types are judged by their underlying type: int? counts, while a class type
            // other than string does not.
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        /// <summary>
        /// The field's editor type is either an editor component or a string editor.
        /// </summary>
        public bool EditCustomDataField(DataFieldWithCustomEditor field, object value, out object result, GingerContext context)
        {
            // result starts as the input, so every false return leaves the value unchanged.
            result = value;
            if (field == null || field.EditorType == null)
            {
                SendConfigurationError("Для поля не задан редактор");
                return false;
            }
            // A component editor is created for each edit and disposed in finally; any other
            // editor type is handed to the manager with the value as text.
            if (typeof(IDataFieldEditorComponent).IsAssignableFrom(field.EditorType))
            {
                IDataFieldEditorComponent editor = Factory.CreateObject(field.EditorType) as IDataFieldEditorComponent;
                if (editor == null)
                {
                    return false;
                }
                try
                {
                    return VisualComponentsManager.EditWithComponent(editor, value, out result, context);
                }
                finally
                {
                    (editor as IDisposable)?.Dispose();
                }
            }
            string text;
            // A null value is edited as empty text, and a successful result always comes back as a
            // string.
            if (!VisualComponentsManager.EditByEditorType(field, value == null ? string.Empty : value.ToString(), out text, context ?? new GingerContext()))
            {
                return false;
            }
            result = text;
            return true;
        }

        /// <summary>
        /// A list of keys of the field's entity, kept as text separated by commas.
        /// </summary>
        public bool EditEntityCollectionDataField(DataField field, object value, out object result, GingerContext context)
        {
            result = value;
            ConfigReferenceBook config;
            if (field == null || !SelectEntityReferenceBook(field.GetSelectorEntityID(), out config))
            {
                return false;
            }
            // Without a context the shared book is used; with one, a new instance is refreshed
            // with it.
            IReferenceBook book = context == null ? GetReferenceBook(config.ID) : GetReferenceBookAlone(config.ID);
            if (book == null)
            {
                return false;
            }
            if (context != null)
            {
                book.ExecuteRefresh(context);
            }
            // Example: " 3, 5,,7 " gives the initial keys 3, 5 and 7; empty parts are dropped and
            // spaces trimmed.
            string current = value == null || value == DBNull.Value ? string.Empty : value.ToString();
            string[] initial = current.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
            string[] keys;
            if (!VisualComponentsManager.SelectReferenceItemKeysCollection(book, out keys, initial))
            {
                return false;
            }
            // The chosen keys are joined with commas and no spaces.
            result = string.Join(",", keys);
            return true;
        }

        /// <summary>
        /// Chooses one of the configured components for the field.
        /// </summary>
        public bool EditFieldComponentID(ValueController controller, out int result)
        {
            // The current value is read as an integer with 0 as the fallback, and the component
            // with that ID, if any, is preselected.
            int currentID = ValueUtils.ValueAsInteger(controller.Value, 0);
            result = currentID;
            ConfigGingerComponent[] components = ConfigManager.Components.GetItems();
            ConfigGingerComponent current = components.FirstOrDefault(c => c.ID == currentID);
            object selected;
            if (!VisualComponentsManager.SelectItem(components, controller.Field.Caption, controller.Field.Description, out selected, "DisplayName", true, null, current))
            {
                return false;
            }
            // On cancel the result keeps the current ID.
            result = ((ConfigGingerComponent)selected).ID;
            return true;
        }

        public bool EditReferenceTableDataField(DataFieldReferenceTable field, object value, out object result)
        {
            return EditReferenceTableDataField(field, value, out result, null);
        }

        /// <summary>
        /// Chooses a row of the field's table controller; the value is the row's key.
        /// </summary>
        public bool EditReferenceTableDataField(DataFieldReferenceTable field, object value, out object result, GingerContext context)
        {
            result = value;
            // A new, loaded controller is made for each edit.
            IDataTableController controller = field == null ? null : GetDataController(field.TableControllerID) as IDataTableController;
            if (controller == null)
            {
                SendConfigurationError("Для поля не задана таблица выбора");
                return false;
            }
            // The field's own key name wins; without one, the controller's key field is used.
            string keyField = string.IsNullOrEmpty(field.KeyFieldName) ? controller.KeyFieldName : field.KeyFieldName;
            DataRow row;
            // Rows are shown by the field's display column, starting at the current value unless
            // it is null or DBNull.
            if (!VisualComponentsManager.SelectDataRow(controller, field.DisplayFieldName, out row, ValueUtils.IsNullOrDBNull(value) ? null : value) || row == null)
            {
                return false;
            }
            // The stored value is the chosen row's key column, not its display column.
            result = row[keyField];
            return true;
        }

        /// <summary>
        /// Edits the field of one row of a controller with the field's custom editor.
        /// </summary>
        public bool EditDataRow(IDataTableController controller, DataField field, DataRow row)
        {
            object result;
            // The row itself, as a context, is given to the editor; the new value is written back
            // through the controller's SetValue, whose result is returned.
            if (!EditCustomDataField(field as DataFieldWithCustomEditor, row[field.FieldName], out result, new GingerContext(row)))
            {
                return false;
            }
            return controller.SetValue(row, field, result);
        }

        public bool SelectFile(string filter, out string fileName)
        {
            return VisualComponentsManager.SelectFile(filter, out fileName);
        }

        public bool SelectFileNameToSave(string filter, out string fileName, string defaultExtension = null, string defaultFileName = null)
        {
            return VisualComponentsManager.SelectFileNameToSave(filter, out fileName, defaultExtension, defaultFileName);
        }

        public bool SelectFolder(out string folder, string initialPath = null)
        {
            return VisualComponentsManager.SelectFolder(out folder, initialPath);
        }

        /// <summary>
        /// Reads a file the user picks into the data set, with the reader that can read it; an
        /// XML data set is read directly.
        /// </summary>
        public bool LoadDatasetFromFile(out DataSet dataSet, string filter = null)
        {
            dataSet = null;
            IDataSetReader[] readers = GetFileReaders();
            if (string.IsNullOrEmpty(filter))
            {
                // Without a filter, one is built from the readers' filters with duplicates dropped
                // and an XML entry added last.
                List<string> filters = readers.Select(r => r.SourceFilter).Where(f => !string.IsNullOrEmpty(f)).Distinct().ToList();
                filters.Add("XML|*.xml");
                filter = string.Join("|", filters);
            }
            string fileName;
            if (!SelectFile(filter, out fileName))
            {
                return false;
            }
            try
            {
                // An .xml file is a DataSet; the SQLite reader would take any file it can open.
                if (fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    dataSet = new DataSet(Path.GetFileNameWithoutExtension(fileName));
                    dataSet.ReadXml(fileName);
                    return true;
                }
                // Only readers that say they can read the file are tried, in order; the first
                // non-null data set wins.
                foreach (IDataSetReader reader in readers.Where(r => r.CanRead(fileName)))
                {
                    reader.SourceString = fileName;
                    dataSet = reader.Read();
                    if (dataSet != null)
                    {
                        return true;
                    }
                }
                // No willing reader, or every one returning null, gives a warning.
                SendMessage("Нет средства чтения файла", Path.GetFileName(fileName), MessageLevel.Warning);
                return false;
            }
            catch (Exception ex)
            {
                SendMessage(ex, Path.GetFileName(fileName), MessageLevel.Error);
                return false;
            }
        }

        /// <summary>
        /// Text copied from a spreadsheet: the first line holds the column names, the columns are
        /// separated by tabs.
        /// </summary>
        public bool LoadDatasetFromClipboard(out DataSet dataSet)
        {
            dataSet = null;
            string text = VisualComponentsManager.GetClipboardText() ?? string.Empty;
            // Blank lines are dropped, a trailing newline included, so the header is the first
            // non-empty line.
            string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                SendMessage("Буфер обмена не содержит текста", "Буфер обмена", MessageLevel.Warning);
                return false;
            }
            DataTable table = new DataTable("Буфер");
            foreach (string name in lines[0].Split('\t'))
            {
                // A blank header becomes Column plus its index, and a repeated name gets
                // underscores until it is unique: headers A, A and blank become A, A_ and Column2.
                string columnName = string.IsNullOrWhiteSpace(name) ? "Column" + table.Columns.Count : name.Trim();
                while (table.Columns.Contains(columnName))
                {
                    columnName += "_";
                }
                table.Columns.Add(columnName, typeof(string));
            }
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                DataRow row = table.NewRow();
                // Cells beyond the header's column count are ignored, and missing cells stay
                // DBNull; every value is text.
                for (int c = 0; c < cells.Length && c < table.Columns.Count; c++)
                {
                    row[c] = cells[c];
                }
                table.Rows.Add(row);
            }
            dataSet = new DataSet("Буфер");
            dataSet.Tables.Add(table);
            return true;
        }

        public void OpenLink(object link)
        {
            if (link == null || link == DBNull.Value || string.IsNullOrWhiteSpace(link.ToString()))
            {
                SendMessage("Ссылка не задана", "Ссылка", MessageLevel.Warning);
                return;
            }
            // Any non-blank text is passed to ShellUtils.OpenFile.
            ShellUtils.OpenFile(link.ToString());
        }

        #endregion

        #region Global and exchange context

        public int[] GlobalContextEntityID()
        {
            // The entity IDs that have a current value.
            return _globalEntityValues.Keys.ToArray();
        }

        public bool GlobalContextEntityExist(int entityID)
        {
            return _globalEntityValues.ContainsKey(entityID);
        }

        public bool GlobalContextValueExists(string contextName)
        {
            return _globalNamedValues.ContainsKey(contextName);
        }

        public object GlobalContextValueGet(int entityID)
        {
            // Null both for an unknown entity and for a stored null.
            return _globalEntityValues.TryGetValue(entityID, out object value) ? value : null;
        }

        public object GlobalContextValueGet(string contextName)
        {
            return _globalNamedValues.TryGetValue(contextName, out object value) ? value : null;
        }

        public object GlobalContextValueGet(IEntityManager entity)
        {
            return GlobalContextValueGet(entity.ConfigID);
        }

        /// <summary>
        /// The values a record sends (by name and, where a field is an entity, by entity) become
        /// the program's current values; helpers that listen reload.
        /// </summary>
        public void GlobalContextJoin(GingerEntityContext context)
        {
            if (context == null)
            {
                return;
            }
            // Values are added or replaced but never removed, so values from earlier records stay
            // until overwritten.
            foreach (string name in context.Keys)
            {
                _globalNamedValues[name] = context[name];
            }
            foreach (int entityID in context.EntityIDs)
            {
                _globalEntityValues[entityID] = context.GetEntityValue(entityID);
            }
            GlobalContextChanged?.Invoke(this, EventArgs.Empty);
            // Event listeners are notified first, then the helpers reload.
            Helpers.ReloadListening();
        }

        public void SetExchangeContext(DataRow[] rows)
        {
            // Each row becomes a new GingerContext; the previous contents are discarded.
            _exchangeContext = rows.Select(r => new GingerContext(r)).ToArray();
        }

        public void SetExchangeContext(IGingerValuesContext[] contexts)
        {
            _exchangeContext = contexts.Select(c => new GingerContext(c)).ToArray();
        }

        public void SetExchangeContext(IGingerValuesContext context)
        {
            _exchangeContext = new[] { new GingerContext(context) };
        }

        public int ExchangeContextCount
        {
            get { return _exchangeContext.Length; }
        }

        public GingerContext GetExchangeContext()
        {
            // Hands out a new context built from the first record, so the caller gets an object of
            // its own; with nothing copied it is empty.
            return _exchangeContext.Length == 0 ? new GingerContext() : new GingerContext(_exchangeContext[0]);
        }

        /// <summary>
        /// The copied records as a table, one column for each value name.
        /// </summary>
        public DataTable GetExchangeContextTable()
        {
            DataTable table = new DataTable("Exchange");
            // Columns are collected over all records first; each takes the type of the value at
            // the name's first occurrence, or object when that value is null or DBNull.
            foreach (GingerContext context in _exchangeContext)
            {
                foreach (string name in context.Keys)
                {
                    if (!table.Columns.Contains(name))
                    {
                        object value = context[name];
                        table.Columns.Add(name, value == null || value == DBNull.Value ? typeof(object) : value.GetType());
                    }
                }
            }
            // A name missing from a record leaves that cell DBNull, and nulls are stored as
            // DBNull.
            foreach (GingerContext context in _exchangeContext)
            {
                DataRow row = table.NewRow();
                foreach (string name in context.Keys)
                {
                    row[name] = context[name] ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        public void ExchangeContextClear()
        {
            _exchangeContext = new GingerContext[0];
        }

        #endregion

        #region Plug-ins and updates

        /// <summary>
        /// The file readers of the Excel and file connector parts that are installed.
        /// </summary>
        public IDataSetReader[] GetFileReaders()
        {
            List<IDataSetReader> readers = new List<IDataSetReader>();
            // Types come from two assemblies; a missing assembly contributes nothing, so the
            // result may be empty.
            foreach (Type type in FindPluginTypes(typeof(IDataSetReader), "DataConnectorExcel", "DataConnectorFile"))
            {
                if (Factory.CreateObject(type) is IDataSetReader reader)
                {
                    readers.Add(reader);
                }
            }
            return readers.ToArray();
        }

        /// <summary>
        /// The update repository on SQL Server when the configuration names one (UpdaterAdress is
        /// then its connection string); null otherwise.
        /// </summary>
        public IUpdatesAdapter CreateUpdatesAdapter()
        {
            string adress = ConfigManager.UpdaterAdress;
            // Blank, ftp and http addresses count as no repository here; only an address of
            // another form goes on to the adapter.
            if (string.IsNullOrWhiteSpace(adress)
                || adress.StartsWith("ftp", StringComparison.OrdinalIgnoreCase)
                || adress.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                SendMessage("В конфигурации не задан репозиторий обновлений", "Обновления", MessageLevel.Warning);
                return null;
            }
            foreach (Type type in FindPluginTypes(typeof(IUpdatesAdapter), "DataConnectorMSSQL"))
            {
                if (Factory.CreateObject(type) is IUpdatesAdapter adapter)
                {
                    adapter.AppManager = this;
                    return adapter;
                }
            }
            SendConfigurationError("Не найден модуль репозитория обновлений");
            return null;
        }

        /// <summary>
        /// Public classes with a parameterless constructor implementing the interface in the named
        /// assemblies; an assembly that is missing is skipped.
        /// </summary>
        private Type[] FindPluginTypes(Type interfaceType, params string[] assemblyNames)
        {
            List<Type> result = new List<Type>();
            foreach (string name in assemblyNames)
            {
                Assembly assembly = LoadPluginAssembly(name);
                if (assembly == null)
                {
                    continue;
                }
                Type[] types;
                try
                {
                    // When some types fail to load, the ones that did load are still used.
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                result.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && t.IsPublic
                    && interfaceType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null));
            }
            return result.ToArray();
        }

        /// <summary>
        /// The assembly by name, as the program's own; else the file of that name in BinPath;
        /// null when neither loads.
        /// </summary>
        private Assembly LoadPluginAssembly(string name)
        {
            try
            {
                // Assembly.Load resolves the name through normal probing; only when it throws is
                // name.dll in BinPath tried, and any failure gives null.
                return Assembly.Load(name);
            }
            catch (Exception)
            {
                string path = Path.Combine(BinPath ?? string.Empty, name + ".dll");
                try
                {
                    return File.Exists(path) ? Assembly.LoadFrom(path) : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies the program's files into homePath\folderName for an update package: the
        /// libraries of every subfolder and the programs of the top folder, or with allFiles every
        /// file; names in exclude are left out.
        /// </summary>
        public static void CopyProgramFilesTo(string homePath, string binPath, string folderName, bool allFiles, string[] exclude)
        {
            string target = Path.Combine(homePath, folderName);
            // The target folder is emptied by deleting and recreating it.
            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }
            Directory.CreateDirectory(target);
            // Files already inside the target, which may lie under binPath, are skipped so the
            // copy does not include itself.
            string targetFull = Path.GetFullPath(target);
            HashSet<string> excluded = new HashSet<string>(exclude ?? new string[0], StringComparer.OrdinalIgnoreCase);
            List<string> files = new List<string>();
            if (allFiles)
            {
                files.AddRange(Directory.GetFiles(binPath, "*", SearchOption.AllDirectories));
            }
            else
            {
                // Without allFiles: every .dll at any depth, plus .exe files of the top folder
                // only.
                files.AddRange(Directory.GetFiles(binPath, "*.dll", SearchOption.AllDirectories));
                files.AddRange(Directory.GetFiles(binPath, "*.exe", SearchOption.TopDirectoryOnly));
            }
            // With the trailing separator, the relative path is what follows it: binPath C:\app
            // and file C:\app\x\a.dll give x\a.dll under the target.
            string binFull = Path.GetFullPath(binPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string file in files)
            {
                string full = Path.GetFullPath(file);
                // Exclusion compares file names only and ignores case, so an excluded name is
                // skipped in every subfolder.
                if (full.StartsWith(targetFull, StringComparison.OrdinalIgnoreCase) || excluded.Contains(Path.GetFileName(file)))
                {
                    continue;
                }
                string destination = Path.Combine(target, full.Substring(binFull.Length));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                // Files already present in the target are overwritten.
                File.Copy(file, destination, true);
            }
        }

        #endregion

        #region Data fields

        /// <summary>
        /// A field for a table column: its name, type and caption.
        /// </summary>
        public static DataField CreateDataField(DataColumn column)
        {
            return DataField.Create(column);
        }

        /// <summary>
        /// A field for a property: its name, type and display name (PropertyDisplayName).
        /// </summary>
        public static DataField CreateDataField(PropertyInfo property)
        {
            return DataField.Create(property);
        }

        /// <summary>
        /// The same field, placed in a field set of this program, so that its editors reach the
        /// program through it.
        /// </summary>
        public DataField CreateDataField(PropertyInfo property, DataFieldSet fieldSet = null)
        {
            // The field is added to the given set, or to a new set of this manager; the set itself
            // is not returned.
            DataField field = CreateDataField(property);
            (fieldSet ?? new DataFieldSet(this)).Add(field);
            return field;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Creates an object of a configured type and hands it this manager and its configuration
        /// (SetAppManager, or SetConfig when it has only that). Null, with a message, on failure.
        /// </summary>
        internal object CreateConfiguredObject(ConfigItem config, Type type)
        {
            // A null type means the configured type could not be resolved.
            if (type == null)
            {
                SendConfigurationError("Не найден тип объекта '" + config.DisplayName + "'");
                return null;
            }
            object instance;
            try
            {
                // A creation failure is reported through its inner exception when there is one,
                // such as one thrown by a constructor.
                instance = Factory.CreateObject(type);
            }
            catch (Exception ex)
            {
                SendMessage(ex.InnerException ?? ex, config.DisplayName, MessageLevel.Error);
                return null;
            }
            // The configured values are in place before the object sets itself up.
            config.GetExtendedConfigProperties().Apply(instance);
            // An object whose setup throws or reports false is disposed, when disposable, and not
            // returned.
            if (!InitConfiguredObject(instance, config))
            {
                (instance as IDisposable)?.Dispose();
                return null;
            }
            return instance;
        }

        /// <summary>
        /// The same, for an object that must be of a kind; another kind is reported as not being
        /// one (kindName, as in "не является компонентом").
        /// </summary>
        internal T CreateConfiguredObject<T>(ConfigItem config, Type type, string kindName) where T : class
        {
            object instance = CreateConfiguredObject(config, type);
            if (instance == null)
            {
                return null;
            }
            // An object of the wrong kind is reported and disposed, and the caller gets null.
            T result = instance as T;
            if (result == null)
            {
                SendConfigurationError("'" + config.DisplayName + "' не является " + kindName);
                (instance as IDisposable)?.Dispose();
            }
            return result;
        }

        private bool InitConfiguredObject(object instance, ConfigItem config)
        {
            // Components are set up through their interface; any other object by reflection, using
            // a public SetAppManager(GingerAppManager, ConfigItem), else a public
            // SetConfig(ConfigItem), else nothing, which still counts as success.
            if (instance is IGingerComponent component)
            {
                return component.SetAppManager(this, config);
            }
            MethodInfo setAppManager = instance.GetType().GetMethod("SetAppManager", new[] { typeof(GingerAppManager), typeof(ConfigItem) });
            try
            {
                if (setAppManager != null)
                {
                    object result = setAppManager.Invoke(instance, new object[] { this, config });
                    // A SetAppManager returning false fails and a void one succeeds; the result of
                    // SetConfig is not looked at.
                    return !(result is bool) || (bool)result;
                }
                MethodInfo setConfig = instance.GetType().GetMethod("SetConfig", new[] { typeof(ConfigItem) });
                setConfig?.Invoke(instance, new object[] { config });
            }
            catch (TargetInvocationException ex)
            {
                SendMessage(ex.InnerException ?? ex, config.DisplayName, MessageLevel.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// What menu items and scripts are given, as one context: a context, the values of a
        /// document or list record, a data row, the first of several, or nothing.
        /// </summary>
        private static GingerContext ToGingerContext(object context)
        {
            // A GingerContext is returned as the same object, so changes the callee makes reach
            // the caller; every other kind gets a new context.
            if (context is GingerContext gingerContext)
            {
                return gingerContext;
            }
            // Documents are tested before plain values and become the context of their values
            // controller.
            if (context is IGingerDocument document)
            {
                return document.ValuesController.GetContext();
            }
            if (context is IGingerValuesContext values)
            {
                return new GingerContext(values);
            }
            if (context is DataRow row)
            {
                return new GingerContext(row);
            }
            // Arrays reduce to their first element; empty arrays and anything unrecognised, null
            // included, give an empty context.
            GingerContext[] contexts = ToGingerContexts(context);
            return contexts.Length > 0 ? contexts[0] : new GingerContext();
        }

        private static GingerContext[] ToGingerContexts(object context)
        {
            if (context is GingerContext[] contexts)
            {
                return contexts;
            }
            if (context is DataRow[] rows)
            {
                return rows.Select(r => new GingerContext(r)).ToArray();
            }
            if (context is IGingerValuesContext[] values)
            {
                return values.Select(v => new GingerContext(v)).ToArray();
            }
            // A single item becomes a one-element array through ToGingerContext; these are exactly
            // the kinds ToGingerContext handles itself, so the two methods never call each other
            // in a loop.
            if (context is GingerContext || context is IGingerDocument || context is IGingerValuesContext || context is DataRow)
            {
                return new[] { ToGingerContext(context) };
            }
            // Anything else, null included, gives no contexts.
            return new GingerContext[0];
        }

        #endregion
    }
}
