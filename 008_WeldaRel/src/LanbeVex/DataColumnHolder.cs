using System.Data;


namespace LanbeVex
{
    /// <summary>
    /// Wraps a DataColumn so that a list control shows its label through ToString.
    /// </summary>
    public class DataColumnHolder
    {
        private DataColumn _column;

        public DataColumnHolder(DataColumn column)
        {
            _column = column;
        }

        /// <summary>
        /// The data column that is held by this object.
        /// </summary>
        public DataColumn DataColumn
        {
            get { return _column; }
        }

        /// <summary>
        /// Returns the caption, or if the caption is not specified, the column name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null column shows as an empty entry instead of throwing.
            if (_column == null) return string.Empty;
            if (string.IsNullOrEmpty(_column.Caption)) return _column.ColumnName;
            return _column.Caption;
        }
    }
}
