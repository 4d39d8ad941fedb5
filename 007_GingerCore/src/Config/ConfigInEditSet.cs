/*
 * Indexes in-place editor items by their FieldName, so a table controller can look up the editor
 * for a field. Lookups with a null field name return false or null instead of throwing.
 */
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// The in-place editors a table controller configures, by the name of the field each edits.
    /// </summary>
    public class ConfigInEditSet
    {
        private readonly Dictionary<string, ConfigInEditItem> _items = new Dictionary<string, ConfigInEditItem>();

        public ConfigInEditSet(IEnumerable<ConfigInEditItem> items)
        {
            foreach (ConfigInEditItem item in items)
            {
                // Items with no field name are skipped, and for a repeated field name the first
                // item is kept while later ones are ignored.
                if (!string.IsNullOrEmpty(item.FieldName) && !_items.ContainsKey(item.FieldName))
                {
                    _items.Add(item.FieldName, item);
                }
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Contains(string fieldName)
        {
            // The null check keeps Dictionary.ContainsKey from throwing on a null key.
            return fieldName != null && _items.ContainsKey(fieldName);
        }

        public ConfigInEditItem GetConfig(string fieldName)
        {
            if (fieldName != null && _items.TryGetValue(fieldName, out ConfigInEditItem item))
            {
                return item;
            }
            return null;
        }
    }
}
