/*
 * Event data naming the Windows Forms control an event concerns, fixed at construction.
 */
using System;
using System.Windows.Forms;

namespace LanbeVex
{
    public class DMControlEventArgs : EventArgs
    {
        public DMControlEventArgs(Control control)
        {
            Control = control;
        }

        public Control Control { get; }
    }
}
