/*
 * Contract for a control that exposes a fixed width and signals when it changes.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    public interface IFixedWidthControl
    {
        int FixedWidth { get; }
        event EventHandler FixedWidthChanged;
    }
}
