using System;

namespace GingerCore
{
    /// <summary>
    /// Whether the user may change the property where it is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyEditableAttribute : Attribute
    {
        public PropertyEditableAttribute(bool editable)
        {
            Editable = editable;
        }

        public bool Editable { get; }
    }
}
