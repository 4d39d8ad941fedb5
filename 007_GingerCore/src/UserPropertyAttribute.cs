using System;

namespace GingerCore
{
    /// <summary>
    /// A property kept in the user's settings; Editable ones the user may change.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UserPropertyAttribute : Attribute
    {
        public UserPropertyAttribute(bool editable)
        {
            Editable = editable;
        }

        public bool Editable { get; }
    }
}
