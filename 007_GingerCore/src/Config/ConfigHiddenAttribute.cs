using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Hides a type from the type selectors; a derived class shows itself again with
    /// ConfigHidden(false).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class ConfigHiddenAttribute : Attribute
    {
        public ConfigHiddenAttribute() : this(true)
        {
        }

        public ConfigHiddenAttribute(bool hidden)
        {
            Hidden = hidden;
        }

        public bool Hidden { get; }
    }
}
