/*
 * Holds the non-zero integer IDs stored in one text property of a configuration item and
 * serializes them as ";"-separated text. The constructor looks the property up on the owner, first
 * among its own properties and then among its extended ones, and takes its display name and stored
 * value from there. GetFormattedString resolves each ID to an item name through the owner's
 * ConfigManager. ParseSerializeString is also used on its own wherever an ID list is stored as
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// A list of item IDs held in a text property of a configuration item ("3;7;12").
    /// </summary>
    public class ConfigIDCollection : IEnumerable<int>
    {
        /// <summary>
        /// Kept in parsed order, duplicates included; zero never gets in because parsing drops it.
        /// </summary>
        private readonly List<int> _ids = new List<int>();

        /// <summary>
        /// The list the owner's property (its own or extended) holds.
        /// </summary>
        public ConfigIDCollection(Type configType, string propertyName, ConfigItem owner)
        {
            ConfigType = configType;
            PropertyName = propertyName;
            Owner = owner;
            DisplayName = propertyName;
            if (owner == null)
            {
                return;
            }
            ConfigComponentPropertiesSet own = new ConfigComponentPropertiesSet();
            own.Retrieve(owner, true);
            // The item's own property wins over an extended property of the same name.
            ConfigComponentProperty property = own.Find(propertyName) ?? owner.GetExtendedConfigProperties().Find(propertyName);
            if (property != null)
            {
                DisplayName = property.DisplayName;
                // Assigning through SerializeString parses the stored text into _ids.
                SerializeString = property.PropertyValue;
            }
        }

        public Type ConfigType { get; }
        public string PropertyName { get; }
        public ConfigItem Owner { get; }
        public string DisplayName { get; }

        public int Count
        {
            get { return _ids.Count; }
        }

        public int this[int index]
        {
            get { return _ids[index]; }
        }

        public bool Contains(int id)
        {
            return _ids.Contains(id);
        }

        public string SerializeString
        {
            // For IDs 3, 7 and 12 this gives "3;7;12"; an empty list gives an empty string.
            get { return string.Join(";", _ids); }
            set
            {
                // Clearing first makes the setter replace the list, so a null or blank value
                // leaves it empty.
                _ids.Clear();
                _ids.AddRange(ParseSerializeString(value));
            }
        }

        public ConfigItem GetConfigItem(int index, ConfigurationManager manager)
        {
            // Returns null rather than throwing for an index out of range or a missing manager.
            if (manager == null || index < 0 || index >= _ids.Count)
            {
                return null;
            }
            return manager.Find(ConfigType, _ids[index]);
        }

        /// <summary>
        /// The names of the listed items; an ID with no item shows as #ID.
        /// </summary>
        public string GetFormattedString()
        {
            // Without an owner or manager no ID can be resolved, so every entry shows as "#" plus
            // its number.
            ConfigurationManager manager = Owner == null ? null : Owner.ConfigManager;
            List<string> names = new List<string>();
            for (int i = 0; i < _ids.Count; i++)
            {
                ConfigItem item = GetConfigItem(i, manager);
                // For IDs 3 and 9, where only 3 exists as an item named "Main", the result is
                // "Main, #9".
                names.Add(item == null ? "#" + _ids[i] : item.DisplayName);
            }
            return string.Join(", ", names);
        }

        /// <summary>
        /// The IDs of a list written with ; , or spaces between them; other text is skipped.
        /// </summary>
        public static int[] ParseSerializeString(string text)
        {
            List<int> result = new List<int>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return result.ToArray();
            }
            // For "3, 7;x 0\n12" the parts are 3, 7, x, 0 and 12; x fails to parse and 0 is
            // dropped, leaving 3, 7 and 12. Signed numbers such as "-5" parse and are kept.
            foreach (string part in text.Split(new[] { ';', ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(part, out int id) && id != 0)
                {
                    result.Add(id);
                }
            }
            return result.ToArray();
        }

        public IEnumerator<int> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the property's display name, not the IDs.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
