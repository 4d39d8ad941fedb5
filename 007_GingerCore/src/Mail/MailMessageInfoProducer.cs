/*
 * An abstract base for mail clients. It holds the account, the owning service and the date filter
 * as plain properties and declares the events, while every loading, reading, downloading,
 * seen-marking and sending operation is left to derived classes. MailService builds the client
 * from its type name through Activator, so a derived class needs a public parameterless
 * constructor. MailService then subscribes to the five events and switches Account before each
 * account-specific call.
 */
using System;

namespace GingerCore.Mail
{
    /// <summary>
    /// The base of mail clients. MailService creates the client its configuration names and sets
    /// Service and Account.
    /// </summary>
    public abstract class MailMessageInfoProducer : IMailMessageInfoProducer
    {
        public MailAccount Account { get; set; }

        public MailService Service { get; set; }

        /// <summary>
        /// MailService sets this right before each header load, together with Account.
        /// </summary>
        public DateTime AfterDate { get; set; }

        public event EventHandler<MessageEventArgs> OnInfo;
        public event EventHandler<StringEventArgs> OnErrorInfo;
        public event EventHandler<IntegerEventArgs> OnFetchBegin;
        public event EventHandler<IntegerEventArgs> OnFetchProcess;
        public event EventHandler OnFetchEnd;

        public abstract MailMessageInfo[] LoadMessages();

        public abstract MailMessageInfo[] LoadMessages(string imapFolderName);

        public abstract MailMessageInfo[] LoadMessagesFrom(string email, DateTime afterDate, string imapFolderName = null);

        public abstract string[] GetFolders();

        public abstract void ReadMessageBody(MailMessageInfo info);

        public abstract bool DownloadAttachmentFile(MailMessageInfo info, string fileNameSource, string outputFile);

        public abstract bool DownloadMessages(MailMessageInfo[] infos, string path);

        public abstract bool DownloadRawMessage(MailMessageInfo info, string fileNameToSave);

        public abstract void SetSeen(MailMessageInfo[] infos, string folder = null);

        public abstract bool CanSend();

        /// <summary>
        /// Both SendMail overloads and SendMassMail receive the sending account as an argument
        /// instead of reading Account.
        /// </summary>
        public abstract void SendMail(MailAccount account, string adress, string subject, string body, string fileName, bool copyToSender = false);

        public abstract void SendMail(MailAccount account, string adress, string subject, string body, string[] fileNames, bool copyToSender = false);

        public abstract void SendMassMail(MailAccount account, string[] adresses, string subject, string body, string[] fileNames);
    }
}
