using System.Windows.Forms;

namespace WeldaRel.Grids
{
    /// <summary>
    /// Column of a yes/no field that is protected from a stray click: the value shows as the text
    /// of a button, and the button (CellContentClick) leads to the field's editor.
    /// </summary>
    public class DataGridViewBoolButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewBoolButtonColumn()
        {
            CellTemplate = new DataGridViewBoolButtonCell();
            FlatStyle = FlatStyle.Popup;
        }
    }
}
