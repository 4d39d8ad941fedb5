/*
 * Stacks WinPanel instances vertically inside one control and shares its height among them.
 * AddControl wraps a control in a new WinPanel, and AddWinPanel docks it to the top, locks its
 * movement, hides its sizer and, for every panel after the first, inserts a disabled splitter
 * linked to the panel through both Tag properties. Whenever a WinPanel is added or removed, and
 * whenever the host is resized, every panel is reset to an equal share of the height. Closing a
 * panel raises OnControlRemoving with its hosted control, then removes the panel together with its
 * splitter and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace LanbeVex
{
    public class WinPanelHostCtrl : UserControl
    {
        GradientColorSet _colorSet;
        private System.ComponentModel.IContainer components;
        public GradientColorSet ColorSet
        {
            get { return _colorSet; }
            set { _colorSet = value; }
        }

        public event EventHandler OnClearAll;
        public event EventHandler<DMControlEventArgs> OnControlRemoving;

        /// <summary>
        /// Only children whose type is exactly WinPanel are counted; splitters and subclasses are
        /// not.
        /// </summary>
        private int getExistsCount()
        {
            int retVal = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].GetType().Equals(typeof(WinPanel)))
                    retVal++;
            }
            return retVal;
        }

        /// <summary>
        /// Sums every child, splitters included, so a splitter's height is counted too.
        /// </summary>
        private int getExistsHeight()
        {
            int retVal = 0;
            for(int i=0;i<Controls.Count;i++)
            {
              retVal+=Controls[i].Height;
            }
            return retVal;
        }

        private static int SPLITTER_HEIGHT = 2;
        /// <summary>
        /// Integer share minus the splitter height; e.g. 441 pixels and 3 panels give 441/3 - 2 =
        /// 145. With no panels the full height is returned.
        /// </summary>
        private int getPanelHeight()
        {
            int cnt = getExistsCount();

            if (cnt == 0)
                return this.Height;

            return this.Height / cnt - SPLITTER_HEIGHT;         
        }

        private void resetPanelsHeight()
        {
            int height = getPanelHeight();

            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].GetType().Equals(typeof(WinPanel)))
                    Controls[i].Height = height;               
            }
        }

        /// <summary>
        /// Returns the first exact WinPanel whose HostedControl equals c, or null when none
        /// matches.
        /// </summary>
        private WinPanel findWinPanelWithControl(Control c)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].GetType().Equals(typeof(WinPanel)))
                {
                    WinPanel pnl = Controls[i] as WinPanel;
                    if (pnl.HostedControl.Equals(c))
                        return pnl;
                }
            }
            return null;
        }

        public WinPanelHostCtrl()
        {
            InitializeComponent();
            ControlAdded += new ControlEventHandler(WinPanelHostCtrl_ControlAdded);
            ControlRemoved += new ControlEventHandler(WinPanelHostCtrl_ControlRemoved);
            Resize += new EventHandler(WinPanelHostCtrl_Resize);
        }

        void WinPanelHostCtrl_Resize(object sender, EventArgs e)
        {           
           resetPanelsHeight();
        }

        void WinPanelHostCtrl_ControlRemoved(object sender, ControlEventArgs e)
        {
            // When the last panel has gone and OnClearAll has a subscriber, the event is raised
            // and the height reset is skipped; with no subscriber the reset still runs.
            if (getExistsCount() == 0)
            {
                if (OnClearAll!=null)
                {
                    OnClearAll(this, new EventArgs());
                    return;
                }
            }
            if(e.Control.GetType().Equals(typeof(WinPanel)))
               resetPanelsHeight();
        }

        void WinPanelHostCtrl_ControlAdded(object sender, ControlEventArgs e)
        {
            if(e.Control.GetType().Equals(typeof(WinPanel)))
               resetPanelsHeight();
        }

        /// <summary>
        /// The 5-pixel deduction and the remainder assigned to the new panel are temporary: adding
        /// the panel fires ControlAdded, which resets every panel to getPanelHeight. For example,
        /// with 441 pixels and 2 panels, existing panels get 441/3 - 5 = 142 first, then all three
        /// end at 145.
        /// </summary>
        public void AddWinPanel(WinPanel panel)
        {
            int cnt = getExistsCount();
            int newHeight = this.Height / (cnt + 1) - 5;
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].GetType().Equals(typeof(WinPanel)))
                    Controls[i].Height = newHeight;
                Controls[i].Dock = DockStyle.Top;
            }
            panel.Dock = DockStyle.Top;
            panel.OnCloseButtonClick += new EventHandler(panel_OnCloseButtonClick);
            panel.MoveLock = true;            
            panel.SizerVisible = false;
            // The first panel gets no splitter and keeps a null Tag, which RemoveWinPanel relies
            // on to know there is no splitter to remove.
            if (cnt > 0)
            {
                Splitter spl = new Splitter();
                spl.Dock = DockStyle.Top;
                panel.Tag = spl;
                spl.MinSize = 0;
                spl.Tag = panel;
                spl.Height = SPLITTER_HEIGHT;
                // Disabled so the user cannot drag it; it only separates the panels.
                spl.Enabled = false;
                Controls.Add(spl);
            }
            panel.Height = this.Height - getExistsHeight();
            Controls.Add(panel);
        }

        public WinPanel AddControl(Control c, string caption)
        {
            WinPanel wp = new WinPanel();
            wp.ColorSet = ColorSet;
            wp.Caption = caption;
            wp.HostedControl = c;
            AddWinPanel(wp);
            return wp;
        }

        /// <summary>
        /// The splitter is removed first while the panel is still present, so that removal neither
        /// reaches the empty case nor triggers a reset; removing the panel then resets the
        /// remaining heights.
        /// </summary>
        public void RemoveWinPanel(WinPanel pnl)
        {
          if(pnl.Tag != null)
              Controls.Remove(pnl.Tag as Splitter);
          Controls.Remove(pnl);
          pnl.Dispose();
        }

        public void RemoveControl(Control c)
        {
            WinPanel pnl = findWinPanelWithControl(c);
            if (pnl == null)
                return;
            RemoveWinPanel(pnl);
        }

        void panel_OnCloseButtonClick(object sender, EventArgs e)
        {
            WinPanel pnl = sender as WinPanel;
            // Raised before removal so subscribers can still reach the hosted control before the
            // panel is disposed.
            if (OnControlRemoving != null)
                OnControlRemoving(this, new DMControlEventArgs(pnl.HostedControl));
            RemoveWinPanel(pnl);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            this.SuspendLayout();
            // 
            // WinPanelHostCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WinPanelHostCtrl";
            this.Size = new System.Drawing.Size(195, 441);
            this.ResumeLayout(false);

        }
        #endregion        
    }
}
