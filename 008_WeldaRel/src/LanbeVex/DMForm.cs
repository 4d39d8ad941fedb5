/*
 * Implements a floating tool window that hosts one control in an inner panel and runs in two
 * modes: a standard sizable Windows frame, or an advanced borderless frame with a custom title
 * bar, caption buttons, a painted border and a size grip. In advanced mode, dragging the title
 * button moves the form. Each location change tests the cursor against the capture rectangles of a
 * main form implementing IDMDockingForm; a hit shows a DockPreviewForm over the target area, and
 * releasing the mouse docks the form there through DockForm. WndProc supplies resizing for the
 * borderless frame and routes maximize and a system-menu command to docking and to pinning.
 */
using WeldaRel.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;

namespace LanbeVex
{
    public class DMForm : Form
    {
        private bool _dockableLeft = false;
        private bool _dockableRight = false;
        private bool _dockableTop = false;
        private bool _dockableBottom = false;
        private bool _dockableMain = false;

        private bool _advanced = false;

        /// <summary>
        /// Grab offset of the mouse inside btnTitle, recorded on a left-button press; MouseMove
        /// shifts the form by the pointer's distance from it.
        /// </summary>
        private Point _startPoint;
        private bool _moving = false;
        /// <summary>
        /// Side length of the size-grip square in the bottom-right corner. resetLayout leaves this
        /// many pixels below panel1 so the grip stays uncovered, and WndProc treats the same square
        /// as the corner resize area.
        /// </summary>
        private const int cGrip = 16;
        private const int cCaption = 25;

        Form _mainForm = null;
        /// <summary>
        /// Set only when MainForm implements IDMDockingForm. While it is null, the docking preview,
        /// the drop, the maximize redirect and the fill button all do nothing.
        /// </summary>
        IDMDockingForm _dockingForm = null;
        /// <summary>
        /// Drop-target preview, alive only while the cursor is inside a capture rectangle during a
        /// move. It is created in checkDockRectWindow and closed when the cursor leaves, when the
        /// form docks, or when this form is disposed.
        /// </summary>
        DockPreviewForm _docRectForm = null;

        private System.ComponentModel.IContainer components = null;
        private BitButton btnTitle;
        private BitButton btnDock;
        private BitButtonSystemEmulate btnClose;
        private ToolTip toolTip1;
        private Panel panel1;
        private BitButtonSystemEmulate bitMinimize;
        private BitButtonSystemEmulate btnFill;


        /// <summary>
        /// Switches frame modes. Advanced: borderless and always on top, with panel1 undocked so
        /// resetLayout can place it, and a 4-pixel padding that WndProc uses as resize bands and
        /// OnPaint as the border. Standard: a sizable system frame, no padding, and panel1 filling
        /// the client area. TopMost here resolves to this class's property, so the pin button and
        /// the icon follow as well.
        /// </summary>
        private void setAdvanced(bool value)
        {
            _advanced = value;
            btnTitle.Visible = _advanced;
            if (_advanced)
            {
                panel1.Dock = DockStyle.None;
                TopMost = true;
                ControlBox = false;
                MinimizeBox = false;
                MaximizeBox = false;
                Padding = new Padding(4);
                FormBorderStyle = FormBorderStyle.None;
            }
            else
            {
                panel1.Dock = DockStyle.Fill;
                TopMost = false;
                ControlBox = true;
                MinimizeBox = true;
                MaximizeBox = true;
                Padding = new Padding(0);
                FormBorderStyle = FormBorderStyle.Sizable;
            }
        }

        /// <summary>
        /// Writes the real Form.TopMost, then keeps the pin button's selected state and the window
        /// icon in step with it.
        /// </summary>
        private void setTopMost(bool value)
        {
            base.TopMost = value;
            btnDock.Selected = value;
            renewIcon();
        }

        /// <summary>
        /// The icon is chosen from base.TopMost, so this has to run after the state changes, as
        /// setTopMost does.
        /// </summary>
        private void renewIcon()
        {
            if (base.TopMost)
            {
                Icon = Resources.paperclip1;
            }
            else
            {
                Icon = Resources.window1;
            }
        }

        public bool DockableLeft
        {
            get
            {
                return _dockableLeft = false;
            }
            set
            {
                _dockableLeft = value;
            }
        }

        public bool DockableRight
        {
            get
            {
                return _dockableRight;
            }
            set
            {
                _dockableRight = value;
            }
        }

        public bool DockableTop
        {
            get
            {
                return _dockableTop;
            }
            set
            {
                _dockableTop = value;
            }
        }

        public bool DockableBottom
        {
            get
            {
                return _dockableBottom;
            }
            set
            {
                _dockableBottom = value;
            }
        }

        public bool DockableMain
        {
            get
            {
                return _dockableMain;
            }
            set
            {
                _dockableMain = value;
            }
        }

        /// <summary>
        /// Hides Form.TopMost so that pinning also updates btnDock and the icon. Code that sets
        /// TopMost through a Form-typed reference reaches Form.TopMost directly and skips those
        /// updates.
        /// </summary>
        public new bool TopMost
        {
            get
            {
                return base.TopMost;
            }
            set
            {
                setTopMost(value);
            }
        }

        /// <summary>
        /// Lays out the caption buttons right to left inside the title bar as squares 4 pixels
        /// shorter than btnTitle, with 2-pixel gaps, then fits panel1 between the title bar and the
        /// grip strip. With btnTitle at 728x20, Padding 4 and a 736x439 form, each button is 16x16
        /// at Top 6, the Lefts are 710, 692, 674 and 656, and panel1 becomes (4, 24, 728, 395).
        /// </summary>
        private void resetLayout()
        {
            btnClose.Top = 2 + Padding.Top;
            btnClose.Height = btnTitle.Height - 4;
            btnClose.Width = btnClose.Height;
            btnClose.Left = (btnTitle.Width - btnClose.Width - 2);

            btnFill.Top = 2 + Padding.Top;
            btnFill.Height = btnTitle.Height - 4;
            btnFill.Width = btnFill.Height;
            btnFill.Left = (btnClose.Left - btnFill.Width - 2);

            bitMinimize.Top = 2 + Padding.Top;
            bitMinimize.Height = btnTitle.Height - 4;
            bitMinimize.Width = bitMinimize.Height;
            bitMinimize.Left = (btnFill.Left - bitMinimize.Width - 2);

            btnDock.Top = 2 + Padding.Top;
            btnDock.Height = btnTitle.Height - 4;
            btnDock.Width = btnDock.Height;
            btnDock.Left = (bitMinimize.Left - btnDock.Width - 2);

            // panel p inner
            panel1.Bounds = new Rectangle(new Point(this.Padding.Left, this.Padding.Top + btnTitle.Height),
                                          new Size(Width - Padding.Left - Padding.Right, this.Height - Padding.Top - Padding.Bottom - btnTitle.Height - cGrip));
        }

        /// <summary>
        /// A null value is ignored and the current colors stay. Three separate copies are made so
        /// that the red and orange hover colors forced onto btnClose don't reach the other buttons;
        /// btnDock and bitMinimize share one copy. Because the ColorSet getter reads btnTitle's
        /// copy, it returns an adjusted copy rather than the object that was assigned.
        /// </summary>
        private void setColorSet(GradientColorSet value)
        {
            if (value == null) return;
            GradientColorSet l = new GradientColorSet();
            value.CopyTo(l);
            l.SelectedColorDark = value.SelectedColorDark;
            l.SelectedColorLight = value.SelectedColorDark;
            l.UnselectedColorDark = value.UnselectedColorLight;
            l.UnselectedColorLight = value.UnselectedColorDark;
            l.HoverColorLight = value.UnselectedColorLight;
            l.HoverColorDark = value.UnselectedColorDark;
            this.btnTitle.ColorSet = l;
            GradientColorSet p = new GradientColorSet();
            value.CopyTo(p);
            this.btnDock.ColorSet = p;
            this.bitMinimize.ColorSet = p;
            GradientColorSet c = new GradientColorSet();
            value.CopyTo(c);
            this.btnClose.ColorSet = c;
            this.btnClose.ColorSet.HoverColorBorder = Color.Red;
            this.btnClose.ColorSet.HoverColorDark = Color.OrangeRed;
            this.btnClose.ColorSet.HoverColorLight = Color.Orange;
            this.btnClose.ColorSet.HoverColorText = Color.White;
        }

        /// <summary>
        /// The previous hosted control is only removed from the panel, not disposed, so its owner
        /// stays responsible for it. A non-null control switches the form to the standard frame,
        /// receives the form's colors through ReflectionUtils.ApplyProperty and fills the panel. A
        /// null value just leaves the panel empty.
        /// </summary>
        private void setHostedControl(Control value)
        {
            if (panel1.Controls.Count > 0)
            {
                panel1.Controls.Clear();
            }
            if (value != null)
            {
                AdvancedView = false;
                ReflectionUtils.ApplyProperty("ColorSet", value, this.ColorSet);
                value.Dock = DockStyle.Fill;
                panel1.Controls.Add(value);
                value.BringToFront();
            }
        }

        /// <summary>
        /// Only the first child of panel1 counts as the hosted control; an empty panel yields null.
        /// </summary>
        private Control getHostedControl()
        {
            if (panel1.Controls.Count == 0)
            {
                return null;
            }
            else
            {
                return panel1.Controls[0];
            }
        }

        public DMForm()
        {
            InitializeComponent();
            // ResizeRedraw makes every size change repaint the whole form, so the border and grip
            // drawn in OnPaint move with the edges.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // The preview is a separate top-level window, so disposing this form alone would leave
            // it open; the handler disposes it.
            Disposed += DMForm_Disposed;
        }

        void DMForm_Disposed(object sender, EventArgs e)
        {
            if (_docRectForm != null)
            {
                _docRectForm.Dispose();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // In advanced view, the title button's selected state and the back color follow
            // activation, and Invalidate repaints the border in the matching colors.
            if (AdvancedView)
            {
                btnTitle.Selected = true;
                if (btnTitle.ColorSet != null)
                    this.BackColor = btnTitle.ColorSet.SelectedColorDark;
                Invalidate();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (AdvancedView)
            {
                btnTitle.Selected = false;
                if (btnTitle.ColorSet != null)
                    this.BackColor = btnTitle.ColorSet.UnselectedColorDark;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Paints only in advanced view and only when a color set exists. It fills the client
            // area with the light color for the current activation state, draws the size grip in
            // the bottom-right cGrip square, then frames the form with two one-pixel rectangles in
            // the border and focus colors.
            if (AdvancedView)
            {
                if (btnTitle.ColorSet != null)
                {
                    Rectangle r;
                    Color borderColor = Color.Black;
                    Color handleColor = Color.Gray;
                    Color borderColorFocus = Color.DarkGray;

                    r = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                    if (btnTitle.Selected)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(btnTitle.ColorSet.SelectedColorLight), r);
                        // Draw a grip for sizing
                        r = new Rectangle(this.ClientSize.Width - cGrip, this.ClientSize.Height - cGrip, cGrip, cGrip);
                        ControlPaint.DrawSizeGrip(e.Graphics, this.btnTitle.ColorSet.SelectedColorText, r);
                        borderColor = btnTitle.ColorSet.SelectedColorBorder;
                        borderColorFocus = btnTitle.ColorSet.SelectedColorText;
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(btnTitle.ColorSet.UnselectedColorLight), r);
                        r = new Rectangle(this.ClientSize.Width - cGrip, this.ClientSize.Height - cGrip, cGrip, cGrip);
                        ControlPaint.DrawSizeGrip(e.Graphics, this.btnTitle.ColorSet.UnselectedColorText, r);
                        borderColor = btnTitle.ColorSet.UnselectedColorText;
                        borderColorFocus = btnTitle.ColorSet.UnselectedColorText;
                    }
                    r = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                    Pen borderPen = new Pen(borderColor);
                    e.Graphics.DrawRectangle(borderPen, r);
                    r = new Rectangle(1, 1, this.Width - 2, this.Height - 2);
                    Pen borderPen2 = new Pen(borderColorFocus);
                    e.Graphics.DrawRectangle(borderPen2, r);
                    borderPen.Dispose();
                    borderPen2.Dispose();
                }
            }
        }

        // wndproc is needed to take over internal movments. 
        // window sizeing, and close
        protected override void WndProc(ref Message m)
        {
            // maximize docks the form into the main area of the docking form
            if ((!AdvancedView) && (m.Msg == 0x112) && (_dockingForm != null))
            {
                // The low four bits of the command are masked off before the comparison. The
                // message is swallowed, so the form docks into the main area instead of
                // maximizing.
                if ((m.WParam.ToInt32() & 0xFFF0) == 0xF030)
                {
                    _dockingForm.DockForm(this, DMDockDirection.main);
                    return;
                }
            }
            // toggle always on top from the system menu icon
            if ((m.Msg == 0x112) && (m.WParam == (IntPtr)0xF093))
            {
                // Goes through this class's TopMost, so the pin button and the icon change too.
                this.TopMost = !this.TopMost;
                return;
            }
            // sizing hit test
            if ((m.Msg == 0x84) && (this.AdvancedView))
            {
                // LParam packs screen coordinates as signed 16-bit values, x in the low word and y
                // in the high word. The short casts keep negative positions on monitors left of or
                // above the primary one; 0x0064FFF6 gives x = -10, y = 100.
                Point p = new Point((short)(m.LParam.ToInt64() & 0xFFFF), (short)((m.LParam.ToInt64() >> 16) & 0xFFFF));
                p = this.PointToClient(p);
                // The corner test runs before the edge tests so the grip square wins over the
                // right and bottom bands. With a 736x439 client area, the corner covers X >= 720
                // and Y >= 423; the edge bands are the 4-pixel padding, for example X >= 732 on
                // the right.
                if (p.X >= ClientSize.Width - cGrip)
                {
                    if (p.Y >= ClientSize.Height - cGrip)
                    {
                        m.Result = (IntPtr)17;
                        return;
                    }
                }
                if (p.X <= Padding.Left)
                {
                    m.Result = (IntPtr)10;
                    return;
                }
                if (p.X >= ClientSize.Width - Padding.Right)
                {
                    m.Result = (IntPtr)11;
                    return;
                }
                if (p.Y <= Padding.Top)
                {
                    m.Result = (IntPtr)12;
                    return;
                }
                if (p.Y >= ClientSize.Height - Padding.Bottom)
                {
                    m.Result = (IntPtr)15;
                    return;
                }
            }
            // Points in none of the bands, such as those on the title bar, fall through here and
            // keep their default handling.
            base.WndProc(ref m);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Each move in advanced view, including every step of a title-bar drag, re-checks the
            // cursor against the docking areas.
            if (AdvancedView)
            {
                validateDocking();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void setMainForm(Form value)
        {
            _mainForm = value;
            // The pin button is shown only when a main form is set.
            btnDock.Visible = (_mainForm != null);
            if (_mainForm == null) return;
            if (ReflectionUtils.InterfaceImplemented(typeof(IDMDockingForm), _mainForm))
            {
                _dockingForm = _mainForm as IDMDockingForm;
            }
            else
            {
                _dockingForm = null;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // In the standard frame only btnFill needs placing, flush with the top-right corner;
            // advanced view lays out all buttons and the panel again.
            if (!AdvancedView)
            {
                btnFill.Top = 0;
                btnFill.Left = this.Width - btnFill.Width;
            }else
            {
                resetLayout();
            }
        }

        public override string Text
        {
            get
            {
                // The caption lives on the title button. The setter also writes base.Text so the
                // system frame and the taskbar show the same title.
                return btnTitle.Caption;
            }
            set
            {
                btnTitle.Caption = value;
                base.Text = value;
            }
        }

        public Image Image
        {
            get
            {
                return btnTitle.Image;
            }
            set
            {
                btnTitle.Image = value;
            }
        }

        public GradientColorSet ColorSet
        {
            get
            {
                return btnTitle.ColorSet;
            }
            set
            {
                setColorSet(value);
            }
        }

        public bool AdvancedView
        {
            get
            {
                return _advanced;
            }
            set
            {
                setAdvanced(value);
            }
        }

        public virtual Control HostedControl
        {
            get
            {
                return getHostedControl();
            }
            set
            {
                setHostedControl(value);
            }
        }

        public Form MainForm
        {
            get
            {
                return _mainForm;
            }
            set
            {
                setMainForm(value);
            }
        }

        private void btnTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _startPoint = e.Location;
                _moving = true;
            }
        }

        private void validateDocking()
        {
            // Uses the global cursor position rather than the form's location, so hits follow the
            // mouse. Capture rectangles are tested in the order main, right, bottom, left; the
            // first one containing the cursor wins, and its matching body rectangle becomes the
            // preview bounds.
            Point p = Cursor.Position;
            if (_dockingForm != null)
            {
                if (_dockingForm.DockRectangleCaptureMain.Contains(p))
                {
                    checkDockRectWindow(_dockingForm.DockRectangleBodyMain, DMDockDirection.main);
                    return;
                }
                if (_dockingForm.DockRectangleCaptureRight.Contains(p))
                {
                    checkDockRectWindow(_dockingForm.DockRectangleBodyRight, DMDockDirection.right);
                    return;
                }
                if (_dockingForm.DockRectangleCaptureBottom.Contains(p))
                {
                    checkDockRectWindow(_dockingForm.DockRectangleBodyBottom, DMDockDirection.bottom);
                    return;
                }   
                if (_dockingForm.DockRectangleCaptureLeft.Contains(p))
                {
                    checkDockRectWindow(_dockingForm.DockRectangleBodyLeft, DMDockDirection.left);
                    return;
                }
                // Outside all capture rectangles the preview is closed and cleared, which also
                // cancels docking on mouse-up.
                if (_docRectForm != null)
                {
                    _docRectForm.Close();
                    _docRectForm = null;
                }
            }
        }

        private void checkDockRectWindow(Rectangle rect, DMDockDirection direction)
        {
            // An existing preview is moved and recolored in place, so hovering from one area to
            // another reuses a single window.
            if (_docRectForm != null)
            {
                _docRectForm.Bounds = rect;
                _docRectForm.DockDirection = direction;
            }
            else
            {
                // Bounds are set before Show; the preview's manual start position keeps them.
                _docRectForm = new DockPreviewForm();
                _docRectForm.Bounds = rect;
                _docRectForm.DockDirection = direction;
                _docRectForm.Show();
            }
        }

        private void btnTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && _moving)
            {
                // e.Location is relative to btnTitle, which moves with the form, so shifting by
                // its distance from the grab point keeps the pointer on the same spot. Grabbed at
                // (50,10) and reported at (57,8), the form moves 7 right and 2 up.
                Left += e.X - this._startPoint.X;
                Top += e.Y - this._startPoint.Y;
            }
        }

        private void btnTitle_MouseUp(object sender, MouseEventArgs e)
        {
            _moving = false;
            // Keeps the title bar from ending above screen coordinate 0, where it could no longer
            // be grabbed.
            if (Top < 0)
            {
                Top = 0;
            }

            // A live preview means the cursor was over a capture area at release, so the form
            // docks in the preview's direction and the preview is torn down. The preview only
            // exists when _dockingForm was set, since validateDocking creates it only then.
            if (_docRectForm != null)
            {
                _dockingForm.DockForm(this, _docRectForm.DockDirection);
                _docRectForm.Close();
                _docRectForm.Dispose();
                _docRectForm = null;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnMax_Click(object sender, EventArgs e)
        {
            MainForm.WindowState = FormWindowState.Normal;
            Rectangle sr = Screen.PrimaryScreen.WorkingArea;
            sr.Width = sr.Width / 2;
            sr.X = 0;
            MainForm.Bounds = sr;
            sr.X = sr.Width;
            this.Bounds = sr;
        }

        private void btnMin_Click(object sender, EventArgs e)
        {
            MainForm.WindowState = FormWindowState.Normal;
            Rectangle sr = Screen.PrimaryScreen.WorkingArea;
            sr.Height = sr.Height / 2;
            sr.Y = 0;
            MainForm.Bounds = sr;
            sr.Y = sr.Height;
            this.Bounds = sr;
        }

        private void btnDock_Click(object sender, EventArgs e)
        {
            // Toggles always-on-top through this class's TopMost, which updates the pin button's
            // selected state and the icon.
            TopMost = !TopMost;
        }

        private void bitMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void DMForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Same drop handling as the title-bar release, for a mouse-up raised on the form's own
            // surface.
            if (_docRectForm != null)
            {
                _dockingForm.DockForm(this, _docRectForm.DockDirection);
                _docRectForm.Close();
                _docRectForm.Dispose();
                _docRectForm = null;
            }
        }

        private void btnFill_Load(object sender, EventArgs e)
        {

        }
        private void btnFill_Click(object sender, EventArgs e)
        {
            // As maximise does with the system frame, the form docks into the main area.
            _dockingForm?.DockForm(this, DMDockDirection.main);
        }

        private void btnTitle_VisibleChanged(object sender, EventArgs e)
        {
            // btnFill mirrors the title bar's visibility, so it is shown and hidden together with
            // the advanced-mode caption row.
            btnFill.Visible = btnTitle.Visible;
        }

        private void DMForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Control c = getHostedControl();
            if (c != null)
            {
                if (GingerCore.ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IVisualGingerElement)))
                {
                    (c as IGingerElement).Release();
                }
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
        /// The designer state is borderless with Padding 4 and a visible title bar, although
        /// _advanced starts false; assigning AdvancedView or HostedControl brings the frame into
        /// one of the two modes. btnDock starts hidden until a main form is set, and the btnTitle
        /// mouse events wired here drive dragging and docking.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new ToolTip(this.components);
            this.panel1 = new Panel();
            this.btnFill = new BitButtonSystemEmulate();
            this.bitMinimize = new BitButtonSystemEmulate();
            this.btnDock = new BitButton();
            this.btnClose = new BitButtonSystemEmulate();
            this.btnTitle = new BitButton();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Location = new Point(4, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(728, 389);
            this.panel1.TabIndex = 10;
            // 
            // btnFill
            // 
            this.btnFill.ColorSet = null;
            this.btnFill.HighLighted = false;
            this.btnFill.Location = new Point(683, 4);
            this.btnFill.Name = "btnFill";
            this.btnFill.PaintSolid = false;
            this.btnFill.Selected = false;
            this.btnFill.Size = new Size(20, 20);
            this.btnFill.State = BitButtonSystemEmulateState.windowRestore;
            this.btnFill.TabIndex = 14;
            this.btnFill.Click += new EventHandler(this.btnFill_Click);
            // 
            // bitMinimize
            // 
            this.bitMinimize.ColorSet = null;
            this.bitMinimize.HighLighted = false;
            this.bitMinimize.Location = new Point(657, 4);
            this.bitMinimize.Name = "bitMinimize";
            this.bitMinimize.PaintSolid = false;
            this.bitMinimize.Selected = false;
            this.bitMinimize.Size = new Size(20, 20);
            this.bitMinimize.State = BitButtonSystemEmulateState.windowMin;
            this.bitMinimize.TabIndex = 13;
            this.bitMinimize.Click += new EventHandler(this.bitMinimize_Click);
            // 
            // btnDock
            // 
            this.btnDock.AlignmentHor = HorizontalAlignment.Left;
            this.btnDock.Caption = null;
            this.btnDock.ColorSet = null;
            this.btnDock.Description = null;
            this.btnDock.HighLighted = false;
            this.btnDock.Image = Resources.pin_yellow;
            this.btnDock.InnerSpace = 2;
            this.btnDock.Location = new Point(631, 4);
            this.btnDock.Name = "btnDock";
            this.btnDock.PaintSolid = false;
            this.btnDock.Selected = false;
            this.btnDock.Size = new Size(20, 20);
            this.btnDock.TabIndex = 7;
            this.btnDock.Visible = false;
            this.btnDock.Click += new EventHandler(this.btnDock_Click);
            // 
            // btnClose
            // 
            this.btnClose.ColorSet = null;
            this.btnClose.HighLighted = false;
            this.btnClose.Location = new Point(709, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.PaintSolid = false;
            this.btnClose.Selected = false;
            this.btnClose.Size = new Size(20, 20);
            this.btnClose.State = BitButtonSystemEmulateState.windowClose;
            this.btnClose.TabIndex = 4;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnTitle
            // 
            this.btnTitle.AlignmentHor = HorizontalAlignment.Left;
            this.btnTitle.Caption = null;
            this.btnTitle.ColorSet = null;
            this.btnTitle.Description = null;
            this.btnTitle.Dock = DockStyle.Top;
            this.btnTitle.HighLighted = false;
            this.btnTitle.Image = null;
            this.btnTitle.InnerSpace = 2;
            this.btnTitle.Location = new Point(4, 4);
            this.btnTitle.Name = "btnTitle";
            this.btnTitle.PaintSolid = false;
            this.btnTitle.Selected = false;
            this.btnTitle.Size = new Size(728, 20);
            this.btnTitle.TabIndex = 0;
            this.btnTitle.VisibleChanged += new EventHandler(this.btnTitle_VisibleChanged);
            this.btnTitle.MouseDown += new MouseEventHandler(this.btnTitle_MouseDown);
            this.btnTitle.MouseMove += new MouseEventHandler(this.btnTitle_MouseMove);
            this.btnTitle.MouseUp += new MouseEventHandler(this.btnTitle_MouseUp);
            // 
            // DMForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(736, 439);
            this.ControlBox = false;
            this.Controls.Add(this.btnFill);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bitMinimize);
            this.Controls.Add(this.btnDock);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnTitle);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DMForm";
            this.Padding = new Padding(4);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.FormClosed += new FormClosedEventHandler(this.DMForm_FormClosed);
            this.MouseUp += new MouseEventHandler(this.DMForm_MouseUp);
            this.ResumeLayout(false);
        }
  
    }
}
