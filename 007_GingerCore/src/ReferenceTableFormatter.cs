using System.Collections.Generic;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// Shows the key of a row of a table controller by the row's display column. The table is
    /// read once and again when a key is not in it.
    /// </summary>
    public class ReferenceTableFormatter : BaseFormatter
    {
        private readonly DataFieldReferenceTable _field;
        private readonly HashSet<string> _missing = new HashSet<string>();
        private DataTable _table;

        public ReferenceTableFormatter(DataFieldReferenceTable field)
        {
            _field = field;
        }

        public override string GetDisplayValue(object value)
        {
            if (ValueUtils.IsNullOrDBNull(value))
            {
                return string.Empty;
            }
            string key = ValueUtils.ValueToString(value);
            if (_table == null)
            {
                _table = _field.GetReferenceTable();
            }
            DataRow row = _field.FindRow(_table, value);
            if (row == null && _missing.Add(key))
            {
                _table = _field.GetReferenceTable();
                row = _field.FindRow(_table, value);
            }
            if (row == null || row.Table.Columns.IndexOf(_field.DisplayFieldName) < 0)
            {
                return key;
            }
            _missing.Remove(key);
            return ValueUtils.ValueToString(row[_field.DisplayFieldName]);
        }
    }
}
