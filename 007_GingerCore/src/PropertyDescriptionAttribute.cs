/*
 * A description for a property or field; ReflectionUtils.PropertyDescription reads it before any
 * DescriptionAttribute.
 */
using System;

namespace GingerCore
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyDescriptionAttribute : Attribute
    {
        public PropertyDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
