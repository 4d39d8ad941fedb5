using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public enum DataGridViewExpandableCellState
    {
        /// <summary>
        /// Zero means the cell has no expand or collapse state.
        /// </summary>
        notExpandable = 0,		/*Ячейка не раскрываемая*/
        expanded = 1,			/*Ячейка находится в раскрытом состоянии*/
        collapsed = 2			/*Ячейка находится в закрытом состоянии*/
    }
}
