using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The property may be reset; Value is what it is reset to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigDisposableAttribute : Attribute
    {
        public ConfigDisposableAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
