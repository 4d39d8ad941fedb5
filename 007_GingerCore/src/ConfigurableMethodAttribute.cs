using System;

namespace GingerCore
{
    /// <summary>
    /// A public method of a configured object that a menu item may call; DisplayName is the text offered to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConfigurableMethodAttribute : Attribute
    {
        public ConfigurableMethodAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }
}
