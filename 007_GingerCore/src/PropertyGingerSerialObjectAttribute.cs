using System;

namespace GingerCore
{
    /// <summary>
    /// Marks a property whose value is the serialized text of an IGingerSerialObject of the
    /// given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyGingerSerialObjectAttribute : Attribute
    {
        public PropertyGingerSerialObjectAttribute(Type serialObjectType)
        {
            SerialObjectType = serialObjectType;
        }

        public Type SerialObjectType { get; private set; }
    }
}
