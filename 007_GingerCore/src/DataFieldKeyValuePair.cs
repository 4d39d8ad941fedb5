/*
 * A field whose stored value is a key from a fixed list configured as one "key=text;key=text"
 * string. GetItems parses that string into selector items afresh on each call. Display looks the
 * value up among those keys, without case, to show the matching text.
 */
using System;
using System.Collections.Generic;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field chosen from a fixed list of keys with their texts, written "key=text;key=text".
    /// The key is stored, the text shown.
    /// </summary>
    [ConfigDisplayName("Значение из списка")]
    [ConfigDescription("Поле со значением из постоянного списка ключей и названий")]
    public class DataFieldKeyValuePair : DataField
    {
        public DataFieldKeyValuePair()
        {
            ValueType = GingerValueType.Text;
            Pairs = string.Empty;
        }

        [Configurable]
        public string Pairs { get; set; }

        public CompaundItem[] GetItems()
        {
            List<CompaundItem> items = new List<CompaundItem>();
            if (string.IsNullOrWhiteSpace(Pairs))
            {
                return items.ToArray();
            }
            foreach (string pair in Pairs.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // "1=Yes; 2 = No;3" gives (1,Yes), (2,No) and (3,3), since a pair without '=' uses
                // its key as the text. An entry with an empty key, such as "=x", is dropped.
                int split = pair.IndexOf('=');
                string key = (split < 0 ? pair : pair.Substring(0, split)).Trim();
                string text = split < 0 ? key : pair.Substring(split + 1).Trim();
                if (key.Length > 0)
                {
                    items.Add(new CompaundItem(key, text));
                }
            }
            return items.ToArray();
        }

        public override CompaundSelectType GetCompaundSelectorType()
        {
            return CompaundSelectType.Static;
        }

        public override string GetDisplayValue(object value)
        {
            if (ValueUtils.IsNullOrDBNull(value) || IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            // The value and each key are compared as strings without case, and only the first
            // matching key counts; when none matches, the base display is shown.
            string key = ValueUtils.ValueToString(value);
            foreach (CompaundItem item in GetItems())
            {
                if (string.Equals(item.Key.ToString(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return item.Display;
                }
            }
            return base.GetDisplayValue(value);
        }
    }
}
