/*
 * Minimal main-form contract that exposes only the closing of a hosted control.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public interface IGingerMainForm
    {
        void CloseControl(Control c);
    }
}
