/*
 * Wraps a list box with add, edit and delete actions reachable through buttons, double-click and
 * the Insert and Delete keys. Each action takes a snapshot of the items first and compares it
 * afterwards, so CollectionChanged fires only when the contents or their order really differ,
 * whoever made the change. The Allow flags decide which buttons show and which keys work, while
 * whether edit and delete are enabled follows the current selection.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// List with add, edit and delete buttons. The owner adds and removes items in the NewItem and
    /// DeleteItem handlers; without a handler the control asks for a string or removes the
    /// selected item itself. CollectionChanged follows any of these that changed the list.
    /// </summary>
    public partial class EditableListControl : UserControl
    {
        private bool _allowNew = true;
        private bool _allowEdit = true;
        private bool _allowDelete = true;

        public EditableListControl()
        {
            InitializeComponent();
            UpdateButtons();
        }

        public event EventHandler NewItem;
        public event EventHandler DeleteItem;
        public event EventHandler CollectionChanged;

        public ListBox ListBox
        {
            get { return listBox1; }
        }

        public bool AllowNew
        {
            get { return _allowNew; }
            set
            {
                _allowNew = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Items that are strings can be edited in place.
        /// </summary>
        public bool AllowEdit
        {
            get { return _allowEdit; }
            set
            {
                _allowEdit = value;
                UpdateButtons();
            }
        }

        public bool AllowDelete
        {
            get { return _allowDelete; }
            set
            {
                _allowDelete = value;
                UpdateButtons();
            }
        }

        private void UpdateButtons()
        {
            tsbNew.Visible = _allowNew;
            tsbEdit.Visible = _allowEdit;
            tsbDelete.Visible = _allowDelete;
            // Only string items can be edited, since the dialog edits text.
            tsbEdit.Enabled = listBox1.SelectedItem is string;
            tsbDelete.Enabled = listBox1.SelectedItem != null;
        }

        private object[] Snapshot()
        {
            // Copies the items into an array so later changes to the list do not alter the
            // snapshot.
            return listBox1.Items.Cast<object>().ToArray();
        }

        private void RaiseIfChanged(object[] before)
        {
            // Element-by-element comparison with default equality: a cancelled dialog, or an edit
            // to the same text, leaves the sequence equal and raises nothing. The buttons are
            // refreshed either way, since the selection may have changed.
            if (!before.SequenceEqual(Snapshot()))
            {
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            UpdateButtons();
        }

        private string AskString(string caption, string initValue)
        {
            using (FormDialogInputString dlg = new FormDialogInputString())
            {
                dlg.Text = caption;
                dlg.Value = initValue;
                // Cancel, or a value that is empty or only whitespace, returns null and callers
                // leave the list alone; otherwise the value is trimmed, so " red " is stored as
                // "red".
                if (dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(dlg.Value))
                {
                    return dlg.Value.Trim();
                }
            }
            return null;
        }

        private void AddItem()
        {
            object[] before = Snapshot();
            // A NewItem handler replaces the built-in prompt entirely and must add to ListBox
            // itself.
            if (NewItem != null)
            {
                NewItem(this, EventArgs.Empty);
            }
            else
            {
                string value = AskString("Добавить", string.Empty);
                if (value != null)
                {
                    listBox1.Items.Add(value);
                }
            }
            RaiseIfChanged(before);
        }

        private void EditItem()
        {
            int index = listBox1.SelectedIndex;
            // Ignores calls with no selection or a non-string item, as can come from double-click.
            if (index < 0 || !(listBox1.Items[index] is string))
            {
                return;
            }
            object[] before = Snapshot();
            string value = AskString("Изменить", (string)listBox1.Items[index]);
            if (value != null)
            {
                // Replaces in place, keeping the item's position in the list.
                listBox1.Items[index] = value;
            }
            RaiseIfChanged(before);
        }

        private void RemoveItem()
        {
            if (listBox1.SelectedItem == null)
            {
                return;
            }
            object[] before = Snapshot();
            // With a DeleteItem handler the control removes nothing itself; the handler reads
            // ListBox.SelectedItem to know what to remove.
            if (DeleteItem != null)
            {
                DeleteItem(this, EventArgs.Empty);
            }
            else
            {
                listBox1.Items.Remove(listBox1.SelectedItem);
            }
            RaiseIfChanged(before);
        }

        private void TsbNew_Click(object sender, EventArgs e)
        {
            AddItem();
        }

        private void TsbEdit_Click(object sender, EventArgs e)
        {
            EditItem();
        }

        private void TsbDelete_Click(object sender, EventArgs e)
        {
            RemoveItem();
        }

        private void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void ListBox1_DoubleClick(object sender, EventArgs e)
        {
            // Double-click edits only when editing is allowed; the edit button is kept out of
            // reach by being hidden instead.
            if (_allowEdit)
            {
                EditItem();
            }
        }

        private void ListBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert && _allowNew)
            {
                AddItem();
                // Marks the key handled so the list box does not process it as well.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && _allowDelete)
            {
                RemoveItem();
                e.Handled = true;
            }
        }
    }
}
