namespace LanbeVex
{
    public class BitButtonTabLinkContainer : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TabPanel panel1;
        private BitButtonTabHeader bitButtonTabHeader1;

        private void SetDrawAsTab(bool value)
        {
            if (value)
            {
                this.bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Top;
                this.bitButtonTabHeader1.TabAsButton = false;
            }
            else
            {
                this.bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.bitButtonTabHeader1.TabAsButton = true;
            }
            this.panel1.DrawAsSystemTabPage = value;


            this.panel1.Invalidate();

        }
        private bool GetDrawAsTab()
        {


            return !this.bitButtonTabHeader1.TabAsButton;

        }


        private object GetCurrentLink()
        {
            if (SelectedTab == null)
            {
                return null;
            }
            return this.SelectedTab.Tag;
        }

        private System.Windows.Forms.Control GetCurrentControl()
        {
            if (panel1.Controls.Count == 0)
            {
                return null;
            }
            return panel1.Controls[0];
        }

        internal void SetTabHeaderBottom(bool value)
        {
            if (value)
            {
                bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Bottom;
                bitButtonTabHeader1.TabAsButton = true;
            }
            else
            {
                bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Top;
                bitButtonTabHeader1.TabAsButton = false;
            }
        }

        public BitButtonTabLinkContainer()
        {
            InitializeComponent();
            this.bitButtonTabHeader1.TabAsButton = false;
            this.bitButtonTabHeader1.bitButtonTabLenta1.TabSelectedChanged += this.BitButtonTabLenta1_TabSelectedChanged;
        }

        private void BitButtonTabLenta1_TabSelectedChanged(object sender, BitButtonTabEventArgs e)
        {
            if (this.SelectedTabChanged != null)
            {
                this.SelectedTabChanged(this, new System.EventArgs());

            }
        }

        public void AddLink(object link, string caption, System.Drawing.Image icon, bool allowClose, string description = null)
        {
            BitButtonTab btn = new BitButtonTab();
            btn.Image = icon;
            btn.Caption = caption;
            btn.CloseButtonVisible = allowClose;
            btn.Tag = link;
            btn.Description = description;
            this.bitButtonTabHeader1.AddTab(btn, true);
            bitButtonTabHeader1.ResetTips();
            
            if (this.CountChanged != null)
            {
                this.CountChanged(this, new System.EventArgs());

            }
        }


        public object[] GetLinks()
        {
            System.Collections.Generic.List<object> ls = new System.Collections.Generic.List<object>();
            foreach(BitButtonTab btn in bitButtonTabHeader1.GetTabs())
            {
                if (btn.Tag != null)
                {
                    ls.Add(btn.Tag);
                }
                
            }
            return ls.ToArray();

        }

        public System.Collections.Generic.IEnumerable<BitButtonTab> GetTabs()
        {
            return this.bitButtonTabHeader1.GetTabs();
        }


        public void SuspendLayoutTabs()
        {
            this.bitButtonTabHeader1.bitButtonTabLenta1._suspendLayout = true;
        }

        public void ResumeLayoutTabs()
        {
            this.bitButtonTabHeader1.bitButtonTabLenta1._suspendLayout = false;
            this.bitButtonTabHeader1.bitButtonTabLenta1.resetControlsLayout();
        }


        public object CurrentLink
        {
            get
            {
                return GetCurrentLink();
            }
        }

        public System.Windows.Forms.Control CurrentControl
        {
            get
            {
                return GetCurrentControl();
            }
        }


        public void ShowControl(System.Windows.Forms.Control c)
        {
            if (panel1.Controls.Count > 0)
            {
                System.Windows.Forms.Control ctrl = panel1.Controls[0];
                panel1.Controls.Clear();
                ctrl.Dispose();
            }

            if (c != null)
            {
                c.Dock = System.Windows.Forms.DockStyle.Fill;
                panel1.Controls.Add(c);
            }
        }


        private System.Windows.Forms.Control GetHostedControl()
        {
            if (panel1.Controls.Count > 0)
            {
                return panel1.Controls[0];
            }
            else
            {
                return null;
            }
        }

        public System.Windows.Forms.Control HostedControl
        {
            get
            {
                return GetHostedControl();
            }
        }



        public BitButtonTab SelectedTab
        {
            get
            {
                return this.bitButtonTabHeader1.bitButtonTabLenta1.SelectedTab;
            }
            set
            {
                this.bitButtonTabHeader1.bitButtonTabLenta1.SelectedTab = value;
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                return this.bitButtonTabHeader1.bitButtonTabLenta1.Controls.IndexOf(this.SelectedTab);
            }
        }

        public void SelectTab(int index)
        {
            this.bitButtonTabHeader1.bitButtonTabLenta1[index].Selected = true;
        }

        public event System.EventHandler SelectedTabChanged;

        public int Count
        {
            get
            {
                return this.bitButtonTabHeader1.bitButtonTabLenta1.Count;
            }
        }

        public void Clear()
        {
            this.bitButtonTabHeader1.bitButtonTabLenta1.Clear();
            ShowControl(null);
        }


        public bool DrawAsTab
        {
            get
            {
                return GetDrawAsTab();
            }
            set
            {
                SetDrawAsTab(value);
            }
        }

        public event System.EventHandler CountChanged;

        private void bitButtonTabHeader1_FontChanged(object sender, System.EventArgs e)
        {
        }

        public System.Drawing.Color HeaderBackColor
        {
            get
            {
                return this.bitButtonTabHeader1.BackColor;
            }
            set
            {
                this.bitButtonTabHeader1.BackColor = value;
            }
        }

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new LanbeVex.TabPanel();
            this.bitButtonTabHeader1 = new LanbeVex.BitButtonTabHeader();
            this.SuspendLayout();
            // 
            // panel1
            // 

            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.DrawAsSystemTabPage = false;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1, 5, 2, 1);
            this.panel1.Size = new System.Drawing.Size(783, 436);
            this.panel1.TabIndex = 3;
            // 
            // bitButtonTabHeader1
            // 
            this.bitButtonTabHeader1.AllowSelectThumbs = false;
            this.bitButtonTabHeader1.AllowUndock = false;
            this.bitButtonTabHeader1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.bitButtonTabHeader1.ColorSet = null;
            this.bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bitButtonTabHeader1.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabHeader1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.bitButtonTabHeader1.Name = "bitButtonTabHeader1";
            this.bitButtonTabHeader1.SelectTabButtonVisible = false;
            this.bitButtonTabHeader1.Size = new System.Drawing.Size(783, 30);
            this.bitButtonTabHeader1.TabAsButton = false;
            this.bitButtonTabHeader1.TabIndex = 2;
            this.bitButtonTabHeader1.FontChanged += new System.EventHandler(this.bitButtonTabHeader1_FontChanged);
            // 
            // BitButtonTabLinkContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bitButtonTabHeader1);
            this.Name = "BitButtonTabLinkContainer";
            this.Size = new System.Drawing.Size(783, 466);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
