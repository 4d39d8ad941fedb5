using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace GingerCore.Config
{
    /// <summary>
    /// The configurable properties of an item, a type or an object, with their values as text.
    /// The editors show and change it; Apply writes the values back into an object. As a string
    /// (SerializeString) it is one "Name=Value" line per property that has a value, with
    /// backslash, CR and LF in values written as \\, \r and \n.
    /// </summary>
    public class ConfigComponentPropertiesSet : IEnumerable<ConfigComponentProperty>
    {
        private readonly List<ConfigComponentProperty> _properties = new List<ConfigComponentProperty>();

        public ConfigComponentPropertiesSet()
        {
        }

        /// <summary>
        /// The extended property propertyName of the item (all of them when propertyName is
        /// empty).
        /// </summary>
        public ConfigComponentPropertiesSet(ConfigItem item, string propertyName)
        {
            LoadExtended(item);
            if (!string.IsNullOrEmpty(propertyName))
            {
                _properties.RemoveAll(p => p.PropertyName != propertyName);
            }
        }

        /// <summary>
        /// The item whose properties the set holds, or whose extended properties it holds.
        /// </summary>
        public ConfigItem ConfigItemInEdit { get; private set; }
        public Type OwnerConfigType { get; private set; }
        public int OwnerConfigItemID { get; private set; }

        /// <summary>
        /// The set holds an item's extended properties: Apply stores them in the item's
        /// extended properties string.
        /// </summary>
        internal bool Extended { get; private set; }

        internal ConfigurationManager Manager { get; private set; }

        public int Count
        {
            get { return _properties.Count; }
        }

        public ConfigComponentProperty this[int index]
        {
            get { return _properties[index]; }
        }

        /// <summary>
        /// The item's own [Configurable] properties, with their current values when withValues.
        /// </summary>
        public void Retrieve(ConfigItem item, bool withValues)
        {
            Clear();
            SetOwner(item);
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(item.GetType()))
            {
                ConfigComponentProperty ccp = new ConfigComponentProperty(this, property, item.GetPropertyConfigType(property));
                if (withValues)
                {
                    ccp.PropertyValue = ConfigValueConverter.ToText(property.GetValue(item));
                }
                _properties.Add(ccp);
            }
        }

        /// <summary>
        /// The [Configurable] properties of a type, with no values.
        /// </summary>
        public void Retrieve(Type type)
        {
            Clear();
            if (type == null)
            {
                return;
            }
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(type))
            {
                _properties.Add(new ConfigComponentProperty(this, property, null));
            }
        }

        /// <summary>
        /// The [Configurable] properties of any object: a configurable object, the configuration
        /// manager (its configuration properties), a component.
        /// </summary>
        public void RetrieveObject(object value, bool withValues)
        {
            ConfigItem item = value as ConfigItem;
            if (item != null)
            {
                Retrieve(item, withValues);
                return;
            }
            Clear();
            if (value == null)
            {
                return;
            }
            OwnerConfigType = value.GetType();
            Manager = value as ConfigurationManager;
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(value.GetType()))
            {
                ConfigComponentProperty ccp = new ConfigComponentProperty(this, property, null);
                if (withValues)
                {
                    ccp.PropertyValue = ConfigValueConverter.ToText(property.GetValue(value));
                }
                _properties.Add(ccp);
            }
        }

        internal void LoadExtended(ConfigItem item)
        {
            Retrieve(item.GetExtendedConfigurableType());
            SerializeString = item.GetExtendedPropertiesText();
            SetOwner(item);
            Extended = true;
        }

        private void SetOwner(ConfigItem item)
        {
            ConfigItemInEdit = item;
            OwnerConfigType = item.GetType();
            OwnerConfigItemID = item.ID;
            Manager = item.ConfigManager;
        }

        private void Clear()
        {
            _properties.Clear();
            ConfigItemInEdit = null;
            OwnerConfigType = null;
            OwnerConfigItemID = 0;
            Manager = null;
            Extended = false;
        }

        /// <summary>
        /// Read: the values as lines. Written: the values are taken from the lines; when the set
        /// already has its properties (from a type), names it does not have are dropped,
        /// otherwise each name becomes a text property.
        /// </summary>
        public string SerializeString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (ConfigComponentProperty property in _properties)
                {
                    if (property.PropertyValue == null)
                    {
                        continue;
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append("\n");
                    }
                    sb.Append(property.PropertyName);
                    sb.Append('=');
                    sb.Append(Escape(property.PropertyValue));
                }
                return sb.ToString();
            }
            set
            {
                bool hasLayout = _properties.Count > 0;
                foreach (ConfigComponentProperty property in _properties)
                {
                    property.PropertyValue = null;
                }
                foreach (KeyValuePair<string, string> pair in Parse(value))
                {
                    ConfigComponentProperty property = Find(pair.Key);
                    if (property == null)
                    {
                        if (hasLayout)
                        {
                            continue;
                        }
                        property = new ConfigComponentProperty(this, pair.Key);
                        _properties.Add(property);
                    }
                    property.PropertyValue = pair.Value;
                }
            }
        }

        public ConfigComponentProperty Find(string propertyName)
        {
            foreach (ConfigComponentProperty property in _properties)
            {
                if (property.PropertyName == propertyName)
                {
                    return property;
                }
            }
            return null;
        }

        public bool Contains(string propertyName)
        {
            return Find(propertyName) != null;
        }

        /// <summary>
        /// True when the set has a property of that name, which then stands in for the item's own
        /// property of the same name.
        /// </summary>
        public bool BasePropertyExists(string propertyName)
        {
            return Contains(propertyName);
        }

        /// <summary>
        /// Sets the value of the named property, adding it as a text property if the set has none.
        /// </summary>
        public void AddProperty(string propertyName, string value)
        {
            ConfigComponentProperty property = Find(propertyName);
            if (property == null)
            {
                property = new ConfigComponentProperty(this, propertyName);
                _properties.Add(property);
            }
            property.PropertyValue = value;
        }

        public bool SetPropertyValue(string propertyName, string value)
        {
            ConfigComponentProperty property = Find(propertyName);
            if (property == null)
            {
                return false;
            }
            property.PropertyValue = value;
            return true;
        }

        /// <summary>
        /// The values by name, over the values of the item in edit; select contexts are filled
        /// from it.
        /// </summary>
        public GingerContext GetContext()
        {
            GingerContext context = ConfigItemInEdit == null ? new GingerContext() : ConfigItemInEdit.GetPropertiesContext();
            foreach (ConfigComponentProperty property in _properties)
            {
                if (property.PropertyValue != null)
                {
                    context.Add(property.PropertyName, property.PropertyValue);
                }
            }
            return context;
        }

        /// <summary>
        /// Writes the values into the object's properties of the same names. A property with no
        /// value takes its default, if it has one. For a configuration item, values of extended
        /// properties (and of names the item does not have) go to its extended properties string.
        /// </summary>
        public void Apply(object target)
        {
            if (target == null)
            {
                return;
            }
            ConfigItem item = target as ConfigItem;
            if (item != null && Extended)
            {
                item.MergeExtendedValues(_properties);
                return;
            }
            List<ConfigComponentProperty> rest = new List<ConfigComponentProperty>();
            foreach (ConfigComponentProperty property in _properties)
            {
                PropertyInfo pi = ConfigPropertyUtils.FindProperty(target.GetType(), property.PropertyName, false);
                if (pi == null)
                {
                    rest.Add(property);
                    continue;
                }
                if (property.PropertyValue == null || (pi.PropertyType != typeof(string) && property.PropertyValue.Trim().Length == 0))
                {
                    if (property.PropertyValueDefault != null)
                    {
                        TrySetValue(target, pi, ConfigValueConverter.ConvertValue(property.PropertyValueDefault, pi.PropertyType));
                    }
                    continue;
                }
                TrySetValue(target, pi, ConfigValueConverter.FromText(property.PropertyValue, pi.PropertyType));
            }
            if (item != null && rest.Count > 0)
            {
                item.MergeExtendedValues(rest);
            }
        }

        private static void TrySetValue(object target, PropertyInfo property, object value)
        {
            try
            {
                property.SetValue(target, value);
            }
            catch
            {
            }
        }

        public IEnumerator<ConfigComponentProperty> GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal static List<KeyValuePair<string, string>> Parse(string text)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string name = line.Substring(0, eq).Trim();
                if (name.Length > 0)
                {
                    result.Add(new KeyValuePair<string, string>(name, Unescape(line.Substring(eq + 1))));
                }
            }
            return result;
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0)
            {
                return value;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[i + 1];
                    if (next == 'n')
                    {
                        sb.Append('\n');
                        i++;
                        continue;
                    }
                    if (next == 'r')
                    {
                        sb.Append('\r');
                        i++;
                        continue;
                    }
                    if (next == '\\')
                    {
                        sb.Append('\\');
                        i++;
                        continue;
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
