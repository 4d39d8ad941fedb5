using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GingerCore
{
    /// <summary>
    /// A table controller's rows as a list of DataRows: values come from the data fields, so
    /// virtual fields show and sort like columns. The list follows the table's filter and is
    /// rebuilt when the data changes.
    /// </summary>
    public class GingerDataRowsView : GingerDataView
    {
        private List<DataRow> _rows;

        public GingerDataRowsView(IDataTableController controller) : base(controller)
        {
        }

        private List<DataRow> Rows
        {
            get
            {
                if (_rows == null)
                {
                    _rows = BuildRows();
                }
                return _rows;
            }
        }

        protected override int RowsCount
        {
            get { return Rows.Count; }
        }

        protected override DataRow RowAt(int index)
        {
            return Rows[index];
        }

        protected override int IndexOfRow(DataRow row)
        {
            return Rows.IndexOf(row);
        }

        protected override void InvalidateRows()
        {
            _rows = null;
        }

        protected override void ApplyOrder()
        {
            InvalidateRows();
        }

        /// <summary>
        /// The rows the table's view passes, ordered by the sort field's values.
        /// </summary>
        protected virtual List<DataRow> BuildRows()
        {
            List<DataRow> rows = new List<DataRow>(View.Count);
            foreach (DataRowView rowView in View)
            {
                rows.Add(rowView.Row);
            }
            return OrderRows(rows);
        }

        /// <summary>
        /// Orders rows by the sort field, keeping the order of equal ones.
        /// </summary>
        protected List<DataRow> OrderRows(List<DataRow> rows)
        {
            DataField field = string.IsNullOrEmpty(SortFieldName) ? null : DataFields.Find(SortFieldName);
            if (field == null)
            {
                return rows;
            }
            Comparer<object> comparer = Comparer<object>.Create(DataKey.Compare);
            if (SortDescendant)
            {
                return rows.OrderByDescending(r => field.GetValue(r), comparer).ToList();
            }
            return rows.OrderBy(r => field.GetValue(r), comparer).ToList();
        }
    }
}
