/*
 * A button column whose cells all draw the single Image set on the column.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class DataGridViewImageButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonColumn()
        {
            CellTemplate = new DataGridViewImageButtonCell();
        }

        public Image Image { get; set; }
    }
}
