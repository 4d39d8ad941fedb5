namespace WeldaRel
{
    partial class SelectedItemsGridControl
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
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSelectAll = new System.Windows.Forms.ToolStripButton();
            this.tsbClearAll = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.tsbSelectionCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPasteSelection = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.tsbSelectAll,
            this.tsbClearAll,
            this.tsbSelectionCopy,
            this.tsbPasteSelection});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(715, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(119, 22);
            this.toolStripLabel1.Text = "Выбрано элементов";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSelectAll
            // 
            this.tsbSelectAll.Image = global::WeldaRel.Properties.Resources.table_sql_add;
            this.tsbSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSelectAll.Name = "tsbSelectAll";
            this.tsbSelectAll.Size = new System.Drawing.Size(95, 22);
            this.tsbSelectAll.Text = "Выбрать все";
            this.tsbSelectAll.Click += new System.EventHandler(this.tsbSelectAll_Click);
            // 
            // tsbClearAll
            // 
            this.tsbClearAll.Image = global::WeldaRel.Properties.Resources.table_sql_delete;
            this.tsbClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearAll.Name = "tsbClearAll";
            this.tsbClearAll.Size = new System.Drawing.Size(100, 22);
            this.tsbClearAll.Text = "Очистить все";
            this.tsbClearAll.Click += new System.EventHandler(this.tsbClearAll_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gingerDataGridView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(715, 125);
            this.panel1.TabIndex = 1;
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.EditableCellBorderStyleAdvanced = false;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.ReadOnly = true;
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellBackColorReadOnly = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = false;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.Size = new System.Drawing.Size(715, 125);
            this.gingerDataGridView1.TabIndex = 0;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellContentClick);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            // 
            // tsbSelectionCopy
            // 
            this.tsbSelectionCopy.Image = global::WeldaRel.Properties.Resources.table_multiple_16;
            this.tsbSelectionCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSelectionCopy.Name = "tsbSelectionCopy";
            this.tsbSelectionCopy.Size = new System.Drawing.Size(92, 22);
            this.tsbSelectionCopy.Text = "Копировать";
            this.tsbSelectionCopy.Click += new System.EventHandler(this.tsbSelectionCopy_Click);
            // 
            // tsbPasteSelection
            // 
            this.tsbPasteSelection.Image = global::WeldaRel.Properties.Resources.paste_plain_16;
            this.tsbPasteSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPasteSelection.Name = "tsbPasteSelection";
            this.tsbPasteSelection.Size = new System.Drawing.Size(75, 22);
            this.tsbPasteSelection.Text = "Вставить";
            this.tsbPasteSelection.Click += new System.EventHandler(this.tsbPasteSelection_Click);
            // 
            // SelectedItemsGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.MinimumSize = new System.Drawing.Size(0, 150);
            this.Name = "SelectedItemsGridControl";
            this.Size = new System.Drawing.Size(715, 150);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel panel1;
        private Grids.GingerDataGridView gingerDataGridView1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbSelectAll;
        private System.Windows.Forms.ToolStripButton tsbClearAll;
        private System.Windows.Forms.ToolStripButton tsbSelectionCopy;
        private System.Windows.Forms.ToolStripButton tsbPasteSelection;
    }
}
