/*
 * Keeps DataColumnInfo entries keyed by column name, matched without regard to case under the
 * current culture. Entries are kept sorted, so ToArray and ExtractCalculatedColumns return them in
 * name order. The indexer never fails: an unknown name yields a fresh default entry that is not
 * stored. Add keeps the first entry for a name, while Merge can replace existing entries.
 */
using System;
using System.Collections.Generic;

namespace LanbeVex
{
    public class DataColumnInfoSet
    {
        SortedDictionary<string, DataColumnInfo> _dict;
        /// <summary>
        /// The default entry is new on each call, so changes made to it are lost unless it is
        /// passed to Add.
        /// </summary>
        private DataColumnInfo getInfo(string columnName)
        {
            if (_dict.ContainsKey(columnName))
            {
                return _dict[columnName];
            }
            return new DataColumnInfo(columnName);
        }

        public DataColumnInfoSet()
        {
            _dict = new SortedDictionary<string, DataColumnInfo>(StringComparer.CurrentCultureIgnoreCase);
        }

        public void Add(DataColumnInfo info)
        {
            // A duplicate name such as "PRICE" after "Price" is ignored, and the earlier entry
            // stays.
            if (_dict.ContainsKey(info.ColumnName)) return;
            _dict.Add(info.ColumnName, info);
        }

        public DataColumnInfo this[string columnName]
        {
            get
            {
                return getInfo(columnName);
            }
        }

        public void Clear()
        {
            _dict.Clear();
        }

        public DataColumnInfo[] ToArray()
        {
            List<DataColumnInfo> buffer = new List<DataColumnInfo>(_dict.Keys.Count);
            foreach (string columnName in _dict.Keys)
            {
                buffer.Add(_dict[columnName]);
            }
            return buffer.ToArray();
        }

        public int ItemsCount
        {
            get
            {
                return _dict.Keys.Count;
            }
        }

        /// <summary>
        /// With overWrite false the existing entries win; with true, entries from addedSet replace
        /// them. The instances themselves are shared between both sets.
        /// </summary>
        public void Merge(DataColumnInfoSet addedSet, bool overWrite)
        {
            DataColumnInfo[] addedColumns = addedSet.ToArray();
            for (int i = 0; i < addedColumns.Length; i++)
            {
                if (_dict.ContainsKey(addedColumns[i].ColumnName))
                {
                    if (overWrite)
                    {
                        _dict[addedColumns[i].ColumnName] = addedColumns[i];
                    }
                }
                else
                {
                    _dict.Add(addedColumns[i].ColumnName, addedColumns[i]);
                }
            }
        }

        /// <summary>
        /// Returns true at the first entry whose Total is non-empty.
        /// </summary>
        public bool HasTotal()
        {
            foreach(string columnName in _dict.Keys)
            {
                if (!string.IsNullOrEmpty(_dict[columnName].Total))
                {
                    return true;
                }
            }
            return false;
        }

        public DataColumnInfo[] ExtractCalculatedColumns()
        {
            List<DataColumnInfo> buffer = new List<DataColumnInfo>();
            foreach (string columnName in _dict.Keys)
            {
                if (_dict[columnName].Calculated)
                {
                    buffer.Add(_dict[columnName]);
                }
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// Unlike the indexer, this reports whether an entry is actually stored.
        /// </summary>
        public bool InfoExists(string columnName)
        {
            return _dict.ContainsKey(columnName);
        }
    }
}
