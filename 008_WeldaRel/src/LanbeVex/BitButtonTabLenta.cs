/*
 * A horizontal strip of BitButtonTab controls that is also usable as an ICollection of those tabs.
 * Tabs live in Controls in display order, and resetControlsLayout lines them up left to right,
 * then shrinks or grows the strip to fit. Add subscribes the strip to each tab's mouse, selection
 * and closing events. Selection is kept in _selectedTab and in _orderList, which records selection
 * recency so that removing a tab can fall back to the tab selected most recently before it. A
 * closing tab asks OnTabClosing subscribers for permission, then disposes its hosted control and
 * removes itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using DMTools2;

namespace LanbeVex
{
    [ToolboxItem(false)]
    public partial class BitButtonTabLenta : UserControl,ICollection<BitButtonTab>
    {
        /// <summary>
        /// Width reported by the last WidthChanged, so the event fires only when a layout actually
        /// changes the strip's width.
        /// </summary>
        private int _prevWidth = 0;
        /// <summary>
        /// Vertical offset of tabs in normal tab mode; it is also subtracted from Height to get the
        /// tab height.
        /// </summary>
        private int _topSpace =5;
        /// <summary>
        /// Upper limit for any tab's width; SetTabMaxWidth keeps it between 100 and 250.
        /// </summary>
        private int _tabWidth = 250;
        private int _tabHeight = 25;
        /// <summary>
        /// Horizontal gap placed before every tab except the first.
        /// </summary>
        private int _leftSpace = 5;
        private ContextMenuStrip _menuStrip;
        /// <summary>
        /// While true, resetControlsLayout returns at once, so code in this assembly can batch
        /// changes and lay out once afterwards.
        /// </summary>
        internal bool _suspendLayout = false;
        public event EventHandler<BitButtonTabEventArgs> TabAdded;
        public event EventHandler<BitButtonTabEventArgs> TabRemoved;
        public event EventHandler<BitButtonTabEventArgs> TabSelectedChanged;
        /// <summary>
        /// Subscribers decide whether a tab may close by setting Result, which starts as false.
        /// </summary>
        public event EventHandler<BitButtnTabAndBoolEventArgs> OnTabClosing;
        public event EventHandler WidthChanged;

        /// <summary>
        /// Selection history with no duplicates; the last entry is the most recently selected tab
        /// still present.
        /// </summary>
        private List<BitButtonTab> _orderList;

        public BitButtonTabLenta()
        {
            _orderList = new List<BitButtonTab>();
            InitializeComponent();
            // Double buffering and ResizeRedraw reduce flicker and repaint the whole strip when it
            // is resized.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true );  
            SetStyle(ControlStyles.ResizeRedraw, true);  
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // New tabs take the strip's current button mode before layout measures them; a control
            // that is not a BitButtonTab reaches TabAdded as null because of the "as" cast.
            if (e.Control is BitButtonTab ) ((BitButtonTab)e.Control).DrawAsButton = _tabAsButton;
            base.OnControlAdded(e);
            // Add calls Controls.Add before it wires handlers and assigns ColorSet, so this layout
            // and TabAdded run before those steps.
            resetControlsLayout();
            if (TabAdded != null) TabAdded(this, new BitButtonTabEventArgs((e.Control as BitButtonTab)));
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            resetControlsLayout();
            if (TabRemoved != null) TabRemoved(this, new BitButtonTabEventArgs((e.Control as BitButtonTab)));
        }
       
        public BitButtonTab SelectedTab
        {
            get { return _selectedTab; }
            // Setting null clears every tab's Selected flag without raising TabSelectedChanged.
            set { setSelectedTab(value); }
        }

        public BitButtonTab this[int idx]
        {
            get
            {
                // Casts the control at that position; a control that is not a tab throws
                // InvalidCastException.
                return (BitButtonTab)Controls[idx];
            }
        }

        private bool _tabAsButton;
        public bool TabAsButton
        {
            get { return _tabAsButton; }
            set { SetTabAsButton(value); }
        }

        public ContextMenuStrip ContextTabMenuStrip
        {
            get { return _menuStrip; }
            set { _menuStrip = value; }
        }

        /// <summary>
        /// Button mode changes each tab's top and height in resetControlsLayout, so the flag is
        /// pushed to every tab, the strip is laid out again and then repainted along with its
        /// children.
        /// </summary>
        private void SetTabAsButton(bool value)
        {
            _tabAsButton = value;
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i] is BitButtonTab)
                {
                    ((BitButtonTab)Controls[i]).DrawAsButton = _tabAsButton;
                }
            }
            resetControlsLayout();
            this.Invalidate(true);
        }


        GradientColorSet _colorSet = null;
        public GradientColorSet ColorSet
        {
            get { return getColorSet(); }
            set { setGradientColorSet(value); }
        }

        private GradientColorSet getColorSet()
        {
            return _colorSet;
        }

        private void setGradientColorSet(GradientColorSet value)
        {
            _colorSet = value;
            // Pushes the shared colour set to every current tab; tabs added later receive it in
            // Add.
            for (int i = 0; i < Count; i++)
            {
                this[i].ColorSet = _colorSet;
            }
        }

       

        /// <summary>
        /// Left edge of each tab in Controls order, which is also the order resetControlsLayout
        /// placed them in.
        /// </summary>
        public int[] TabPositionsLeft()
        {
            int[] res = new int[Controls.Count];
            for (int i = 0; i < Controls.Count; i++)
            {
                res[i] = Controls[i].Left;
            }
            return res;
        }

        public int[] TabPositionsRight()
        {
            int[] res = new int[Controls.Count];
            // The loop runs backwards but fills each index with its own control, so the result is
            // in the same order as TabPositionsLeft.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                res[i] = Controls[i].Right;
            }
            return res;
        }

        public void CheckTabWidth(BitButtonTab tab)
        {
            // The tab first gets min(preferred width, _tabWidth); the following layout recomputes
            // every width the same way.
            int h = tab.GetPreferedWidth();
            if (h > _tabWidth)
            {
                h = _tabWidth;
            }
            tab.Width = h;
            resetControlsLayout();
        }

        private BitButtonTab _selectedTab;
        private BitButtonTab getSelectedTab()
        {
            return _selectedTab;
        }

        private void setSelectedTab(BitButtonTab tab)
        {
            // _selectedTab is assigned before any Selected flag changes, so if the tab's Selected
            // setter raises SelectedStateChanged, item_SelectedStateChanged finds the tab already
            // current and returns.
            _selectedTab = tab;
            // All tabs are cleared, including the new one, then the chosen tab alone is set, which
            // leaves exactly one selected tab.
            setAllUnselected();
            if (_selectedTab == null) return;
            _selectedTab.Selected = true;
            setTabOrderAsLast(_selectedTab);
            if (TabSelectedChanged != null) TabSelectedChanged(this, new BitButtonTabEventArgs(tab));
        }

        /// <summary>
        /// Handles a tab selecting itself; it ignores deselection and repeats, clears every other
        /// tab, records the tab in the history and raises TabSelectedChanged.
        /// </summary>
        private void item_SelectedStateChanged(object sender, EventArgs e)
        {
            BitButtonTab tab = (sender as BitButtonTab);
            if (!tab.Selected) return;
            if (_selectedTab == tab) return;
            _selectedTab = tab;
            setAllUnselected(tab);
            setTabOrderAsLast(_selectedTab);
            if (TabSelectedChanged != null) TabSelectedChanged(this, new BitButtonTabEventArgs(tab));
        }

        private void setAllUnselected()
        {
            for (int i = 0; i < Count; i++)
            {
                ((BitButtonTab)Controls[i]).Selected = false;
            }
        }

        private void setAllUnselected(BitButtonTab exceptTab)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Controls[i].Equals(exceptTab)) continue;
                ((BitButtonTab)Controls[i]).Selected = false;
            }
        }

        /// <summary>
        /// Example with Height 30, _tabWidth 250 and preferred widths 80 and 300: tabs are 25 high
        /// at top 5; tab 0 spans 0–80 and tab 1 spans 85–335, so the strip becomes 335 wide. An
        /// empty strip becomes 0 wide.
        /// </summary>
        internal void resetControlsLayout()
        {
            if (_suspendLayout) return;
            _tabHeight = Height - _topSpace;
            int left = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                int w = ((BitButtonTab)Controls[i]).GetPreferedWidth();
                if (w > _tabWidth)
                {
                    w = _tabWidth;
                }
                Controls[i].Width = w;
                if(_tabAsButton)
                {
                    // Button mode fills the height inside Margin; with the designer margin (3, 3,
                    // 3, 0) a tab starts at 3 and is Height - 3 high.
                    Controls[i].Top = Margin.Top;
                    Controls[i].Height = Height - Margin.Vertical;
                }
                else
                {
                    Controls[i].Height = _tabHeight;
                    Controls[i].Top = _topSpace;
                }

                if (i > 0)
                {
                    Controls[i].Left = left + _leftSpace;
                }
                else
                {
                    Controls[i].Left = 0;
                }
                left = Controls[i].Right;
            }
            // The strip's width follows its content, so a parent layout can react through
            // WidthChanged.
            Width = left;
            if (Width != _prevWidth)
            {
                if (WidthChanged != null) WidthChanged(this, new EventArgs());
                _prevWidth = Width;
            }
        }

        public int GetTabMaxWidth()
        {
            return _tabWidth;
        }

        /// <summary>
        /// A value of 0 restores the default of 250; other values are clamped, so 50 becomes 100
        /// and 400 becomes 250. Existing tabs are re-laid out at once.
        /// </summary>
        public void SetTabMaxWidth(int value)
        {
            int v = value;
            if (v == 0)
            {
                _tabWidth = 250;
                resetControlsLayout();
                return;
            }
            if (v < 100) v = 100;
            if (v > 250) v = 250;
            _tabWidth = v;
            resetControlsLayout();

        }

        /// <summary>
        /// Removing the tab before appending it moves an existing entry to the end, so the list
        /// never holds duplicates.
        /// </summary>
        private void setTabOrderAsLast(BitButtonTab tab)
        {
            if (_orderList.Contains(tab))
            {
                _orderList.Remove(tab);
            }
            _orderList.Add(tab);
        }

        private void removeTabFromOrderList(BitButtonTab tab)
        {
            if (_orderList.Contains(tab))
            {
                _orderList.Remove(tab);
            }
        }

        private BitButtonTab getLastTab()
        {
            // Returns null when the history is empty, so Remove then clears the selection.
            if (_orderList.Count == 0) return null;
            return _orderList[_orderList.Count - 1];
        }

        #region ICollection
        /// <summary>
        /// When noSelected is true, the tab is added and wired but the current selection is kept;
        /// otherwise it becomes the selected tab and is moved to the end of the history.
        /// </summary>
        public void Add(BitButtonTab item, bool noSelected = false)
        {
            Controls.Add(item);
            item.CloseButtonClick += new System.EventHandler(item_CloseButtonClick);
            item.OnClosed += new System.EventHandler(item_OnClosed);
            item.MouseClick += new MouseEventHandler(item_MouseClick);
            item.SelectedStateChanged += new System.EventHandler(item_SelectedStateChanged);
            item.OnClosing += new System.EventHandler<DMBoolEventArgs>(item_OnClosing);
            item.ColorSet = ColorSet;
            if (noSelected) return;
            setSelectedTab(item);
        }

        void item_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click selects the tab; a right click stores the tab in the menu's Tag so menu
            // handlers can tell which tab was clicked, then opens the menu at the cursor.
            if (e.Button == MouseButtons.Left)
            {
                setSelectedTab((BitButtonTab)sender);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (ContextTabMenuStrip != null)
                {
                    ContextTabMenuStrip.Tag = (BitButtonTab)sender;
                    ContextTabMenuStrip.Show(((BitButtonTab)sender).PointToScreen(e.Location));
                }
            }
        }

        /// <summary>
        /// With a subscriber, the tab closes only if that handler sets Result to true; with none,
        /// closing is always allowed.
        /// </summary>
        void item_OnClosing(object sender, DMBoolEventArgs e)
        {
            if (OnTabClosing != null)
            {
                BitButtnTabAndBoolEventArgs params1 = new BitButtnTabAndBoolEventArgs();
                params1.Tab = sender as BitButtonTab;
                params1.Result = false;
                OnTabClosing(this,params1);
                e.Result = params1.Result;
                return;
            }
            e.Result = true;
        }

        void item_OnClosed(object sender, EventArgs e)
        {
            BitButtonTab tab = (sender as BitButtonTab);
            // The hosted control is detached from the tab before it is disposed, then the tab is
            // removed, which also moves the selection to the previous tab.
            Control hostedControl = tab.HostedControl;
            tab.HostedControl = null;
            if (hostedControl != null)
            {
                hostedControl.Dispose();
            }
            Remove((BitButtonTab)sender);
        }

        private void item_Click(object sender, EventArgs e)
        {
            this.setSelectedTab((BitButtonTab)sender);
        }

        private void item_CloseButtonClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The history and selection are cleared without raising TabSelectedChanged. The loop runs
        /// backwards because each removal shrinks Controls, and every removed tab raises TabRemoved
        /// before it is disposed.
        /// </summary>
        public void Clear()
        {
            _orderList.Clear();
            _selectedTab = null;
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control con = Controls[i];
                Controls.Remove(con);
                con.Dispose();
            }
        }

        public bool Contains(BitButtonTab item)
        {
            return Controls.Contains(item);
        }

        public void CopyTo(BitButtonTab[] array, int arrayIndex)
        {
            // A null array or a negative index copies nothing instead of throwing; only as many
            // tabs as fit after arrayIndex are copied.
            if (array == null || arrayIndex < 0) return;
            for (int i = 0; i < Controls.Count && arrayIndex + i < array.Length; i++)
            {
                array[arrayIndex + i] = Controls[i] as BitButtonTab;
            }
        }

        public int Count
        {
            get { return Controls.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The tab leaves the history first, so getLastTab picks the most recently selected
        /// remaining tab, or null. Any exception makes the method return false; otherwise it
        /// returns true, including when the tab was not in the strip.
        /// </summary>
        public bool Remove(BitButtonTab item)
        {
            try
            {
                removeTabFromOrderList(item);
                Controls.Remove(item);
                SelectedTab = getLastTab();
            }
            catch
            {
                return false;
            }
            return true;
        }

        public IEnumerator<BitButtonTab> GetEnumerator()
        {
            // Returns a snapshot list, so tabs can be removed while it is enumerated; controls
            // that are not tabs appear as null.
            List<BitButtonTab> list = new List<BitButtonTab>(Controls.Count);
            foreach (Control item in Controls)
            {
                list.Add(item as BitButtonTab);
            }
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator walks Controls directly instead of a snapshot.
            return Controls.GetEnumerator();
        }


        #endregion

        public void Add(BitButtonTab item)
        {
            // The single-argument Add required by ICollection always selects the new tab.
            Add(item,false);
        }
    }
}
