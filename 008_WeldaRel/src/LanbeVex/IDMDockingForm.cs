/*
 * Contract for a form with four dock areas (main, right, bottom and left), each described by a
 * capture rectangle and a body rectangle, into which forms or plain controls can be docked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public interface IDMDockingForm
    {
        Rectangle DockRectangleCaptureMain { get; }
        Rectangle DockRectangleBodyMain { get; }

        Rectangle DockRectangleCaptureRight { get; }
        Rectangle DockRectangleBodyRight { get; }

        Rectangle DockRectangleCaptureBottom { get; }
        Rectangle DockRectangleBodyBottom { get; }

        Rectangle DockRectangleCaptureLeft { get; }
        Rectangle DockRectangleBodyLeft { get; }

        void DockForm(DMForm form, DMDockDirection direction);

        /// <summary>
        /// Unlike DockForm, this takes a plain control, so the caption and image are passed in with
        /// it.
        /// </summary>
        void DockControl(Control control, String caption, Image image, DMDockDirection direction);
    }
}
