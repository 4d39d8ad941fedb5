/*
 * A display name for a property or field; ReflectionUtils.PropertyDisplayName reads it before any
 * DisplayNameAttribute.
 */
using System;

namespace GingerCore
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyDisplayNameAttribute : Attribute
    {
        public PropertyDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }
}
