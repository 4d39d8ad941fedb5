using System;
using System.Collections.Generic;
using GingerCore.Config;

namespace GingerCore.Mail
{
    /// <summary>
    /// The header of a received message, with its attachment names and, once read, its body. The
    /// [DBReflected] properties are the columns the message store keeps.
    /// </summary>
    public class MailMessageInfo
    {
        private const string ATTACHMENTS_SEPARATOR = "; ";

        private readonly List<string> _attachmentFileNames = new List<string>();

        [DBReflected]
        public int AccountID { get; set; }

        [DBReflected]
        public DateTime Date { get; set; }

        [DBReflected("FromName")]
        public string From { get; set; }

        [DBReflected]
        public string FromAdress { get; set; }

        /// <summary>
        /// The IMAP UID: unique within the message's folder.
        /// </summary>
        [DBReflected]
        public long UID { get; set; }

        [DBReflected]
        public string FolderName { get; set; }

        [DBReflected]
        public string Subject { get; set; }

        /// <summary>
        /// The attachment names joined with "; ".
        /// </summary>
        [DBReflected]
        public string AttachmentFileNames
        {
            get { return string.Join(ATTACHMENTS_SEPARATOR, _attachmentFileNames); }
            set { SetAttachmentFileNames(value); }
        }

        /// <summary>
        /// True when some attachments are only found among the body parts, so downloads must
        /// search all parts.
        /// </summary>
        [DBReflected]
        public bool IncorrectAttachment { get; set; }

        [DBReflected]
        public bool Seen { get; set; }

        public int AttachmentsCount
        {
            get { return _attachmentFileNames.Count; }
        }

        public string FromFormatted
        {
            get
            {
                if (string.IsNullOrWhiteSpace(From))
                {
                    return FromAdress ?? string.Empty;
                }
                return From.Trim() + " <" + FromAdress + ">";
            }
        }

        public string Body { get; private set; }

        public bool BodyIsHtml { get; private set; }

        public string Comment { get; set; }

        /// <summary>
        /// The partner the sender's address belongs to; 0 for none.
        /// </summary>
        public int PartnerID { get; set; }

        public bool Selected { get; set; }

        public bool Downloaded { get; set; }

        public string RejectReason { get; set; }

        /// <summary>
        /// The attachment a detector chose to import.
        /// </summary>
        public string FileNameToExport { get; set; }

        /// <summary>
        /// The import script a detector chose for the attachment.
        /// </summary>
        public string Script { get; set; }

        private void SetAttachmentFileNames(string value)
        {
            _attachmentFileNames.Clear();
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            foreach (string name in value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrWhiteSpace(name))
                {
                    _attachmentFileNames.Add(name.Trim());
                }
            }
        }

        public void SetBody(string body, bool html)
        {
            Body = body ?? string.Empty;
            BodyIsHtml = html;
        }

        public void AddAttachmentFileName(string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                _attachmentFileNames.Add(fileName.Trim());
            }
        }

        /// <summary>
        /// Adds the name unless it is listed already; true when it was added.
        /// </summary>
        public bool AddIfRequiedAttachmentFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || _attachmentFileNames.Contains(fileName.Trim()))
            {
                return false;
            }
            _attachmentFileNames.Add(fileName.Trim());
            return true;
        }

        public override string ToString()
        {
            return Subject ?? string.Empty;
        }
    }
}
