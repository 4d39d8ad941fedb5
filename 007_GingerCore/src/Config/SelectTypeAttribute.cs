using System;

namespace GingerCore.Config
{
    /// <summary>
    /// A string property holding a type name chosen among the types derived from Type, or a file
    /// name chosen with FileFilter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SelectTypeAttribute : Attribute
    {
        public SelectTypeAttribute(Type type)
        {
            Type = type;
        }

        public SelectTypeAttribute(string fileFilter)
        {
            FileFilter = fileFilter;
        }

        public Type Type { get; }
        public string FileFilter { get; }
    }
}
