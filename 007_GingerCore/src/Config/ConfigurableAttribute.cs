using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Marks a property whose value the configuration sets; the type, where given, is the kind of
    /// configuration item the property refers to by ID (or the enum, serial object or properties
    /// set it holds). On a method: one a menu item may call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class ConfigurableAttribute : Attribute
    {
        public Type ConfigItemType { get; }

        public ConfigurableAttribute()
        {
        }

        public ConfigurableAttribute(Type configItemType)
        {
            ConfigItemType = configItemType;
        }

        public AccessMode Access { get; set; }

        /// <summary>
        /// Position in the editors; properties of equal order are sorted by name.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Name of a public method of the configuration item that lists the allowed values.
        /// </summary>
        public string GetValuesMethod { get; set; }

        /// <summary>
        /// The value must be one of those GetValuesMethod lists.
        /// </summary>
        public bool GetValuesExactly { get; set; }

        /// <summary>
        /// Name of a public method of the configuration item run after the value changes.
        /// </summary>
        public string InvokeOnChange { get; set; }

        /// <summary>
        /// Name of the property that receives the short type name of the item chosen here.
        /// </summary>
        public string TypeNameStore { get; set; }
    }
}
