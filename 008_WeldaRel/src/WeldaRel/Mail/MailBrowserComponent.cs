/*
 * Opens the mail screens of one configured mail service. InitInstanceProperties resolves the
 * service from MailServiceID, and Execute and SendMail both depend on that having succeeded.
 * Execute reloads the accounts, lets the user pick one and opens a MailListBrowser. The browser's
 * tool strip and its attachment event lead back to the static helpers here. Those helpers share
 * the service's MailProducer, so each one sets its Account from the browser before reading mail.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.Mail;
using WeldaRel.Properties;

namespace WeldaRel.Mail
{
    /// <summary>
    /// The mail screens of a mail service: the message list of an account in a tab of the main
    /// window (a click on the attachments saves them, the mailbox folders and the messages of one
    /// sender open from its tool strip) and the form of a new message.
    /// </summary>
    [ConfigDisplayName("Почта: письма и отправка")]
    [ConfigDescription("Список писем учетной записи почтового сервиса и отправка письма")]
    public class MailBrowserComponent : GingerComponentBase
    {
        /// <summary>
        /// Set only by InitInstanceProperties; the public methods use it without a null check.
        /// </summary>
        private MailService _service;

        [Configurable(typeof(ConfigService))]
        [ConfigImportant]
        [PropertyDisplayName("Почтовый сервис")]
        public int MailServiceID { get; set; }

        [Configurable]
        [PropertyDefaultValue(7)]
        [PropertyDisplayName("Письма за дней")]
        [PropertyDescription("Список открывается с письмами, полученными за столько последних дней")]
        public int Days { get; set; }

        protected override bool InitInstanceProperties()
        {
            // The cast gives null when the ID names a service of another kind, which stops
            // initialisation here with a configuration error.
            _service = AppManager.GetService(MailServiceID) as MailService;
            if (_service == null)
            {
                AppManager.SendConfigurationError("Сервис " + MailServiceID + " не является почтовым", GetDisplayName());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the inbox of an account chosen by the user. The accounts are read again, so that
        /// what the user changed in the accounts table applies.
        /// </summary>
        [Configurable]
        public bool Execute()
        {
            _service.ReloadAccounts();
            MailAccount account;
            if (!SelectAccount(_service, _service.AccountManager.GetAccounts(), out account))
            {
                return false;
            }
            // The start date is midnight, Days days before today: Days = 7 gives seven whole days
            // plus today, and Days = 0 gives today only.
            return ShowMailList(_service, account, null, DateTime.Today.AddDays(-Days));
        }

        /// <summary>
        /// A new message from an account that can send; it is sent when the user confirms the form.
        /// </summary>
        [Configurable]
        public bool SendMail()
        {
            // Reloading first lets GetAvailableSendMailAccount in SendMail see the current
            // accounts.
            _service.ReloadAccounts();
            return SendMail(_service);
        }

        private static bool SelectAccount(MailService service, MailAccount[] accounts, out MailAccount account)
        {
            account = null;
            // With no accounts the user is warned; with exactly one, it is used without asking.
            if (accounts.Length == 0)
            {
                service.AppManager.SendPopupMessage("Нет учетных записей почты", service.GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            if (accounts.Length == 1)
            {
                account = accounts[0];
                return true;
            }
            object selected;
            if (!service.AppManager.VisualComponentsManager.SelectItem(accounts, "Учетная запись", "Выберите почтовый ящик", out selected, "Email"))
            {
                return false;
            }
            account = (MailAccount)selected;
            return true;
        }

        private static bool ShowMailList(MailService service, MailAccount account, string folder, DateTime dateAfter)
        {
            MailListBrowser browser = new MailListBrowser();
            browser.Service = service;
            browser.Account = account;
            browser.Folder = folder;
            browser.DateAfter = dateAfter;
            // The handler captures this browser, so SaveAttachments can mark the message as read
            // in the list it came from.
            browser.AttachmentDownload += (sender, e) => SaveAttachments(service, browser, e.Info);
            browser.AddToolStripButton(CreateFoldersButton(service, browser));
            browser.AddToolStripButton(new ToolStripButton("Письма отправителя", Resources.mail_view, (sender, e) => FindMessagesFrom(service, browser)));
            browser.AddToolStripButton(new ToolStripButton("Написать", Resources.mail_new, (sender, e) => SendMail(service)));
            // Data is loaded only after the browser has been shown; if showing fails, nothing is
            // read from the server.
            if (!service.AppManager.ShowVisualElement(browser))
            {
                return false;
            }
            browser.Cursor = Cursors.WaitCursor;
            browser.LoadData();
            browser.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// The folders of the mailbox, read when the list drops down; a folder opens in a list of
        /// its own.
        /// </summary>
        private static ToolStripDropDownButton CreateFoldersButton(MailService service, MailListBrowser browser)
        {
            ToolStripDropDownButton button = new ToolStripDropDownButton("Папки", Resources.mail_server);
            // The empty item holds the place until DropDownOpening clears the list and fills it
            // with the folders read at that moment.
            button.DropDownItems.Add(string.Empty);
            button.DropDownOpening += (sender, e) =>
            {
                button.DropDownItems.Clear();
                // MailProducer belongs to the service and may hold another list's account, so this
                // list's account is set before the folders are read.
                service.MailProducer.Account = browser.Account;
                foreach (string folder in service.MailProducer.GetFolders())
                {
                    string name = folder;
                    // The folder opens in a new list with this list's account and start date.
                    button.DropDownItems.Add(name, null, (s, a) => ShowMailList(service, browser.Account, name, browser.DateAfter));
                }
            };
            return button;
        }

        /// <summary>
        /// One attachment is saved to a file the user names, several into a folder the user
        /// chooses; a message whose attachments were saved counts as read.
        /// </summary>
        private static void SaveAttachments(MailService service, MailListBrowser browser, MailMessageInfo info)
        {
            // Names are joined by "; ", so "a.pdf; b.doc" gives two names, and empty text gives
            // none and returns at once.
            string[] names = info.AttachmentFileNames.Split(new string[] { "; " }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0)
            {
                return;
            }
            string[] files = new string[names.Length];
            if (names.Length == 1)
            {
                string fileName;
                // A single attachment gets a save dialog preset with its own name and extension.
                if (!service.AppManager.SelectFileNameToSave("Все файлы (*.*)|*.*", out fileName, Path.GetExtension(names[0]), Path.GetFileName(names[0])))
                {
                    return;
                }
                files[0] = fileName;
            }
            else
            {
                string folder;
                if (!service.AppManager.SelectFolder(out folder))
                {
                    return;
                }
                for (int i = 0; i < names.Length; i++)
                {
                    // GetFileName drops any directory part, so each file lands in the chosen
                    // folder.
                    files[i] = Path.Combine(folder, Path.GetFileName(names[i]));
                }
            }
            int saved = 0;
            for (int i = 0; i < names.Length; i++)
            {
                // A failed download only adds a warning; the loop goes on with the other
                // attachments.
                if (service.MailProducer.DownloadAttachmentFile(info, names[i], files[i]))
                {
                    saved++;
                }
                else
                {
                    service.MessageHandle("Вложение " + names[i] + " не найдено в письме", MessageLevel.Warning);
                }
            }
            if (saved > 0)
            {
                // The message is marked as read if at least one attachment was saved, even when
                // others failed.
                browser.SetSeen(info);
                // The directory shown is that of the first target path, which for several
                // attachments is the chosen folder.
                service.AppManager.SendPopupMessage("Сохранено вложений: " + saved + " (" + Path.GetDirectoryName(files[0]) + ")", service.GetDisplayName(), MessageLevel.Info);
            }
        }

        /// <summary>
        /// The messages of the folder from one address since the list's date; the one the user
        /// picks is shown in full.
        /// </summary>
        private static void FindMessagesFrom(MailService service, MailListBrowser browser)
        {
            string adress;
            // A cancelled dialog or a blank address ends the search; the trimmed address is used
            // from here on.
            if (!service.AppManager.VisualComponentsManager.EditStringShort(string.Empty, "Письма отправителя", "Адрес отправителя или его часть", out adress) || string.IsNullOrWhiteSpace(adress))
            {
                return;
            }
            service.MailProducer.Account = browser.Account;
            // The search covers the browser's current folder and start date, with the account set
            // first for the same reason as in CreateFoldersButton.
            MailMessageInfoCollection found = new MailMessageInfoCollection(service.MailProducer.LoadMessagesFrom(adress.Trim(), browser.DateAfter, browser.Folder));
            if (found.Count == 0)
            {
                service.AppManager.SendPopupMessage("Писем от " + adress.Trim() + " нет", service.GetDisplayName(), MessageLevel.Info);
                return;
            }
            MailMessageInfo info;
            if (!MailUtils.SelectMail(found, out info, true, false, "Письма от " + adress.Trim() + " с " + browser.DateAfter.ToString("dd.MM.yyyy")))
            {
                return;
            }
            // The full message is read before it is shown; the form is not modal, and a new one
            // opens for each pick.
            service.ReadMessageFull(info);
            Form form = new Form { Text = info.Subject, Height = 640, Width = 480, Icon = Resources.mail1_icon };
            MailMessageInfoViewControl view = new MailMessageInfoViewControl { Service = service, MailInfo = info, Dock = DockStyle.Fill };
            form.Controls.Add(view);
            form.Show();
        }

        private static bool SendMail(MailService service)
        {
            // The cast needs the WinForms visual manager; any other manager type throws
            // InvalidCastException here.
            VisualComponentManagerWinForms manager = (VisualComponentManagerWinForms)service.AppManager.VisualComponentsManager;
            if (service.GetAvailableSendMailAccount().Length == 0)
            {
                service.AppManager.SendPopupMessage("Нет учетных записей для отправки почты", service.GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            // The form starts empty; a null sender or a false result from Send returns false
            // without a message.
            SimpleMailSender sender = manager.CreateSimpleMailSender(service, new string[0], string.Empty, string.Empty, new string[0]);
            if (sender == null || !sender.Send())
            {
                return false;
            }
            service.AppManager.SendPopupMessage("Письмо отправлено", service.GetDisplayName(), MessageLevel.Info);
            return true;
        }
    }
}
