namespace LanbeVex
{
    partial class BitButtonTabContainer
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new TabPanel();
            this.bitButtonTabHeader1 = new BitButtonTabHeader();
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
            this.panel1.Size = new System.Drawing.Size(688, 367);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // bitButtonTabHeader1
            // 
            this.bitButtonTabHeader1.AllowSelectThumbs = true;
            this.bitButtonTabHeader1.AllowUndock = true;
            this.bitButtonTabHeader1.BackColor = System.Drawing.Color.LightSlateGray;
            this.bitButtonTabHeader1.ColorSet = null;
            this.bitButtonTabHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bitButtonTabHeader1.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabHeader1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.bitButtonTabHeader1.Name = "bitButtonTabHeader1";
            this.bitButtonTabHeader1.SelectTabButtonVisible = true;
            this.bitButtonTabHeader1.Size = new System.Drawing.Size(688, 30);
            this.bitButtonTabHeader1.TabAsButton = false;
            this.bitButtonTabHeader1.TabIndex = 0;
            // 
            // BitButtonTabContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bitButtonTabHeader1);
            this.Name = "BitButtonTabContainer";
            this.Size = new System.Drawing.Size(688, 397);
            this.ResumeLayout(false);
        }

        #endregion

        private TabPanel panel1;
        private BitButtonTabHeader bitButtonTabHeader1;
    }
}
