using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The method a command chosen for this property must have.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigCommandMethodAttribute : Attribute
    {
        public ConfigCommandMethodAttribute(CommandMethod method)
        {
            Method = method;
        }

        public CommandMethod Method { get; }
    }
}
