using System;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// An enum as a table for list controls: one row per value with its number (Key) and its
    /// name (Name); aliases of a value give one row.
    /// </summary>
    public class EnumWrapper : DataTable
    {
        public const string KeyColumnName = "Key";
        public const string NameColumnName = "Name";

        public EnumWrapper(Type enumType)
        {
            if (enumType == null || !enumType.IsEnum)
            {
                throw new ArgumentException("Тип не является перечислением", "enumType");
            }
            TableName = enumType.Name;
            Columns.Add(KeyColumnName, typeof(int));
            Columns.Add(NameColumnName, typeof(string));
            foreach (object member in Enum.GetValues(enumType))
            {
                int key = Convert.ToInt32(member);
                if (IndexOf(key) < 0)
                {
                    Rows.Add(key, ReflectionUtils.GetEnumName(enumType, member));
                }
            }
            AcceptChanges();
        }

        /// <summary>
        /// The index of the member with the number, or -1.
        /// </summary>
        public int IndexOf(int key)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                if ((int)Rows[i][KeyColumnName] == key)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
