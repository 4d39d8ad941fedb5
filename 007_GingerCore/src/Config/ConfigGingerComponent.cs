using System;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// A component: the type the program creates (by name) and the values of its
    /// [Configurable] properties.
    /// </summary>
    public class ConfigGingerComponent : ConfigItem
    {
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IGingerComponent)), ConfigImportant]
        [PropertyDisplayName("Тип компонента")]
        public string ComponentType { get; set; }

        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ComponentType]"), ConfigOptional]
        [PropertyDisplayName("Свойства компонента")]
        public string ComponentProperties { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ComponentType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ComponentProperties); }
        }

        /// <summary>
        /// The component type; its assembly is loaded by the first segment of the name if needed.
        /// </summary>
        public Type GetComponentType()
        {
            return GetExtendedConfigurableType();
        }

        /// <summary>
        /// True when the component has user properties the user may edit.
        /// </summary>
        public bool HaveUserPropertiesEditable()
        {
            Type type = GetComponentType();
            if (type == null)
            {
                return false;
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                UserPropertyAttribute attr = ConfigPropertyUtils.GetAttribute<UserPropertyAttribute>(property);
                if (attr != null && attr.Editable)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
