/*
 * Drives a drag in three steps. A left-button press records the mouse position and ControlSized's
 * size and captures the mouse. Each move then sets the size from the distance travelled, and the
 * release ends the drag. Nothing happens while ControlSized is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Size grip: dragging it with the left button resizes ControlSized by the distance the mouse
    /// moved. OnStartSizing, OnSize on every move and OnEndSizing report the drag.
    /// </summary>
    public class PanelSizer : Control
    {
        /// <summary>
        /// Only a reference; the grip neither owns nor disposes it.
        /// </summary>
        private Control _controlSized;
        /// <summary>
        /// True only between a left press with a target and the next mouse release.
        /// </summary>
        private bool _sizing;
        private Point _startMouse;
        private Size _startSize;

        public event EventHandler OnStartSizing;
        public event EventHandler OnSize;
        public event EventHandler OnEndSizing;

        public PanelSizer()
        {
            // The grip paints itself double buffered and is redrawn whole on every resize.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Cursor = Cursors.SizeNWSE;
            Size = new Size(16, 16);
        }

        public Control ControlSized
        {
            get { return _controlSized; }
            set { _controlSized = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawSizeGrip(e.Graphics, BackColor, ClientRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || _controlSized == null)
            {
                return;
            }
            // Screen coordinates, because the grip moves along with the control it sizes.
            _startMouse = Control.MousePosition;
            _startSize = _controlSized.Size;
            _sizing = true;
            // Capture keeps move and up events coming when the mouse leaves the small grip.
            Capture = true;
            OnStartSizing?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_sizing)
            {
                return;
            }
            Point mouse = Control.MousePosition;
            // Worked example: a start size of 200 by 100 with the mouse at (500, 400), now at
            // (450, 410), gives 150 by 110. Neither side goes below the grip's own size, 16 by
            // default.
            int width = Math.Max(_startSize.Width + mouse.X - _startMouse.X, Width);
            int height = Math.Max(_startSize.Height + mouse.Y - _startMouse.Y, Height);
            _controlSized.Size = new Size(width, height);
            OnSize?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_sizing)
            {
                return;
            }
            // Cleared first so that later moves no longer resize.
            _sizing = false;
            Capture = false;
            OnEndSizing?.Invoke(this, EventArgs.Empty);
        }
    }
}
