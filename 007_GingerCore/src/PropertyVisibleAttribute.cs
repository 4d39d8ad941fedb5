using System;

namespace GingerCore
{
    /// <summary>
    /// Whether the property is shown among an object's properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyVisibleAttribute : Attribute
    {
        public PropertyVisibleAttribute(bool visible)
        {
            Visible = visible;
        }

        public bool Visible { get; }
    }
}
