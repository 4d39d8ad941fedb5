/*
 * Contract for a user control with an editable display name and description, a change notice and a
 * first control to focus.
 */
using System;

namespace LanbeVex
{
    public interface IDMUserControl
    {
        String DisplayName { get; set; }

        String Description { get; set; }

        event EventHandler DisplayNameChanged;

        System.Windows.Forms.Control GetFirstFocusControl();
    }
}
