/*
 * Provides the borderless, half-transparent, non-taskbar window that DMForm places over a docking
 * target to show where a drop will land. Setting DockDirection recolors it, and OnPaint draws two
 * black frames on top. LinkedControl, LinkedCaption, LinkedImage and InitialSize only store values
 * and have no effect inside this class.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class DockPreviewForm : Form
    {
        private Control _linkedControl = null;
        private string _linkedCaption = null;
        private Image _linkedImage = null;
        private Size _initialSize;
        private DMDockDirection _dockDirection;

        private System.ComponentModel.IContainer components = null;

        public DockPreviewForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Right gets light blue and every other direction light pink. The designer default is also
        /// light blue, so before the first assignment the preview looks like a right-side target.
        /// </summary>
        private void setDockDirection(DMDockDirection value)
        {
            _dockDirection = value;
            if (_dockDirection == DMDockDirection.right)
            {
                BackColor = Color.LightBlue;
            }
            else
            {
                BackColor = Color.LightPink;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draws an outer frame on the window edge and an inner one inset by 5 pixels. For
            // 285x259 the frames are (0,0,284,258) and (5,5,274,248), and the inner one ends at
            // 279,253, leaving a 5-pixel margin on each side.
            Rectangle r = new Rectangle(0, 0, this.Width  - 1, this.Height - 1);
            Rectangle r2 = new Rectangle(5, 5, this.Width - 11, this.Height - 11);
            Pen borderPen = new Pen(Color.Black);
            e.Graphics.DrawRectangle(borderPen, r);
            e.Graphics.DrawRectangle(borderPen, r2);
            borderPen.Dispose();
        }

        public DMDockDirection DockDirection
        {
            get
            {
                return _dockDirection;
            }
            set
            {
                setDockDirection(value);
            }
        }

        public Control LinkedControl
        {
            get
            {
                return _linkedControl;
            }
            set
            {
                _linkedControl = value;
            }
        }

        public string LinkedCaption
        {
            get
            {
                return _linkedCaption;
            }
            set
            {
                _linkedCaption = value;
            }
        }

        public Image LinkedImage
        {
            get
            {
                return _linkedImage;
            }
            set
            {
                _linkedImage = value;
            }
        }

        public Size InitialSize
        {
            get
            {
                return _initialSize;
            }
            set
            {
                _initialSize = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A manual start position keeps whatever Bounds are set before Show, and 0.5 opacity lets
        /// the target area show through the preview.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DockPreviewForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightBlue;
            this.ClientSize = new Size(285, 259);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "DockPreviewForm";
            this.Opacity = 0.5;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
