/*
 * Fills a checked list from an object array, checks the items that appear in an initial selection,
 * and reads back the checked ones after the dialog closes. The three-argument SetItems first
 * applies an optional caption, description and display member, then passes on to the two-argument
 * overload, so the display member is in place before any item is added. Check-all and uncheck-all
 * both run one loop over every index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Check list of items; OK returns the checked ones in list order.
    /// </summary>
    public partial class FormDialogInputSelectItems : Form
    {
        public FormDialogInputSelectItems()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// Name of the item property shown in the list. Set it before SetItems.
        /// </summary>
        public string DisplayMember
        {
            get { return clbItems.DisplayMember; }
            set { clbItems.DisplayMember = value ?? string.Empty; }
        }

        /// <summary>
        /// Items equal to one of initialSelectedItems start checked.
        /// </summary>
        public void SetItems(object[] items, object[] initialSelectedItems)
        {
            clbItems.BeginUpdate();
            clbItems.Items.Clear();
            foreach (object item in items)
            {
                // Contains compares with Equals, so an equal but distinct object also starts
                // checked. A null initial selection leaves every item unchecked.
                bool isChecked = initialSelectedItems != null && initialSelectedItems.Contains(item);
                clbItems.Items.Add(item, isChecked);
            }
            clbItems.EndUpdate();
        }

        public void SetItems(object[] items, SelectingViewModel selectingModel, object[] initialSelectedItems)
        {
            if (selectingModel != null)
            {
                // A null or empty caption keeps the title set in the designer.
                if (!string.IsNullOrEmpty(selectingModel.Caption))
                {
                    Text = selectingModel.Caption;
                }
                // A null description clears the label instead of keeping its old text.
                Description = selectingModel.Description ?? string.Empty;
                DisplayMember = selectingModel.DisplayMember;
            }
            SetItems(items, initialSelectedItems);
        }

        public IEnumerable<object> GetCheckedItems()
        {
            // Copying to an array gives a snapshot that later check changes in the list no longer
            // alter.
            return clbItems.CheckedItems.Cast<object>().ToArray();
        }

        private void SetAllChecked(bool value)
        {
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                clbItems.SetItemChecked(i, value);
            }
        }

        private void BtnCheckAll_Click(object sender, EventArgs e)
        {
            SetAllChecked(true);
        }

        private void BtnUncheckAll_Click(object sender, EventArgs e)
        {
            SetAllChecked(false);
        }
    }
}
