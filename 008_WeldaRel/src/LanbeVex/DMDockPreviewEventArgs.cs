using System;
using System.Drawing;

namespace LanbeVex
{
    /// <summary>
    /// A dragged tab's preview form and the cursor position on screen, so that a handler can move
    /// the preview to the area under the cursor and set its DockDirection.
    /// </summary>
    public class DMDockPreviewEventArgs : EventArgs
    {
        public DMDockPreviewEventArgs(DockPreviewForm previewForm, Point screenLocation)
        {
            PreviewForm = previewForm;
            ScreenLocation = screenLocation;
        }

        public DockPreviewForm PreviewForm { get; }

        public Point ScreenLocation { get; }
    }
}
