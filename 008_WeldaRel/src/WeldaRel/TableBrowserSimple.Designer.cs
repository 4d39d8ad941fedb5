namespace WeldaRel
{
    partial class TableBrowserSimple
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.virtualDataGridView1 = new WeldaRel.VirtualDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.virtualDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(567, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // virtualDataGridView1
            // 
            this.virtualDataGridView1.AllowUserToAddRows = false;
            this.virtualDataGridView1.AllowUserToDeleteRows = false;
            this.virtualDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.virtualDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualDataGridView1.DoubleBuffered = true;
            this.virtualDataGridView1.Location = new System.Drawing.Point(0, 25);
            this.virtualDataGridView1.Name = "virtualDataGridView1";
            this.virtualDataGridView1.ReadOnly = true;
            this.virtualDataGridView1.Size = new System.Drawing.Size(567, 321);
            this.virtualDataGridView1.TabIndex = 1;
            // 
            // TableBrowserSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.virtualDataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TableBrowserSimple";
            this.Size = new System.Drawing.Size(567, 346);
            ((System.ComponentModel.ISupportInitialize)(this.virtualDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private VirtualDataGridView virtualDataGridView1;
    }
}
