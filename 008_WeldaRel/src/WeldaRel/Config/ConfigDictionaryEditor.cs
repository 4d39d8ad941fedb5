/*
 * Shows a property that maps integer keys to configuration item IDs as a grid of key and item
 * rows, and turns the grid back into the stored "key=ID;key=ID" string. SetConfigItemProperty must
 * run first. It finds the property through ConfigIDSetEditor.FindProperty, fills the combo column
 * with the items of the dictionary's element type plus placeholder entries for stored IDs that are
 * not found, and adds one row per stored pair. GetCollectionString reads the rows back. The
 * validating and data-error handlers stop bad keys and bad combo values from raising exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Edits a property of a configuration item that maps integer keys to configuration items
    /// ("key=ID;key=ID"), one row per key, for a dialog that has OK and Cancel of its own.
    /// </summary>
    public partial class ConfigDictionaryEditor : UserControl
    {
        /// <summary>
        /// Property loaded by the last SetConfigItemProperty call; null when the name was not
        /// found.
        /// </summary>
        private ConfigComponentProperty _property;

        public ConfigDictionaryEditor()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// Loads the item's property; the values offered are the items of the dictionary's type.
        /// </summary>
        public void SetConfigItemProperty(ConfigItem item, string propertyName)
        {
            _property = ConfigIDSetEditor.FindProperty(item, propertyName);
            // Rows and combo items are cleared before anything else, so a second call does not mix
            // the old property's rows with the new one.
            gridItems.Rows.Clear();
            colItem.Items.Clear();
            // When the property is not found, the caption falls back to the raw name and the grid
            // stays empty.
            lblCaption.Text = _property == null ? propertyName : _property.DisplayName;
            if (_property == null)
            {
                return;
            }
            toolTip1.SetToolTip(lblCaption, _property.Description);
            // The item's own manager is preferred over the application's; with neither, the combo
            // only gets placeholder entries.
            ConfigurationManager manager = item.ConfigManager ?? (AppManager == null ? null : AppManager.ConfigManager);
            Type itemType = GetItemType(_property.ConfigType);
            List<ItemEntry> entries = new List<ItemEntry>();
            if (manager != null && itemType != null)
            {
                foreach (ConfigItem configItem in manager.GetConfigItemsOfType(itemType, true))
                {
                    entries.Add(new ItemEntry(configItem.ID, configItem.DisplayName + " [" + configItem.ID + "]"));
                }
            }
            Dictionary<int, int> values = ConfigItemsDictionary<ConfigItem>.ParseSerializeString(_property.PropertyValue);
            // A stored ID with no matching item still gets a combo entry so its cell can show it;
            // for example "1=7" with item 7 missing shows "#7 (нет в конфигурации)". The Any check
            // adds one such entry even when several keys use that ID.
            foreach (int id in values.Values)
            {
                if (!entries.Any(e => e.ID == id))
                {
                    entries.Add(new ItemEntry(id, "#" + id + " (нет в конфигурации)"));
                }
            }
            // Cell values are the int IDs (ValueMember), while the combo shows Caption.
            colItem.DataSource = entries;
            colItem.DisplayMember = "Caption";
            colItem.ValueMember = "ID";
            // Rows are added in key order, so "5=2;1=9" shows key 1 first.
            foreach (KeyValuePair<int, int> pair in values.OrderBy(p => p.Key))
            {
                gridItems.Rows.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// The rows as stored, by key; rows without a key or an item are left out, and of two rows
        /// with one key the lower one counts.
        /// </summary>
        public string GetCollectionString()
        {
            // Commits the cell still being edited, so a value typed but not yet left is counted.
            gridItems.EndEdit();
            // A sorted dictionary gives key-ordered output, and the assignment below lets a later
            // row overwrite an earlier one with the same key: rows 3→10 and 3→12 give "3=12".
            SortedDictionary<int, int> values = new SortedDictionary<int, int>();
            foreach (DataGridViewRow row in gridItems.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                int key;
                object id = row.Cells[colItem.Index].Value;
                // Rows with an empty or non-integer key, or with no item chosen, are skipped.
                if (!int.TryParse(Convert.ToString(row.Cells[colKey.Index].Value, CultureInfo.InvariantCulture), out key) || id == null || id is DBNull)
                {
                    continue;
                }
                values[key] = Convert.ToInt32(id, CultureInfo.InvariantCulture);
            }
            // For example, keys 1→9 and 5→2 give "1=9;5=2"; an empty grid gives an empty string.
            return string.Join(";", values.Select(p => p.Key.ToString(CultureInfo.InvariantCulture) + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Returns T for a ConfigItemsDictionary&lt;T&gt;, returns the type itself for a ConfigItem
        /// type, and returns null for anything else.
        /// </summary>
        private static Type GetItemType(Type configType)
        {
            if (configType == null)
            {
                return null;
            }
            if (configType.IsGenericType && configType.GetGenericTypeDefinition() == typeof(ConfigItemsDictionary<>))
            {
                return configType.GetGenericArguments()[0];
            }
            return typeof(ConfigItem).IsAssignableFrom(configType) ? configType : null;
        }

        private void gridItems_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only key cells of committed rows are checked.
            if (e.ColumnIndex != colKey.Index || gridItems.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }
            int key;
            string text = Convert.ToString(e.FormattedValue);
            // A blank key is allowed here and is later dropped by GetCollectionString. A
            // non-integer key sets the row error and cancels, which keeps the user in the cell.
            if (!string.IsNullOrWhiteSpace(text) && !int.TryParse(text, out key))
            {
                gridItems.Rows[e.RowIndex].ErrorText = "Ключ задается целым числом";
                e.Cancel = true;
            }
            else
            {
                gridItems.Rows[e.RowIndex].ErrorText = string.Empty;
            }
        }

        private void gridItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Shows the error on the row and suppresses the grid's exception dialog.
            gridItems.Rows[e.RowIndex].ErrorText = e.Exception == null ? "Неверное значение" : e.Exception.Message;
            e.ThrowException = false;
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
            // The new-row placeholder is skipped because the grid does not allow removing it.
            if (gridItems.CurrentRow != null && !gridItems.CurrentRow.IsNewRow)
            {
                gridItems.Rows.Remove(gridItems.CurrentRow);
            }
        }

        /// <summary>
        /// Combo list entry: ID is bound as the value and Caption as the displayed text.
        /// </summary>
        private class ItemEntry
        {
            public ItemEntry(int id, string caption)
            {
                ID = id;
                Caption = caption;
            }

            public int ID { get; }

            public string Caption { get; }
        }
    }
}
