/*
 * Contract for a control that can move focus to its starting point.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public interface IFocusingControl
    {
        void SetFocusToBegin();
    }
}
