/*
 * A plain holder for one account's connection settings, filled by MailAccountsManager from a table
 * row.
 */
namespace GingerCore.Mail
{
    /// <summary>
    /// A mailbox: the address, its IMAP and SMTP servers and the login.
    /// </summary>
    public class MailAccount
    {
        public int MailAccountID { get; set; }

        public string Email { get; set; }

        public string SenderName { get; set; }

        public string ImapServer { get; set; }

        public int ImapPort { get; set; }

        public string SmtpServer { get; set; }

        public int SmtpPort { get; set; }

        public bool UseSSL { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Sending needs only a non-blank SMTP server and address; the port, the login and the IMAP
        /// settings are not checked.
        /// </summary>
        public bool CanSend
        {
            get { return !string.IsNullOrWhiteSpace(SmtpServer) && !string.IsNullOrWhiteSpace(Email); }
        }

        public override string ToString()
        {
            // Never null: a missing address is shown as an empty string.
            return Email ?? string.Empty;
        }
    }
}
