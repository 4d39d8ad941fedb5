namespace WeldaRel
{
    partial class SettingFieldSetEditor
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
            this.tsbUp = new System.Windows.Forms.ToolStripButton();
            this.tsbDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowAll = new System.Windows.Forms.ToolStripButton();
            this.tsbHideAll = new System.Windows.Forms.ToolStripButton();
            this.gridFields = new System.Windows.Forms.DataGridView();
            this.colVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFormat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFields)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbUp,
            this.tsbDown,
            this.toolStripSeparator1,
            this.tsbShowAll,
            this.tsbHideAll});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(460, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbUp
            // 
            this.tsbUp.Image = global::WeldaRel.Properties.Resources.nav_up_green;
            this.tsbUp.Name = "tsbUp";
            this.tsbUp.Text = "Выше";
            this.tsbUp.ToolTipText = "Переместить колонку левее";
            this.tsbUp.Click += new System.EventHandler(this.tsbUp_Click);
            // 
            // tsbDown
            // 
            this.tsbDown.Image = global::WeldaRel.Properties.Resources.nav_down_green;
            this.tsbDown.Name = "tsbDown";
            this.tsbDown.Text = "Ниже";
            this.tsbDown.ToolTipText = "Переместить колонку правее";
            this.tsbDown.Click += new System.EventHandler(this.tsbDown_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsbShowAll
            // 
            this.tsbShowAll.Image = global::WeldaRel.Properties.Resources.checked_16;
            this.tsbShowAll.Name = "tsbShowAll";
            this.tsbShowAll.Text = "Показать все";
            this.tsbShowAll.Click += new System.EventHandler(this.tsbShowAll_Click);
            // 
            // tsbHideAll
            // 
            this.tsbHideAll.Image = global::WeldaRel.Properties.Resources.uncheced_16;
            this.tsbHideAll.Name = "tsbHideAll";
            this.tsbHideAll.Text = "Скрыть все";
            this.tsbHideAll.Click += new System.EventHandler(this.tsbHideAll_Click);
            // 
            // gridFields
            // 
            this.gridFields.AllowUserToAddRows = false;
            this.gridFields.AllowUserToDeleteRows = false;
            this.gridFields.AllowUserToResizeRows = false;
            this.gridFields.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFields.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colVisible,
            this.colCaption,
            this.colWidth,
            this.colFormat});
            this.gridFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridFields.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridFields.Location = new System.Drawing.Point(0, 25);
            this.gridFields.MultiSelect = false;
            this.gridFields.Name = "gridFields";
            this.gridFields.RowHeadersWidth = 24;
            this.gridFields.Size = new System.Drawing.Size(460, 335);
            this.gridFields.TabIndex = 1;
            this.gridFields.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridFields_CellValidating);
            this.gridFields.CurrentCellChanged += new System.EventHandler(this.gridFields_CurrentCellChanged);
            // 
            // colVisible
            // 
            this.colVisible.HeaderText = "Показывать";
            this.colVisible.Name = "colVisible";
            this.colVisible.Width = 75;
            // 
            // colCaption
            // 
            this.colCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCaption.HeaderText = "Колонка";
            this.colCaption.Name = "colCaption";
            this.colCaption.ReadOnly = true;
            // 
            // colWidth
            // 
            this.colWidth.HeaderText = "Ширина";
            this.colWidth.Name = "colWidth";
            this.colWidth.Width = 60;
            // 
            // colFormat
            // 
            this.colFormat.HeaderText = "Формат";
            this.colFormat.Name = "colFormat";
            this.colFormat.ToolTipText = "Формат вывода: например N2 для чисел или dd.MM.yyyy для дат";
            this.colFormat.Width = 90;
            // 
            // SettingFieldSetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridFields);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SettingFieldSetEditor";
            this.Size = new System.Drawing.Size(460, 360);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFields)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbUp;
        private System.Windows.Forms.ToolStripButton tsbDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbShowAll;
        private System.Windows.Forms.ToolStripButton tsbHideAll;
        private System.Windows.Forms.DataGridView gridFields;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCaption;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWidth;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFormat;
    }
}
