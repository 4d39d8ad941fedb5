/*
 * Contract for a main window that shows, replaces and closes controls in tabs. It finds tabs by
 * window type and object ID or by control type, and places controls in side panels, separate views
 * or tool windows. Removals are reported through an event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public interface IDMMainForm
    {
        void ShowControl(Control c, String caption, Boolean allowClose, Image image);

        /// <summary>
        /// Same as the overload above, but without an image.
        /// </summary>
        void ShowControl(Control c, String caption, Boolean allowClose);

        void ShowControlSeparate(Control c, String caption, Image image);

        void ReplaceControl(Control newControl, Control existControl, String caption, Boolean allowClose, Image image);

        /// <summary>
        /// Same as the overload above, but without an image.
        /// </summary>
        void ReplaceControl(Control newControl, Control existControl, String caption, Boolean allowClose);

        void CloseControl(Control c);

        Control GetSelectedControl();

        Control GetControlFromRight(Type controlType);

        IDMTab FindTabByID(int winTypeID, int objectID);

        IDMTab FindTabWithTypeOfControl(Type type);

        /// <summary>
        /// Plural form of FindTabWithTypeOfControl: it returns every matching tab as an array.
        /// </summary>
        IDMTab[] GetTabsWithTypeOfControl(Type type);

        void AddLinkedForm(Form f, Control c);

        bool IsControlBelong(Control c);

        Form MainForm { get; }

        void ShowToolWindow(Control c);

        void ShowControlRight(Control c, string caption);

        void ShowControlLeft(Control c, string caption);

        event EventHandler<ControlEventArgs> ControlRemovedFromMain;

        bool CloseSilently { get; set; }
    }
}
