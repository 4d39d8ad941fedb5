using System;

namespace GingerCore
{
    /// <summary>
    /// A property stored in a database column, named FieldName or, when that is empty, like the
    /// property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DBReflectedAttribute : Attribute
    {
        public DBReflectedAttribute()
        {
        }

        public DBReflectedAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}
