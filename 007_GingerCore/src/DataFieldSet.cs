using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// The ordered fields of a list or table. Names are looked up without case. A set made with
    /// an application manager is managed: its fields can reach configuration and entities.
    /// </summary>
    public class DataFieldSet : IEnumerable<DataField>
    {
        private readonly List<DataField> _fields = new List<DataField>();

        public DataFieldSet()
        {
            IsReOrdable = true;
        }

        public DataFieldSet(GingerAppManager appManager) : this()
        {
            AppManager = appManager;
        }

        public GingerAppManager AppManager { get; private set; }

        public bool IsManaged
        {
            get { return AppManager != null; }
        }

        /// <summary>
        /// The user may change the order of the set's columns.
        /// </summary>
        public bool IsReOrdable { get; set; }

        public int Count
        {
            get { return _fields.Count; }
        }

        public DataField this[int index]
        {
            get { return _fields[index]; }
        }

        public bool HasVirtualFields
        {
            get { return _fields.Exists(f => f.IsVirtual); }
        }

        public void Add(DataField field)
        {
            if (field == null)
            {
                return;
            }
            field.FieldSet = this;
            _fields.Add(field);
        }

        private bool Remove(DataField field)
        {
            if (!_fields.Remove(field))
            {
                return false;
            }
            if (field.FieldSet == this)
            {
                field.FieldSet = null;
            }
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(_fields[index]);
        }

        public void Clear()
        {
            foreach (DataField field in _fields)
            {
                if (field.FieldSet == this)
                {
                    field.FieldSet = null;
                }
            }
            _fields.Clear();
        }

        private int IndexOf(string fieldName)
        {
            return _fields.FindIndex(f => string.Equals(f.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public DataField Find(string fieldName)
        {
            int index = IndexOf(fieldName);
            return index < 0 ? null : _fields[index];
        }

        public bool Contains(string fieldName)
        {
            return IndexOf(fieldName) >= 0;
        }

        /// <summary>
        /// A set with copies of every field, for the same application manager.
        /// </summary>
        public DataFieldSet Clone()
        {
            DataFieldSet clone = new DataFieldSet(AppManager);
            clone.IsReOrdable = IsReOrdable;
            foreach (DataField field in _fields)
            {
                clone.Add(field.Clone());
            }
            return clone;
        }

        /// <summary>
        /// The field marked IsMain, or null.
        /// </summary>
        public DataField GetMainField()
        {
            return _fields.Find(f => f.IsMain);
        }

        /// <summary>
        /// The named field when a name is given, the main field otherwise.
        /// </summary>
        public DataField GetMainField(string fieldName)
        {
            if (!string.IsNullOrWhiteSpace(fieldName))
            {
                return Find(fieldName);
            }
            return GetMainField();
        }

        /// <summary>
        /// The first field that chooses the row's image, or null.
        /// </summary>
        public DataField GetRowImageField()
        {
            return _fields.Find(f => f.IsRowImageResource);
        }

        public List<DataField> GetAppContextSenderFields()
        {
            return _fields.FindAll(f => f.IsAppContextSender);
        }

        public string[] GetAppContextSenderFieldNames()
        {
            return GetAppContextSenderFields().ConvertAll(f => f.FieldName).ToArray();
        }

        /// <summary>
        /// Replaces the fields with one per column of the table, read-only unless editable is
        /// asked and the column allows writing.
        /// </summary>
        public void RetrieveDataTable(DataTable table, bool editable)
        {
            Clear();
            if (table == null)
            {
                return;
            }
            foreach (DataColumn column in table.Columns)
            {
                DataField field = DataField.Create(column);
                field.Editable = editable && field.Editable;
                field.EditableInList = field.Editable;
                Add(field);
            }
        }

        /// <summary>
        /// Replaces the fields with those of the table's columns: a copy of the field a column is
        /// already mapped to, or a new field that the column is then mapped to.
        /// </summary>
        public void ParseTable(DataTable table)
        {
            Clear();
            if (table == null)
            {
                return;
            }
            foreach (DataColumn column in table.Columns)
            {
                DataField mapped = DataUtils.GetMappedDataField(column);
                if (mapped == null)
                {
                    DataField field = DataField.Create(column);
                    Add(field);
                    DataUtils.MapDataField(column, field);
                }
                else
                {
                    DataField copy = mapped.Clone();
                    copy.Column = column;
                    Add(copy);
                }
            }
        }

        /// <summary>
        /// Lets go of the fields and of the application manager.
        /// </summary>
        public void Release()
        {
            Clear();
            AppManager = null;
        }

        public DataField[] ToArray()
        {
            return _fields.ToArray();
        }

        /// <summary>
        /// The fields as a list (a copy).
        /// </summary>
        public static explicit operator List<DataField>(DataFieldSet fields)
        {
            return fields == null ? null : new List<DataField>(fields._fields);
        }

        public IEnumerator<DataField> GetEnumerator()
        {
            return _fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _fields.GetEnumerator();
        }
    }
}
