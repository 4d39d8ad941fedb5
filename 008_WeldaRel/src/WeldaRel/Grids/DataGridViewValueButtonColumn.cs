/*
 * A button column that uses DataGridViewValueButtonCell as its template and holds two boolean
 * settings.
 */
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class DataGridViewValueButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewValueButtonColumn()
        {
            CellTemplate = new DataGridViewValueButtonCell();
        }

        public bool EmptyIfDBNull { get; set; }

        public bool EmptyIfTextEmpty { get; set; }
    }
}
