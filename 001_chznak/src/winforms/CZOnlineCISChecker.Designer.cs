namespace chznak.winforms
{
    partial class CZOnlineCISChecker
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CZOnlineCISChecker));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.tsbWriteGTD = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.подробнееToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сверитьСЧЗToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.проверитьТДToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.информацияОТДToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.tsbWriteGTD,
            this.toolStripButton3});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(741, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::chznak.Properties.Resources.cz16;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(96, 22);
            this.toolStripButton1.Text = "Сверить сЧЗ";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(88, 22);
            this.toolStripButton2.Text = "Проверить ТД";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // tsbWriteGTD
            // 
            this.tsbWriteGTD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbWriteGTD.Image = ((System.Drawing.Image)(resources.GetObject("tsbWriteGTD.Image")));
            this.tsbWriteGTD.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbWriteGTD.Name = "tsbWriteGTD";
            this.tsbWriteGTD.Size = new System.Drawing.Size(78, 22);
            this.tsbWriteGTD.Text = "Записать ТД";
            this.tsbWriteGTD.Click += new System.EventHandler(this.tsbWriteGTD_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::chznak.Properties.Resources.bug_red;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Текст запросов";
            this.toolStripButton3.ToolTipText = "Текст запросов и ответов";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.gingerDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 25);
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.ReadOnly = true;
            this.gingerDataGridView1.RowHeadersVisible = false;
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = false;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gingerDataGridView1.Size = new System.Drawing.Size(741, 348);
            this.gingerDataGridView1.TabIndex = 1;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellDoubleClick);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.подробнееToolStripMenuItem,
            this.сверитьСЧЗToolStripMenuItem,
            this.проверитьТДToolStripMenuItem,
            this.информацияОТДToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(176, 92);
            // 
            // подробнееToolStripMenuItem
            // 
            this.подробнееToolStripMenuItem.Name = "подробнееToolStripMenuItem";
            this.подробнееToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.подробнееToolStripMenuItem.Text = "Подробнее";
            this.подробнееToolStripMenuItem.Click += new System.EventHandler(this.подробнееToolStripMenuItem_Click);
            // 
            // сверитьСЧЗToolStripMenuItem
            // 
            this.сверитьСЧЗToolStripMenuItem.Name = "сверитьСЧЗToolStripMenuItem";
            this.сверитьСЧЗToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.сверитьСЧЗToolStripMenuItem.Text = "Сверить с ЧЗ";
            this.сверитьСЧЗToolStripMenuItem.Click += new System.EventHandler(this.сверитьСЧЗToolStripMenuItem_Click);
            // 
            // проверитьТДToolStripMenuItem
            // 
            this.проверитьТДToolStripMenuItem.Name = "проверитьТДToolStripMenuItem";
            this.проверитьТДToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.проверитьТДToolStripMenuItem.Text = "Проверить ТД";
            this.проверитьТДToolStripMenuItem.Click += new System.EventHandler(this.проверитьТДToolStripMenuItem_Click);
            // 
            // информацияОТДToolStripMenuItem
            // 
            this.информацияОТДToolStripMenuItem.Name = "информацияОТДToolStripMenuItem";
            this.информацияОТДToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.информацияОТДToolStripMenuItem.Text = "Информация о ТД";
            this.информацияОТДToolStripMenuItem.Click += new System.EventHandler(this.информацияОТДToolStripMenuItem_Click);
            // 
            // CZOnlineCISChecker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gingerDataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CZOnlineCISChecker";
            this.Size = new System.Drawing.Size(741, 373);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private WeldaRel.Grids.GingerDataGridView gingerDataGridView1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem сверитьСЧЗToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem проверитьТДToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem подробнееToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem информацияОТДToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton tsbWriteGTD;
    }
}
