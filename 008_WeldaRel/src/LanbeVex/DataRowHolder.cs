using System;
using System.Data;

namespace LanbeVex
{
    /// <summary>
    /// Wraps a DataRow so that a list control shows the value of a single column through ToString.
    /// </summary>
    public class DataRowHolder
    {
        private DataRow _row;
        private int _columnIndex;

        /// <summary>
        /// The constructor getting the row and the index ofd the column that shall be displayed.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="displayColumnIndex"></param>
        public DataRowHolder(DataRow row, int displayColumnIndex)
        {
            _row = row;
            _columnIndex = displayColumnIndex;
            // A negative index becomes 0. An index that is too large is handled in ToString.
            if (_columnIndex < 0) _columnIndex = 0;
        }

        /// <summary>
        /// The data row that is hold by this object.
        /// </summary>
        public DataRow Row
        {
            get { return _row; }
        }

        /// <summary>
        /// Returns the tring value of the displayable column.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (_row == null) return "Row missing";
            // Reading the values of a deleted row throws, so the row state is checked before any
            // column is read.
            if (_row.RowState == DataRowState.Deleted) return "Row deleted";
            if (_row.RowState == DataRowState.Detached) return "Row detached";
            // An index past the last column falls back to the first column. For example, index 5
            // on a three-column table shows column 0.
            if (_row.Table.Columns.Count <= _columnIndex)
            {
                return Row[0].ToString();
            }
            return _row[_columnIndex].ToString();
        }
    }
}
