/*
 * A padded panel that holds at most one docked control and paints a tab-page background behind it.
 * Setting OwnedControl removes and disposes whatever the panel held before, and Clear does the
 * same without adding a replacement. A control handed to the panel is therefore disposed by it
 * when it is replaced or cleared.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace WeldaRel
{
    public class VirtualTabPagePanel : Panel
    {
        private System.ComponentModel.IContainer components;

        private void ClearControls()
        {
            // Walks backwards because each Remove shrinks Controls. Each removed child is also
            // disposed, not just detached.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control c = Controls[i];
                Controls.Remove(c);
                c.Dispose();
            }
        }

        private void SetOwnedControl(Control c)
        {
            ClearControls();

            if (c == null) return;

            // Fill docking inside the 5 px padding sizes the control to the page.
            c.Dock = DockStyle.Fill;
            Controls.Add(c);
        }

        private Control GetOwnedControl()
        {
            // The panel keeps at most one child, so the first control is the owned one; returns
            // null when the panel is empty.
            if (Controls.Count == 0) return null;

            return Controls[0];
        }

        public VirtualTabPagePanel()
        {
            InitializeComponent();

            BorderStyle = BorderStyle.None;
            
            
            Padding = new Padding(5,5,5,5);

        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (TabRenderer.IsSupported)
            {
                TabRenderer.DrawTabPage(e.Graphics, this.ClientRectangle);
            }

             // Draws a window-coloured line across the top edge after the background, whether or
             // not TabRenderer is supported.
             using (var p = new Pen(SystemColors.Window))
             {
                 e.Graphics.DrawLine(p, new Point(0, 0), new Point(this.ClientRectangle.Width, 0));
             }
        }

        public Control OwnedControl
        {
            get { return GetOwnedControl(); }
            set { SetOwnedControl(value); }
        }

        public void Clear()
        {
            ClearControls();
        }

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
            this.components = new System.ComponentModel.Container();
        }
        #endregion


    }
}
