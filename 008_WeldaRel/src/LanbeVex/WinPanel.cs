/*
 * Provides a framed panel that shows one hosted control below a caption bar, with an optional
 * OK/Cancel strip and a resize grip at the bottom. Assigning HostedControl moves a control into
 * the body panel, and the caption bar doubles as a drag handle: dragging moves the panel unless
 * MoveLock is set. Double-clicking the caption can move the hosted control into a separate form
 * and then raise the close event so an owner can drop this panel. The close button, OK and Cancel
 * are surfaced as the OnCloseButtonClick, OnApply and OnCancel events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LanbeVex
{   
    public class WinPanel : System.Windows.Forms.UserControl
    {        
        System.ComponentModel.IContainer components;
        Panel pnlBottom;
        PanelSizer panelSizer1;
        Panel pnlOkCancel;
        Button btnCancel;
        Button btnOk;
        BitButtonCloseable bitButtonCloseable1;
        Panel pnlBody;        
        /// <summary>
        /// Null when nothing is hosted; only setControl assigns it.
        /// </summary>
        Control _hostedControl;  // The control displayed in the body.
        /// <summary>
        /// Captured in setControl just before the control is reparented and repositioned.
        /// </summary>
        Rectangle _hostedBounds; // Holds the original bounds of the Hosted control.
        /// <summary>
        /// When true, the hosted control's width is kept 25 pixels narrower than the body, both on
        /// assignment and on every body resize.
        /// </summary>
        bool _autoChangeWidthOfHostedControl = false;
        /// <summary>
        /// Checked on caption double-click; when false the double-click does nothing.
        /// </summary>
        bool _canUndock;
        /// <summary>
        /// Chooses the topmost form branch over the reference form branch when undocking.
        /// </summary>
        bool _undockInTopMost;
        /// <summary>
        /// Read by OnPaint through DrawFame; a frame is drawn only when this is true and ColorSet
        /// is non-null.
        /// </summary>
        bool _drawFrame;

        Color _grdientCaptionLightColor = Color.LightBlue;
        Color _gradientCaptionDarkColor = Color.DarkBlue;
        Color _captionColor = Color.White;

        #region Events raised by the panel.

        /// <summary>
        /// Occurs when the user clicks on the close button of the panel.
        /// </summary>
        public event System.EventHandler OnCloseButtonClick;

        /// <summary>
        /// Occures when a change was applyed.
        /// </summary>
        public event System.EventHandler OnApply;

        /// <summary>
        /// Occures when the user clicks on the 'Cancel' button.
        /// </summary>
        public event System.EventHandler OnCancel;

        #endregion Events raised by the panel.

        /// <summary>
        /// Replaces the body's content: the body is cleared first, so passing null simply empties
        /// it. A non-null control gets the panel's ColorSet applied by property name, is placed at
        /// (0,0), and fills the body unless scrolling is enabled, in which case it keeps its own
        /// size so the body can scroll it.
        /// </summary>
        private void setControl(Control c) 
        {
            pnlBody.Controls.Clear();
            _hostedControl = c;
            if (_hostedControl == null)
                return;
            ReflectionUtils.ApplyProperty("ColorSet", c, ColorSet);
            _hostedBounds = c.Bounds;
            pnlBody.Controls.Add(c);
            c.Left = 0;
            c.Top = 0;
            if (_autoChangeWidthOfHostedControl)
                c.Width = pnlBody.Width - 25;
            if (ScrollHostedControl == false)
                c.Dock = DockStyle.Fill;
            c.Leave+=new EventHandler(c_Leave);
        }

        private void c_Leave(object sender,EventArgs e)
        {
        }

        public WinPanel()
        {
            InitializeComponent();

            //Wire up event handlers
            bitButtonCloseable1.CloseButtonClick += new System.EventHandler(btnClose_Click);
            // Replaces the null set by InitializeComponent so the bottom grip resizes this whole
            // panel rather than nothing.
            panelSizer1.ControlSized = this;
            pnlBody.Resize+=new EventHandler(pnlBody_Resize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (DrawFame && ColorSet != null)
            {
                Rectangle r = ClientRectangle;
                // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the
                // right and bottom edges inside the client area.
                r.Width -=1;
                r.Height -=1;
                Pen p = new Pen(ColorSet.SelectedColorBorder);
                e.Graphics.DrawRectangle(p, r);
                p.Dispose();
            }
        }

        private void pnlBody_Resize(object sender,EventArgs e)
        {
            if (_autoChangeWidthOfHostedControl && _hostedControl != null)
            {
                _hostedControl.Width = pnlBody.Width - 25;
            }
        }
        #region Properties.

        public string Caption
        {
            get { return bitButtonCloseable1.Caption; }
            set { bitButtonCloseable1.Caption = value; }
        }

        public bool MoveLock
        {
            get {return bitButtonCloseable1.PaintSolid; }
            set {bitButtonCloseable1.PaintSolid = value; }
        }

        public bool DialogButtonsVisible
        {
            get {return pnlOkCancel.Visible;}
            set {pnlOkCancel.Visible = value; }
        }

        public bool SizerVisible
        {
            get {return pnlBottom.Visible;}
            set {pnlBottom.Visible = value; }
        }

        public bool ScrollHostedControl
        {
            get { return pnlBody.AutoScroll; }
            set { pnlBody.AutoScroll = value; }
        }
        public Control HostedControl
        {
            get { return _hostedControl; }
            set { setControl(value); }
        }

        public bool AutoChangeWidthOfHostedControl
        {
            get { return _autoChangeWidthOfHostedControl; }
            set { _autoChangeWidthOfHostedControl=value; }
        }

        public Color GradientCaptionLightColor
        {
            get { return _grdientCaptionLightColor; }
            set { _grdientCaptionLightColor = value; }
        }

        public Color GradientCaptionDarkColor
        {
            get { return _gradientCaptionDarkColor; }
            set { _gradientCaptionDarkColor = value; }
        }

        public Color CaptionColor
        {
            get { return _captionColor; }
            set { _captionColor = value; }
        }

      

        public GradientColorSet ColorSet
        {
            get { return bitButtonCloseable1.ColorSet; }
            set { bitButtonCloseable1.ColorSet = value; }
        }

        public bool CanUndock
        {
            get { return _canUndock; }
            set { _canUndock = value; }
        }

        public bool UndockInTopMost
        {
            get { return _undockInTopMost; }
            set { _undockInTopMost = value; }
        }

        public bool DrawFame
        {
            get { return _drawFrame; }
            set { _drawFrame = value; }
        }

        /// <summary>
        /// Sums the hosted control's height, caption bar, bottom strip and 2 extra pixels, adding
        /// the OK/Cancel strip only when it is visible; e.g. hosted 200, caption 20, bottom 16
        /// gives 238, or 268 with a 30-pixel button strip. Does nothing when no control is hosted.
        /// </summary>
        public void SetSizeByHostedControl()
        {
            if (_hostedControl == null)
                return;
            this.Height = _hostedControl.Height + bitButtonCloseable1.Height + pnlBottom.Height + 2;
            if (DialogButtonsVisible)
                this.Height += pnlOkCancel.Height;
        }
        #endregion Properties.

        /// <summary>
        /// Uses the same sum as SetSizeByHostedControl, but takes the client height from the caller
        /// instead of from a hosted control.
        /// </summary>
        public void SetHeightByClient(int clientHeight)
        {
            this.Height = clientHeight + bitButtonCloseable1.Height + pnlBottom.Height + 2;
            if (DialogButtonsVisible)
                this.Height += pnlOkCancel.Height;
        }
       

        #region Event handlers for the buttons on the top of the panel.

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (OnCloseButtonClick != null)
                OnCloseButtonClick(this, new EventArgs());
        }

        private void btnClose_Paint(object sender, PaintEventArgs e)
        {
            Button b = sender as Button;
            if (b == null)
                return;

            Pen p = new Pen(Color.White, 2);
            // Each stroke of the X starts and ends 3 pixels in from the button's corners.
            int space = 3;
            e.Graphics.DrawLine(p, space, space, b.Width - space, b.Height - space);
            e.Graphics.DrawLine(p, space, b.Height - space, b.Width - space, space);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (OnApply != null)
               OnApply(this, new EventArgs()); 
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OnCancel != null)
               OnCancel(this, new EventArgs());        
        }
        #endregion Event handlers for the buttons on the top of the panel.

        #region Methods to move the panel.
        Point _startPoint;
        bool _moving;

        /// <summary>
        /// Records the grab point in caption-bar coordinates; dragging starts only with the left
        /// button and when MoveLock is off.
        /// </summary>
        private void pnlTop_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && MoveLock == false)
            {
                _startPoint = e.Location;
                _moving = true;
            }
        }

        private void pnlTop_MouseMove(object sender, MouseEventArgs e)
        {
            // Because the caption bar moves with the panel, the grab point stays under the cursor,
            // so the offset from it is the distance still to move; adding that offset to Left and
            // Top keeps the panel following the mouse.
            if (e.Button == MouseButtons.Left && _moving && MoveLock == false)
            {
                this.Left += e.X - _startPoint.X;
                this.Top += e.Y - _startPoint.Y;
            }
        }

        private void pnlTop_MouseUp(object sender, MouseEventArgs e)
        {
            // Clamping happens only on release, so the panel can be dragged to negative
            // coordinates and is pulled back to 0 when the button is let go.
            _moving = false;
            // Don't let the panel go to (-x, -y).
            if (MoveLock == false)
            {
                if (this.Top < 0)
                {
                    this.Top = 0;
                }

                if (this.Left < 0)
                {
                    this.Left = 0;
                }
            }
        }
        #endregion Methods to move the panel.

        private void panelSizer1_OnSize(object sender, EventArgs e)
        {
            // Repaints the parent so nothing is left drawn in the area the panel no longer covers
            // after a resize.
            Parent.Refresh();
        }

        private void panelSizer1_OnStartSizing(object sender, EventArgs e)
        {
            
        }

        private void panelSizer1_OnEndSizing(object sender, EventArgs e)
        {
           
        }

        public void RaiseCloseEvent()
        {
            if (OnCloseButtonClick != null)
                OnCloseButtonClick(this, new EventArgs());
        }

        /// <summary>
        /// Moves the hosted control out into a new form sized to this panel. The control is
        /// detached by setting HostedControl to null before RaiseCloseEvent, because an owner such
        /// as WinPanelHostCtrl disposes the panel on that event, which would also dispose any
        /// control still inside the body.
        /// </summary>
        private void bitButtonCloseable1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CanUndock)
            {          
                if (UndockInTopMost)
                {
                    // Topmost branch: the form receives the colour set and caption and is kept off
                    // the taskbar.
                    DMForm df = new DMForm();
                    df.StartPosition = FormStartPosition.Manual; 
                    df.ColorSet = ColorSet;
                    df.Text = Caption;
                    df.TopMost = true;
                    df.ShowInTaskbar = false;
                    Control existsControl = HostedControl;
                    HostedControl = null;
                    df.Bounds = this.Bounds;
                    df.Location = this.PointToScreen(this.Location);
                   
                    df.HostedControl = existsControl;
                    RaiseCloseEvent();
                    df.Show();
                }
                else
                {
                    // In this branch the control is added straight to the form's Controls and
                    // docked to fill it, instead of going through a HostedControl property.
                    DMReferenceForm df = new DMReferenceForm();
                    df.CanOpacity = false;
                    df.StartPosition = FormStartPosition.Manual;      
                    df.Text = Caption;
                    df.Bounds = this.Bounds;
                    df.Location = this.PointToScreen(this.Location);
                    Control existsControl = HostedControl;                    
                    HostedControl = null;
                    if (existsControl != null)
                        existsControl.Dock = DockStyle.Fill;
                    df.Controls.Add(existsControl);
                    RaiseCloseEvent();
                    df.Show();
                }
            }
        }

        #region Auto generated code.

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
       
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinPanel));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlOkCancel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panelSizer1 = new LanbeVex.PanelSizer();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.bitButtonCloseable1 = new LanbeVex.BitButtonCloseable();
            this.pnlBottom.SuspendLayout();
            this.pnlOkCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBottom.Controls.Add(this.pnlOkCancel);
            this.pnlBottom.Controls.Add(this.panelSizer1);
            this.pnlBottom.Name = "pnlBottom";
            // 
            // pnlOkCancel
            // 
            resources.ApplyResources(this.pnlOkCancel, "pnlOkCancel");
            this.pnlOkCancel.BackColor = System.Drawing.SystemColors.Control;
            this.pnlOkCancel.Controls.Add(this.btnCancel);
            this.pnlOkCancel.Controls.Add(this.btnOk);
            this.pnlOkCancel.Name = "pnlOkCancel";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panelSizer1
            // 
            resources.ApplyResources(this.panelSizer1, "panelSizer1");
            this.panelSizer1.ControlSized = null;
            this.panelSizer1.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.panelSizer1.Name = "panelSizer1";
            this.panelSizer1.OnEndSizing += new System.EventHandler(this.panelSizer1_OnEndSizing);
            this.panelSizer1.OnStartSizing += new System.EventHandler(this.panelSizer1_OnStartSizing);
            this.panelSizer1.OnSize += new System.EventHandler(this.panelSizer1_OnSize);
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBody.Name = "pnlBody";
            // 
            // bitButtonCloseable1
            // 
            resources.ApplyResources(this.bitButtonCloseable1, "bitButtonCloseable1");
            this.bitButtonCloseable1.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonCloseable1.Caption = null;
            this.bitButtonCloseable1.CloseButtonVisible = true;
            this.bitButtonCloseable1.ColorSet = null;
            this.bitButtonCloseable1.Image = null;
            this.bitButtonCloseable1.InnerSpace = 2;
            this.bitButtonCloseable1.Name = "bitButtonCloseable1";
            this.bitButtonCloseable1.PaintSolid = false;
            this.bitButtonCloseable1.Selected = false;
            this.bitButtonCloseable1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.bitButtonCloseable1_MouseDoubleClick);
            this.bitButtonCloseable1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTop_MouseDown);
            this.bitButtonCloseable1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlTop_MouseMove);
            this.bitButtonCloseable1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlTop_MouseUp);
            // 
            // WinPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.bitButtonCloseable1);
            this.Controls.Add(this.pnlBottom);
            this.Name = "WinPanel";
            this.pnlBottom.ResumeLayout(false);
            this.pnlOkCancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Auto generated code.
    }
}
