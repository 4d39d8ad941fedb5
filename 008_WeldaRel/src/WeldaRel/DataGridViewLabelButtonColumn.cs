/*
 * Grid column whose cells are created from a DataGridViewLabelButtonCell template.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public class DataGridViewLabelButtonColumn: DataGridViewColumn
    {
        public DataGridViewLabelButtonColumn() : base()
        {
            CellTemplate = new DataGridViewLabelButtonCell();
        }
    }
}
