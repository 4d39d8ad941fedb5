namespace chznak.winforms
{
    partial class ShipmentDocumentRowsViewer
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
            this.lblTotal = new System.Windows.Forms.ToolStripLabel();
            this.gridRows = new WeldaRel.Grids.GingerDataGridView();
            this.colGTIN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProduct = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDefine = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colDismiss = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGTD = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCountry = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCodes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTotal});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(800, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // lblTotal
            // 
            this.lblTotal.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(0, 22);
            // 
            // gridRows
            // 
            this.gridRows.AllowUserToAddRows = false;
            this.gridRows.AllowUserToDeleteRows = false;
            this.gridRows.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRows.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGTIN,
            this.colName,
            this.colProduct,
            this.colDefine,
            this.colDismiss,
            this.colQuantity,
            this.colSum,
            this.colGTD,
            this.colCountry,
            this.colCodes});
            this.gridRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRows.Location = new System.Drawing.Point(0, 25);
            this.gridRows.MultiSelect = false;
            this.gridRows.Name = "gridRows";
            this.gridRows.ReadOnly = true;
            this.gridRows.RowHeadersVisible = false;
            this.gridRows.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridRows.Size = new System.Drawing.Size(800, 375);
            this.gridRows.TabIndex = 1;
            this.gridRows.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRows_CellContentClick);
            this.gridRows.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridRows_CellFormatting);
            // 
            // colGTIN
            // 
            this.colGTIN.HeaderText = "GTIN";
            this.colGTIN.Name = "colGTIN";
            this.colGTIN.Width = 110;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colName.HeaderText = "Наименование";
            this.colName.Name = "colName";
            // 
            // colProduct
            // 
            this.colProduct.HeaderText = "Товар";
            this.colProduct.Name = "colProduct";
            this.colProduct.Width = 200;
            // 
            // colDefine
            // 
            this.colDefine.HeaderText = "";
            this.colDefine.Name = "colDefine";
            this.colDefine.Width = 30;
            // 
            // colDismiss
            // 
            this.colDismiss.HeaderText = "";
            this.colDismiss.Name = "colDismiss";
            this.colDismiss.Width = 30;
            // 
            // colQuantity
            // 
            this.colQuantity.HeaderText = "Кол-во";
            this.colQuantity.Name = "colQuantity";
            this.colQuantity.Width = 60;
            // 
            // colSum
            // 
            this.colSum.HeaderText = "Сумма с НДС";
            this.colSum.Name = "colSum";
            this.colSum.Width = 90;
            // 
            // colGTD
            // 
            this.colGTD.HeaderText = "ГТД";
            this.colGTD.Name = "colGTD";
            this.colGTD.Width = 150;
            // 
            // colCountry
            // 
            this.colCountry.HeaderText = "Страна";
            this.colCountry.Name = "colCountry";
            this.colCountry.Width = 60;
            // 
            // colCodes
            // 
            this.colCodes.HeaderText = "Кодов";
            this.colCodes.Name = "colCodes";
            this.colCodes.Width = 50;
            // 
            // ShipmentDocumentRowsViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridRows);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ShipmentDocumentRowsViewer";
            this.Size = new System.Drawing.Size(800, 400);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel lblTotal;
        private WeldaRel.Grids.GingerDataGridView gridRows;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGTIN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProduct;
        private System.Windows.Forms.DataGridViewButtonColumn colDefine;
        private System.Windows.Forms.DataGridViewButtonColumn colDismiss;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQuantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSum;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGTD;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCountry;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCodes;
    }
}
