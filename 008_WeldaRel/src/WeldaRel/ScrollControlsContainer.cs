/*
 * Hosts a row or column of child controls inside a clipping panel and pages through them with two
 * arrow buttons docked at its ends. The children live in layoutContainer1, a strip sized to the
 * total length of its children. Scrolling moves the whole strip by setting its Left (or Top) to
 * zero or a negative offset inside panelContainer, which acts as the visible window. Adding or
 * removing a child resizes the strip and pulls it back if it would leave a gap at the end. Every
 * scroll step or size change ends by re-deriving which arrow buttons are enabled, and optionally
 * visible, from where the strip sits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WeldaRel
{
    public class ScrollControlsContainer : UserControl
    {
        /// <summary>
        /// Starts false, so both arrow buttons stay visible and are only enabled or disabled until
        /// AutoHideScrollButtons is turned on.
        /// </summary>
        private bool _autoHideScrollButtons = false;
        private System.ComponentModel.IContainer components;
        private VirtualButtonScroll virtualButtonBegin;
        private VirtualButtonScroll virtualButtonEnd;
        private Panel panelContainer;
        private LayoutContainer layoutContainer1;
        /// <summary>
        /// Switches orientation by moving the arrow buttons to the two ends of the new axis and
        /// giving them a 20 pixel thickness. It also stretches the strip across the panel on the
        /// other axis and puts it at 0 there. SuspendLayout and ResumeLayout batch the dock changes
        /// into one layout pass.
        /// </summary>
        private void SetHorizontal(bool value)
        {
            SuspendLayout();
            this.layoutContainer1.HorizonalLayout = value;
            if (value)
            {
                this.virtualButtonBegin.Dock = DockStyle.Left;
                this.virtualButtonEnd.Dock = DockStyle.Right;
                this.virtualButtonBegin.Direction = System.Windows.Forms.ArrowDirection.Left;
                this.virtualButtonEnd.Direction = System.Windows.Forms.ArrowDirection.Right;
                this.virtualButtonBegin.Width = 20;
                this.virtualButtonEnd.Width = 20;
                this.layoutContainer1.Height = this.panelContainer.Height;
                this.layoutContainer1.Top = 0;
            }
            else
            {
                this.virtualButtonBegin.Dock = DockStyle.Top;
                this.virtualButtonEnd.Dock = DockStyle.Bottom;
                this.virtualButtonBegin.Direction = System.Windows.Forms.ArrowDirection.Up;
                this.virtualButtonEnd.Direction = System.Windows.Forms.ArrowDirection.Down;
                this.virtualButtonBegin.Height = 20;
                this.virtualButtonEnd.Height = 20;
                this.layoutContainer1.Width = this.panelContainer.Width;
                this.layoutContainer1.Left = 0;

            }
            ResumeLayout();
        }
        /// <summary>
        /// Sets the strip's length from its children: the margin on both ends, plus each child's
        /// length plus one leading margin. With a margin of 3 on every side and children 50 and 70
        /// wide, the length is 6 + 53 + 73 = 132. The other axis is taken from the panel.
        /// </summary>
        private void ResetLayoutContainerSize()
        {
            int realSize;
            if (Horizontal)
            {
                realSize = this.layoutContainer1.Margin.Horizontal;
            }
            else
            {
                realSize = this.layoutContainer1.Margin.Vertical;
            }
            for (int i = 0; i < this.ScrollControls.Count; i++)
            {
                if (Horizontal)
                {
                    realSize += this.ScrollControls[i].Width + layoutContainer1.Margin.Left;
                }
                else
                {
                    realSize += this.ScrollControls[i].Height + layoutContainer1.Margin.Top;
                }
            }
            if (Horizontal)
            {
                this.layoutContainer1.Size = new Size(realSize, this.panelContainer.Height);
            }
            else
            {
                this.layoutContainer1.Size = new Size(this.panelContainer.Width, realSize);
            }
        }
        /// <summary>
        /// Keeps the strip from leaving empty space after its last child. Example: panel 200 wide,
        /// strip 300 wide at Left -150, so its Right is 150 &lt; 200 and Left becomes -100. A strip
        /// that fits the panel is always reset to 0.
        /// </summary>
        private void ResetPositionEnd()
        {
            if (Horizontal)
            {
                if (this.layoutContainer1.Width > this.panelContainer.Width)
                {
                    if (this.layoutContainer1.Right < this.panelContainer.Width)
                    {
                        this.layoutContainer1.Left = this.panelContainer.Width - this.layoutContainer1.Width;
                    }
                }
                else
                {
                    this.layoutContainer1.Left = 0;
                }
            }
            else
            {
                if (layoutContainer1.Height > this.panelContainer.Height)
                {
                    if (layoutContainer1.Bottom < this.panelContainer.Height)
                    {
                        this.layoutContainer1.Top = this.panelContainer.Height - layoutContainer1.Height;
                    }
                }
                else
                {
                    this.layoutContainer1.Top = 0;
                }
            }
        }

        public ScrollControlsContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the new control's index in the strip's collection, taken from the count after
        /// the add. The ControlAdded handler has already resized and repositioned the strip by
        /// then.
        /// </summary>
        public int AddControl(Control c) {
            layoutContainer1.Controls.Add(c);
            return this.layoutContainer1.Controls.Count - 1;
        }

        public void RemoveControl(Control c) {
            layoutContainer1.Controls.Remove(c);
        }

        /// <summary>
        /// This is the live collection of the strip, so adding or removing through it also fires
        /// the ControlAdded and ControlRemoved handlers.
        /// </summary>
        public Control.ControlCollection ScrollControls {
            get {
                return this.layoutContainer1.Controls;
            }
        }

        /// <summary>
        /// Stretches the new child across the strip's thickness minus the two margins, then
        /// recomputes the strip length. The order matters: ResetPositionEnd reads the new length.
        /// </summary>
        private void LayoutContainer1_ControlAdded(object sender, ControlEventArgs e)
        {
            if (this.layoutContainer1.HorizonalLayout)
            {
                e.Control.Height = this.layoutContainer1.Height - this.layoutContainer1.Margin.Top - this.layoutContainer1.Margin.Bottom;
            }
            else
            {
                e.Control.Width = this.layoutContainer1.Width - this.layoutContainer1.Margin.Left - this.layoutContainer1.Margin.Right;
            }
            this.ResetLayoutContainerSize();
            this.ResetPositionEnd();
        }

        private void LayoutContainer1_ControlRemoved(object sender, ControlEventArgs e)
        {
            this.ResetLayoutContainerSize();
            this.ResetPositionEnd();
        }

        /// <summary>
        /// Puts strip coordinate leftPosition at the panel's left edge, so the strip's Left becomes
        /// its negative.
        /// </summary>
        private void MoveControlsToLeftPosition(int leftPosition) {
            this.layoutContainer1.Left = leftPosition * -1;
        }

        /// <summary>
        /// Puts strip coordinate rightPosition at the panel's right edge. With a panel 200 wide and
        /// a rightPosition of 260, Left becomes -60.
        /// </summary>
        private void MoveControlsToRightPosition(int rightPosition) {
            this.layoutContainer1.Left = this.panelContainer.Width - rightPosition;
        }

        private void MoveControlsToTopPosition(int topPosition) {
            this.layoutContainer1.Top = topPosition* -1;
        }

        private void MoveControlsToBottomPosition(int bottomPosition) {
            this.layoutContainer1.Top = this.panelContainer.Height - bottomPosition;
        }

        /// <summary>
        /// Begin is enabled while part of the strip lies before the panel's start. In horizontal
        /// mode, End is enabled while the strip's end passes the panel width plus the right margin;
        /// in vertical mode, the panel height alone. Visibility follows the enabled state only when
        /// auto-hide is on; otherwise it is left untouched.
        /// </summary>
        private void InvalidateScrollButtons() {
            if (Horizontal)
            {
                this.virtualButtonBegin.Enabled = this.layoutContainer1.Left < 0;
                this.virtualButtonEnd.Enabled = this.layoutContainer1.Right > this.panelContainer.Width + this.layoutContainer1.Margin.Right;
            }
            else {
                this.virtualButtonBegin.Enabled = layoutContainer1.Top < 0;
                this.virtualButtonEnd.Enabled = layoutContainer1.Bottom > this.panelContainer.Height;
            }
            if (AutoHideScrollButtons) {
                this.virtualButtonBegin.Visible = this.virtualButtonBegin.Enabled;
                this.virtualButtonEnd.Visible = this.virtualButtonEnd.Enabled;
            }
        }

        /// <summary>
        /// Returns the highest-index child whose left edge, in panel coordinates (child.Left +
        /// strip.Left), is negative, or null if none is cut off on that side.
        /// </summary>
        private Control GetFirstLeftHiddenControl() {
            for (int i = this.ScrollControls.Count - 1; i >= 0; i--)
            {
                if (this.ScrollControls[i].Left + this.layoutContainer1.Left < 0)
                {
                    return this.ScrollControls[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the lowest-index child whose right edge, in panel coordinates, passes the panel
        /// width, or null if none does.
        /// </summary>
        private Control GetFirstRightHiddenControl() {
            for (int i = 0; i < this.ScrollControls.Count; i++)
            {
                if (this.ScrollControls[i].Right + this.layoutContainer1.Left > this.panelContainer.Width)
                {
                    return this.ScrollControls[i];
                }
            }
            return null;
        }

        private Control GetFirstTopHiddenControl() {
            for (int i = ScrollControls.Count - 1; i >= 0; i--)
            {
                if (ScrollControls[i].Top + this.layoutContainer1.Top < 0)
                {
                    return this.ScrollControls[i];
                }
            }
            return null;
        }

        private Control GetFirstBottomHiddenControl() {
            for (int i = 0; i < ScrollControls.Count; i++)
            {
                if (ScrollControls[i].Bottom + this.layoutContainer1.Top > this.panelContainer.Height)
                {
                    return ScrollControls[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The orientation is stored on the strip itself. Setting it re-docks the buttons through
        /// SetHorizontal.
        /// </summary>
        public bool Horizontal {
            get { return this.layoutContainer1.HorizonalLayout; }
            set {
                SetHorizontal(value);
            }
        }

        /// <summary>
        /// Setting this refreshes the buttons at once, so turning auto-hide on hides any disabled
        /// button immediately.
        /// </summary>
        public bool AutoHideScrollButtons {
            get
            {
                return this._autoHideScrollButtons;
            }
            set
            {
                this._autoHideScrollButtons = value;
                this.InvalidateScrollButtons();
            }
        }

        /// <summary>
        /// Keeps the strip matched to the panel on the cross axis, and at 0 there, whenever the
        /// visible window changes size, then recomputes the strip length.
        /// </summary>
        private void PanelContainer_Resize(object sender, EventArgs e)
        {
            SuspendLayout();
            if (this.Horizontal)
            {
                this.layoutContainer1.Height = this.panelContainer.Height;
                this.layoutContainer1.Top = 0;
            }
            else
            {
                this.layoutContainer1.Width = this.panelContainer.Width;
                this.layoutContainer1.Left = 0;
            }
            this.ResetLayoutContainerSize();
            ResumeLayout();
        }

        /// <summary>
        /// Scrolls one child toward the start. It returns early when the strip already sits at 0.
        /// Example: with the strip at Left -120, a margin of 3 and children at 3, 56 and 129, the
        /// child at 56 is the nearest cut-off one, and Left becomes -(56 - 3) = -53. In vertical
        /// mode the child's Top is used without a margin.
        /// </summary>
        private void VirtualButtonBegin_Click(object sender, EventArgs e)
        {
            if (this.Horizontal)
            {
                if (this.layoutContainer1.Left >= 0) {
                    return;
                }
                Control hiddenControl = this.GetFirstLeftHiddenControl();
                if (hiddenControl != null)
                {
                    this.MoveControlsToLeftPosition(hiddenControl.Left - this.layoutContainer1.Margin.Left);
                    this.layoutContainer1.Invalidate(true);
                }
            }
            else
            {
                if (layoutContainer1.Top >= 0) {
                    return;
                }
                Control hiddenControl = this.GetFirstTopHiddenControl();
                if (hiddenControl != null)
                {
                    this.MoveControlsToTopPosition(hiddenControl.Top);
                    this.layoutContainer1.Invalidate(true);
                }
            }
            this.InvalidateScrollButtons();
        }

        /// <summary>
        /// Scrolls one child toward the end, doing nothing when the strip fits the panel. Example:
        /// with the panel 200 wide, Left at 0 and child right edges at 53, 126 and 209, the child
        /// ending at 209 is aligned to the panel's right edge, so Left becomes -9.
        /// </summary>
        private void VirtualButtonEnd_Click(object sender, EventArgs e)
        {
            if (this.Horizontal)
            {
                if (this.layoutContainer1.Width <= this.panelContainer.Width) {
                    return;
                }
                Control hiddenControl = this.GetFirstRightHiddenControl();
                if (hiddenControl != null)
                {
                    this.MoveControlsToRightPosition(hiddenControl.Right);
                    this.layoutContainer1.Invalidate(true);
                }
            }
            else
            {
                if (this.layoutContainer1.Height <= this.panelContainer.Height) {
                    return;
                }
                Control hiddenControl = this.GetFirstBottomHiddenControl();
                if (hiddenControl != null)
                {
                    this.MoveControlsToBottomPosition(hiddenControl.Bottom);
                    this.layoutContainer1.Invalidate(true);
                }
            }
            this.InvalidateScrollButtons();
        }

        /// <summary>
        /// The strip's length changes when children are added, removed or resized, so the buttons
        /// are re-derived then too.
        /// </summary>
        private void LayoutContainer1_SizeChanged(object sender, EventArgs e)
        {
            this.InvalidateScrollButtons();
        }

        /// <summary>
        /// Acts only on children of the strip and only in horizontal mode. The visible window spans
        /// from -strip.Left to -strip.Left + panel width. A child starting before that window gets
        /// its left edge aligned to the panel's start; one ending after it gets its right edge
        /// aligned to the panel's end.
        /// </summary>
        public void InsureScrollingControlVisible(Control c) {
            if (this.ScrollControls.Contains(c))
            {
                if (Horizontal)
                {
                    if (c.Left < this.layoutContainer1.Left * -1)
                    {
                        this.MoveControlsToLeftPosition(c.Left);
                        this.layoutContainer1.Invalidate(true);
                    }
                    else if (c.Right > this.layoutContainer1.Left * -1 + this.panelContainer.Width)
                    {
                        this.MoveControlsToRightPosition(c.Right);
                        this.layoutContainer1.Invalidate(true);
                    }
                    this.InvalidateScrollButtons();
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.InvalidateScrollButtons();
        }

        /// <summary>
        /// Applies one padding to the strip and both buttons. The strip's margin feeds the length
        /// and stretch calculations above, so changing it affects the next resize.
        /// </summary>
        private void SetMarginLayout(Padding value)
        {
            this.layoutContainer1.Margin = value;
            this.virtualButtonBegin.Margin = value;
            this.virtualButtonEnd.Margin = value;
        }
        public Padding MarginLayout {
            get { return this.layoutContainer1.Margin; }
            set { this.SetMarginLayout(value); }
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
        /// Builds the child controls and wires their events. The fill-docked panel is added before
        /// the two docked buttons. Because WinForms docks children in reverse collection order, the
        /// buttons claim their edges first and the panel fills the space left between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelContainer = new System.Windows.Forms.Panel();
            this.layoutContainer1 = new WeldaRel.LayoutContainer();
            this.virtualButtonEnd = new WeldaRel.VirtualButtonScroll();
            this.virtualButtonBegin = new WeldaRel.VirtualButtonScroll();
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContainer
            // 
            this.panelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.panelContainer.Controls.Add(this.layoutContainer1);
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(21, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(353, 61);
            this.panelContainer.TabIndex = 2;
            this.panelContainer.Resize += new System.EventHandler(this.PanelContainer_Resize);
            // 
            // layoutContainer1
            // 
            this.layoutContainer1.AutoResize = true;
            this.layoutContainer1.HorizonalLayout = true;
            this.layoutContainer1.Location = new System.Drawing.Point(6, 3);
            this.layoutContainer1.Name = "layoutContainer1";
            this.layoutContainer1.Size = new System.Drawing.Size(17, 55);
            this.layoutContainer1.TabIndex = 0;
            this.layoutContainer1.SizeChanged += new System.EventHandler(this.LayoutContainer1_SizeChanged);
            this.layoutContainer1.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.LayoutContainer1_ControlAdded);
            this.layoutContainer1.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.LayoutContainer1_ControlRemoved);
            // 
            // virtualButtonEnd
            // 
            this.virtualButtonEnd.Checked = false;
            this.virtualButtonEnd.Direction = System.Windows.Forms.ArrowDirection.Right;
            this.virtualButtonEnd.Dock = System.Windows.Forms.DockStyle.Right;
            this.virtualButtonEnd.Location = new System.Drawing.Point(374, 0);
            this.virtualButtonEnd.Name = "virtualButtonEnd";
            this.virtualButtonEnd.Size = new System.Drawing.Size(22, 61);
            this.virtualButtonEnd.TabIndex = 1;
            this.virtualButtonEnd.Text = "virtualButtonScroll2";
            this.virtualButtonEnd.UseChecking = false;
            this.virtualButtonEnd.Click += new System.EventHandler(this.VirtualButtonEnd_Click);
            // 
            // virtualButtonBegin
            // 
            this.virtualButtonBegin.Checked = false;
            this.virtualButtonBegin.Direction = System.Windows.Forms.ArrowDirection.Left;
            this.virtualButtonBegin.Dock = System.Windows.Forms.DockStyle.Left;
            this.virtualButtonBegin.Location = new System.Drawing.Point(0, 0);
            this.virtualButtonBegin.Name = "virtualButtonBegin";
            this.virtualButtonBegin.Size = new System.Drawing.Size(21, 61);
            this.virtualButtonBegin.TabIndex = 0;
            this.virtualButtonBegin.Text = "virtualButtonScroll1";
            this.virtualButtonBegin.UseChecking = false;
            this.virtualButtonBegin.Click += new System.EventHandler(this.VirtualButtonBegin_Click);
            // 
            // ScrollControlsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.virtualButtonEnd);
            this.Controls.Add(this.virtualButtonBegin);
            this.Name = "ScrollControlsContainer";
            this.Size = new System.Drawing.Size(396, 61);
            this.panelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
