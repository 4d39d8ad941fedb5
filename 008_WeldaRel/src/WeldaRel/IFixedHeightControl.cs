/*
 * Contract for a control that exposes a fixed height and signals when it changes.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    public interface IFixedHeightControl
    {
        int FixedHeight { get; }
        event EventHandler FixedHeightChanged;
    }
}
