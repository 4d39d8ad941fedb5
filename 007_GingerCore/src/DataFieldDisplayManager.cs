/*
 * Keeps one display item per field of a field set and lets their order, visibility and width be
 * changed, saved and restored. Save writes the items under one settings property per configuration
 * ID, as the ';'-joined string built by GetSettingsString. Load reads that string back,
 * SetSettingsString applies each entry, and SetOrderString then rebuilds the order.
 * GetSettingFieldSet turns the same list into grid layout settings, with the list index as the
 * order. Fields are matched by DataPropertyName without case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// The column setup of a field set: which fields are shown, their widths and their order.
    /// It is kept in the settings as one string, "Name:1:120;Other:0:80", in display order.
    /// </summary>
    public class DataFieldDisplayManager : IEnumerable<DataFieldDisplayItem>
    {
        private const string SETTINGS_PROPERTY_NAME = "DataFieldDisplay";

        private readonly List<DataFieldDisplayItem> _items = new List<DataFieldDisplayItem>();

        public DataFieldDisplayManager(DataFieldSet fields)
        {
            // A null set leaves the manager empty rather than failing, and the other members then
            // work on an empty list.
            if (fields == null)
            {
                return;
            }
            foreach (DataField field in fields)
            {
                _items.Add(new DataFieldDisplayItem(this, field));
            }
        }

        public List<DataFieldDisplayItem> DisplayList
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public DataFieldDisplayItem this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Puts the fields named in the ';'-separated list (by DataPropertyName, without case)
        /// first, in that order; the others follow in their present order.
        /// </summary>
        public void SetOrderString(string order)
        {
            if (string.IsNullOrEmpty(order))
            {
                return;
            }
            List<DataFieldDisplayItem> ordered = new List<DataFieldDisplayItem>();
            // Unknown or repeated names are dropped: on items a, b, c the order "b;x;b" gives b
            // first, then a and c in their present order.
            foreach (string name in order.Split(';'))
            {
                DataFieldDisplayItem item = FindItem(name.Trim());
                if (item != null && !ordered.Contains(item))
                {
                    ordered.Add(item);
                }
            }
            foreach (DataFieldDisplayItem item in _items)
            {
                if (!ordered.Contains(item))
                {
                    ordered.Add(item);
                }
            }
            // The list is refilled in place rather than replaced, so a list obtained earlier from
            // DisplayList sees the new order.
            _items.Clear();
            _items.AddRange(ordered);
        }

        /// <summary>
        /// The setup as text: "Name:visible:width" per field, in display order.
        /// </summary>
        private string GetSettingsString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataFieldDisplayItem item in _items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(';');
                }
                sb.Append(item.Field.DataPropertyName);
                sb.Append(':');
                sb.Append(item.Visible ? '1' : '0');
                sb.Append(':');
                sb.Append(item.Width);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Applies a setup written by GetSettingsString. Entries for unknown fields are skipped;
        /// fields it does not name keep their setup and come after the named ones.
        /// </summary>
        private void SetSettingsString(string settings)
        {
            if (string.IsNullOrWhiteSpace(settings))
            {
                return;
            }
            StringBuilder order = new StringBuilder();
            foreach (string entry in settings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // An entry like "Name:0:80" hides Name and sets its width to 80, and "Name" alone
                // only moves it. Any visibility text other than "0" counts as visible, and a width
                // that reads as 0 or less keeps the current width.
                string[] parts = entry.Split(':');
                DataFieldDisplayItem item = FindItem(parts[0].Trim());
                if (item == null)
                {
                    continue;
                }
                if (parts.Length > 1)
                {
                    item.Visible = parts[1].Trim() != "0";
                }
                if (parts.Length > 2)
                {
                    int width = ValueUtils.ValueAsInteger(parts[2], 0);
                    if (width > 0)
                    {
                        item.Width = width;
                    }
                }
                // The recognised names are collected in stored order and handed to SetOrderString,
                // which places the fields the settings do not name after them.
                if (order.Length > 0)
                {
                    order.Append(';');
                }
                order.Append(item.Field.DataPropertyName);
            }
            SetOrderString(order.ToString());
        }

        public void Load(GingerAppManager appManager, int configID)
        {
            // An absent property reads as the empty string, which SetSettingsString ignores, so
            // the constructor's order and the current setup stay.
            SetSettingsString(appManager.Settings.ReadStringProperty(configID, SETTINGS_PROPERTY_NAME, string.Empty));
        }

        public void Save(GingerAppManager appManager, int configID)
        {
            appManager.Settings.SaveStringProperty(configID, SETTINGS_PROPERTY_NAME, GetSettingsString());
        }

        /// <summary>
        /// The setup as the grid layout settings of the owner: one entry per field, in display
        /// order.
        /// </summary>
        public SettingFieldsSet GetSettingFieldSet(int ownerID)
        {
            SettingFieldsSet set = new SettingFieldsSet(ownerID);
            for (int i = 0; i < _items.Count; i++)
            {
                SettingField field = new SettingField();
                field.FieldName = _items[i].Field.DataPropertyName;
                field.Caption = _items[i].Field.Caption;
                field.Hidden = !_items[i].Visible;
                field.Width = _items[i].Width;
                // Order is the item's position in the display list, starting at 0.
                field.Order = i;
                field.Format = _items[i].Field.Format;
                field.OwnerID = ownerID;
                set.Add(field.FieldName, field);
            }
            return set;
        }

        internal void Move(DataFieldDisplayItem item, int offset)
        {
            // Shifts an item by offset places: offset -1 on index 2 moves it to index 1. An item
            // not in the list, or a target outside 0 to Count-1, leaves the order unchanged.
            int index = _items.IndexOf(item);
            int target = index + offset;
            if (index < 0 || target < 0 || target >= _items.Count)
            {
                return;
            }
            _items.RemoveAt(index);
            _items.Insert(target, item);
        }

        private DataFieldDisplayItem FindItem(string name)
        {
            // Blank names match nothing, so empty or whitespace-only entries in an order string
            // are skipped.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return _items.Find(i => string.Equals(i.Field.DataPropertyName, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<DataFieldDisplayItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
