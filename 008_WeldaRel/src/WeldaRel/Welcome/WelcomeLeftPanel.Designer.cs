namespace WeldaRel.Welcome
{
    partial class WelcomeLeftPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.panelLogo = new System.Windows.Forms.Panel();
            this.lblConfigName = new System.Windows.Forms.Label();
            this.panelVersionInfo = new System.Windows.Forms.Panel();
            this.pnlLenta = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelLogo.SuspendLayout();
            this.pnlLenta.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLogo
            // 
            this.panelLogo.Controls.Add(this.lblConfigName);
            this.panelLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLogo.Location = new System.Drawing.Point(0, 0);
            this.panelLogo.Name = "panelLogo";
            this.panelLogo.Size = new System.Drawing.Size(239, 70);
            this.panelLogo.TabIndex = 0;
            // 
            // lblConfigName
            // 
            this.lblConfigName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConfigName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblConfigName.Location = new System.Drawing.Point(0, 0);
            this.lblConfigName.Name = "lblConfigName";
            this.lblConfigName.Size = new System.Drawing.Size(239, 70);
            this.lblConfigName.TabIndex = 0;
            this.lblConfigName.Text = "label1";
            this.lblConfigName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConfigName.Click += new System.EventHandler(this.lblConfigName_Click);
            // 
            // panelVersionInfo
            // 
            this.panelVersionInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelVersionInfo.Location = new System.Drawing.Point(0, 403);
            this.panelVersionInfo.Name = "panelVersionInfo";
            this.panelVersionInfo.Size = new System.Drawing.Size(239, 25);
            this.panelVersionInfo.TabIndex = 1;
            // 
            // pnlLenta
            // 
            this.pnlLenta.AutoScroll = true;
            this.pnlLenta.Controls.Add(this.tableLayoutPanel1);
            this.pnlLenta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLenta.Location = new System.Drawing.Point(0, 70);
            this.pnlLenta.Name = "pnlLenta";
            this.pnlLenta.Size = new System.Drawing.Size(239, 333);
            this.pnlLenta.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(239, 84);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // WelcomeLeftPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLenta);
            this.Controls.Add(this.panelVersionInfo);
            this.Controls.Add(this.panelLogo);
            this.Name = "WelcomeLeftPanel";
            this.Size = new System.Drawing.Size(239, 428);
            this.FontChanged += new System.EventHandler(this.WelcomeLeftPanel_FontChanged);
            this.panelLogo.ResumeLayout(false);
            this.pnlLenta.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelLogo;
        private System.Windows.Forms.Panel panelVersionInfo;
        private System.Windows.Forms.Panel pnlLenta;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblConfigName;
    }
}
