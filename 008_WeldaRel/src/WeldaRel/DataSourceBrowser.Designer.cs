namespace WeldaRel
{
    partial class DataSourceBrowser
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbTables = new System.Windows.Forms.ListBox();
            this.lblTables = new System.Windows.Forms.Label();
            this.gridRows = new System.Windows.Forms.DataGridView();
            this.lblInfo = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lbTables);
            this.splitContainer1.Panel1.Controls.Add(this.lblTables);
            this.splitContainer1.Panel2.Controls.Add(this.gridRows);
            this.splitContainer1.Panel2.Controls.Add(this.lblInfo);
            this.splitContainer1.Size = new System.Drawing.Size(640, 400);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            // 
            // lbTables
            // 
            this.lbTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbTables.FormattingEnabled = true;
            this.lbTables.IntegralHeight = false;
            this.lbTables.Location = new System.Drawing.Point(0, 20);
            this.lbTables.Name = "lbTables";
            this.lbTables.Size = new System.Drawing.Size(180, 380);
            this.lbTables.TabIndex = 1;
            this.lbTables.SelectedIndexChanged += new System.EventHandler(this.LbTables_SelectedIndexChanged);
            // 
            // lblTables
            // 
            this.lblTables.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTables.Location = new System.Drawing.Point(0, 0);
            this.lblTables.Name = "lblTables";
            this.lblTables.Size = new System.Drawing.Size(180, 20);
            this.lblTables.TabIndex = 0;
            this.lblTables.Text = "Таблицы";
            this.lblTables.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gridRows
            // 
            this.gridRows.AllowUserToAddRows = false;
            this.gridRows.AllowUserToDeleteRows = false;
            this.gridRows.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRows.Location = new System.Drawing.Point(0, 20);
            this.gridRows.Name = "gridRows";
            this.gridRows.ReadOnly = true;
            this.gridRows.Size = new System.Drawing.Size(456, 380);
            this.gridRows.TabIndex = 1;
            // 
            // lblInfo
            // 
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(456, 20);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DataSourceBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DataSourceBrowser";
            this.Size = new System.Drawing.Size(640, 400);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lbTables;
        private System.Windows.Forms.Label lblTables;
        private System.Windows.Forms.DataGridView gridRows;
        private System.Windows.Forms.Label lblInfo;
    }
}
