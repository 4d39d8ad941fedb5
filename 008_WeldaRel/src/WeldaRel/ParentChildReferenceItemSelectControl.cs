/*
 * Pairs a list of parent-book items with the child item selector and filters the child book from
 * that list. Setting ReferenceBook takes the parent book from the child book, refills the parent
 * list and then hands the child book to the inner selector. The parent list is hidden when there
 * is no parent book. Choosing an entry narrows the child book to that parent, or to every item for
 * the first entry, and tells the inner selector to reload. The other properties pass straight
 * through to the inner selector, and _loading keeps the refill from triggering filtering.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Chooses an item of a child reference book: the items of the parent book on the left narrow
    /// the child list on the right (the first line shows every item). OK, Cancel, the owner form
    /// and the chosen item are those of the child list.
    /// </summary>
    public partial class ParentChildReferenceItemSelectControl : UserControl, IFocusingControl
    {
        private IReferenceBookChild _book;
        private IReferenceBook _parentBook;
        /// <summary>
        /// Set while FillParents rebuilds the list, so selection changes raised by clearing and
        /// refilling do not filter the child book.
        /// </summary>
        private bool _loading;

        public ParentChildReferenceItemSelectControl()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IReferenceBookChild ReferenceBook
        {
            get
            {
                return _book;
            }
            set
            {
                _book = value;
                _parentBook = _book == null ? null : _book.GetParent();
                FillParents();
                referenceItemSelectControl1.ReferenceBook = _book;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Form OwnerForm
        {
            get { return referenceItemSelectControl1.OwnerForm; }
            set { referenceItemSelectControl1.OwnerForm = value; }
        }

        /// <summary>
        /// The key of the item made current when the control gets the focus.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object InitialKeyValue
        {
            get { return referenceItemSelectControl1.InitialKeyValue; }
            set { referenceItemSelectControl1.InitialKeyValue = value; }
        }

        [Browsable(false)]
        public IReferenceItem SelectedItem
        {
            get { return referenceItemSelectControl1.SelectedItem; }
        }

        [Browsable(false)]
        public Button ButtonOk
        {
            get { return referenceItemSelectControl1.ButtonOk; }
        }

        [Browsable(false)]
        public Button ButtonCancel
        {
            get { return referenceItemSelectControl1.ButtonCancel; }
        }

        /// <summary>
        /// With an initial key every item is shown, so the key can be found whatever its parent.
        /// </summary>
        public void SetFocusToBegin()
        {
            // Index 0 is the "<все>" entry; selecting it runs the selection handler, which calls
            // SelectAll before the inner selector takes the focus.
            if (InitialKeyValue != null && lstParents.Items.Count > 0)
            {
                lstParents.SelectedIndex = 0;
            }
            referenceItemSelectControl1.SetFocusToBegin();
        }

        private void FillParents()
        {
            _loading = true;
            lstParents.BeginUpdate();
            lstParents.Items.Clear();
            if (_parentBook != null)
            {
                lblParents.Text = _parentBook.GetDisplayName();
                // This first entry is a plain string, not a ParentItem, which is how the selection
                // handler tells "every item" apart from a real parent.
                lstParents.Items.Add("<все>");
                for (int i = 0; i < _parentBook.Count; i++)
                {
                    lstParents.Items.Add(new ParentItem(_parentBook[i]));
                }
            }
            else
            {
                lblParents.Text = string.Empty;
            }
            lstParents.EndUpdate();
            // Without a parent book the left panel is collapsed, so only the child selector shows.
            splitContainer1.Panel1Collapsed = _parentBook == null;
            _loading = false;
        }

        private void lstParents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading || _book == null || lstParents.SelectedIndex < 0)
            {
                return;
            }
            ParentItem parent = lstParents.SelectedItem as ParentItem;
            if (parent == null)
            {
                _book.SelectAll();
            }
            else
            {
                // Narrows the child book in place; ResetItems below makes the inner selector show
                // the new set.
                _book.Select(parent.Item);
            }
            referenceItemSelectControl1.ResetItems();
        }

        private void lstParents_KeyDown(object sender, KeyEventArgs e)
        {
            // Right arrow or Enter moves into the child list; SuppressKeyPress stops the list box
            // from also acting on the key.
            if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                referenceItemSelectControl1.ListView.Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Escape cancels through the inner selector, the same way its own cancel does.
                referenceItemSelectControl1.RaiseCancel();
            }
        }

        /// <summary>
        /// Wraps a parent item so the list box shows its DisplayValue through ToString while
        /// keeping the item itself for filtering.
        /// </summary>
        private class ParentItem
        {
            public ParentItem(IReferenceItem item)
            {
                Item = item;
            }

            public IReferenceItem Item { get; }

            public override string ToString()
            {
                return Item.DisplayValue;
            }
        }
    }
}
