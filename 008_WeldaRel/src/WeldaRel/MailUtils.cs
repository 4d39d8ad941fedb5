/*
 * Shows a modal dialog listing a collection of mail messages and hands back the one the user
 * picks. SelectMail sets the dialog's description, title and columns, then shows it. The return
 * value reports success, and the chosen message comes back through the out parameter.
 */
using GingerCore.Mail;
using WeldaRel.Properties;
using System.Windows.Forms;

namespace WeldaRel
{
    public static class MailUtils
    {        
        public static bool SelectMail(MailMessageInfoCollection collection, out MailMessageInfo info, bool showFrom = false, bool showComment = false, string description = null)
        {
            // An out parameter must be assigned on every path. It stays null when the dialog is
            // cancelled or nothing suitable is chosen.
            info = null;
            bool res = false;

            FormDialogSelectObject dlg = new FormDialogSelectObject()
            {
                Width = 680
            };

            // A null or empty description hides the description area rather than showing it blank.
            if (string.IsNullOrEmpty(description))
            {
                dlg.DescriptionVisible = false;
            }
            else
            {
                dlg.DescriptionVisible = true;
                dlg.Description = description;
            }

            dlg.SetObjects(collection.ToArray());

            dlg.Text = Resources.strMailSelect;

            dlg.AddColumn(Resources.strMailSubject, "Subject", 150);
            dlg.AddColumn(Resources.strMailAttachmentFiles, "AttachmentFileNames", 200);
            dlg.AddColumn(Resources.strMailDate, "Date", 100);
            // showFrom and showComment each append one more column after the three fixed ones.
            if (showFrom)
                dlg.AddColumn(Resources.strFrom, "FromFormatted", 200);

            if (showComment)
                dlg.AddColumn(Resources.strComment, "Comment", 200);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.SelectedObject != null)
                {
                    // The as cast gives null for an object of another type, so res stays false
                    // instead of throwing.
                    info = dlg.SelectedObject as MailMessageInfo;
                    if (info != null)
                    {
                        res = true;
                    }
                }
            }
            dlg.Dispose();
            return res;
        }
    }
}
