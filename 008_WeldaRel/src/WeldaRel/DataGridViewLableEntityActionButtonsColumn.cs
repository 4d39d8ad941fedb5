/*
 * Grid column that creates entity action button cells and holds the three flags those cells read
 * to decide which buttons to lay out, draw and answer keys for.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public class DataGridViewLableEntityActionButtonsColumn : DataGridViewColumn
    {
        public DataGridViewLableEntityActionButtonsColumn() : base()
        {
            CellTemplate = new DataGridViewLableEntityActionButtonCell();
        }

        public bool AllowNew { get; set; }
        public bool AllowSelect { get; set; }
        public bool AllowDismiss { get; set; }
    }
}
