/*
 * A column whose cells are expandable cells; HideExpandButton removes their expand button and its
 * width.
 */
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class DataGridViewExpandableColumn : DataGridViewColumn
    {
        public DataGridViewExpandableColumn() : base()
        {
            this.CellTemplate = new DataGridViewExpandableCell();   
        }

        public bool HideExpandButton { get; set; }
    }
}
