using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Shows any controls put into it as a visual element (a tab of the main window).
    /// </summary>
    public class VisualControlHolder : UserControl, IVisualGingerElement
    {
        public string Caption { get; set; }

        public bool Closeable { get; set; } = true;

        public void Release()
        {
        }
    }
}
