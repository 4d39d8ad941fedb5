using System;
using System.Collections.Generic;

namespace GingerCore.Mail
{
    /// <summary>
    /// A message prepared for sending from one account: one recipient gets it directly with a copy
    /// to the sender, several get it as blind copies (as the send-mail form sets by default).
    /// </summary>
    public class SimpleMailSender
    {
        private readonly List<string> _recipients = new List<string>();
        private readonly List<string> _attachments = new List<string>();

        public MailService Service { get; set; }

        public MailAccount Account { get; set; }

        public string MessageTitle { get; set; }

        public string MessageBody { get; set; }

        public List<string> Attachments
        {
            get { return _attachments; }
        }

        /// <summary>
        /// Replaces the recipients with the valid addresses given, each once.
        /// </summary>
        public void FillRecipients(string[] adresses)
        {
            _recipients.Clear();
            if (adresses == null)
            {
                return;
            }
            foreach (string adress in adresses)
            {
                if (MailService.IsValidEmail(adress) && !_recipients.Exists(r => r.Equals(adress.Trim(), StringComparison.OrdinalIgnoreCase)))
                {
                    _recipients.Add(adress.Trim());
                }
            }
        }

        public bool Send()
        {
            if (Service == null || Service.MailProducer == null || Account == null)
            {
                return false;
            }
            if (_recipients.Count == 0)
            {
                Service.MessageHandle("Не заданы получатели", MessageLevel.Warning);
                return false;
            }
            try
            {
                if (_recipients.Count == 1)
                {
                    Service.MailProducer.SendMail(Account, _recipients[0], MessageTitle, MessageBody, _attachments.ToArray(), true);
                }
                else
                {
                    Service.MailProducer.SendMassMail(Account, _recipients.ToArray(), MessageTitle, MessageBody, _attachments.ToArray());
                }
            }
            catch (Exception e)
            {
                Service.MessageHandle(e.Message, MessageLevel.Error);
                return false;
            }
            return true;
        }
    }
}
