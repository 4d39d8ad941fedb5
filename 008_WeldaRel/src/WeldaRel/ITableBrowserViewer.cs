/*
 * Contract for a grid viewer tied to a table controller ID that can reset and refresh the grid,
 * locate a row by key and refresh one item.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public interface ITableBrowserViewer
    {
        int TableControllerID { get; }

        void ResetGrid();

        void RefreshGrid();

        void Locate(object keyValue);

        void RefreshItem(object keyValue);
    }
}
