/*
 * Defines the contract a mail client fulfils for MailService. MailService sets Account and
 * AfterDate before it loads headers, and relays the events below to the application's messages and
 * progress display.
 */
using System;

namespace GingerCore.Mail
{
    /// <summary>
    /// A mail client: reads messages of Account received after AfterDate and sends mail.
    /// </summary>
    public interface IMailMessageInfoProducer
    {
        MailAccount Account { get; set; }

        MailService Service { get; set; }

        DateTime AfterDate { get; set; }

        /// <summary>
        /// OnFetchBegin, OnFetchProcess and OnFetchEnd bracket a fetch; MailService turns them into
        /// progress start, step and end, passing each Value through unchanged.
        /// </summary>
        event EventHandler<MessageEventArgs> OnInfo;
        event EventHandler<StringEventArgs> OnErrorInfo;
        event EventHandler<IntegerEventArgs> OnFetchBegin;
        event EventHandler<IntegerEventArgs> OnFetchProcess;
        event EventHandler OnFetchEnd;

        MailMessageInfo[] LoadMessages();

        MailMessageInfo[] LoadMessages(string imapFolderName);

        /// <summary>
        /// The date is passed as an argument here, whereas MailService sets AfterDate before it
        /// calls either of the other two loaders.
        /// </summary>
        MailMessageInfo[] LoadMessagesFrom(string email, DateTime afterDate, string imapFolderName = null);

        string[] GetFolders();

        void ReadMessageBody(MailMessageInfo info);

        bool DownloadAttachmentFile(MailMessageInfo info, string fileNameSource, string outputFile);

        bool DownloadMessages(MailMessageInfo[] infos, string path);

        bool DownloadRawMessage(MailMessageInfo info, string fileNameToSave);

        void SetSeen(MailMessageInfo[] infos, string folder = null);

        bool CanSend();

        /// <summary>
        /// The sending account is passed on each call rather than taken from the Account property.
        /// </summary>
        void SendMail(MailAccount account, string adress, string subject, string body, string fileName, bool copyToSender = false);

        void SendMail(MailAccount account, string adress, string subject, string body, string[] fileNames, bool copyToSender = false);

        void SendMassMail(MailAccount account, string[] adresses, string subject, string body, string[] fileNames);
    }
}
