namespace chznak.winforms
{
    partial class ShipmentDocumentRowsLinker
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnLoadSource = new System.Windows.Forms.ToolStripButton();
            this.rowsViewer = new chznak.winforms.ShipmentDocumentRowsViewer();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLoadSource});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(800, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnLoadSource
            // 
            this.btnLoadSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnLoadSource.Name = "btnLoadSource";
            this.btnLoadSource.Size = new System.Drawing.Size(65, 22);
            this.btnLoadSource.Text = "Загрузить";
            this.btnLoadSource.Click += new System.EventHandler(this.btnLoadSource_Click);
            // 
            // rowsViewer
            // 
            this.rowsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsViewer.Location = new System.Drawing.Point(0, 25);
            this.rowsViewer.Name = "rowsViewer";
            this.rowsViewer.Size = new System.Drawing.Size(800, 375);
            this.rowsViewer.TabIndex = 1;
            // 
            // ShipmentDocumentRowsLinker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rowsViewer);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ShipmentDocumentRowsLinker";
            this.Size = new System.Drawing.Size(800, 400);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnLoadSource;
        private chznak.winforms.ShipmentDocumentRowsViewer rowsViewer;
    }
}
