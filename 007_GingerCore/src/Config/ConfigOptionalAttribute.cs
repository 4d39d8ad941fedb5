using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The property may stay empty; validation does not require it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigOptionalAttribute : Attribute
    {
    }
}
