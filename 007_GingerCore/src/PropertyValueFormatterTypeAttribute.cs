using System;

namespace GingerCore
{
    /// <summary>
    /// Names the IGingerFormatter that shows the property's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyValueFormatterTypeAttribute : Attribute
    {
        public PropertyValueFormatterTypeAttribute(Type formatterType)
        {
            FormatterType = formatterType;
        }

        public Type FormatterType { get; private set; }
    }
}
