namespace WeldaRel
{
    partial class BrowserHelperObjectListComponent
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnClearFilter = new System.Windows.Forms.Button();
            this.gingerDataObjectsGridView1 = new WeldaRel.Grids.GingerDataObjectsGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataObjectsGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Фильтр";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(75, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(235, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // btnClearFilter
            // 
            this.btnClearFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnClearFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.btnClearFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearFilter.Location = new System.Drawing.Point(316, 7);
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Size = new System.Drawing.Size(25, 20);
            this.btnClearFilter.TabIndex = 2;
            this.btnClearFilter.Text = "X";
            this.btnClearFilter.UseVisualStyleBackColor = true;
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // gingerDataObjectsGridView1
            // 
            this.gingerDataObjectsGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gingerDataObjectsGridView1.AutoSort = true;
            this.gingerDataObjectsGridView1.BoldUnsavedRows = false;
            this.gingerDataObjectsGridView1.ColumnCheckBoxVisible = false;
            this.gingerDataObjectsGridView1.ColumnExpandVisible = false;
            this.gingerDataObjectsGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataObjectsGridView1.ColumnImageRowVisible = false;
            this.gingerDataObjectsGridView1.ContextSendingEnabled = false;
            this.gingerDataObjectsGridView1.DataList = null;
            this.gingerDataObjectsGridView1.DoubleBuffered = true;
            this.gingerDataObjectsGridView1.EditableCellBorderStyleAdvanced = false;
            this.gingerDataObjectsGridView1.EditableMode = false;
            this.gingerDataObjectsGridView1.KeepExistingColumns = true;
            this.gingerDataObjectsGridView1.LevelFormatingDataProperty = null;
            this.gingerDataObjectsGridView1.Location = new System.Drawing.Point(3, 34);
            this.gingerDataObjectsGridView1.Name = "gingerDataObjectsGridView1";
            this.gingerDataObjectsGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataObjectsGridView1.SelectedCellBackColorReadOnly = System.Drawing.SystemColors.Highlight;
            this.gingerDataObjectsGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataObjectsGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataObjectsGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataObjectsGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataObjectsGridView1.SelectedCellEnable = false;
            this.gingerDataObjectsGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataObjectsGridView1.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.HighlightText;
            this.gingerDataObjectsGridView1.Size = new System.Drawing.Size(338, 377);
            this.gingerDataObjectsGridView1.TabIndex = 3;
            this.gingerDataObjectsGridView1.UseSelectingRow = false;
            this.gingerDataObjectsGridView1.VirtualMode = true;
            // 
            // BrowserHelperObjectListComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gingerDataObjectsGridView1);
            this.Controls.Add(this.btnClearFilter);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Name = "BrowserHelperObjectListComponent";
            this.Size = new System.Drawing.Size(344, 424);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataObjectsGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClearFilter;
        private WeldaRel.Grids.GingerDataObjectsGridView gingerDataObjectsGridView1;
        protected internal System.Windows.Forms.TextBox textBox1;
    }
}
