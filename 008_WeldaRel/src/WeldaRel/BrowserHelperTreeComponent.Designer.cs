namespace WeldaRel
{
    partial class BrowserHelperTreeComponent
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
            this.btnClearFilter = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.columnExpand = new System.Windows.Forms.DataGridViewButtonColumn();
            this.columnIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.columnDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClearFilter
            // 
            this.btnClearFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.btnClearFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.btnClearFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearFilter.Location = new System.Drawing.Point(322, 2);
            this.btnClearFilter.Name = "btnClearFilter";
            this.btnClearFilter.Size = new System.Drawing.Size(25, 20);
            this.btnClearFilter.TabIndex = 5;
            this.btnClearFilter.Text = "X";
            this.btnClearFilter.UseVisualStyleBackColor = true;
            this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(63, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(254, 20);
            this.textBox1.TabIndex = 4;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Фильтр";
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gingerDataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnExpand,
            this.columnIcon,
            this.columnDisplayName});
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.EditableCellBorderStyleAdvanced = false;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 29);
            this.gingerDataGridView1.MultiSelect = false;
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.ReadOnly = true;
            this.gingerDataGridView1.RowHeadersVisible = false;
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellBackColorReadOnly = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = false;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gingerDataGridView1.Size = new System.Drawing.Size(352, 466);
            this.gingerDataGridView1.TabIndex = 6;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellContentClick);
            this.gingerDataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gingerDataGridView1_CellPainting);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            this.gingerDataGridView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gingerDataGridView1_KeyPress);
            // 
            // columnExpand
            // 
            this.columnExpand.Frozen = true;
            this.columnExpand.HeaderText = "";
            this.columnExpand.Name = "columnExpand";
            this.columnExpand.ReadOnly = true;
            this.columnExpand.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnExpand.Width = 25;
            // 
            // columnIcon
            // 
            this.columnIcon.Frozen = true;
            this.columnIcon.HeaderText = "";
            this.columnIcon.Name = "columnIcon";
            this.columnIcon.ReadOnly = true;
            this.columnIcon.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnIcon.Width = 25;
            // 
            // columnDisplayName
            // 
            this.columnDisplayName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnDisplayName.HeaderText = "Название";
            this.columnDisplayName.Name = "columnDisplayName";
            this.columnDisplayName.ReadOnly = true;
            this.columnDisplayName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BrowserHelperTreeComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gingerDataGridView1);
            this.Controls.Add(this.btnClearFilter);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Name = "BrowserHelperTreeComponent";
            this.Size = new System.Drawing.Size(352, 498);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnClearFilter;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private WeldaRel.Grids.GingerDataGridView gingerDataGridView1;
        private System.Windows.Forms.DataGridViewButtonColumn columnExpand;
        private System.Windows.Forms.DataGridViewImageColumn columnIcon;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDisplayName;
    }
}
