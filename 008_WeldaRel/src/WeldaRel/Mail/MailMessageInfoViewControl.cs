/*
 * Fills a read-only view of one received message from MailInfo and lets the user save it or copy
 * its text. Constructing the control and setting MailInfo both run ShowMessage. With no message,
 * ShowMessage blanks every field and disables Save and Copy; otherwise it formats the sender,
 * date, subject, attachment list and body. An HTML body goes through HtmlToText and then, like a
 * plain body, through NormalizeNewLines before it reaches the text box. Saving needs both a
 * message and Service, and finds the message's account through the service's account manager
 * before asking the service to download the raw message.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Mail;

namespace WeldaRel.Mail
{
    /// <summary>
    /// Shows a received message read in full: sender, date, subject, attachment names and the
    /// body (an HTML body as its text). The whole message can be saved as an .eml file through
    /// the mail service.
    /// </summary>
    public partial class MailMessageInfoViewControl : UserControl
    {
        /// <summary>
        /// Null means no message is shown; each method here checks it before reading message
        /// fields.
        /// </summary>
        private MailMessageInfo _info;

        public MailMessageInfoViewControl()
        {
            InitializeComponent();
            // Runs once with no message, so the labels start empty and both buttons start
            // disabled.
            ShowMessage();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MailService Service { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MailMessageInfo MailInfo
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
                ShowMessage();
            }
        }

        private void ShowMessage()
        {
            tsbSave.Enabled = _info != null;
            tsbCopy.Enabled = _info != null;
            if (_info == null)
            {
                lblFromValue.Text = string.Empty;
                lblDateValue.Text = string.Empty;
                lblSubjectValue.Text = string.Empty;
                lblAttachmentsValue.Text = string.Empty;
                tbBody.Text = string.Empty;
                return;
            }
            lblFromValue.Text = _info.FromFormatted;
            // DateTime.MinValue counts as no date and leaves the label empty; other dates show
            // day, month, year, hours and minutes.
            lblDateValue.Text = _info.Date == DateTime.MinValue ? string.Empty : _info.Date.ToString("dd.MM.yyyy HH:mm");
            lblSubjectValue.Text = _info.Subject ?? string.Empty;
            lblAttachmentsValue.Text = _info.AttachmentsCount == 0 ? "нет" : _info.AttachmentFileNames;
            string body = _info.Body ?? string.Empty;
            // Newlines are normalized after the HTML conversion because HtmlToText produces bare
            // \n line breaks.
            tbBody.Text = NormalizeNewLines(_info.BodyIsHtml ? HtmlToText(body) : body);
            // Clears any selection and puts the caret at the start, so Copy takes the whole body
            // until the user selects part of it.
            tbBody.Select(0, 0);
        }

        private static string NormalizeNewLines(string text)
        {
            // \r\n is matched before \r and \n, so a Windows line end becomes one newline rather
            // than two.
            return Regex.Replace(text, "\r\n|\r|\n", Environment.NewLine);
        }

        /// <summary>
        /// The text of an HTML body: scripts and styles dropped, line and paragraph ends kept,
        /// tags removed and entities decoded.
        /// </summary>
        private static string HtmlToText(string html)
        {
            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // All whitespace, source line breaks included, is collapsed before tags become \n, so
            // only markup decides where lines break: "a\n  b<br>c" becomes "a b\nc".
            text = Regex.Replace(text, "\\s+", " ");
            text = Regex.Replace(text, "<br\\s*/?>|</p>|</div>|</tr>|</h[1-6]>|</li>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", string.Empty);
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, "[ \\t]*\n[ \\t]*", "\n");
            // Three or more line breaks shrink to two, which leaves at most one blank line between
            // paragraphs.
            text = Regex.Replace(text, "\n{3,}", "\n\n");
            return text.Trim();
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            if (_info == null || Service == null)
            {
                return;
            }
            // A missing account manager is treated the same as an unknown account.
            MailAccount account = Service.AccountManager == null ? null : Service.AccountManager.Find(_info.AccountID);
            if (account == null)
            {
                MessageBox.Show("Почтовый ящик письма не найден", "Сохранить письмо", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The finally block restores the cursor even if the download throws; the exception
            // itself is not caught here.
            Cursor = Cursors.WaitCursor;
            try
            {
                Service.DownloadRawMessage(account, _info);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tsbCopy_Click(object sender, EventArgs e)
        {
            string text = tbBody.SelectionLength > 0 ? tbBody.SelectedText : tbBody.Text;
            if (!string.IsNullOrEmpty(text))
            {
                Clipboard.SetText(text);
            }
        }
    }
}
