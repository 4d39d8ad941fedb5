/*
 * A focusing control that also exposes the reference book it works with.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public interface IReferenceControl : IFocusingControl
    {
        GingerCore.IReferenceBook ReferenceBook { get; }
    }
}
