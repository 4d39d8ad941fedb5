using System;

namespace GingerCore
{
    /// <summary>
    /// The value a property takes when the configuration gives none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyDefaultValueAttribute : Attribute
    {
        public PropertyDefaultValueAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
