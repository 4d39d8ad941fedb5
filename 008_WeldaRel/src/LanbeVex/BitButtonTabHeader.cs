/*
 * Hosts a horizontal strip of tab buttons inside a fixed holder panel, with scroll arrows, an
 * undock button and a tab-picker button around it. Scrolling works by moving the strip's Left to a
 * negative offset inside the holder; every scroll request goes through setScrolling, which stores
 * a target and lets timer1 step Left toward it with a growing step. A mouse-down on an arrow also
 * starts timer2; whichever timer ticks first stops the other. Tab selection, resizing and width
 * changes all re-check which arrows are shown and whether undock is enabled.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using WeldaRel.Properties;

namespace LanbeVex
{
    public partial class BitButtonTabHeader : UserControl
    {
        /// <summary>
        /// Pushes one color set to the strip and all four buttons; the header background follows
        /// only when the set is not null.
        /// </summary>
        private void setGradientColorSet(GradientColorSet value)
        {
            bitButtonTabLenta1.ColorSet = value;
            bitButtonWins.ColorSet = value;
            bitButtonLeft.ColorSet = value;
            bitButtonRight.ColorSet = value;
            bitButtonUndock.ColorSet = value;
            if (bitButtonTabLenta1.ColorSet != null)
            {
                BackColor = bitButtonTabLenta1.ColorSet.FormTopBackColor;
            }
        }

        private void resetTips()
        {
            toolTip1.RemoveAll();
            toolTip1.SetToolTip(bitButtonLeft, Resources.strTabScrollToRight);
            toolTip1.SetToolTip(bitButtonRight, Resources.strTabScrollToLeft);
            toolTip1.SetToolTip(bitButtonUndock, Resources.strTabUndock);
            toolTip1.SetToolTip(bitButtonWins, Resources.strTabSelect);
            // A tab's tip is its Description, falling back to its Caption when the Description is
            // null, empty or whitespace.
            for (int c = 0; c < bitButtonTabLenta1.Count; c++)
                if (String.IsNullOrWhiteSpace(bitButtonTabLenta1[c].Description))
                    toolTip1.SetToolTip(bitButtonTabLenta1[c], bitButtonTabLenta1[c].Caption);
                else
                    toolTip1.SetToolTip(bitButtonTabLenta1[c], bitButtonTabLenta1[c].Description);
        }

        public void ResetTips()
        {
            resetTips();
        }

        public BitButtonTabHeader()
        {
            InitializeComponent();
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            bitButtonLeft.DisableEnterLeaveEvents = true;
            bitButtonRight.DisableEnterLeaveEvents = true;
            bitButtonUndock.DisableEnterLeaveEvents = true;
            bitButtonWins.DisableEnterLeaveEvents = true;
            // The designer also wires this handler, so it runs twice for each selection change.
            bitButtonTabLenta1.TabSelectedChanged += bitButtonTabLenta1_TabSelectedChanged;
            checkUndockButtonEnable();
            bitButtonTabLenta1.Paint += bitButtonTabLenta1_Paint;
            bitButtonTabLenta1.OnTabClosing += bitButtonTabLenta1_OnTabClosing;
        }

        private void bitButtonTabLenta1_OnTabClosing(object sender, BitButtnTabAndBoolEventArgs e)
        {
            // With no subscriber, Result is set to true so the closing request is not left at its
            // default.
            if (OnTabClosing != null)
                OnTabClosing(this, e);
            else
                e.Result = true;
        }

        private void bitButtonTabLenta1_Paint(object sender, PaintEventArgs e)
        {
            // Re-syncs the background on each strip repaint, covering a color set assigned to the
            // strip directly rather than through this header.
            if (ColorSet != null && BackColor != ColorSet.FormTopBackColor)
                BackColor = ColorSet.FormTopBackColor;
        }

        private void bitButtonTabLenta1_TabSelectedChanged(object sender, BitButtonTabEventArgs e)
        {
            insureSelectedTabVisible();
            checkUndockButtonEnable();
        }

        public GradientColorSet ColorSet
        {
            get { return bitButtonTabLenta1.ColorSet; }
            set { setGradientColorSet(value); }
        }

        private void bitButtonTabLenta1_TabRemoved(object sender, BitButtonTabEventArgs e)
        {
            // A negative Left means the strip is scrolled, so removing a tab steps back one tab
            // position toward the start.
            if (bitButtonTabLenta1.Left < 0)
                scrollToLeft();
        }

        private void bitButtonTabLenta1_TabAdded(object sender, BitButtonTabEventArgs e)
        {
        }

        // Properties
        public bool AllowSelectThumbs
        {
            get { return pnlButtonThumbs.Visible; }
            // This and SelectTabButtonVisible toggle the same panel.
            set { pnlButtonThumbs.Visible = value; }
        }

        public bool AllowUndock
        {
            get { return pnlUndock.Visible; }
            set { pnlUndock.Visible = value; }
        }

        public void AddTab(BitButtonTab tab, bool noSelect = false)
        {
            // Scaling is switched off before the tab joins the strip.
            tab.AutoScaleMode = AutoScaleMode.None;
            bitButtonTabLenta1.Add(tab, noSelect);
        }

        public void DeleteTab(BitButtonTab tab)
        {
            // All tips are dropped before removal, then rebuilt from the remaining tabs.
            toolTip1.RemoveAll();
            bitButtonTabLenta1.Remove(tab);
            resetTips();
        }
        public void SelectTab(BitButtonTab tab)
        {
            bitButtonTabLenta1.SelectedTab = tab;
        }

        public void SelectTab(int index)
        {
            bitButtonTabLenta1.SelectedTab = bitButtonTabLenta1[index];
        }

        public bool SelectTabButtonVisible
        {
            get { return pnlButtonThumbs.Visible; }
            set { pnlButtonThumbs.Visible = value; }
        }

        public int TabsCount
        {
            get { return bitButtonTabLenta1.Count; }
        }
        private void SetTabAsButton(bool value)
        {
            bitButtonTabLenta1.TabAsButton = value;
        }
        public bool TabAsButton
        {
            get { return bitButtonTabLenta1.TabAsButton; }
            set { SetTabAsButton(value); }
        }

        public BitButtonTab GetTab(int index)
        {
            return bitButtonTabLenta1[index];
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The strip always spans the header's full height from the top edge.
            bitButtonTabLenta1.Height = Height;
            bitButtonTabLenta1.Top = 0;
            checkScrollButtonsEnable();
            checkUndockButtonEnable();
        }

        private void bitButtonTabLenta1_WidthChanged(object sender, EventArgs e)
        {
            checkScrollButtonsEnable();
        }

        private void scrollToRight()
        {
            // curpos is the width scrolled out of view on the left; positions are in strip
            // coordinates and read in ascending order.
            int curpos = bitButtonTabLenta1.Left * -1;
            int[] posJump = bitButtonTabLenta1.TabPositionsLeft();
            // The first tab start past the current offset becomes the target; e.g. positions [0,
            // 80, 150] with Left -80 give target 150. With none past it, the target equals the
            // current offset and the first tick just snaps.
            for (int c = 0; c < posJump.Length; c++)
                if (posJump[c] > curpos)
                {
                    curpos = posJump[c];
                    break;
                }
            setScrolling(curpos, -1);
        }

        private void scrollToLeft()
        {
            int curpos = bitButtonTabLenta1.Left * -1;
            int[] posJump = bitButtonTabLenta1.TabPositionsLeft();
            // Mirrors scrollToRight: the last tab start before the offset is taken, so with Left
            // -150 the target is 80.
            for (int c = posJump.Length - 1; c >= 0; c--)
                if (posJump[c] < curpos)
                {
                    curpos = posJump[c];
                    break;
                }
            setScrolling(curpos, 1);
        }

        private void scrollToLeftEnd()
        {
            setScrolling(0, 1);
        }

        private void scrollToRightEnd()
        {
            // A strip that fits in the holder has nothing to scroll, so it returns to offset 0.
            if (bitButtonTabLenta1.Width <= pnlLentaHolder.Width)
            {
                scrollToLeftEnd();
                return;
            }
            // Aligns the strip's right edge with the holder's; a 900-wide strip in a 581-wide
            // holder gets target 319, so Left ends at -319.
            int curpos = bitButtonTabLenta1.Width - pnlLentaHolder.Width;
            setScrolling(curpos, -1);
        }

        private void bitButtonLeft_Click(object sender, EventArgs e)
        {
            scrollToLeft();
        }

        /// <summary>
        /// Target offset, always positive; timer1 drives Left to its negative.
        /// </summary>
        int _scrollPosition = 0;
        /// <summary>
        /// Signed step added to Left each tick; its sign sets the direction and its size grows by
        /// one every tick.
        /// </summary>
        int _increament = 0;

        private void setScrolling(int maxPos, int increament)
        {
            _scrollPosition = maxPos;
            _increament = increament;
            // The timer interval is 1, so the animation runs as fast as timer messages arrive.
            timer1.Start();
        }

        private void bitButtonRight_Click(object sender, EventArgs e)
        {
            scrollToRight();
        }

        private void checkUndockButtonEnable()
        {
            if (bitButtonTabLenta1.SelectedTab != null)
                bitButtonUndock.Enabled = bitButtonTabLenta1.SelectedTab.CloseButtonVisible;
            else
                bitButtonUndock.Enabled = false;
        }

        private void checkScrollButtonsEnable()
        {
            if (bitButtonTabLenta1.Left < 0)
                bitButtonLeft.Visible = true;
            else
                bitButtonLeft.Visible = false;
            if (bitButtonTabLenta1.Right > pnlLentaHolder.Width)
                bitButtonRight.Visible = true;
            else
                bitButtonRight.Visible = false;
            bitButtonWins.Enabled = bitButtonTabLenta1.Count > 0;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (timer2.Enabled)
                timer2.Stop();
            // Moving left (negative step): once Left reaches or passes the target it is snapped
            // exactly onto it. Otherwise the step grows, so from Left 0 the positions run -2, -5,
            // -9 and so on.
            if (_increament < 0)
                if (bitButtonTabLenta1.Left <= (_scrollPosition * -1))
                {
                    timer1.Stop();
                    bitButtonTabLenta1.Left = _scrollPosition * -1;
                    checkScrollButtonsEnable();
                    InvalidateAllTabs();
                    return;
                }
                else
                    _increament--;
            else
                if (bitButtonTabLenta1.Left >= (_scrollPosition * -1))
            {
                timer1.Stop();
                bitButtonTabLenta1.Left = _scrollPosition * -1;
                checkScrollButtonsEnable();
                InvalidateAllTabs();
                return;
            }
            else
                _increament++;
            // Reached only while still short of the target; both snap branches return first.
            bitButtonTabLenta1.Left += _increament;
        }

        private void InvalidateAllTabs()
        {
            foreach (Control c in bitButtonTabLenta1.Controls)
                c.Invalidate();
        }

        private void insureSelectedTabVisible()
        {
            if (bitButtonTabLenta1.SelectedTab == null)
                return;
            // A tab cut off on the left is scrolled to its own start. Because Left is already
            // below that target, the first tick snaps there instead of animating.
            if (bitButtonTabLenta1.SelectedTab.Left + bitButtonTabLenta1.Left < 0)
                setScrolling(bitButtonTabLenta1.SelectedTab.Left, -1);
            else
                if (bitButtonTabLenta1.SelectedTab.Right + bitButtonTabLenta1.Left > pnlLentaHolder.Width)
                setScrolling(bitButtonTabLenta1.SelectedTab.Right - pnlLentaHolder.Width, 1);
        }

        private void bitButtonLeft_DoubleClick(object sender, EventArgs e)
        {
            scrollToLeftEnd();
        }

        private void bitButtonRight_DoubleClick(object sender, EventArgs e)
        {
            scrollToRightEnd();
        }

        internal event EventHandler OnSelectTabButtonClick;
        internal event EventHandler OnUndockButtonClick;
        public event EventHandler<BitButtnTabAndBoolEventArgs> OnTabClosing;

        private void bitButtonWins_Click(object sender, EventArgs e)
        {
            if (OnSelectTabButtonClick != null)
                OnSelectTabButtonClick(this, new EventArgs());
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Stopping timer1 first ends any step scroll started by the click, then the jump to an
            // end restarts it with the end as target.
            if (timer1.Enabled)
                timer1.Stop();
            timer2.Stop();
            if (_scrollToRightEnd)
                scrollToRightEnd();
            else
                scrollToLeftEnd();
        }

        bool _scrollToRightEnd = false;

        private void bitButtonLeft_MouseDown(object sender, MouseEventArgs e)
        {
            // The flag tells timer2 which end to jump to.
            _scrollToRightEnd = false;
            timer2.Start();
        }

        private void bitButtonRight_MouseDown(object sender, MouseEventArgs e)
        {
            _scrollToRightEnd = true;
            timer2.Start();
        }

        private void bitButtonUndock_Click(object sender, EventArgs e)
        {
            if (OnUndockButtonClick != null)
                OnUndockButtonClick(this, new EventArgs());
        }

        public IEnumerable<BitButtonTab> GetTabs()
        {
            // The strip object itself is returned as the sequence, so callers enumerate its
            // current tabs rather than a snapshot.
            return bitButtonTabLenta1;
        }
    }
}
