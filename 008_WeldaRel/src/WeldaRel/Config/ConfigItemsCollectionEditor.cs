/*
 * Lists the configuration items a property may refer to as a checked list and turns the checked
 * items back into an "ID;ID" string. SetConfigComponentProperty stores the property and manager,
 * then FillItems builds the list: checked items first in stored order, then the rest in the
 * manager's order. Setting SelectedString afterwards rebuilds the list from the new string. The
 * toolbar moves items, checks or unchecks all of them, and selects the first search match.
 * ResetButtons keeps the arrows and counter in step. Apply and Reject raise events and, in
 * DialogMode inside a modal form, also set its DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Edits a property holding a list of configuration item IDs: the items of the property's
    /// type are checked on or off and ordered; SelectedString is the list as stored ("1;5;3").
    /// In DialogMode OK and Cancel close the form holding the editor; otherwise they raise Apply
    /// and Reject.
    /// </summary>
    public partial class ConfigItemsCollectionEditor : UserControl
    {
        /// <summary>
        /// The string the list is built from. It stays null until it is set or taken from the
        /// property. Checking items does not update it, because the getter reads the list instead.
        /// </summary>
        private string _selectedString;
        private bool _dialogMode;
        private ConfigComponentProperty _property;
        private ConfigurationManager _manager;

        public ConfigItemsCollectionEditor()
        {
            InitializeComponent();
            // With the list still empty, this disables both arrows and sets the counter to 0.
            ResetButtons();
        }

        public event EventHandler Apply;

        public event EventHandler Reject;

        /// <summary>
        /// The item whose property is edited.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfigItem ParentObject { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EditPropertyName { get; set; }

        [DefaultValue(false)]
        public bool DialogMode
        {
            get
            {
                return _dialogMode;
            }
            set
            {
                _dialogMode = value;
                btnApply.Text = value ? "OK" : "Применить";
                btnReject.Text = value ? "Отмена" : "Отменить";
            }
        }

        /// <summary>
        /// Hides OK and Cancel for a host that has buttons of its own.
        /// </summary>
        [DefaultValue(true)]
        public bool ButtonsVisible
        {
            get { return pnlBottom.Visible; }
            set { pnlBottom.Visible = value; }
        }

        /// <summary>
        /// The checked IDs in their order; set before SetConfigComponentProperty to start from a
        /// value other than the property's.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedString
        {
            get
            {
                // Before any property is loaded, the raw string is returned, so a value set early
                // survives a read.
                if (clbItems.Items.Count == 0 && _property == null)
                {
                    return _selectedString ?? string.Empty;
                }
                List<string> ids = new List<string>();
                // Checked items are read in list order, so the list order is the stored order.
                // Checked A[1], unchecked B[5] and checked C[3] give "1;3".
                foreach (object checkedItem in clbItems.CheckedItems)
                {
                    ids.Add(((ItemEntry)checkedItem).ID.ToString(CultureInfo.InvariantCulture));
                }
                return string.Join(";", ids);
            }
            set
            {
                _selectedString = value;
                // Without a property, the value is only kept for SetConfigComponentProperty.
                if (_property != null)
                {
                    FillItems(_manager);
                }
            }
        }

        public void SetConfigComponentProperty(ConfigComponentProperty property, ConfigurationDeveloper developer)
        {
            // Uses the developer's manager, falling back to the manager of the item being edited.
            ConfigurationManager manager = developer == null ? null : developer.ConfigManager;
            if (manager == null && property != null && property.PropertiesSet != null && property.PropertiesSet.ConfigItemInEdit != null)
            {
                manager = property.PropertiesSet.ConfigItemInEdit.ConfigManager;
            }
            SetConfigComponentProperty(property, manager);
        }

        internal void SetConfigComponentProperty(ConfigComponentProperty property, ConfigurationManager manager)
        {
            _property = property;
            _manager = manager;
            // The property value is used only when no string is held yet. After that, later calls
            // keep the held string.
            if (_selectedString == null && property != null)
            {
                _selectedString = property.PropertyValue;
            }
            lblCaption.Text = property == null ? string.Empty : property.DisplayName;
            toolTip1.SetToolTip(lblCaption, property == null ? string.Empty : property.Description);
            FillItems(manager);
        }

        private void FillItems(ConfigurationManager manager)
        {
            clbItems.BeginUpdate();
            clbItems.Items.Clear();
            // available drops repeated IDs, keeping the first one; ordered keeps the manager's
            // order for the unchecked tail.
            Dictionary<int, ConfigItem> available = new Dictionary<int, ConfigItem>();
            List<ConfigItem> ordered = new List<ConfigItem>();
            if (manager != null && _property != null && _property.ConfigType != null)
            {
                ConfigItem owner = _property.PropertiesSet == null ? null : _property.PropertiesSet.ConfigItemInEdit;
                foreach (ConfigItem item in manager.GetConfigItemsOfType(_property.ConfigType, _property.SelectContext, owner))
                {
                    if (!available.ContainsKey(item.ID))
                    {
                        available.Add(item.ID, item);
                        ordered.Add(item);
                    }
                }
            }
            HashSet<int> selected = new HashSet<int>();
            // Repeated stored IDs are dropped, so "3;1;3" checks 3 then 1.
            foreach (int id in ConfigIDCollection.ParseSerializeString(_selectedString))
            {
                if (!selected.Add(id))
                {
                    continue;
                }
                ConfigItem item;
                // IDs outside the offered items are looked up directly. If that fails too, the
                // entry stays checked and shows as missing, so the ID is kept on save.
                if (!available.TryGetValue(id, out item) && manager != null && _property != null)
                {
                    item = manager.Find(_property.ConfigType, id);
                }
                clbItems.Items.Add(new ItemEntry(id, item), true);
            }
            foreach (ConfigItem item in ordered)
            {
                if (!selected.Contains(item.ID))
                {
                    clbItems.Items.Add(new ItemEntry(item.ID, item), false);
                }
            }
            clbItems.EndUpdate();
            // Items.Clear removed the selection, so the arrows and counter are refreshed.
            ResetButtons();
        }

        private void ResetButtons()
        {
            int index = clbItems.SelectedIndex;
            // With three items: index 0 enables only Down, index 2 enables only Up, and no
            // selection (-1) disables both.
            tsbUp.Enabled = index > 0;
            tsbDown.Enabled = index >= 0 && index < clbItems.Items.Count - 1;
            lblCount.Text = "Выбрано: " + clbItems.CheckedItems.Count;
        }

        private void MoveItem(int shift)
        {
            int index = clbItems.SelectedIndex;
            int target = index + shift;
            if (index < 0 || target < 0 || target >= clbItems.Items.Count)
            {
                return;
            }
            object item = clbItems.Items[index];
            // Removing and reinserting an item loses its check mark, so the state is saved here
            // and restored after the insert. Selecting the target then refreshes the arrows
            // through SelectedIndexChanged.
            bool isChecked = clbItems.GetItemChecked(index);
            clbItems.Items.RemoveAt(index);
            clbItems.Items.Insert(target, item);
            clbItems.SetItemChecked(target, isChecked);
            clbItems.SelectedIndex = target;
        }

        private void LocateItem(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                // Does a case-insensitive substring match on each entry's caption and selects the
                // first hit. Because captions contain "[ID]", typing an ID also finds its item.
                if (compare.IndexOf(clbItems.Items[i].ToString(), text.Trim(), CompareOptions.IgnoreCase) >= 0)
                {
                    clbItems.SelectedIndex = i;
                    return;
                }
            }
        }

        private void CloseDialog(DialogResult result)
        {
            Form form = FindForm();
            // Outside DialogMode, or when the form is not modal, only the events are raised.
            if (_dialogMode && form != null && form.Modal)
            {
                form.DialogResult = result;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The event is raised before DialogResult is set, so handlers run while the form is
            // still open.
            Apply?.Invoke(this, EventArgs.Empty);
            CloseDialog(DialogResult.OK);
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            Reject?.Invoke(this, EventArgs.Empty);
            CloseDialog(DialogResult.Cancel);
        }

        private void tsbUp_Click(object sender, EventArgs e)
        {
            MoveItem(-1);
        }

        private void tsbDown_Click(object sender, EventArgs e)
        {
            MoveItem(1);
        }

        private void tsbCheckAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                // Each change raises ItemCheck, which schedules the counter update.
                clbItems.SetItemChecked(i, true);
            }
        }

        private void tsbUncheckAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                clbItems.SetItemChecked(i, false);
            }
        }

        private void tstFind_TextChanged(object sender, EventArgs e)
        {
            LocateItem(tstFind.Text);
        }

        private void clbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetButtons();
        }

        private void clbItems_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes, so the update is deferred until
            // after it. BeginInvoke needs a window handle, hence the guard.
            if (IsHandleCreated)
            {
                BeginInvoke((Action)ResetButtons);
            }
        }

        /// <summary>
        /// Its ToString is the caption shown in the list and searched by LocateItem. Item is null
        /// for an ID that was not found.
        /// </summary>
        private class ItemEntry
        {
            public ItemEntry(int id, ConfigItem item)
            {
                ID = id;
                Item = item;
            }

            public int ID { get; }

            public ConfigItem Item { get; }

            public override string ToString()
            {
                if (Item == null)
                {
                    return "#" + ID + " (нет в конфигурации)";
                }
                return Item.DisplayName + " [" + ID + "]";
            }
        }
    }
}
