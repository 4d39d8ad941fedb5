namespace WeldaRel.Config
{
    partial class ConfigDictionaryEditor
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
            this.components = new System.ComponentModel.Container();
            this.lblCaption = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.gridItems = new System.Windows.Forms.DataGridView();
            this.colKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colItem = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblCaption.Size = new System.Drawing.Size(480, 24);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRemove});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(480, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // tsbRemove
            // 
            this.tsbRemove.Image = global::WeldaRel.Properties.Resources.row_delete;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Text = "Удалить строку";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // gridItems
            // 
            this.gridItems.AllowUserToResizeRows = false;
            this.gridItems.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colKey,
            this.colItem});
            this.gridItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridItems.Location = new System.Drawing.Point(0, 49);
            this.gridItems.Name = "gridItems";
            this.gridItems.RowHeadersWidth = 24;
            this.gridItems.Size = new System.Drawing.Size(480, 331);
            this.gridItems.TabIndex = 2;
            this.gridItems.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridItems_CellValidating);
            this.gridItems.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridItems_DataError);
            // 
            // colKey
            // 
            this.colKey.HeaderText = "Ключ";
            this.colKey.Name = "colKey";
            this.colKey.ToolTipText = "Целое значение, которому сопоставлен объект";
            this.colKey.Width = 80;
            // 
            // colItem
            // 
            this.colItem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colItem.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colItem.HeaderText = "Объект конфигурации";
            this.colItem.Name = "colItem";
            // 
            // ConfigDictionaryEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridItems);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblCaption);
            this.Name = "ConfigDictionaryEditor";
            this.Size = new System.Drawing.Size(480, 380);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.DataGridView gridItems;
        private System.Windows.Forms.DataGridViewTextBoxColumn colKey;
        private System.Windows.Forms.DataGridViewComboBoxColumn colItem;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
