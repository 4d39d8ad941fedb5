/*
 * Tabbed view built from two parts: a horizontal ScrollControlsContainer of VirtualButtonTab
 * buttons and a fill panel of VirtualTabPagePanel pages. Each button's Tag points at its page.
 * AddControl wraps a control in a page, creates a button for it and selects it. SelectTab checks
 * that one button, shows only its page and appends the button to a history list. Closing a tab
 * raises ControlClosing, which can veto the close. RemoveTab disposes the page and, if the removed
 * tab was selected, selects the newest tab left in the history. Changed fires on every add and
 * remove.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
    public class VirtualTabsContainer : UserControl
    {
        /// <summary>
        /// Fixed tab width used while auto width is off; it is never below 75.
        /// </summary>
        private int _tabWidth = 75;
        private bool _autoWidth;
        /// <summary>
        /// Selection history with the newest entry last. A tab is appended on every selection, so
        /// duplicates are normal, and RemoveFromHistory strips every copy.
        /// </summary>
        private readonly List<VirtualButtonTab> _tabsHistoryList = new List<VirtualButtonTab>();   
    
        private System.ComponentModel.IContainer components;
        private ScrollControlsContainer scrollControlsContainer1;
        private Panel panelPagesContainer;

        private void SetTabWidth(int value)
        {
            _tabWidth = value;
            // Values below 75 are raised to 75; for example, 40 becomes 75.
            if(_tabWidth < 75)
                _tabWidth = 75;

            var tabs = GetTabs();

            // Layout is suspended so the strip is laid out once after all widths change, not once
            // per tab.
            scrollControlsContainer1.SuspendLayout();
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].Width = _tabWidth;
            }
            scrollControlsContainer1.ResumeLayout();
        }

        private void SetAutoWidth(bool value)
        {
            _autoWidth = value;
            if (_autoWidth)
            {
                var tabs = GetTabs();

                scrollControlsContainer1.SuspendLayout();
                for (int i = 0; i < tabs.Length; i++)
                {
                    tabs[i].Width = tabs[i].GetPreferedWidth();
                }
                scrollControlsContainer1.ResumeLayout();
            }
            else
            {
                // Turning auto width off reapplies the stored fixed width to every tab.
                SetTabWidth(TabsWidth);
            }
        }

        private void RemoveFromHistory(VirtualButtonTab tab)
        {
            // Walks backwards so that RemoveAt does not skip entries, removing every occurrence of
            // the tab.
            for (int i = _tabsHistoryList.Count - 1; i >= 0; i--)
            {
                if (_tabsHistoryList[i].Equals(tab))
                {
                    _tabsHistoryList.RemoveAt(i);
                }
            }
        }

        private VirtualButtonTab GetLastTab()
        {
            if (_tabsHistoryList.Count == 0) return null;

            return _tabsHistoryList[_tabsHistoryList.Count-1];
        }

        private VirtualButtonTab GetTabWithControl(Control c)
        {
            var tabs = GetTabs();

            for (int i = 0; i < tabs.Length; i++)
            {
                // The Tag is cast directly and its owned control is compared, so this relies on
                // each tab carrying a page with a control, as AddControl sets up.
                if (((VirtualTabPagePanel) tabs[i].Tag).OwnedControl.Equals(c)) return tabs[i];
            }
            return null;
        }

        protected internal void AddTab(VirtualButtonTab btn)
        {           
            // Width is set before the button joins the strip: measured from the caption in auto
            // mode, otherwise the fixed width.
            if (TabsAutoWidth)
            {
                btn.Width = btn.GetPreferedWidth();
            }
            else
            {
                btn.Width = TabsWidth;
            }

            scrollControlsContainer1.AddControl(btn);

            btn.Click +=Btn_Click;
            btn.Closing +=Btn_Closing;
          
            // A newly added tab always becomes the selected one.
            SelectTab(btn);
        }

        /// <summary>
        /// Runs when a tab's close button is clicked. Only a page that still owns a control raises
        /// ControlClosing. Any handler can set AllowClose to false to keep the tab; otherwise the
        /// tab is removed.
        /// </summary>
        private void Btn_Closing(object sender, EventArgs e)
        {
            var btn = sender as VirtualButtonTab;
            var ppanel = btn.Tag as VirtualTabPagePanel;

            if (ppanel != null)
            {
                if (ppanel.OwnedControl != null)
                {
                    var handler = ControlClosing;
                    if (handler != null)
                    {
                        var args = new ClosingControlEventArgs(ppanel.OwnedControl);
                        handler(this, args);

                        if (args.AllowClose == false)
                            //Control does not allow closing, just return.
                            return;
                    }
                }
            } 

            RemoveTab(btn);
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            SelectTab(((VirtualButtonTab)sender));           
        } 
      

        public VirtualTabsContainer()
        {            
            InitializeComponent();
            // Margins of 5 on the top, left and right of the tab strip, and none at the bottom.
            scrollControlsContainer1.MarginLayout = new Padding(5, 5, 5, 0);
            DoubleBuffered = true;
        }

        public bool TabsAutoWidth
        {
            get { return _autoWidth; }
            set { SetAutoWidth(value); }
        }

        public int TabsWidth
        {
            get { return _tabWidth; }
            set { SetTabWidth(value); }
        }

        public int TabHeight
        {
            get { return scrollControlsContainer1.Height; }
            set { scrollControlsContainer1.Height = value; }
        }





        public VirtualButtonTab[] GetTabs()
        {
            // Every control in the strip is cast to VirtualButtonTab, so only tabs may be added to
            // it.
            VirtualButtonTab[] tabs = new VirtualButtonTab[scrollControlsContainer1.ScrollControls.Count];
            for (int i = 0; i < scrollControlsContainer1.ScrollControls.Count; i++)
            {
                tabs[i] = (VirtualButtonTab) scrollControlsContainer1.ScrollControls[i];
            }
            return tabs;
        }

        public Control[] GetOwnedControls()
        {
            // Owned controls are returned in page-panel order.
            Control[] controls = new Control[panelPagesContainer.Controls.Count];
            for (int i = 0; i < panelPagesContainer.Controls.Count; i++)
            {
                controls[i] = ((VirtualTabPagePanel) panelPagesContainer.Controls[i]).OwnedControl;
            }
            return controls;
        }

        public Control GetOwnedControl(VirtualButtonTab tab)
        {
            var ppanel = tab.Tag as VirtualTabPagePanel;
            
            if (ppanel == null) return null;
            
            return ppanel.OwnedControl;
        }

        public void AddControl(Control c , string caption, Image img, bool allowClose)
        {
            // The page is built before the button so the button's Tag can refer to it. It is added
            // to the panel before AddTab so that SelectTab finds it among the pages.
            var ppanel = new VirtualTabPagePanel()
            {
                Dock = DockStyle.Fill,
                OwnedControl = c               
            };

            var btn = new VirtualButtonTab()
            {
                Tag = ppanel,
                Text = caption,
                AllowClose = allowClose
            };

            if (img != null)
                btn.Image = img;
            
            panelPagesContainer.Controls.Add(ppanel);
            AddTab(btn);

            if (Changed != null)
                Changed(this, new EventArgs());
        }

        public void SelectTab(VirtualButtonTab btn)
        {
            scrollControlsContainer1.InsureScrollingControlVisible(btn);
         
            var tabs = GetTabs();

            for (int i = 0; i < tabs.Length; i++)
            {
                // Only the given button is left checked.
                tabs[i].Checked = tabs[i].Equals(btn);
            }

            var tag = btn.Tag as VirtualTabPagePanel;

            for (int i = 0; i < panelPagesContainer.Controls.Count; i++)
            {
                // Pages are hidden or shown rather than removed, so unselected pages keep their
                // controls alive.
                panelPagesContainer.Controls[i].Visible = panelPagesContainer.Controls[i].Equals(tag);
            }

            
            // Every selection is appended, even a repeat of the current tab.
            _tabsHistoryList.Add(btn);

            if (TabSelected!=null)
                TabSelected(this,new VirtualButtonTabEventArgs(btn));
        }

        public void SelectOwnedControl(Control c)
        {
            var tab = GetTabWithControl(c);
            if (tab != null) SelectTab(tab);
        }

        public void RemoveTab(VirtualButtonTab btn)
        {
            // The page is disposed together with its owned control, and the button is detached.
            var tag = btn.Tag as VirtualTabPagePanel;

            if (tag != null)
            {
                tag.Clear();

                if (panelPagesContainer.Controls.Contains(tag))
                    panelPagesContainer.Controls.Remove(tag);

                tag.Dispose();            
            }

            // Checked is read before the button is removed from the strip.
            bool isLastSelectedTab = btn.Checked;

            RemoveFromHistory(btn);

            if (scrollControlsContainer1.ScrollControls.Contains(btn))
                scrollControlsContainer1.RemoveControl(btn);

            if (Changed != null)
                Changed(this, new EventArgs());

            // If the removed tab was selected, the newest remaining history entry is selected
            // next. For example, history A, B, A, C with C closed selects A.
            if (isLastSelectedTab)
            {
                var tab = GetLastTab();
                if (tab != null) SelectTab(tab);
            }
        }

        /// <summary>
        /// Removes the tab directly, without raising ControlClosing.
        /// </summary>
        public void CloseOwnedControl(Control c)
        {
            var tab = GetTabWithControl(c);
            if (tab != null) RemoveTab(tab);
        }

        public event EventHandler<VirtualButtonTabEventArgs> TabSelected;
        public event EventHandler<ClosingControlEventArgs> ControlClosing;
        public event EventHandler Changed;      

       
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelPagesContainer = new System.Windows.Forms.Panel();
            this.scrollControlsContainer1 = new ScrollControlsContainer();
            this.SuspendLayout();
            // 
            // panelPagesContainer
            // 
            this.panelPagesContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPagesContainer.Location = new System.Drawing.Point(0, 27);
            this.panelPagesContainer.Margin = new System.Windows.Forms.Padding(0);
            this.panelPagesContainer.Name = "panelPagesContainer";
            this.panelPagesContainer.Size = new System.Drawing.Size(675, 371);
            this.panelPagesContainer.TabIndex = 1;
            // 
            // scrollControlsContainer1
            // 
            this.scrollControlsContainer1.AutoHideScrollButtons = true;
            this.scrollControlsContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            this.scrollControlsContainer1.Horizontal = true;
            this.scrollControlsContainer1.Location = new System.Drawing.Point(0, 0);
            this.scrollControlsContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.scrollControlsContainer1.MarginLayout = new System.Windows.Forms.Padding(0);
            this.scrollControlsContainer1.Name = "scrollControlsContainer1";
            this.scrollControlsContainer1.Size = new System.Drawing.Size(675, 27);
            this.scrollControlsContainer1.TabIndex = 0;
            // 
            // VirtualTabsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPagesContainer);
            this.Controls.Add(this.scrollControlsContainer1);
            this.Name = "VirtualTabsContainer";
            this.Size = new System.Drawing.Size(675, 398);
            this.ResumeLayout(false);

        }
        #endregion
    }
   
    /// <summary>
    /// Carries the tab that has just been selected, for TabSelected.
    /// </summary>
    public class VirtualButtonTabEventArgs : EventArgs
    {
        private readonly VirtualButtonTab _btnTab;

        public VirtualButtonTabEventArgs(VirtualButtonTab vb)
        {
            _btnTab = vb;
        }

        public VirtualButtonTab Tab
        {
            get { return _btnTab; }
        }
    }

    /// <summary>
    /// Passed to ControlClosing handlers. AllowClose starts true, and a handler sets it to false to
    /// keep the tab open.
    /// </summary>
    public class ClosingControlEventArgs : EventArgs
    {
        private readonly Control _control;
        private bool _allowClose = true;

        public ClosingControlEventArgs(Control c)
        {
            _control = c;
            _allowClose = true;
        }

        public Control Control
        {
            get { return _control; }
        }

        public bool AllowClose
        {
            get { return _allowClose; }
            set { _allowClose = value; }
        }
    }
}
