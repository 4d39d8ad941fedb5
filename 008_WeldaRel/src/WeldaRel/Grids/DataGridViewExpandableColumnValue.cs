/*
 * An immutable value holding the row's raw value, its expand state and its icon, which the grid
 * passes to each expandable cell for painting.
 */
using System.Drawing;
using GingerCore;

namespace WeldaRel.Grids
{
    public class DataGridViewExpandableColumnValue
    {
        public DataGridViewExpandableColumnValue(object value, DataGridViewExpandableCellState state, Image image)
        {
            Value = value;
            ExpandState = state;
            Image = image;
        }

        public object Value { get; }        
        public DataGridViewExpandableCellState ExpandState { get; }
        public Image Image { get; }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// A null or DBNull value shows as an empty label.
        /// </summary>
        public string ToDisplayValue()
        {
            if (ValueUtils.IsNullOrDBNull(Value))
                return string.Empty;
            return Value.ToString();                
        }

        /// <summary>
        /// No value, notExpandable and no image: the cell draws only an empty label, with no button
        /// or icon.
        /// </summary>
        public static DataGridViewExpandableColumnValue GetEmpty()
        {
            return new DataGridViewExpandableColumnValue(null, DataGridViewExpandableCellState.notExpandable, null);
        }

    }
}
