/*
 * Stores the ID of a configuration item as an int and shows it by the item's display name, found
 * through the configuration manager of the field set's application manager. ConfigType, set
 * directly or by assembly-qualified name, is the type the display lookup searches.
 */
using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field holding the ID of a configuration item of ConfigType, shown by the item's name.
    /// </summary>
    [ConfigDisplayName("Элемент конфигурации")]
    [ConfigDescription("Поле со ссылкой на элемент конфигурации")]
    public class DataFieldConfigItem : DataField
    {
        /// <summary>
        /// Defaults to the ConfigItem base type, so lookups search all configuration items until a
        /// narrower type is set.
        /// </summary>
        private Type _configType = typeof(ConfigItem);

        public DataFieldConfigItem()
        {
            ValueType = GingerValueType.Int;
        }

        [Configurable]
        public string ConfigTypeName
        {
            get { return _configType.AssemblyQualifiedName; }
            // A name that does not resolve resets the type to ConfigItem instead of keeping the
            // earlier type.
            set { _configType = ReflectionUtils.FindTypeInDomain(value, true, true) ?? typeof(ConfigItem); }
        }

        public Type ConfigType
        {
            get { return _configType; }
            set { _configType = value ?? typeof(ConfigItem); }
        }

        /// <summary>
        /// The condition the offered items must meet, in the configuration's filter syntax.
        /// </summary>
        [Configurable]
        public string SelectFilter { get; set; }

        public ConfigurationManager ConfigManager
        {
            get
            {
                // The field is detached or lacks an application manager, so display falls back to
                // the base text.
                if (FieldSet == null || FieldSet.AppManager == null)
                {
                    return null;
                }
                return FieldSet.AppManager.ConfigManager;
            }
        }

        public override Type DataType
        {
            get { return typeof(int); }
        }

        public override string GetDisplayValue(object value)
        {
            int id = ValueUtils.ValueAsInteger(value, 0);
            ConfigurationManager manager = ConfigManager;
            // A non-positive ID, a missing manager or a formattable field keeps the base display;
            // for example an ID of 0 never reaches the lookup.
            if (id <= 0 || manager == null || IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            // An ID with no item of ConfigType shows the base text rather than an empty name.
            ConfigItem item = manager.Find(ConfigType, id);
            return item == null ? base.GetDisplayValue(value) : item.DisplayName;
        }
    }
}
