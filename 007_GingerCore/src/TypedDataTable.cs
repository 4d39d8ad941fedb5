using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace GingerCore
{
    /// <summary>
    /// A table of objects: one column for each public property of a simple type, one row for each
    /// object added. The table keeps the objects, so a row gives back its object and an object
    /// changed in code writes its values back to its row.
    /// </summary>
    public class TypedDataTable<T> : DataTable where T : class
    {
        private readonly List<PropertyInfo> _properties = new List<PropertyInfo>();
        private readonly Dictionary<DataRow, T> _objects = new Dictionary<DataRow, T>();

        public TypedDataTable() : base(typeof(T).Name)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid))
                {
                    Columns.Add(property.Name, type);
                    _properties.Add(property);
                }
            }
            TableCleared += TypedDataTable_TableCleared;
            RowDeleting += TypedDataTable_RowDeleting;
        }

        public DataRow Add(T item)
        {
            DataRow row = NewRow();
            FillRow(row, item);
            Rows.Add(row);
            _objects[row] = item;
            return row;
        }

        public T GetObject(DataRow row)
        {
            T item;
            if (row != null && _objects.TryGetValue(row, out item))
            {
                return item;
            }
            return null;
        }

        public T GetObject(int index)
        {
            if (index < 0 || index >= Rows.Count)
            {
                return null;
            }
            return GetObject(Rows[index]);
        }

        /// <summary>
        /// Writes the object's values to its row; false when the object is not in the table.
        /// </summary>
        public bool UpdateFromObject(T item)
        {
            foreach (KeyValuePair<DataRow, T> pair in _objects)
            {
                if (ReferenceEquals(pair.Value, item))
                {
                    FillRow(pair.Key, item);
                    return true;
                }
            }
            return false;
        }

        private void FillRow(DataRow row, T item)
        {
            foreach (PropertyInfo property in _properties)
            {
                row[property.Name] = property.GetValue(item, null) ?? DBNull.Value;
            }
        }

        private void TypedDataTable_TableCleared(object sender, DataTableClearEventArgs e)
        {
            _objects.Clear();
        }

        private void TypedDataTable_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            _objects.Remove(e.Row);
        }
    }
}
