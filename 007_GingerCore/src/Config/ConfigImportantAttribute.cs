using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The property gets a column of its own in the lists of configuration items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigImportantAttribute : Attribute
    {
    }
}
