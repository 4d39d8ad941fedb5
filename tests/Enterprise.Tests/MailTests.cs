/*
 * Runs the program's mail service end to end against live IMAP and SMTP servers. Each test builds
 * a ShellRun and calls StartMail, which empties the server folders and the sink and saves a
 * working account. It then plants messages over IMAP with Letter and Deliver. Results are checked
 * three ways: through the service's return values, by querying the SQLite store under the run's
 * home folder with StoredRows, and by reading the .eml and .rcpt files the SMTP server leaves in
 * the sink. Dialogs are answered by timers that poll the open forms, so each answer is armed
 * before the call that shows its form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Mail;
using MailKit;
using MailKit.Net.Imap;
using MimeKit;
using WeldaRel;
using WeldaRel.Mail;
using Xunit;
using MailService = GingerCore.Mail.MailService;
using MessageEventArgs = GingerCore.MessageEventArgs;

namespace Enterprise.Tests
{
    /// <summary>
    /// The mail service of the sample configuration against the IMAP and SMTP servers that
    /// .ci/servers/mail.sh starts (MAIL_HOST, MAIL_IMAP_PORT, MAIL_SMTP_PORT, MAIL_USER,
    /// MAIL_PASSWORD, MAIL_SINK). Each test empties the mailbox and puts its own messages there.
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// Fails the test at once, naming the variable, when it is missing or empty.
        /// </summary>
        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException(name + " is not set: the mail servers are started by .ci/servers/mail.sh (.ci/test)");
            }
            return value;
        }

        /// <summary>
        /// The login doubles as the mailbox address: letters go To it and the account's Email is
        /// set to it.
        /// </summary>
        private static string User => Env("MAIL_USER");

        /// <summary>
        /// Opens a new authenticated IMAP connection without TLS. The caller owns it and disposes
        /// it in a using block.
        /// </summary>
        private static ImapClient Imap()
        {
            var client = new ImapClient();
            client.Connect(Env("MAIL_HOST"), int.Parse(Env("MAIL_IMAP_PORT")), MailKit.Security.SecureSocketOptions.None);
            client.Authenticate(User, Env("MAIL_PASSWORD"));
            return client;
        }

        /// <summary>
        /// The inbox and the Archive folder emptied, the SMTP server's messages removed.
        /// </summary>
        private static void ClearMail()
        {
            using (ImapClient client = Imap())
            {
                // The Archive folder under the first personal namespace is created when absent, so
                // the folder listing and the Archive deliveries find it.
                IMailFolder archive = client.GetFolder(client.PersonalNamespaces[0]).GetSubfolders(false).FirstOrDefault(f => f.Name == "Archive")
                    ?? client.GetFolder(client.PersonalNamespaces[0]).Create("Archive", true);
                foreach (IMailFolder folder in new[] { client.Inbox, archive })
                {
                    folder.Open(FolderAccess.ReadWrite);
                    if (folder.Count > 0)
                    {
                        // Every message is flagged Deleted without the flags coming back, then
                        // expunged. The Count check skips both steps on an empty folder.
                        folder.Store(UniqueIdRange.All, new StoreFlagsRequest(StoreAction.Add, MessageFlags.Deleted) { Silent = true });
                        folder.Expunge();
                    }
                    folder.Close();
                }
                client.Disconnect(true);
            }
            // Emptying the sink leaves only this test's sends for Sent to read.
            foreach (string file in Directory.GetFiles(Env("MAIL_SINK")))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Builds a plain-text message to the test mailbox whose body is a greeting followed by the
        /// subject. Each name becomes an attachment holding a fixed prefix plus that name in UTF-8,
        /// which the download checks compare back.
        /// </summary>
        private static MimeMessage Letter(string fromName, string from, string subject, params string[] attachmentNames)
        {
            var message = new MimeMessage();
            message.From.Add(new MailboxAddress(fromName, from));
            message.To.Add(new MailboxAddress(string.Empty, User));
            message.Subject = subject;
            var body = new BodyBuilder { TextBody = "Добрый день! " + subject };
            foreach (string name in attachmentNames)
            {
                body.Attachments.Add(name, Encoding.UTF8.GetBytes("содержимое " + name));
            }
            message.Body = body.ToMessageBody();
            return message;
        }

        /// <summary>
        /// Appends straight into a folder instead of sending, so the flags and the dates can be
        /// chosen. Both the Date header and the server's internal date take received, or the
        /// current time when it is null.
        /// </summary>
        private static void Deliver(MimeMessage message, string folderName = null, DateTimeOffset? received = null, MessageFlags flags = MessageFlags.None)
        {
            using (ImapClient client = Imap())
            {
                IMailFolder folder = folderName == null ? client.Inbox : client.GetFolder(folderName);
                message.Date = received ?? DateTimeOffset.Now;
                folder.Append(new AppendRequest(message, flags, received ?? DateTimeOffset.Now));
                client.Disconnect(true);
            }
        }

        /// <summary>
        /// The sample's mail account set up by the user in the accounts table (the servers and
        /// the login are the user's), then the mail service of the program with it.
        /// </summary>
        private static MailService StartMail(ShellRun run, string password = null)
        {
            ClearMail();
            // The first row of the accounts table is edited in place with the servers, ports and
            // login from the environment. A password argument replaces the real one so the logins
            // fail.
            var accounts = (IDataTableController)run.App.GetDataController(600, null, null, true);
            var account = new GingerContext(accounts.Table.Rows[0])
            {
                ["Email"] = User,
                ["ImapServer"] = Env("MAIL_HOST"),
                ["ImapPort"] = int.Parse(Env("MAIL_IMAP_PORT")),
                ["SmtpServer"] = Env("MAIL_HOST"),
                ["SmtpPort"] = int.Parse(Env("MAIL_SMTP_PORT")),
                ["UserID"] = User,
                ["Password"] = password ?? Env("MAIL_PASSWORD")
            };
            // The update is asserted so that a failed save stops the test before the service
            // reloads its accounts.
            Assert.True(accounts.Update(account));
            var service = (MailService)run.App.GetService(600);
            service.ReloadAccounts();
            return service;
        }

        /// <summary>
        /// Opens the store file under the run's home folder and returns each row of the query as an
        /// array of its column values. SQLite integers come back as long, hence the 1L checks.
        /// </summary>
        private static object[][] StoredRows(ShellRun run, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(run.HomePath, "Mail", "MailMessages.db")))
            {
                connection.Open();
                var rows = new List<object[]>();
                using (SQLiteDataReader reader = new SQLiteCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows.ToArray();
            }
        }

        private static MailMessageInfo[] Infos(TypedDataTable<MailMessageInfo> table)
        {
            // Turns every row of the typed table into its MailMessageInfo, in row order.
            return Enumerable.Range(0, table.Rows.Count).Select(table.GetObject).ToArray();
        }

        /// <summary>
        /// Answers the next form of the type as the user does.
        /// </summary>
        private static void Answer<T>(Action<T> answer) where T : Form
        {
            // A WinForms timer polls every 200 ms on the UI thread for the last visible form of
            // type T. It stops and disposes itself before calling answer, so the answer runs once.
            // It must be armed before the call that opens the modal form, because that call blocks
            // and the ticks run inside the form's own message loop.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        private static void Click(Form form, string buttonText)
        {
            // Presses the first button with exactly this text anywhere in the form's control tree
            // and throws when there is none.
            ShellRun.All<Button>(form).First(b => b.Text == buttonText).PerformClick();
        }

        private static string[] Sent(int number, out MimeMessage message)
        {
            string sink = Env("MAIL_SINK");
            message = MimeMessage.Load(Path.Combine(sink, number + ".eml"));
            // Loads the number-th stored message and returns its envelope recipients sorted
            // ordinally, so the checks do not depend on the order the server wrote them.
            return File.ReadAllLines(Path.Combine(sink, number + ".rcpt")).OrderBy(a => a, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void FoldersAreListedAndTheInboxGoesIntoTheStoreFromWhichLaterLoadsAreServed()
        {
            using (var run = new ShellRun())
            {
                MailService service = StartMail(run);
                MailAccount account = service.AccountManager.GetAccounts().Single();
                // GetFolders works on the producer's Account, so it is set first.
                service.MailProducer.Account = account;
                Assert.Equal(new[] { "Archive", "INBOX" }, service.MailProducer.GetFolders().OrderBy(f => f, StringComparer.Ordinal));

                var fetched = new List<int>();
                run.App.RuntimeProgressStart += (s, e) => fetched.Add(e.ValueInteger);
                Deliver(Letter("Иван Петров", "ivan@example.org", "Прайс-лист на декабрь"));
                Deliver(Letter("Ольга Смирнова", "olga@example.org", "Счёт № 5"));
                // The Archive letter must stay out of the inbox load and out of the inbox rows of
                // the store.
                Deliver(Letter("Склад", "store@example.org", "Остатки за ноябрь"), "Archive");
                MailMessageInfo[] first = Infos(service.LoadMessageHeadersSince(account, DateTime.Today, null));
                MailMessageInfo ivan = first.Single(i => i.FromAdress == "ivan@example.org");
                Assert.Equal("Иван Петров", ivan.From);
                Assert.Equal("Прайс-лист на декабрь", ivan.Subject);
                // UIDs grow in delivery order, so ordering by UID returns the subjects as
                // delivered.
                Assert.Equal(new[] { "Прайс-лист на декабрь", "Счёт № 5" }, StoredRows(run, "SELECT Subject FROM MailAccount_1 ORDER BY UID").Select(r => r[0]));

                Deliver(Letter("Иван Петров", "ivan@example.org", "Дополнение к прайс-листу"));
                MailMessageInfo[] second = Infos(service.LoadMessageHeadersSince(account, DateTime.Today, null));
                Assert.Equal(3, second.Length);
                // One progress start per load, with the count of messages fetched: two on the
                // first load and one on the second. So the second load fetched only what the store
                // lacked.
                Assert.Equal(new[] { 2, 1 }, fetched);
                // Three rows: the second load added only the new message to the store.
                Assert.Equal(3, StoredRows(run, "SELECT UID FROM MailAccount_1").Length);
                Assert.Equal(new[] { "Остатки за ноябрь" }, Infos(service.LoadMessageHeadersSince(account, DateTime.Today, "Archive")).Select(i => i.Subject));

                run.Close();
                run.Start(Path.Combine(ShellRun.RootPath, "samples", "demo", "demo.xml"));
                fetched.Clear();
                // Start creates a new App, so the progress handler is attached again.
                run.App.RuntimeProgressStart += (s, e) => fetched.Add(e.ValueInteger);
                service = (MailService)run.App.GetService(600);
                MailMessageInfo[] afterRestart = Infos(service.LoadMessageHeadersSince(service.AccountManager.Find(1), DateTime.Today, null));
                Assert.Equal(second.Select(i => i.UID).OrderBy(u => u), afterRestart.Select(i => i.UID).OrderBy(u => u));
                // After the restart the same home folder still holds the store, so the same UIDs
                // come back while the reported count is zero.
                Assert.Equal(new[] { 0 }, fetched);
            }
        }

        [Fact]
        public void AttachmentsAreNamedInTheListAndAnAttachmentAndTheWholeMessageAreDownloaded()
        {
            using (var run = new ShellRun())
            {
                MailService service = StartMail(run);
                MailAccount account = service.AccountManager.GetAccounts().Single();
                Deliver(Letter("Поставщик", "supplier@example.org", "Документы", "Прайс-лист.xlsx", "акт сверки.pdf"));
                MailMessageInfo info = Infos(service.LoadMessageHeadersSince(account, DateTime.Today, null)).Single();
                // Attachment names are joined with "; " in message order, in the info and in the
                // stored row alike.
                Assert.Equal(2, info.AttachmentsCount);
                Assert.Equal("Прайс-лист.xlsx; акт сверки.pdf", info.AttachmentFileNames);
                Assert.Equal("Прайс-лист.xlsx; акт сверки.pdf", StoredRows(run, "SELECT AttachmentFileNames FROM MailAccount_1").Single()[0]);

                string saved = Path.Combine(run.HomePath, "акт.pdf");
                Assert.True(service.MailProducer.DownloadAttachmentFile(info, "акт сверки.pdf", saved));
                Assert.Equal("содержимое акт сверки.pdf", File.ReadAllText(saved));
                // A name the message does not carry makes the download return false.
                Assert.False(service.MailProducer.DownloadAttachmentFile(info, "нет такого.txt", Path.Combine(run.HomePath, "x.txt")));

                string eml = Path.Combine(run.HomePath, "письмо.eml");
                // The dialog answer is armed before DownloadRawMessage, which asks where to save
                // and writes the whole message there.
                ShellRun.AnswerFileDialog(eml);
                Assert.True(service.DownloadRawMessage(account, info));
                MimeMessage raw = MimeMessage.Load(eml);
                Assert.Equal("Документы", raw.Subject);
                Assert.Equal(new[] { "Прайс-лист.xlsx", "акт сверки.pdf" }, raw.Attachments.Select(a => ((MimePart)a).FileName));

                Deliver(Letter("Склад", "store@example.org", "Остатки", "остатки.csv"), "Archive");
                MailMessageInfo archived = Infos(service.LoadMessageHeadersSince(account, DateTime.Today, "Archive")).Single();
                string folder = Path.Combine(run.HomePath, "Вложения");
                Assert.True(service.MailProducer.DownloadMessages(new[] { archived }, folder));
                // DownloadMessages puts each message in a subfolder of the target named by its
                // UID, with its attachments in an Attachments folder inside it.
                Assert.Equal(new[] { "остатки.csv" }, Directory.GetFiles(Path.Combine(folder, archived.UID.ToString(), "Attachments")).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void SeenFlagsComeFromTheServerAndAMessageMarkedSeenStaysSoInTheStore()
        {
            using (var run = new ShellRun())
            {
                MailService service = StartMail(run);
                MailAccount account = service.AccountManager.GetAccounts().Single();
                // The letter is delivered already flagged Seen, so its Seen value in the load can
                // only come from the server's flags.
                Deliver(Letter("Иван Петров", "ivan@example.org", "Прочитанное"), flags: MessageFlags.Seen);
                Deliver(Letter("Иван Петров", "ivan@example.org", "Новое"));
                MailMessageInfo[] infos = Infos(service.LoadMessageHeadersSince(account, DateTime.Today, null));
                Assert.True(infos.Single(i => i.Subject == "Прочитанное").Seen);
                MailMessageInfo fresh = infos.Single(i => i.Subject == "Новое");
                Assert.False(fresh.Seen);

                service.MailProducer.Account = account;
                // SetSeen must update the info object, the server flag and the stored row, and
                // each is checked in turn.
                service.MailProducer.SetSeen(new[] { fresh });
                Assert.True(fresh.Seen);
                using (ImapClient client = Imap())
                {
                    client.Inbox.Open(FolderAccess.ReadOnly);
                    // The info's UID is cast to uint for the IMAP UniqueId, so the fetch reads the
                    // flag of the same message on the server.
                    IMessageSummary summary = client.Inbox.Fetch(new[] { new UniqueId((uint)fresh.UID) }, new FetchRequest(MessageSummaryItems.Flags)).Single();
                    Assert.True(summary.Flags.Value.HasFlag(MessageFlags.Seen));
                }
                Assert.Equal(1L, StoredRows(run, "SELECT Seen FROM MailAccount_1 WHERE UID = " + fresh.UID).Single()[0]);
                // The next load serves both messages as seen, so the stored flag survives it.
                Assert.All(Infos(service.LoadMessageHeadersSince(account, DateTime.Today, null)), i => Assert.True(i.Seen));
            }
        }

        [Fact]
        public void MessageWithAnAttachmentCopiedToTheSenderAndAMassMailReachTheSmtpServer()
        {
            using (var run = new ShellRun())
            {
                MailService service = StartMail(run);
                MailAccount account = service.AccountManager.GetAccounts().Single();
                string order = Path.Combine(run.HomePath, "заказ.txt");
                File.WriteAllText(order, "Мыло - 10 шт");

                // The final true asks for a copy to the sender. The envelope lists the buyer and
                // the account address, and the account address is the only Cc.
                service.MailProducer.SendMail(account, "buyer@example.org", "Заказ", "Заказ во вложении", order, true);
                Assert.Equal(new[] { "buyer@example.org", User }, Sent(1, out MimeMessage message));
                Assert.Equal(User, message.Cc.Mailboxes.Single().Address);
                // StartMail sets no display name, so the From name comes from the account row of
                // the sample configuration.
                Assert.Equal("Отдел снабжения", message.From.Mailboxes.Single().Name);
                Assert.Equal("заказ.txt", ((MimePart)message.Attachments.Single()).FileName);

                // A mass mail goes out as one message addressed To the account itself, with the
                // recipients only in the envelope. No Bcc header reaches the server.
                service.MailProducer.SendMassMail(account, new[] { "a@example.org", "b@example.org" }, "Новости", "Цены снижены", new string[0]);
                Assert.Equal(new[] { "a@example.org", "b@example.org", User }, Sent(2, out message));
                Assert.Equal(User, message.To.Mailboxes.Single().Address);
                Assert.Empty(message.Bcc);
            }
        }

        [Fact]
        public void WrongPasswordGivesTheServicesMessageOnReadingAndOnSending()
        {
            using (var run = new ShellRun())
            {
                var messages = new List<MessageEventArgs>();
                run.App.MessageOccured += (s, e) => messages.Add(e);
                // The wrong password is saved in the account, so both the IMAP and the SMTP logins
                // fail.
                MailService service = StartMail(run, "wrong");
                MailAccount account = service.AccountManager.GetAccounts().Single();

                // A failed login yields an empty table instead of an exception. The error is
                // raised through MessageOccured with the mail caption and the server's
                // authentication text.
                Assert.Empty(service.LoadMessageHeadersSince(account, DateTime.Today, null).Rows);
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Caption == "Почта" && m.Message.Contains("Authentication"));

                messages.Clear();
                // The send path through SimpleMailSender is checked too. Send returns false and
                // the sink stays empty, so nothing reached the SMTP server.
                var sender = new SimpleMailSender { Service = service, Account = account, MessageTitle = "Заказ", MessageBody = "Текст" };
                sender.FillRecipients(new[] { "buyer@example.org" });
                Assert.False(sender.Send());
                Assert.Contains(messages, m => m.Level == MessageLevel.Error && m.Caption == "Почта" && m.Message.Contains("Authentication"));
                Assert.Empty(Directory.GetFiles(Env("MAIL_SINK")));
            }
        }

        [Fact]
        public void MailListShowsTheMessagesSinceItsDateAndSavesAnAttachment()
        {
            using (var run = new ShellRun())
            {
                var popups = new List<string>();
                run.App.MessagePopupOccured += (s, e) => popups.Add(e.Message);
                StartMail(run);
                // Twenty days back at 15.5 hours, that is 15:30, falls before the list's starting
                // date but inside the 30 days set below.
                Deliver(Letter("Ольга Смирнова", "olga@example.org", "Старое письмо"), received: DateTime.Today.AddDays(-20).AddHours(15.5));
                Deliver(Letter("Иван Петров", "ivan@example.org", "Прайс-лист", "прайс.xlsx"));

                // Executing the menu item opens the MailListBrowser inside the main form, where
                // Find looks for it.
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(601), null, null);
                MailListBrowser browser = run.Find<MailListBrowser>();
                DataGridView grid = ShellRun.All<DataGridView>(browser).Single();
                // Column 7 holds the subject and column 3 the received time. Reading cells by
                // index ties the test to the grid's column order.
                Func<string[]> subjects = () => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[7].Value).ToArray();
                Assert.Equal(new[] { "Прайс-лист" }, subjects());

                // Changing the picker's date reloads the list from that date with no other action.
                ShellRun.All<DateTimePicker>(browser).Single().Value = DateTime.Today.AddDays(-30);
                Assert.Equal(new[] { "Прайс-лист", "Старое письмо" }, subjects().OrderBy(x => x, StringComparer.Ordinal));
                // The time column shows hours and minutes, and the planted message shows 15:30.
                Assert.EndsWith(" 15:30", (string)grid.Rows[Array.IndexOf(subjects(), "Старое письмо")].Cells[3].FormattedValue);

                string saved = Path.Combine(run.HomePath, "прайс.xlsx");
                ShellRun.AnswerFileDialog(saved);
                int row = Array.IndexOf(subjects(), "Прайс-лист");
                // OnCellContentClick is protected, so it is invoked by reflection to act as a
                // click on column 2 in the row of the message with the attachment.
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, row) });
                Assert.Equal("содержимое прайс.xlsx", File.ReadAllText(saved));
                // Saving reports the count of saved attachments in a popup and marks the message
                // seen in the store.
                Assert.Contains(popups, p => p.StartsWith("Сохранено вложений: 1"));
                Assert.Equal(1L, StoredRows(run, "SELECT Seen FROM MailAccount_1 WHERE Subject = 'Прайс-лист'").Single()[0]);
            }
        }

        [Fact]
        public void MessagesOfASenderArePickedFromTheMailList()
        {
            using (var run = new ShellRun())
            {
                StartMail(run);
                Deliver(Letter("Иван Петров", "ivan@example.org", "Прайс-лист"));
                Deliver(Letter("Ольга Смирнова", "olga@example.org", "Счёт"));
                Deliver(Letter("Иван Петров", "ivan@example.org", "Акт сверки"));
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(601), null, null);
                MailListBrowser browser = run.Find<MailListBrowser>();

                string[] listed = null;
                // Both answers are armed before the toolbar click, because the input box and then
                // the selection list open modally inside it. The second timer keeps polling until
                // the list becomes visible.
                Answer<FormDialogInputString>(f =>
                {
                    f.Value = "ivan@example.org";
                    Click(f, "OK");
                });
                Answer<FormDialogSelectObject>(f =>
                {
                    listed = f.ListView.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    f.ListView.Items.Cast<ListViewItem>().First(i => i.Text == "Акт сверки").Selected = true;
                    Click(f, "OK");
                });
                // The button asks for a sender address, lists that sender's subjects for choice,
                // then opens a view of the chosen message.
                ShellRun.All<ToolStrip>(browser).Single().Items.Cast<ToolStripItem>().First(i => i.Text == "Письма отправителя").PerformClick();
                Assert.Equal(new[] { "Акт сверки", "Прайс-лист" }, listed.OrderBy(x => x, StringComparer.Ordinal));
                // The view opens in a form of its own, so all open forms are searched. Its body
                // carries the greeting that Letter wrote.
                MailMessageInfoViewControl view = Application.OpenForms.Cast<Form>().SelectMany(f => ShellRun.All<MailMessageInfoViewControl>(f)).Single();
                Assert.Equal("Акт сверки", view.MailInfo.Subject);
                Assert.Contains("Добрый день! Акт сверки", view.MailInfo.Body);
                view.FindForm().Close();
            }
        }

        [Fact]
        public void SendMailFormSendsTheMessageWithItsAttachment()
        {
            using (var run = new ShellRun())
            {
                var popups = new List<string>();
                run.App.MessagePopupOccured += (s, e) => popups.Add(e.Message);
                StartMail(run);
                string order = Path.Combine(run.HomePath, "заказ.txt");
                File.WriteAllText(order, "Мыло - 10 шт");

                // The send form is answered before the menu item opens it. Click matches text
                // exactly, so the button label is given as the form shows it.
                Answer<SimpleMailSenderEditForm>(f =>
                {
                    f.SetRecipients(new[] { "buyer@example.org" });
                    f.Subject = "Заказ";
                    f.Body = "Заказ во вложении";
                    f.SetAttachments(new[] { order });
                    Click(f, "ОК");
                });
                run.App.ConfigMenuExec(run.App.ConfigManager.MenuItems.Find(602), null, null);
                // A send from the form also puts the account address in the envelope, as the send
                // with the copy flag above did.
                Assert.Equal(new[] { "buyer@example.org", User }, Sent(1, out MimeMessage message));
                Assert.Equal("Заказ", message.Subject);
                Assert.Equal("заказ.txt", ((MimePart)message.Attachments.Single()).FileName);
                Assert.Contains("Письмо отправлено", popups);
            }
        }
    }
}
