/*
 * Maps a configuration item to and from a DataRow, reading and writing each [Configurable]
 * property as the column of the same configuration name. Subclasses that configure a type override
 * ExtendedTypePropertyName and ExtendedPropertiesPropertyName; the type name and the serialized
 * values of that type's properties then flow through GetExtendedConfigProperties, and updates are
 * written back as text. Saving, lookups of linked items, warnings and referrers all go through the
 * attached ConfigManager. Without one, those calls return false, null or empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// One item of the configuration: a row of its type's table, whose columns are the item's
    /// [Configurable] properties. An item that names a type (a component, a connector) keeps the
    /// [Configurable] properties of that type as one string: its extended properties.
    /// </summary>
    public class ConfigItem
    {
        /// <summary>
        /// Items start writable; only code in this assembly can clear CanWrite.
        /// </summary>
        public ConfigItem()
        {
            CanWrite = true;
        }

        /// <summary>
        /// Read-only in the editor, and SetValues skips the "ID" key, so a context cannot change an
        /// item's identity.
        /// </summary>
        [Configurable(Access = AccessMode.ReadOnly, Order = -4)]
        [PropertyDisplayName("Идентификатор")]
        public int ID { get; set; }

        [Configurable(Order = -3)]
        [PropertyDisplayName("Наименование")]
        public string DisplayName { get; set; }

        [Configurable(Order = -2), ConfigOptional]
        [PropertyDisplayName("Описание")]
        public string Description { get; set; }

        /// <summary>
        /// Zero means no image: GetImageResource returns null for it, and ConfigDisposable(0) makes
        /// it the reset value.
        /// </summary>
        [Configurable(typeof(ConfigImageResource), Order = -1), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Изображение")]
        public int ConfigImageID { get; set; }

        /// <summary>
        /// Set by code in this assembly when the item is attached; saving and every lookup of
        /// linked items depend on it.
        /// </summary>
        public ConfigurationManager ConfigManager { get; internal set; }

        /// <summary>
        /// False for items inherited from a parent configuration.
        /// </summary>
        public bool CanWrite { get; internal set; }

        /// <summary>
        /// The property holding the name of the type the item configures.
        /// </summary>
        protected virtual string ExtendedTypePropertyName
        {
            // Null in the base class turns off all extended-property handling; the methods here
            // test this before touching extended values.
            get { return null; }
        }

        /// <summary>
        /// The property holding the serialized values of that type's properties.
        /// </summary>
        protected virtual string ExtendedPropertiesPropertyName
        {
            get { return null; }
        }

        public string GetExtendedConfigurableTypePropertyName()
        {
            return ExtendedTypePropertyName;
        }

        public Type GetExtendedConfigurableType()
        {
            // Reads the type-name property as text and resolves it; with no such property the name
            // is null.
            return ConfigTypeResolver.Resolve(GetPropertyText(ExtendedTypePropertyName));
        }

        public ConfigComponentPropertiesSet GetExtendedConfigProperties()
        {
            ConfigComponentPropertiesSet set = new ConfigComponentPropertiesSet();
            set.LoadExtended(this);
            return set;
        }

        public bool IsExtendedProperty(string propertyName)
        {
            // The null check answers false without loading any extended properties.
            return ExtendedPropertiesPropertyName != null && GetExtendedConfigProperties().Contains(propertyName);
        }

        public virtual string GetDevelopmentName()
        {
            // For an item named "Main" with ID 7 this gives "Main [7]".
            return string.Format("{0} [{1}]", DisplayName, ID);
        }

        public override string ToString()
        {
            return GetDevelopmentName();
        }

        public ConfigImageResource GetImageResource()
        {
            if (ConfigManager == null || ConfigImageID == 0)
            {
                return null;
            }
            // A zero ID returns null above, without a lookup.
            return ConfigManager.ImageResources.Find(ConfigImageID);
        }

        /// <summary>
        /// Writes the item into its configuration table. An inherited item or one with no name is
        /// refused and the reason reported.
        /// </summary>
        public bool Save()
        {
            // A detached item cannot be saved and reports nothing.
            if (ConfigManager == null)
            {
                return false;
            }
            if (ConfigManager.SaveItem(this, out string error))
            {
                return true;
            }
            // The manager explains the refusal in the error text, which is reported along with the
            // item's name.
            ConfigManager.ReportError(error, DisplayName);
            return false;
        }

        /// <summary>
        /// Sets a property of the item and saves it; the old value is kept when the save fails.
        /// </summary>
        public bool UpdateConfigPropertyValue(string propertyName, object value)
        {
            // An unknown name or a read-only item returns false and changes nothing.
            PropertyInfo property = ConfigPropertyUtils.FindProperty(GetType(), propertyName, true);
            if (property == null || !CanWrite)
            {
                return false;
            }
            // Kept so a failed save can roll the object back.
            object old = property.GetValue(this);
            try
            {
                // If conversion throws, the property was never set and nothing is saved.
                property.SetValue(this, ConfigValueConverter.ConvertValue(value, property.PropertyType));
            }
            catch
            {
                return false;
            }
            if (Save())
            {
                return true;
            }
            // Restores the value so the object does not hold something that was never stored.
            property.SetValue(this, old);
            return false;
        }

        /// <summary>
        /// Sets one of the extended properties and saves the item.
        /// </summary>
        public bool UpdateExtendedPropertyValue(string propertyName, object value)
        {
            if (ExtendedPropertiesPropertyName == null || !CanWrite)
            {
                return false;
            }
            // The stored text is kept so it can be put back if the save fails.
            string old = GetExtendedPropertiesText();
            ConfigComponentPropertiesSet set = GetExtendedConfigProperties();
            // The value is stored as text under its name in the set loaded from the current text,
            // and the whole set is then serialized back.
            set.AddProperty(propertyName, ConfigValueConverter.ToText(value));
            SetExtendedPropertiesText(set.SerializeString);
            if (Save())
            {
                return true;
            }
            SetExtendedPropertiesText(old);
            return false;
        }

        /// <summary>
        /// Drops stored extended values that the configured type no longer has.
        /// </summary>
        public void CleanExtendedProperties()
        {
            // Does nothing when the item has no extended properties or its type cannot be
            // resolved, so stored values are not dropped while the type is unavailable.
            if (ExtendedPropertiesPropertyName == null || GetExtendedConfigurableType() == null)
            {
                return;
            }
            string cleaned = GetExtendedConfigProperties().SerializeString;
            // A null stored value counts as empty, so a null stored text with nothing to keep
            // triggers no save.
            if (cleaned != (GetExtendedPropertiesText() ?? string.Empty))
            {
                SetExtendedPropertiesText(cleaned);
                // The result of the save is not checked here.
                Save();
            }
        }

        public ConfigPropertyFormatter GetPropertyFormatter(string propertyName)
        {
            // A name found in neither the item's own properties nor its extended ones still gets a
            // formatter, using the raw name and marked not required.
            ConfigComponentProperty property = FindAnyProperty(propertyName);
            if (property == null)
            {
                return new ConfigPropertyFormatter(propertyName, false);
            }
            return new ConfigPropertyFormatter(property.DisplayName, property.Requied);
        }

        public string GetPropertyDisplayValue(string propertyName)
        {
            ConfigComponentProperty property = FindAnyProperty(propertyName);
            if (property == null)
            {
                // A fallback to any public property by reflection; a null text becomes empty.
                PropertyInfo pi = GetType().GetProperty(propertyName);
                return pi == null ? string.Empty : ConfigValueConverter.ToText(pi.GetValue(this)) ?? string.Empty;
            }
            return GetPropertyDisplayValue(property);
        }

        /// <summary>
        /// The text a property shows: the name of a linked item, the names of an ID list, the
        /// name of an enum value, Да/Нет for a flag, else the stored text.
        /// </summary>
        public string GetPropertyDisplayValue(ConfigComponentProperty property)
        {
            if (property.IsLink())
            {
                // A link with ID 0 shows as empty; an ID with no item, such as 42, shows as "42".
                int id = property.ValueAsID();
                if (id == 0)
                {
                    return string.Empty;
                }
                ConfigItem item = ConfigManager == null ? null : ConfigManager.Find(property.ConfigType, id);
                return item == null ? id.ToString() : item.DisplayName;
            }
            if (property.IsConfigIDCollection())
            {
                // The list is filled from the property's value, so each ID shows as its item's
                // name or as "#ID".
                ConfigIDCollection collection = new ConfigIDCollection(property.ConfigType, property.PropertyName, this);
                collection.SerializeString = property.PropertyValue;
                return collection.GetFormattedString();
            }
            if (string.IsNullOrEmpty(property.PropertyValue))
            {
                // An empty value shows the property's default as text, or empty when it has none.
                return property.PropertyValueDefault == null ? string.Empty : ConfigValueConverter.ToText(property.PropertyValueDefault);
            }
            // The configured type takes precedence when it is an enum; otherwise the data type is
            // tried.
            Type enumType = property.ConfigType != null && property.ConfigType.IsEnum ? property.ConfigType : (property.DataType.IsEnum ? property.DataType : null);
            if (enumType != null)
            {
                object value = ConfigValueConverter.FromText(property.PropertyValue, enumType);
                // Text that cannot be read as a value of the enum is shown unchanged.
                return value == null ? property.PropertyValue : ConfigValueConverter.EnumName(value);
            }
            if (property.DataType == typeof(bool))
            {
                return (bool)ConfigValueConverter.FromText(property.PropertyValue, typeof(bool)) ? "Да" : "Нет";
            }
            return property.PropertyValue;
        }

        /// <summary>
        /// "n: name, name" for the items that refer to this one, empty when none does.
        /// </summary>
        public string GetReferalString()
        {
            // Without a manager no referrers can be found.
            if (ConfigManager == null)
            {
                return string.Empty;
            }
            ConfigItem[] items = ConfigManager.GetReferalConfigItems(this);
            if (items.Length == 0)
            {
                return string.Empty;
            }
            List<string> names = new List<string>();
            foreach (ConfigItem item in items)
            {
                names.Add(item.GetDevelopmentName());
            }
            // With two referrers the result reads like "2: A [3], B [5]".
            return items.Length + ": " + string.Join(", ", names);
        }

        /// <summary>
        /// Checks the name, the required links, the linked items and the configured type; each
        /// problem is reported as a warning.
        /// </summary>
        public bool Validate()
        {
            // Warnings go out only when a manager is attached, but the result depends only on the
            // error count either way.
            List<string> errors = GetValidationErrors();
            foreach (string error in errors)
            {
                if (ConfigManager != null)
                {
                    ConfigManager.ReportWarning(error, GetDevelopmentName());
                }
            }
            return errors.Count == 0;
        }

        /// <summary>
        /// Collects errors in order: the name, the configured type (missing or unresolvable), then
        /// every own and extended property. A link with ID 0 is an error only when required. Any
        /// other ID, and each ID in an ID list, must name an existing item. Existence checks need a
        /// manager and are skipped without one.
        /// </summary>
        internal List<string> GetValidationErrors()
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrWhiteSpace(DisplayName))
            {
                errors.Add("Не задано наименование");
            }
            if (ExtendedTypePropertyName != null)
            {
                string typeName = GetPropertyText(ExtendedTypePropertyName);
                if (string.IsNullOrWhiteSpace(typeName))
                {
                    errors.Add("Не задан тип объекта");
                }
                else if (GetExtendedConfigurableType() == null)
                {
                    errors.Add("Тип " + typeName + " не найден");
                }
            }
            foreach (ConfigComponentProperty property in GetAllProperties())
            {
                if (property.IsLink())
                {
                    int id = property.ValueAsID();
                    if (id == 0)
                    {
                        if (property.Requied)
                        {
                            errors.Add("Не задано свойство \"" + property.DisplayName + "\"");
                        }
                    }
                    else if (ConfigManager != null && ConfigManager.Find(property.ConfigType, id) == null)
                    {
                        errors.Add("Свойство \"" + property.DisplayName + "\": объект " + id + " не найден");
                    }
                }
                else if (property.IsConfigIDCollection() && ConfigManager != null)
                {
                    foreach (int id in ConfigIDCollection.ParseSerializeString(property.PropertyValue))
                    {
                        if (ConfigManager.Find(property.ConfigType, id) == null)
                        {
                            errors.Add("Свойство \"" + property.DisplayName + "\": объект " + id + " не найден");
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// The type of the items a property refers to, as its [Configurable] attribute gives it.
        /// </summary>
        protected internal virtual Type GetPropertyConfigType(PropertyInfo property)
        {
            // Virtual so a subclass can give a property a different referenced type than its
            // attribute does.
            return ConfigPropertyUtils.GetConfigType(property);
        }

        /// <summary>
        /// The item's own properties followed by its extended properties.
        /// </summary>
        internal List<ConfigComponentProperty> GetAllProperties()
        {
            // Own properties come first and extended ones after; a name present in both appears
            // twice.
            List<ConfigComponentProperty> result = new List<ConfigComponentProperty>();
            ConfigComponentPropertiesSet own = new ConfigComponentPropertiesSet();
            own.Retrieve(this, true);
            result.AddRange(own);
            if (ExtendedPropertiesPropertyName != null)
            {
                result.AddRange(GetExtendedConfigProperties());
            }
            return result;
        }

        /// <summary>
        /// The item's own property wins over an extended one of the same name.
        /// </summary>
        private ConfigComponentProperty FindAnyProperty(string propertyName)
        {
            ConfigComponentPropertiesSet own = new ConfigComponentPropertiesSet();
            own.Retrieve(this, true);
            ConfigComponentProperty property = own.Find(propertyName);
            if (property == null && ExtendedPropertiesPropertyName != null)
            {
                property = GetExtendedConfigProperties().Find(propertyName);
            }
            return property;
        }

        /// <summary>
        /// Property values by name, the extended ones over the item's own; select contexts are
        /// filled from it.
        /// </summary>
        internal GingerContext GetPropertiesContext()
        {
            GingerContext context = new GingerContext();
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                // Own properties are keyed by configuration name and hold their typed values,
                // while extended ones hold their stored text; extended entries with no value are
                // left out.
                context.Add(ConfigPropertyUtils.GetConfigName(property), property.GetValue(this));
            }
            if (ExtendedPropertiesPropertyName != null)
            {
                foreach (ConfigComponentProperty property in GetExtendedConfigProperties())
                {
                    if (property.PropertyValue != null)
                    {
                        context.Add(property.PropertyName, property.PropertyValue);
                    }
                }
            }
            return context;
        }

        /// <summary>
        /// Null when the item has no extended properties.
        /// </summary>
        internal string GetExtendedPropertiesText()
        {
            return GetPropertyText(ExtendedPropertiesPropertyName);
        }

        internal void SetExtendedPropertiesText(string text)
        {
            if (ExtendedPropertiesPropertyName == null)
            {
                return;
            }
            // A missing property name leaves the item unchanged.
            PropertyInfo property = GetType().GetProperty(ExtendedPropertiesPropertyName);
            if (property != null)
            {
                property.SetValue(this, text);
            }
        }

        /// <summary>
        /// Stores values of the extended properties, keeping the stored values of the others.
        /// </summary>
        internal void MergeExtendedValues(IEnumerable<ConfigComponentProperty> values)
        {
            if (ExtendedPropertiesPropertyName == null)
            {
                return;
            }
            // Starting from the currently stored set keeps values that the incoming list does not
            // mention.
            ConfigComponentPropertiesSet set = GetExtendedConfigProperties();
            foreach (ConfigComponentProperty value in values)
            {
                set.AddProperty(value.PropertyName, value.PropertyValue);
            }
            SetExtendedPropertiesText(set.SerializeString);
        }

        private string GetPropertyText(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            // Values are turned into text, so an enum or number type name is read the same way as
            // a string.
            PropertyInfo property = GetType().GetProperty(propertyName);
            return property == null ? null : ConfigValueConverter.ToText(property.GetValue(this));
        }

        internal void ReadRow(DataRow row)
        {
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                string column = ConfigPropertyUtils.GetConfigName(property);
                // Columns missing from the table are skipped, leaving those properties at their
                // current values.
                if (!row.Table.Columns.Contains(column))
                {
                    continue;
                }
                // A deleted row's current values cannot be read from a DataRow, so the original
                // version is used.
                object value = row.RowState == DataRowState.Deleted ? row[column, DataRowVersion.Original] : row[column];
                property.SetValue(this, ConfigValueConverter.ConvertValue(value, property.PropertyType));
            }
        }

        /// <summary>
        /// Writes only the columns whose value differs, so an unchanged item leaves its row
        /// unmodified.
        /// </summary>
        internal void WriteRow(DataRow row)
        {
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                string columnName = ConfigPropertyUtils.GetConfigName(property);
                DataColumn column = row.Table.Columns[columnName];
                if (column == null)
                {
                    continue;
                }
                // Values are converted to the column's type; a null for a column that does not
                // allow DBNull becomes an empty string or the type's default.
                object value = ConfigValueConverter.ToColumnValue(property.GetValue(this), column.DataType);
                if (value == DBNull.Value && !column.AllowDBNull)
                {
                    value = column.DataType == typeof(string) ? (object)string.Empty : ConfigValueConverter.DefaultOf(column.DataType);
                }
                // Object.Equals compares boxed values, so a boxed 5 equals a boxed 5 and no write
                // happens.
                if (!Equals(row[column], value))
                {
                    row[column] = value;
                }
            }
        }

        /// <summary>
        /// Sets the properties named in the context: the item's own first, so that a type named
        /// there decides which extended properties the rest go to.
        /// </summary>
        internal void SetValues(GingerContext context)
        {
            // A null context changes nothing.
            if (context == null)
            {
                return;
            }
            List<ConfigComponentProperty> extended = new List<ConfigComponentProperty>();
            ConfigComponentPropertiesSet rest = new ConfigComponentPropertiesSet();
            foreach (string key in context.Keys)
            {
                if (key == "ID")
                {
                    continue;
                }
                // Own properties are set at once; names that are not own properties are collected
                // as text for the extended set.
                PropertyInfo property = ConfigPropertyUtils.FindProperty(GetType(), key, true);
                if (property != null)
                {
                    property.SetValue(this, ConfigValueConverter.ConvertValue(context[key], property.PropertyType));
                }
                else
                {
                    rest.AddProperty(key, ConfigValueConverter.ToText(context[key]));
                }
            }
            if (rest.Count > 0)
            {
                // Merged only after the loop, once a type name in the context has been set.
                // Nothing is saved here, so the caller must call Save.
                MergeExtendedValues(rest);
            }
        }
    }
}
