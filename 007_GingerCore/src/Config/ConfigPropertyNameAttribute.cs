using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The name the property's value is stored under in the configuration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigPropertyNameAttribute : Attribute
    {
        public ConfigPropertyNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
