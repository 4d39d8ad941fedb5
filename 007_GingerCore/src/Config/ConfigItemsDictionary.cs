/*
 * Maps integer keys to configuration items of type T and converts that map to and from text of the
 * form "key=ID;key=ID". Load parses the text into key/ID pairs, looks each ID up through the
 * ConfigurationManager and keeps only the items it finds. GetSerializeString writes the pairs
 * back, sorted by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GingerCore.Config
{
    /// <summary>
    /// Configuration items by integer key (a field value mapped to an image, for instance),
    /// stored as "key=ID;key=ID".
    /// </summary>
    public class ConfigItemsDictionary<T> : Dictionary<int, T> where T : ConfigItem
    {
        public ConfigItemsDictionary()
        {
        }

        public ConfigItemsDictionary(string serializeString, ConfigurationManager manager)
        {
            Load(serializeString, manager);
        }

        /// <summary>
        /// Fills the dictionary from the stored text; keys whose item is missing are skipped.
        /// </summary>
        public void Load(string serializeString, ConfigurationManager manager)
        {
            // Clearing comes first, so a null manager or empty text leaves the dictionary empty
            // rather than holding old entries.
            Clear();
            if (manager == null)
            {
                return;
            }
            foreach (KeyValuePair<int, int> pair in ParseSerializeString(serializeString))
            {
                // An ID with no item of type T is dropped silently, so reloading and saving again
                // loses that key.
                T item = manager.Find(typeof(T), pair.Value) as T;
                if (item != null)
                {
                    this[pair.Key] = item;
                }
            }
        }

        public string GetSerializeString()
        {
            // Keys are sorted and written in the invariant culture, so the same contents always
            // give the same text; {5→item 7, 3→item 12} gives "3=12;5=7".
            return string.Join(";", this.OrderBy(p => p.Key).Select(p => p.Key.ToString(CultureInfo.InvariantCulture) + "=" + p.Value.ID.ToString(CultureInfo.InvariantCulture)));
        }

        public static Dictionary<int, int> ParseSerializeString(string text)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return result;
            }
            // Semicolons and line breaks both separate entries. A part with no '=' or starting
            // with '=' is skipped, as is one whose two sides are not integers. A repeated key
            // keeps its last ID, so "1=4;x=2;1=9" gives {1:9}.
            foreach (string part in text.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                if (int.TryParse(part.Substring(0, eq).Trim(), out int key) && int.TryParse(part.Substring(eq + 1).Trim(), out int id))
                {
                    result[key] = id;
                }
            }
            return result;
        }
    }
}
