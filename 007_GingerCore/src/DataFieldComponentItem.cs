/*
 * Stores a component's ID as an int and shows it by the component's display name, found through
 * the configuration manager of the field set's application manager. TypeForFilter is settled from
 * an assembly-qualified name via FilterTypeName or set directly, and falls back to object in both
 * cases. The display lookup itself always searches by TypeForSelect.
 */
using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field holding the ID of a configured component whose class is, derives from or
    /// implements TypeForFilter; shown by the component's name.
    /// </summary>
    [ConfigDisplayName("Компонент")]
    [ConfigDescription("Поле со ссылкой на компонент конфигурации заданного типа")]
    public class DataFieldComponentItem : DataField
    {
        /// <summary>
        /// Starts as object so TypeForFilter and FilterTypeName never see a null type.
        /// </summary>
        private Type _typeForFilter = typeof(object);

        public DataFieldComponentItem()
        {
            ValueType = GingerValueType.Int;
            EditRule = DataFieldEditRule.SelectDirectView;
        }

        /// <summary>
        /// The class or interface the component must be of.
        /// </summary>
        [Configurable]
        public string FilterTypeName
        {
            get { return _typeForFilter.AssemblyQualifiedName; }
            // When the name does not resolve to a type, the filter resets to object rather than
            // keeping the previous type.
            set { _typeForFilter = ReflectionUtils.FindTypeInDomain(value, true, true) ?? typeof(object); }
        }

        public Type TypeForSelect
        {
            get { return typeof(ConfigGingerComponent); }
        }

        public Type TypeForFilter
        {
            get { return _typeForFilter; }
            set { _typeForFilter = value ?? typeof(object); }
        }

        public ConfigurationManager ConfigManager
        {
            get
            {
                // The field is not yet attached to a field set with an application manager, so
                // GetDisplayValue falls back to the raw value text.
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
            // An ID of 0 or less, no manager, or a formattable field skips the lookup; for example
            // an ID of 7 with a manager goes on to the search below.
            if (id <= 0 || manager == null || IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            // The search is by TypeForSelect, not TypeForFilter; an ID with no matching item shows
            // the base text instead of failing.
            ConfigItem item = manager.Find(TypeForSelect, id);
            return item == null ? base.GetDisplayValue(value) : item.DisplayName;
        }
    }
}
