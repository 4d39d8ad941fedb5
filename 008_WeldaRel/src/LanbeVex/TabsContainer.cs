/*
 * Lays out an editor-style workspace with four tab areas: a main area and left, right and bottom
 * side areas, nested in three SplitContainers. The left split holds the left area and the right
 * split; the right split holds the bottom split and the right area; the bottom split holds the
 * main area and the bottom area. Controls enter an area through AddControl, DockForm or a drag
 * that ends in OnControlUndock. OnDockPreview maps the cursor to a target area while dragging.
 * Side panels collapse whenever their area hosts nothing, and closing and selecting a tab are
 * passed on as TabClosing and TabActivating.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using WeldaRel;

namespace LanbeVex
{
    public class TabsContainer : UserControl
    {
        private System.ComponentModel.IContainer components;

        private SplitContainer splitContainerLeft;
        private SplitContainer splitContainerRight;
        private SplitContainer splitContainerBottom;
        private BitButtonTabContainer bitButtonTabContainerMain;
        private BitButtonTabContainer bitButtonTabContainerBottom;
        private BitButtonTabContainer bitButtonTabContainerRight;
        private BitButtonTabContainer bitButtonTabContainerLeft;

        public TabsContainer()
        {
            InitializeComponent();                
        }

        /// <summary>
        /// Sends the control to the one area that matches direction. The none and top directions
        /// match no branch, so the control is neither hosted nor disposed.
        /// </summary>
        public void AddControl(Control c, DMDockDirection direction, string caption, Image img = null, bool allowClose = true)
        {
            if (direction == DMDockDirection.main)
                bitButtonTabContainerMain.AddControl(c, caption, img, allowClose);
            else if (direction == DMDockDirection.left)
                bitButtonTabContainerLeft.AddControl(c, caption, img, allowClose);
            else if (direction == DMDockDirection.right)
                bitButtonTabContainerRight.AddControl(c, caption, img, allowClose);
            else if (direction == DMDockDirection.bottom)
                bitButtonTabContainerBottom.AddControl(c, caption, img, allowClose);
        }


        /// <summary>
        /// The left area sits in Panel1, so that panel is hidden while the area hosts zero controls
        /// and shown again once it hosts one or more.
        /// </summary>
        private void bitButtonTabContainerLeft_CountChanged(object sender, EventArgs e)
        {
            splitContainerLeft.Panel1Collapsed = (((BitButtonTabContainer)sender).HostedControlsCount == 0);            
        }

        private void bitButtonTabContainerRight_CountChanged(object sender, EventArgs e)
        {
            splitContainerRight.Panel2Collapsed = (((BitButtonTabContainer)sender).HostedControlsCount == 0);
            // The right split has a vertical splitter, so its length and Panel2's length are both
            // measured as widths.
            KeepPanel2MinSize(splitContainerRight, splitContainerRight.Width, splitContainerRight.Panel2.Width);
        }

        private void bitButtonTabContainerBottom_CountChanged(object sender, EventArgs e)
        {           
            splitContainerBottom.Panel2Collapsed = (((BitButtonTabContainer)sender).HostedControlsCount == 0);
            // The bottom split is horizontal, so its length and Panel2's length are both heights.
            KeepPanel2MinSize(splitContainerBottom, splitContainerBottom.Height, splitContainerBottom.Panel2.Height);
        }

        /// <summary>
        /// Under Mono an area shown again after its splitter was laid out without it keeps almost no
        /// size: it gets its minimum size, while a size the user dragged stays.
        /// </summary>
        private static void KeepPanel2MinSize(SplitContainer split, int length, int panel2Length)
        {
            // Splitter position that leaves Panel2 exactly its minimum. Example: a width of 860, a
            // Panel2MinSize of 250 and a splitter width of 4 give 606.
            int distance = length - split.Panel2MinSize - split.SplitterWidth;
            // Moves the splitter only when Panel2 is shown, is smaller than its minimum, and
            // Panel1 can still keep its own minimum. A Panel2 at or above its minimum, such as one
            // the user widened, is left alone.
            if (!split.Panel2Collapsed && panel2Length < split.Panel2MinSize && distance >= split.Panel1MinSize)
            {
                split.SplitterDistance = distance;
            }
        }

        public BitButtonTabContainer ContainerLeft
        {
            get { return bitButtonTabContainerLeft; }
        }

        public BitButtonTabContainer ContainerRight
        {
            get { return bitButtonTabContainerRight; }
        }

        public BitButtonTabContainer ContainerBottom
        {
            get { return bitButtonTabContainerBottom; }
        }

        public BitButtonTabContainer ContainerMain
        {
            get { return bitButtonTabContainerMain; }
        }

        /// <summary>
        /// Asks the areas in the order main, left, right, bottom and stops at the first one that
        /// reports a removal. Returns false when no area hosts c. The control is not disposed.
        /// </summary>
        public bool RemoveControl(Control c)
        {
            if (bitButtonTabContainerMain.RemoveControl(c))
                return true;
            if (bitButtonTabContainerLeft.RemoveControl(c))
                return true;
            if (bitButtonTabContainerRight.RemoveControl(c))
                return true;
            if (bitButtonTabContainerBottom.RemoveControl(c))
                return true;

            return false;
        }  

        public bool DeleteControl(Control c)
        {
            // Disposes only a control that was found in an area; a control not hosted anywhere is
            // left untouched.
            if (RemoveControl(c))
            {
                c.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the form's hosted control into an area, using the form's Text and Image as caption
        /// and icon, always closable, then disposes the emptied form. None and top return before
        /// the dispose, so the form survives. A form with no hosted control is still disposed.
        /// </summary>
        public void DockForm(DMForm form, DMDockDirection direction)
        {
            if (direction == DMDockDirection.none)
                return;

            if (form.HostedControl != null)
            {
                if (direction == DMDockDirection.main)
                    bitButtonTabContainerMain.AddControl(form.HostedControl, form.Text, form.Image, true);
                else if (direction == DMDockDirection.right)
                    bitButtonTabContainerRight.AddControl(form.HostedControl, form.Text, form.Image, true);
                else if (direction == DMDockDirection.bottom)
                    bitButtonTabContainerBottom.AddControl(form.HostedControl, form.Text, form.Image, true);
                else if (direction == DMDockDirection.top) return;
                else if (direction == DMDockDirection.left)
                    bitButtonTabContainerLeft.AddControl(form.HostedControl, form.Text, form.Image, true);                   
            }

            form.Dispose();
        }

        /// <summary>
        /// Re-docks only a control that one of the areas currently hosts. It is removed first so it
        /// is never held by two areas, and it is then always closable.
        /// </summary>
        protected void DockControl(Control control, string caption, Image image, DMDockDirection direction)
        {
            if (control == null) return;

            if (RemoveControl(control) == false) return;

            AddControl(control, direction, caption, image);
        }

        #region DockRecangleCapture

        /// <summary>
        /// When the right area is hidden, the capture zone is a strip 50 pixels wide at the right
        /// edge, over the full height. Example: a width of 860 gives X = 810. The location is
        /// converted to screen coordinates so it can be compared with the cursor's screen position.
        /// </summary>
        private Rectangle GetRectangleCaptureRight()
        {
            if (bitButtonTabContainerRight.Visible)            
                return bitButtonTabContainerRight.GetRectangleTitel();            

            Rectangle rect = Bounds;
            rect.Width = 50;
            rect.X = Width - rect.Width;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;                
        }
        
        /// <summary>
        /// The hidden-area body is as wide as the right panel's minimum, so the preview shows the
        /// size the panel will first get. Example: 860 - 250 gives X = 610.
        /// </summary>
        private Rectangle GetRectangleBodyRight()
        {
            if (bitButtonTabContainerRight.Visible)            
                return bitButtonTabContainerRight.GetRectangleBody();
            
            Rectangle rect = Bounds;
            rect.Width = splitContainerRight.Panel2MinSize;
            rect.X = Width - rect.Width;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;            
        }

        /// <summary>
        /// Same as the right side, but the 50-pixel strip lies at X = 0.
        /// </summary>
        private Rectangle GetRectangleCaptureLeft()
        {
            if (bitButtonTabContainerLeft.Visible)            
                return bitButtonTabContainerLeft.GetRectangleTitel();            

            Rectangle rect = Bounds;
            rect.Width = 50;
            rect.X = 0;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;
        }

        /// <summary>
        /// Body width comes from the left split's Panel1MinSize, because the left area lives in
        /// Panel1.
        /// </summary>
        private Rectangle GetRectangleBodyLeft()
        {
            if (bitButtonTabContainerLeft.Visible)            
                return bitButtonTabContainerLeft.GetRectangleBody();
            
            Rectangle rect = Bounds;
            rect.Width = splitContainerLeft.Panel1MinSize;
            rect.X = 0;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;
        }

        /// <summary>
        /// The bottom strip is 50 pixels high and spans the full width. Example: a height of 451
        /// gives Y = 401.
        /// </summary>
        private Rectangle GetRectangleCaptureBottom()
        {
            if (bitButtonTabContainerBottom.Visible)            
                return bitButtonTabContainerBottom.GetRectangleTitel();
            
            Rectangle rect = Bounds;
            rect.Height = 50;
            rect.Y = Height - rect.Height;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;            
        }

        /// <summary>
        /// The hidden-area fallback is a strip along the bottom edge whose height equals
        /// Panel2MinSize, which is 200 here.
        /// </summary>
        private Rectangle GetRectangleBodyBottom()
        {
            if (bitButtonTabContainerBottom.Visible)            
                return bitButtonTabContainerBottom.GetRectangleTitel();            

            Rectangle rect = Bounds;
            rect.Height = splitContainerBottom.Panel2MinSize;
            rect.Y = Height - rect.Height;
            rect.Location = PointToScreen(new Point(rect.X, rect.Y));
            return rect;            
        }

        /// <summary>
        /// The main area has no hidden fallback, so its rectangles always come straight from the
        /// main container.
        /// </summary>
        protected Rectangle DockRectangleCaptureMain
        {
            get
            {
                return bitButtonTabContainerMain.GetRectangleTitel();
            }
        }

        protected Rectangle DockRectangleBodyMain
        {
            get
            {
                return bitButtonTabContainerMain.GetRectangleBody();
            }
        }

        protected Rectangle DockRectangleCaptureRight
        {
            get
            {
                return GetRectangleCaptureRight();
            }
        }

        protected Rectangle DockRectangleBodyRight
        {
            get
            {
                return GetRectangleBodyRight();
            }
        }

        protected Rectangle DockRectangleCaptureBottom
        {
            get
            {
                return GetRectangleCaptureBottom();
            }
        }

        protected Rectangle DockRectangleBodyBottom
        {
            get
            {
                return GetRectangleBodyBottom();
            }
        }

        protected Rectangle DockRectangleCaptureLeft
        {
            get
            {
                return GetRectangleCaptureLeft();
            }
        }

        protected Rectangle DockRectangleBodyLeft
        {
            get
            {
                return GetRectangleBodyLeft();
            }
        }
        #endregion

        #region DMEvent
        /// <summary>
        /// Runs when a drag ends. It moves the preview's linked control to the direction the last
        /// preview chose; with none, the control stays where it was.
        /// </summary>
        private void bitButtonTabContainerMain_OnControlUndock(object sender, DMDockPreviewEventArgs e)
        {
            if (e.PreviewForm == null)
                return;

            if (e.PreviewForm.DockDirection == DMDockDirection.none)
                return;

            DockControl(e.PreviewForm.LinkedControl, e.PreviewForm.LinkedCaption, e.PreviewForm.LinkedImage, e.PreviewForm.DockDirection);
        }

        /// <summary>
        /// Capture zones are tested in the order bottom, right, left, main, and the first zone
        /// holding the cursor wins, so where two strips overlap at a corner, bottom takes
        /// precedence. A match snaps the preview form to that area's body rectangle. No match
        /// restores the form's InitialSize and clears the direction.
        /// </summary>
        private void bitButtonTabContainerMain_OnDockPreview(object sender, DMDockPreviewEventArgs e)
        {            
            if (e.PreviewForm == null)
                return;

            if (DockRectangleCaptureBottom.Contains(e.ScreenLocation))
            {
                e.PreviewForm.Bounds = DockRectangleBodyBottom;
                e.PreviewForm.DockDirection = DMDockDirection.bottom;
            }
            else if (DockRectangleCaptureRight.Contains(e.ScreenLocation))
            {                
                e.PreviewForm.Bounds = DockRectangleBodyRight;
                e.PreviewForm.DockDirection = DMDockDirection.right;
            }
            else if (DockRectangleCaptureLeft.Contains(e.ScreenLocation))
            {
                e.PreviewForm.Bounds = DockRectangleBodyLeft;
                e.PreviewForm.DockDirection = DMDockDirection.left;
            }
            else if (DockRectangleCaptureMain.Contains(e.ScreenLocation))
            {
                e.PreviewForm.Bounds = DockRectangleBodyMain;
                e.PreviewForm.DockDirection = DMDockDirection.main;
            }
            else
            {
                e.PreviewForm.Size = e.PreviewForm.InitialSize;
                e.PreviewForm.DockDirection = DMDockDirection.none;
            }

            e.PreviewForm.Invalidate();

        }

        /// <summary>
        /// Shared by all four areas. A tab with no hosted control closes without asking. Otherwise
        /// the TabClosing subscriber's Result decides, and with no subscriber the close is allowed.
        /// </summary>
        private void bitButtonTabContainerMain_OnTabClosing(object sender, BitButtnTabAndBoolEventArgs e)
        {
            if (e.Tab.HostedControl == null)
            {
                e.Result = true;
                return;
            }

            ControlResultEventArgs eventArgs = new ControlResultEventArgs(e.Tab.HostedControl);

            if (this.TabClosing != null)
            {
                TabClosing(this, eventArgs);
                e.Result = eventArgs.Result;
            }
            else
                e.Result =  true;            
        }

        public event EventHandler<ControlResultEventArgs> TabClosing;
        public event EventHandler<ControlResultEventArgs> TabActivating;
        #endregion
        #region get/set

        /// <summary>
        /// Each getter returns the raw SplitterDistance, the pixel size of Panel1 of that split.
        /// </summary>
        public int GetDistanceLeft()
        {
            return splitContainerLeft.SplitterDistance;            
        }

        public int GetDistanceRight()
        {
            return splitContainerRight.SplitterDistance;
        }

        public int GetDistanceBottom()
        {
            return splitContainerBottom.SplitterDistance;
        }

        /// <summary>
        /// Values of zero or less are ignored and the current splitter stays. Positive values go
        /// straight to SplitterDistance.
        /// </summary>
        public void SetDistanceLeft(int value)
        {
            if (value <= 0) return;

            splitContainerLeft.SplitterDistance = value;

        }

        public void SetDistanceRight(int value)
        {
            if (value <= 0) return;

            splitContainerRight.SplitterDistance = value;
        }

        public void SetDistanceBottom(int value)
        {
            if (value <= 0) return;
            splitContainerBottom.SplitterDistance = value;
        }
        #endregion

        /// <summary>
        /// A tab with no hosted control gets Result true. Otherwise TabActivating is raised, but
        /// its Result is not copied back, so e.Result keeps the value it came in with.
        /// </summary>
        private void bitButtonTabContainer_OnTabSelecting(object sender, BitButtnTabAndBoolEventArgs e)
        {
            if (e.Tab.HostedControl == null)
            {
                e.Result = true;
                return;
            }

            ControlResultEventArgs eventArgs = new ControlResultEventArgs(e.Tab.HostedControl);

            if (TabActivating != null) TabActivating(this, eventArgs);
            
        }

        /// <summary>
        /// Disposes designer components when present, then lets the base class dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the nesting described above, with every side panel collapsed at start. FixedPanel
        /// keeps the left area's Panel1 and the right and bottom Panel2s at their size on resize,
        /// so the main area absorbs size changes. All four areas share the closing, selecting,
        /// preview and undock handlers; only the three side areas wire CountChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.bitButtonTabContainerLeft = new LanbeVex.BitButtonTabContainer();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.splitContainerBottom = new System.Windows.Forms.SplitContainer();
            this.bitButtonTabContainerMain = new LanbeVex.BitButtonTabContainer();
            this.bitButtonTabContainerBottom = new LanbeVex.BitButtonTabContainer();
            this.bitButtonTabContainerRight = new LanbeVex.BitButtonTabContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).BeginInit();
            this.splitContainerLeft.Panel1.SuspendLayout();
            this.splitContainerLeft.Panel2.SuspendLayout();
            this.splitContainerLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).BeginInit();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBottom)).BeginInit();
            this.splitContainerBottom.Panel1.SuspendLayout();
            this.splitContainerBottom.Panel2.SuspendLayout();
            this.splitContainerBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerLeft
            // 
            this.splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLeft.Name = "splitContainerLeft";
            // 
            // splitContainerLeft.Panel1
            // 
            this.splitContainerLeft.Panel1.Controls.Add(this.bitButtonTabContainerLeft);
            this.splitContainerLeft.Panel1Collapsed = true;
            this.splitContainerLeft.Panel1MinSize = 250;
            // 
            // splitContainerLeft.Panel2
            // 
            this.splitContainerLeft.Panel2.Controls.Add(this.splitContainerRight);
            this.splitContainerLeft.Size = new System.Drawing.Size(860, 451);
            this.splitContainerLeft.SplitterDistance = 250;
            this.splitContainerLeft.TabIndex = 0;
            // 
            // bitButtonTabContainerLeft
            // 
            this.bitButtonTabContainerLeft.AllowThumbsSelect = false;
            this.bitButtonTabContainerLeft.AllowUndock = false;
            this.bitButtonTabContainerLeft.ColorSet = null;
            this.bitButtonTabContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bitButtonTabContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabContainerLeft.Name = "bitButtonTabContainerLeft";
            this.bitButtonTabContainerLeft.SelectButtonUseCustomEventHandlerForClick = false;
            this.bitButtonTabContainerLeft.SelectButtonVisible = false;
            this.bitButtonTabContainerLeft.SelectedTab = null;
            this.bitButtonTabContainerLeft.Size = new System.Drawing.Size(250, 100);
            this.bitButtonTabContainerLeft.TabIndex = 0;
            this.bitButtonTabContainerLeft.OnTabClosing += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainerMain_OnTabClosing);
            this.bitButtonTabContainerLeft.OnTabSelecting += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainer_OnTabSelecting);
            this.bitButtonTabContainerLeft.OnDockPreview += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnDockPreview);
            this.bitButtonTabContainerLeft.OnControlUndock += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnControlUndock);
            this.bitButtonTabContainerLeft.CountChanged += new System.EventHandler(this.bitButtonTabContainerLeft_CountChanged);
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Name = "splitContainerRight";
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add(this.splitContainerBottom);
            this.splitContainerRight.Panel1MinSize = 250;
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add(this.bitButtonTabContainerRight);
            this.splitContainerRight.Panel2Collapsed = true;
            this.splitContainerRight.Panel2MinSize = 250;
            this.splitContainerRight.Size = new System.Drawing.Size(860, 451);
            this.splitContainerRight.SplitterDistance = 250;
            this.splitContainerRight.TabIndex = 0;
            // 
            // splitContainerBottom
            // 
            this.splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBottom.Name = "splitContainerBottom";
            this.splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBottom.Panel1
            // 
            this.splitContainerBottom.Panel1.Controls.Add(this.bitButtonTabContainerMain);
            this.splitContainerBottom.Panel1MinSize = 200;
            // 
            // splitContainerBottom.Panel2
            // 
            this.splitContainerBottom.Panel2.Controls.Add(this.bitButtonTabContainerBottom);
            this.splitContainerBottom.Panel2Collapsed = true;
            this.splitContainerBottom.Panel2MinSize = 200;
            this.splitContainerBottom.Size = new System.Drawing.Size(860, 451);
            this.splitContainerBottom.SplitterDistance = 200;
            this.splitContainerBottom.TabIndex = 0;
            // 
            // bitButtonTabContainerMain
            // 
            this.bitButtonTabContainerMain.AllowThumbsSelect = false;
            this.bitButtonTabContainerMain.AllowUndock = false;
            this.bitButtonTabContainerMain.ColorSet = null;
            this.bitButtonTabContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bitButtonTabContainerMain.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabContainerMain.Name = "bitButtonTabContainerMain";
            this.bitButtonTabContainerMain.SelectButtonUseCustomEventHandlerForClick = false;
            this.bitButtonTabContainerMain.SelectButtonVisible = false;
            this.bitButtonTabContainerMain.SelectedTab = null;
            this.bitButtonTabContainerMain.Size = new System.Drawing.Size(860, 451);
            this.bitButtonTabContainerMain.TabIndex = 0;
            this.bitButtonTabContainerMain.OnTabClosing += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainerMain_OnTabClosing);
            this.bitButtonTabContainerMain.OnTabSelecting += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainer_OnTabSelecting);
            this.bitButtonTabContainerMain.OnDockPreview += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnDockPreview);
            this.bitButtonTabContainerMain.OnControlUndock += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnControlUndock);
            // 
            // bitButtonTabContainerBottom
            // 
            this.bitButtonTabContainerBottom.AllowThumbsSelect = false;
            this.bitButtonTabContainerBottom.AllowUndock = false;
            this.bitButtonTabContainerBottom.ColorSet = null;
            this.bitButtonTabContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bitButtonTabContainerBottom.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabContainerBottom.Name = "bitButtonTabContainerBottom";
            this.bitButtonTabContainerBottom.SelectButtonUseCustomEventHandlerForClick = false;
            this.bitButtonTabContainerBottom.SelectButtonVisible = false;
            this.bitButtonTabContainerBottom.SelectedTab = null;
            this.bitButtonTabContainerBottom.Size = new System.Drawing.Size(150, 46);
            this.bitButtonTabContainerBottom.TabIndex = 0;
            this.bitButtonTabContainerBottom.OnTabClosing += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainerMain_OnTabClosing);
            this.bitButtonTabContainerBottom.OnTabSelecting += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainer_OnTabSelecting);
            this.bitButtonTabContainerBottom.OnDockPreview += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnDockPreview);
            this.bitButtonTabContainerBottom.OnControlUndock += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnControlUndock);
            this.bitButtonTabContainerBottom.CountChanged += new System.EventHandler(this.bitButtonTabContainerBottom_CountChanged);
            // 
            // bitButtonTabContainerRight
            // 
            this.bitButtonTabContainerRight.AllowThumbsSelect = false;
            this.bitButtonTabContainerRight.AllowUndock = false;
            this.bitButtonTabContainerRight.ColorSet = null;
            this.bitButtonTabContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bitButtonTabContainerRight.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabContainerRight.Name = "bitButtonTabContainerRight";
            this.bitButtonTabContainerRight.SelectButtonUseCustomEventHandlerForClick = false;
            this.bitButtonTabContainerRight.SelectButtonVisible = false;
            this.bitButtonTabContainerRight.SelectedTab = null;
            this.bitButtonTabContainerRight.Size = new System.Drawing.Size(96, 100);
            this.bitButtonTabContainerRight.TabIndex = 0;
            this.bitButtonTabContainerRight.OnTabClosing += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainerMain_OnTabClosing);
            this.bitButtonTabContainerRight.OnTabSelecting += new System.EventHandler<LanbeVex.BitButtnTabAndBoolEventArgs>(this.bitButtonTabContainer_OnTabSelecting);
            this.bitButtonTabContainerRight.OnDockPreview += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnDockPreview);
            this.bitButtonTabContainerRight.OnControlUndock += new System.EventHandler<LanbeVex.DMDockPreviewEventArgs>(this.bitButtonTabContainerMain_OnControlUndock);
            this.bitButtonTabContainerRight.CountChanged += new System.EventHandler(this.bitButtonTabContainerRight_CountChanged);
            // 
            // TabsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerLeft);
            this.Name = "TabsContainer";
            this.Size = new System.Drawing.Size(860, 451);
            this.splitContainerLeft.Panel1.ResumeLayout(false);
            this.splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).EndInit();
            this.splitContainerLeft.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).EndInit();
            this.splitContainerRight.ResumeLayout(false);
            this.splitContainerBottom.Panel1.ResumeLayout(false);
            this.splitContainerBottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBottom)).EndInit();
            this.splitContainerBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
