/*
 * A compose dialog for one outgoing mail. The caller fills in accounts, recipients, attachments,
 * subject and body through the setters, shows the form, and after OK reads the choices back
 * through the getters and properties. The recipient list box works in one of two modes, chosen by
 * the last SetRecipients call. In one mode it holds plain address strings and DisplayMember is
 * empty. In the other it holds MailAdressItem objects and DisplayMember is "DisplayName".
 * GetRecipients and the add-recipient handler both branch on DisplayMember to tell the modes
 * apart. The two copy checkboxes are recomputed from the recipient count each time that list
 * reports a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeldaRel.Properties;
using GingerCore.Mail;

namespace WeldaRel
{
    public partial class SimpleMailSenderEditForm : Form
    {
        public SimpleMailSenderEditForm()
        {
            InitializeComponent();
            // The subscription comes after InitializeComponent because the list control must exist
            // first; the ResetCheckBoxes call that follows then starts both checkboxes disabled,
            // since the list is still empty.
            editableListControl1.CollectionChanged += new EventHandler(EditableListControl1_CollectionChanged);
            ResetCheckBoxes();
        }

        /// <summary>
        /// The states are derived only from the recipient count, and any manual toggle is
        /// overwritten on every list change. With 3 recipients, carbon copy is on and
        /// copy-to-sender is off; with exactly 1, the reverse; with 0, both are off and disabled.
        /// </summary>
        void ResetCheckBoxes()
        {
            if (editableListControl1.ListBox.Items.Count > 1)
            {
                cbCarbonCopy.Enabled = true;
                cbCarbonCopy.Checked = true;
                cbCopyToSender.Enabled = false;
                cbCopyToSender.Checked = false;
            }
            else if (editableListControl1.ListBox.Items.Count == 1)
            {
                cbCarbonCopy.Enabled = false;
                cbCarbonCopy.Checked = false;
                cbCopyToSender.Enabled = true;
                cbCopyToSender.Checked = true;
            }
            else
            {
                cbCarbonCopy.Enabled = false;
                cbCarbonCopy.Checked = false;
                cbCopyToSender.Enabled = false;
                cbCopyToSender.Checked = false;
            }
        }

        void EditableListControl1_CollectionChanged(object sender, EventArgs e)
        {
            ResetCheckBoxes();
        }

        MailAccount GetSelectedMailAccount()
        {
            // Returns null when nothing is selected, which happens when SetMailAccounts got an
            // empty array; OK treats null as a missing account.
            if (comboBox1.SelectedIndex >= 0) return (MailAccount)comboBox1.SelectedItem;
            return null;
        }

        public void SetMailAccounts(MailAccount[] accounts)
        {
            comboBox1.Items.Clear();
            comboBox1.Items.AddRange(accounts);
            comboBox1.DisplayMember = "EMail";
            // Preselecting the first account means Account is non-null whenever at least one
            // account was supplied.
            if (accounts.Length > 0) comboBox1.SelectedItem = accounts[0];
        }

        public void SetRecipients(string[] adresses)
        {
            editableListControl1.ListBox.Items.Clear();
            // An empty DisplayMember marks string mode for GetRecipients and
            // editableListControl1_NewItem. Invalid addresses are dropped silently rather than
            // reported.
            editableListControl1.ListBox.DisplayMember = String.Empty;
            foreach(string adress in adresses)
                if (MailService.IsValidEmail(adress)) editableListControl1.ListBox.Items.Add(adress);
            ResetCheckBoxes();
        }

        public void SetRecipients(MailAdressItem[] adressItems)
        {
            editableListControl1.ListBox.Items.Clear();
            // "DisplayName" marks item mode; items are filtered by their Adress, not by the shown
            // name.
            editableListControl1.ListBox.DisplayMember = "DisplayName";
            foreach (MailAdressItem item in adressItems)
                if (MailService.IsValidEmail(item.Adress)) editableListControl1.ListBox.Items.Add(item);
            ResetCheckBoxes();
        }

        /// <summary>
        /// Returns bare address strings in list order whichever mode is active, so callers never
        /// see MailAdressItem objects.
        /// </summary>
        public string[] GetRecipients()
        {
            string[] result = new string[editableListControl1.ListBox.Items.Count];
            for (int i = 0; i < editableListControl1.ListBox.Items.Count; i++)
            {
                if (editableListControl1.ListBox.DisplayMember.Equals("DisplayName"))
                    result[i] = ((MailAdressItem)editableListControl1.ListBox.Items[i]).Adress;
                else result[i] = editableListControl1.ListBox.Items[i].ToString();
            }
            return result;
        }

        public string Subject
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }

        public string Body
        {
            get { return textBox2.Text; }
            set { textBox2.Text = value; }
        }

        public bool CarbonCopy
        {
            // Reflects the state set by ResetCheckBoxes unless the user changed it while it was
            // enabled.
            get { return cbCarbonCopy.Checked; }
        }

        public bool CopyToSender
        {
            get { return cbCopyToSender.Checked; }
        }

        public void SetAttachments(string[] fileNames)
        {
            editableListControl2.ListBox.Items.Clear();
            // Unlike the add handler, this neither checks for duplicates nor checks that the files
            // exist.
            editableListControl2.ListBox.Items.AddRange(fileNames);
        }

        public string[] GetAttachments()
        {
            string[] result = new string[editableListControl2.ListBox.Items.Count];
            for (int i = 0; i < editableListControl2.ListBox.Items.Count; i++) result[i] = editableListControl2.ListBox.Items[i].ToString();
            return result;
        }

        public MailAccount Account
        {
            get { return GetSelectedMailAccount(); }
        }

        /// <summary>
        /// Checks run in order: a missing account opens the account drop-down instead of showing a
        /// message; an empty recipient list stops with a message; a mail with no subject, no body
        /// and no attachments needs a Yes confirmation.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (Account == null)
            {
                comboBox1.DroppedDown = true;
                return;
            }
            if (editableListControl1.ListBox.Items.Count == 0)
            {
                MessageBox.Show("Нет ни одного получателя");
                return;
            }
            if (string.IsNullOrEmpty(Subject) && string.IsNullOrEmpty(Body) && editableListControl2.ListBox.Items.Count==0)
                if (MessageBox.Show("Пустое письмо! Продолжить?", Resources.strConfirmRequied, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            Close();
            DialogResult = DialogResult.OK;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
            DialogResult=DialogResult.Cancel;
        }

        /// <summary>
        /// Raised only in item mode when the user asks for a new recipient. A handler must set
        /// Result to true and Item to an address; with no subscriber nothing is added.
        /// </summary>
        public event EventHandler<MailAdressEventArgs> AddEmail;

        private void editableListControl1_NewItem(object sender, EventArgs e)
        {
            // String mode: the address is typed in, checked for validity, and rejected if it
            // duplicates an existing entry regardless of case.
            if (String.IsNullOrEmpty(editableListControl1.ListBox.DisplayMember))
            {
                string adress;
                if (InputUtils.EditStringShort(String.Empty, "Добавить адрес", "Добавить получателя", out adress))
                {
                    if (MailService.IsValidEmail(adress))
                    {
                        foreach (object item in editableListControl1.ListBox.Items)
                        {
                            if (adress.Equals(item.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                MessageBox.Show("Такой адрес уже есть");
                                return;
                            }
                        }

                        editableListControl1.ListBox.Items.Add(adress);
                    }
                    else MessageBox.Show(adress + " не является адресом эл. почты");
                }
            }
            else
            {
                MailAdressEventArgs eventArgs = new MailAdressEventArgs();
                eventArgs.Result = false;
                if (AddEmail != null) AddEmail(this, eventArgs);
                // Item-mode duplicates are compared by Adress, ignoring case, so the same address
                // under another display name is still refused.
                if (eventArgs.Result && eventArgs.Item != null)
                {
                    foreach (object item in editableListControl1.ListBox.Items)
                    {
                        if (eventArgs.Item.Adress.Equals(((MailAdressItem)item).Adress, StringComparison.CurrentCultureIgnoreCase))
                        {
                            MessageBox.Show("Такой адрес уже есть");
                            return;
                        }
                    }

                    editableListControl1.ListBox.Items.Add(eventArgs.Item);
                }
            }
        }

        private void editableListControl1_DeleteItem(object sender, EventArgs e)
        {
            if (editableListControl1.ListBox.SelectedItem == null) return;
            editableListControl1.ListBox.Items.Remove(editableListControl1.ListBox.SelectedItem);
        }

        private void editableListControl2_DeleteItem(object sender, EventArgs e)
        {
            if (editableListControl2.ListBox.SelectedItem == null) return;
            editableListControl2.ListBox.Items.Remove(editableListControl2.ListBox.SelectedItem);
        }

        /// <summary>
        /// Duplicates are judged by file name alone with a case-sensitive comparison. For example,
        /// C:\a\x.txt and D:\b\x.txt count as the same file, while X.TXT does not.
        /// </summary>
        private void editableListControl2_NewItem(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Any files|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (object item in editableListControl2.ListBox.Items)
                        if (Path.GetFileName(dialog.FileName).Equals((Path.GetFileName(item.ToString()))))
                        {
                            MessageBox.Show("Этот файл уже есть");
                            return;
                        }
                    
                    editableListControl2.ListBox.Items.Add(dialog.FileName);
                }
            }
        }
    }
}
