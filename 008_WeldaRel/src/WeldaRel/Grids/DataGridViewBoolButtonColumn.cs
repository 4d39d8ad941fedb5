using System.Windows.Forms;

namespace WeldaRel.Grids
{
    /// <summary>
    /// Column of a yes/no field that is protected from a stray click: the value shows as text
    /// and is changed through the cell's edit button (CellContentClick).
    /// </summary>
    public class DataGridViewBoolButtonColumn : DataGridViewColumn
    {
        public DataGridViewBoolButtonColumn()
            : base(new DataGridViewBoolButtonCell())
        {
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
    }
}
