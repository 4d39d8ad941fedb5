/*
 * Holds a mail client, an account list and an optional header store, and wires them together when
 * SetAppManager runs. SetAppManager must come first: it applies the configured properties, then
 * creates the client named by ProducerTypeName and then the store. Accounts load lazily on first
 * use of AccountManager, or eagerly in RunStartWorkMethods, and the store receives the same
 * MailAccountsManager instance, so reloads reach it. While LoadMessageHeadersSince runs, the
 * folder being read is kept in _loadingFolder, so stored-header queries made during that load
 * narrow their answers to that folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using GingerCore.Config;

namespace GingerCore.Mail
{
    /// <summary>
    /// The mail service of the configuration. It creates the mail client its configuration names,
    /// reads the accounts with the accounts command, and keeps received headers in the store
    /// component so they are not fetched twice.
    /// </summary>
    [ConfigDisplayName("Почта")]
    [ConfigDescription("Почтовый сервис: учетные записи, получение и отправка писем, хранилище заголовков")]
    public class MailService : IGingerService
    {
        /// <summary>
        /// The folder recorded in _loadingFolder when no folder is given, which matches the
        /// parameterless LoadMessages call.
        /// </summary>
        private const string INBOX_NAME = "INBOX";

        /// <summary>
        /// Set by SetAppManager and null until then; while it is null, ConfigID is 0 and the
        /// display name and description are empty.
        /// </summary>
        private ConfigService _config;
        /// <summary>
        /// One instance for the whole life of the service: Load refills it in place, so the store
        /// given it in CreateStorage sees every reload.
        /// </summary>
        private readonly MailAccountsManager _accountManager = new MailAccountsManager();
        /// <summary>
        /// Set before the accounts command runs, so a failed load is not retried on each
        /// AccountManager access; only an explicit ReloadAccounts tries again.
        /// </summary>
        private bool _accountsLoaded;
        private IMailMessageInfoProducer _producer;
        private IMailMessageStorage _storage;
        private IMailAdressBook _adressBook;
        /// <summary>
        /// Non-null only while LoadMessageHeadersSince is reading; GetStoredID and
        /// GetStoredMessages use it to limit stored headers to that folder.
        /// </summary>
        private string _loadingFolder;

        [Configurable]
        [ConfigImportant]
        [PropertyDisplayName("Почтовый клиент")]
        [PropertyDescription("Полное имя типа клиента, например MailToolLib.MailKitMessageInfoProducer")]
        public string ProducerTypeName { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigImportant]
        [PropertyDisplayName("Учетные записи")]
        [PropertyDescription("Команда, возвращающая учетные записи: MailAccountID, Email, SenderName, ImapServer, ImapPort, SmtpServer, SmtpPort, UseSSL, UserID, Password")]
        public int AccountsCommandID { get; set; }

        [Configurable(typeof(ConfigGingerComponent))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Хранилище заголовков")]
        public int StorageComponentID { get; set; }

        [Configurable(typeof(ConfigGingerComponent))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Адресная книга")]
        public int AdressBookComponentID { get; set; }

        [Configurable(typeof(ConfigGingerComponent))]
        [ConfigOptional]
        [PropertyDisplayName("Определители документов")]
        public string DetectorComponents { get; set; }

        [Configurable]
        [PropertyDisplayName("Не запрашивать структуру писем")]
        [PropertyDescription("Получать список писем без структуры вложений, для серверов, которые ее не отдают")]
        public bool NotUseBodyStructureFetch { get; set; }

        [Configurable]
        [PropertyDisplayName("Хранить заголовки, дней")]
        [PropertyDescription("Заголовки старше этого срока удаляются из хранилища при завершении работы; 0 - хранить все")]
        public int StoreDays { get; set; }

        /// <summary>
        /// Null before SetAppManager and after Release.
        /// </summary>
        public GingerAppManager AppManager { get; private set; }

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public MailAccountsManager AccountManager
        {
            get { return GetAccountManager(); }
        }

        public IMailMessageInfoProducer MailProducer
        {
            get { return _producer; }
        }

        /// <summary>
        /// Null when the configuration names no address book.
        /// </summary>
        public IMailAdressBook AdressBook
        {
            get { return GetAdressBook(); }
        }

        public static bool IsValidEmail(string adress)
        {
            if (string.IsNullOrWhiteSpace(adress))
            {
                return false;
            }
            try
            {
                MailAddress parsed = new MailAddress(adress.Trim());
                return parsed.Address.Equals(adress.Trim(), StringComparison.OrdinalIgnoreCase);
            }
            catch (FormatException)
            {
                // Text that cannot be parsed is rejected here rather than thrown to the caller.
                return false;
            }
        }

        /// <summary>
        /// Loads the accounts on first access only; later calls return the list as it stands until
        /// ReloadAccounts runs.
        /// </summary>
        private MailAccountsManager GetAccountManager()
        {
            if (!_accountsLoaded)
            {
                ReloadAccounts();
            }
            return _accountManager;
        }

        private IMailAdressBook GetAdressBook()
        {
            // The book is created on the first call that finds a configured ID; an ID of 0 or less
            // leaves it null.
            if (_adressBook == null && AdressBookComponentID > 0)
            {
                // The "as" cast yields null when the component does not implement IMailAdressBook,
                // and that case is reported as a configuration error.
                _adressBook = AppManager.CreateComponent(AdressBookComponentID) as IMailAdressBook;
                if (_adressBook == null)
                {
                    AppManager.SendConfigurationError("Компонент " + AdressBookComponentID + " не является адресной книгой");
                }
            }
            return _adressBook;
        }

        /// <summary>
        /// Builds the client from its type name by reflection. Each failure is reported and returns
        /// false, and SetAppManager then stops before the store is created.
        /// </summary>
        private bool CreateProducer()
        {
            if (string.IsNullOrWhiteSpace(ProducerTypeName))
            {
                AppManager.SendConfigurationError("Не задан почтовый клиент сервиса " + GetDisplayName());
                return false;
            }
            Type type = ReflectionUtils.FindTypeInDomain(ProducerTypeName, false, true);
            if (type == null)
            {
                AppManager.SendConfigurationError("Не найден почтовый клиент " + ProducerTypeName);
                return false;
            }
            try
            {
                // Needs a public parameterless constructor; a missing or throwing constructor is
                // reported as an error message rather than as a configuration error.
                _producer = Activator.CreateInstance(type) as IMailMessageInfoProducer;
            }
            catch (Exception e)
            {
                AppManager.SendMessage(e, GetDisplayName(), MessageLevel.Error);
                return false;
            }
            // Reached when the type exists but does not implement IMailMessageInfoProducer.
            if (_producer == null)
            {
                AppManager.SendConfigurationError(ProducerTypeName + " не является почтовым клиентом");
                return false;
            }
            // The client gets a back-reference to this service, and its notices, errors and fetch
            // progress are relayed to the application manager; Release detaches these same
            // handlers.
            _producer.Service = this;
            _producer.OnInfo += Producer_OnInfo;
            _producer.OnErrorInfo += Producer_OnErrorInfo;
            _producer.OnFetchBegin += Producer_OnFetchBegin;
            _producer.OnFetchProcess += Producer_OnFetchProcess;
            _producer.OnFetchEnd += Producer_OnFetchEnd;
            return true;
        }

        private void CreateStorage()
        {
            // The store is optional: with an ID of 0 or less, every store operation in this class
            // does nothing, returns false or returns empty.
            if (StorageComponentID <= 0)
            {
                return;
            }
            _storage = AppManager.CreateComponent(StorageComponentID) as IMailMessageStorage;
            if (_storage == null)
            {
                AppManager.SendConfigurationError("Компонент " + StorageComponentID + " не является хранилищем писем");
                return;
            }
            // Passes the shared manager rather than a copy, so the store follows later reloads.
            _storage.SetAccountManager(_accountManager);
        }

        private void Producer_OnInfo(object sender, MessageEventArgs e)
        {
            AppManager.SendMessage(e.Message, e.Caption, e.Level);
        }

        private void Producer_OnErrorInfo(object sender, StringEventArgs e)
        {
            AppManager.SendMessage(e.Value, GetDisplayName(), MessageLevel.Error);
        }

        /// <summary>
        /// The three fetch handlers map one to one onto the manager's progress start, step and end
        /// calls.
        /// </summary>
        private void Producer_OnFetchBegin(object sender, IntegerEventArgs e)
        {
            AppManager.SendProgressStart("Получение писем", e.Value);
        }

        private void Producer_OnFetchProcess(object sender, IntegerEventArgs e)
        {
            AppManager.SendProgressStep(e.Value);
        }

        private void Producer_OnFetchEnd(object sender, EventArgs e)
        {
            AppManager.SendProgressEnd();
        }

        /// <summary>
        /// The producer works on one account at a time; a message is read with its own account.
        /// </summary>
        private void SetProducerAccount(MailAccount account)
        {
            // A null account leaves the client's current account in place, so a message whose
            // AccountID matches no account is read with whichever account was used last.
            if (account != null)
            {
                _producer.Account = account;
            }
        }

        public string GetDisplayName()
        {
            return _config == null ? string.Empty : _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public string GetApplicationPath()
        {
            return AppManager.HomePath;
        }

        /// <summary>
        /// Returns false when there is no manager, when the config is not a ConfigService, or when
        /// the client cannot be built; a missing or wrong store does not fail setup.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            _config = config as ConfigService;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            // Applies the configured values, including ProducerTypeName and StorageComponentID,
            // before the steps below read them.
            _config.GetExtendedConfigProperties().Apply(this);
            if (!CreateProducer())
            {
                return false;
            }
            CreateStorage();
            return true;
        }

        public void RunStartWorkMethods()
        {
            // Loads the accounts at start even if AccountManager has already been read.
            ReloadAccounts();
        }

        public void RunEndWorkMethods()
        {
            // StoreDays of 30 removes headers older than midnight 30 days before today; 0 or less
            // keeps everything.
            if (_storage != null && StoreDays > 0)
            {
                _storage.CompressStorages(DateTime.Today.AddDays(-StoreDays));
            }
        }

        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Detaches the client's handlers and drops the client, the store, the address book and the
        /// manager. The account list is kept, but members that use AppManager or the client need
        /// SetAppManager again.
        /// </summary>
        public void Release()
        {
            if (_producer != null)
            {
                _producer.OnInfo -= Producer_OnInfo;
                _producer.OnErrorInfo -= Producer_OnErrorInfo;
                _producer.OnFetchBegin -= Producer_OnFetchBegin;
                _producer.OnFetchProcess -= Producer_OnFetchProcess;
                _producer.OnFetchEnd -= Producer_OnFetchEnd;
                _producer = null;
            }
            _storage = null;
            _adressBook = null;
            AppManager = null;
        }

        /// <summary>
        /// Reads the accounts again; the store follows the new list.
        /// </summary>
        public void ReloadAccounts()
        {
            _accountsLoaded = true;
            // Without a usable accounts command the list is emptied, and OnChanged still fires, so
            // listeners see no accounts.
            if (!AppManager.CheckCommandAvailable(AccountsCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда учетных записей почты " + GetDisplayName());
                _accountManager.Load(null);
                return;
            }
            // Runs with a fresh empty context; the table is disposed once Load has copied its rows
            // into MailAccount objects.
            DataTable table = AppManager.ExecuteSelectCommand(AccountsCommandID, new GingerContext());
            _accountManager.Load(table);
            if (table != null)
            {
                table.Dispose();
            }
        }

        public void MessageHandle(string message, MessageLevel level)
        {
            AppManager.SendMessage(message, GetDisplayName(), level);
        }

        public MailAccount[] GetAvailableSendMailAccount()
        {
            // Empty when there is no client or the client cannot send; otherwise the result is the
            // accounts that have both an SMTP server and an address.
            if (_producer == null || !_producer.CanSend())
            {
                return new MailAccount[0];
            }
            return Array.FindAll(AccountManager.GetAccounts(), a => a.CanSend);
        }

        /// <summary>
        /// Each call creates new detector components from the ID list and gives each one a
        /// back-reference to this service; IDs that do not yield a detector are reported and
        /// skipped.
        /// </summary>
        public IDocumentMailDetector[] GetAvailableDetectors()
        {
            List<IDocumentMailDetector> detectors = new List<IDocumentMailDetector>();
            if (string.IsNullOrWhiteSpace(DetectorComponents))
            {
                return detectors.ToArray();
            }
            foreach (int id in ConfigIDCollection.ParseSerializeString(DetectorComponents))
            {
                IDocumentMailDetector detector = AppManager.CreateComponent(id) as IDocumentMailDetector;
                if (detector == null)
                {
                    AppManager.SendConfigurationError("Компонент " + id + " не является определителем документов в письмах");
                    continue;
                }
                detector.Mail = this;
                detectors.Add(detector);
            }
            return detectors.ToArray();
        }

        /// <summary>
        /// The headers of the account's messages received since the date; the folder defaults to
        /// the inbox. Headers stored before come from the store, only the others from the server.
        /// </summary>
        public TypedDataTable<MailMessageInfo> LoadMessageHeadersSince(MailAccount account, DateTime afterDate, string folder)
        {
            TypedDataTable<MailMessageInfo> table = new TypedDataTable<MailMessageInfo>();
            // With no client or no account, an empty table is returned and the server is not
            // contacted.
            if (_producer == null || account == null)
            {
                return table;
            }
            SetProducerAccount(account);
            _producer.AfterDate = afterDate;
            MailMessageInfo[] infos;
            // For example, a null or empty folder loads through the parameterless LoadMessages
            // while _loadingFolder is "INBOX"; a named folder is passed through as it is.
            _loadingFolder = string.IsNullOrEmpty(folder) ? INBOX_NAME : folder;
            try
            {
                infos = string.IsNullOrEmpty(folder) ? _producer.LoadMessages() : _producer.LoadMessages(folder);
            }
            finally
            {
                // Cleared even when loading throws, so later stored-header queries are not
                // narrowed to a folder that is no longer loading.
                _loadingFolder = null;
            }
            foreach (MailMessageInfo info in infos)
            {
                table.Add(info);
            }
            table.AcceptChanges();
            return table;
        }

        public void ReadMessageFull(MailMessageInfo info)
        {
            // The client is switched to the message's own account, found by AccountID, before the
            // body is read into the info.
            SetProducerAccount(AccountManager.Find(info.AccountID));
            _producer.ReadMessageBody(info);
        }

        /// <summary>
        /// Saves the whole message as an .eml file the user chooses; false when none was chosen.
        /// </summary>
        public bool DownloadRawMessage(MailAccount account, MailMessageInfo info)
        {
            string fileName;
            if (!AppManager.SelectFileNameToSave("Письмо (*.eml)|*.eml", out fileName, ".eml"))
            {
                return false;
            }
            // The account is set only after a file has been chosen, so cancelling leaves the
            // client untouched.
            SetProducerAccount(account);
            return _producer.DownloadRawMessage(info, fileName);
        }

        /// <summary>
        /// The UIDs of the stored messages; while a folder is being loaded, of that folder's
        /// messages only (a UID is unique within its folder).
        /// </summary>
        public HashSet<int> GetStoredID(MailAccount account, DateTime afterDate)
        {
            if (_storage == null)
            {
                return new HashSet<int>();
            }
            // Outside a folder load the store answers for all folders. During a load, the stored
            // headers are fetched and filtered to the loading folder, so UIDs from other folders
            // are not mixed in.
            if (_loadingFolder == null)
            {
                return _storage.GetStoredUIDs(account, afterDate);
            }
            HashSet<int> result = new HashSet<int>();
            foreach (MailMessageInfo info in GetStoredMessages(account, afterDate))
            {
                result.Add((int)info.UID);
            }
            return result;
        }

        /// <summary>
        /// Appends to the caller's list, narrowed to the loading folder while a load is in
        /// progress.
        /// </summary>
        public void FillStoredMessages(MailAccount account, DateTime afterDate, List<MailMessageInfo> list)
        {
            list.AddRange(GetStoredMessages(account, afterDate));
        }

        /// <summary>
        /// Fills the list from the store when there is one. During a folder load it then drops
        /// headers whose FolderName differs from the loading folder, ignoring case, so "inbox"
        /// still matches "INBOX".
        /// </summary>
        private List<MailMessageInfo> GetStoredMessages(MailAccount account, DateTime afterDate)
        {
            List<MailMessageInfo> stored = new List<MailMessageInfo>();
            if (_storage != null)
            {
                _storage.FillMailMessagesList(account, afterDate, stored);
            }
            if (_loadingFolder != null)
            {
                stored.RemoveAll(i => !string.Equals(i.FolderName, _loadingFolder, StringComparison.OrdinalIgnoreCase));
            }
            return stored;
        }

        public bool StoreMessage(MailAccount account, MailMessageInfo info)
        {
            // False when there is no store; otherwise the result is whatever the store reports for
            // the add.
            return _storage != null && _storage.AddMailMessageInfo(account, info);
        }

        public void SetMessageSeen(MailAccount account, int uid)
        {
            if (_storage != null)
            {
                // The int UID is widened to the long the store takes.
                _storage.SetMessageSeen(account, (long)uid);
            }
        }
    }
}
