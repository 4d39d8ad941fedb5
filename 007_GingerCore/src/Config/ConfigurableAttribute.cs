using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Marks a property whose value the configuration sets; the type, where given, is the kind of
    /// configuration item the property refers to by ID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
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
    }
}
