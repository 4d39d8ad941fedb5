using System;

namespace GingerCore
{
    /// <summary>
    /// A public method a script or a menu item may call; DisplayName is the text offered to the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ScriptableMethodAttribute : Attribute
    {
        public ScriptableMethodAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }
}
