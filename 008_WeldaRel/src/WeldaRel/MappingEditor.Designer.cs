namespace WeldaRel
{
    partial class MappingEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.tsbAddColumn = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuAddIntegerColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddDecimalColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddDateTimeColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddStringColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.deleteSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteWithEmptyValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteNotEmptyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteWithErrorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbViewDataOnly = new System.Windows.Forms.ToolStripButton();
            this.tsbCheckData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRun = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNotMapped = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel3 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuColumnStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.appendUniqueCountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeRowsWithEmptyValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel3.SuspendLayout();
            this.contextMenuColumnStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1,
            this.tsbAddColumn,
            this.toolStripButton1,
            this.tsbViewDataOnly,
            this.tsbCheckData,
            this.toolStripSeparator1,
            this.tsbRun});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(876, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 25);
            this.toolStripTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBox1_KeyDown);
            // 
            // tsbAddColumn
            // 
            this.tsbAddColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddColumn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddIntegerColumn,
            this.menuAddDecimalColumn,
            this.menuAddDateTimeColumn,
            this.menuAddStringColumn});
            this.tsbAddColumn.Image = global::WeldaRel.Properties.Resources.column_add_after;
            this.tsbAddColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddColumn.Name = "tsbAddColumn";
            this.tsbAddColumn.Size = new System.Drawing.Size(29, 22);
            this.tsbAddColumn.Text = "Добавить колонку";
            // 
            // menuAddIntegerColumn
            // 
            this.menuAddIntegerColumn.Name = "menuAddIntegerColumn";
            this.menuAddIntegerColumn.Size = new System.Drawing.Size(160, 22);
            this.menuAddIntegerColumn.Text = "Целое число";
            this.menuAddIntegerColumn.Click += new System.EventHandler(this.menuAddIntegerColumn_Click);
            // 
            // menuAddDecimalColumn
            // 
            this.menuAddDecimalColumn.Name = "menuAddDecimalColumn";
            this.menuAddDecimalColumn.Size = new System.Drawing.Size(160, 22);
            this.menuAddDecimalColumn.Text = "Дробное число";
            this.menuAddDecimalColumn.Click += new System.EventHandler(this.menuAddDecimalColumn_Click);
            // 
            // menuAddDateTimeColumn
            // 
            this.menuAddDateTimeColumn.Name = "menuAddDateTimeColumn";
            this.menuAddDateTimeColumn.Size = new System.Drawing.Size(160, 22);
            this.menuAddDateTimeColumn.Text = "Дата и время";
            this.menuAddDateTimeColumn.Click += new System.EventHandler(this.menuAddDateTimeColumn_Click);
            // 
            // menuAddStringColumn
            // 
            this.menuAddStringColumn.Name = "menuAddStringColumn";
            this.menuAddStringColumn.Size = new System.Drawing.Size(160, 22);
            this.menuAddStringColumn.Text = "Строка";
            this.menuAddStringColumn.Click += new System.EventHandler(this.menuAddStringColumn_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedToolStripMenuItem,
            this.deleteWithEmptyValuesToolStripMenuItem,
            this.deleteNotEmptyToolStripMenuItem,
            this.deleteWithErrorsToolStripMenuItem});
            this.toolStripButton1.Image = global::WeldaRel.Properties.Resources.row_delete;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripButton1.Text = "Исключить строки";
            // 
            // deleteSelectedToolStripMenuItem
            // 
            this.deleteSelectedToolStripMenuItem.Name = "deleteSelectedToolStripMenuItem";
            this.deleteSelectedToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteSelectedToolStripMenuItem.Text = "Удалить выбранные";
            this.deleteSelectedToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedToolStripMenuItem_Click);
            // 
            // deleteWithEmptyValuesToolStripMenuItem
            // 
            this.deleteWithEmptyValuesToolStripMenuItem.Name = "deleteWithEmptyValuesToolStripMenuItem";
            this.deleteWithEmptyValuesToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteWithEmptyValuesToolStripMenuItem.Text = "Удалить с пустыми";
            this.deleteWithEmptyValuesToolStripMenuItem.Click += new System.EventHandler(this.deleteWithEmptyValuesToolStripMenuItem_Click);
            // 
            // deleteNotEmptyToolStripMenuItem
            // 
            this.deleteNotEmptyToolStripMenuItem.Name = "deleteNotEmptyToolStripMenuItem";
            this.deleteNotEmptyToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteNotEmptyToolStripMenuItem.Text = "Удалитть с  непустыми";
            this.deleteNotEmptyToolStripMenuItem.Click += new System.EventHandler(this.deleteNotEmptyToolStripMenuItem_Click);
            // 
            // deleteWithErrorsToolStripMenuItem
            // 
            this.deleteWithErrorsToolStripMenuItem.Name = "deleteWithErrorsToolStripMenuItem";
            this.deleteWithErrorsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteWithErrorsToolStripMenuItem.Text = "Удалить с ошибками";
            this.deleteWithErrorsToolStripMenuItem.Click += new System.EventHandler(this.deleteWithErrorsToolStripMenuItem_Click);
            // 
            // tsbViewDataOnly
            // 
            this.tsbViewDataOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewDataOnly.Image = global::WeldaRel.Properties.Resources.table_view;
            this.tsbViewDataOnly.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewDataOnly.Name = "tsbViewDataOnly";
            this.tsbViewDataOnly.Size = new System.Drawing.Size(23, 22);
            this.tsbViewDataOnly.Text = "Показать только данные";
            this.tsbViewDataOnly.Click += new System.EventHandler(this.tsbViewDataOnly_Click);
            // 
            // tsbCheckData
            // 
            this.tsbCheckData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCheckData.Image = global::WeldaRel.Properties.Resources.check2;
            this.tsbCheckData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCheckData.Name = "tsbCheckData";
            this.tsbCheckData.Size = new System.Drawing.Size(23, 22);
            this.tsbCheckData.Text = "Проверить";
            this.tsbCheckData.Click += new System.EventHandler(this.tsbCheckData_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRun
            // 
            this.tsbRun.Image = global::WeldaRel.Properties.Resources.gears_run;
            this.tsbRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRun.Name = "tsbRun";
            this.tsbRun.Size = new System.Drawing.Size(89, 22);
            this.tsbRun.Text = "Выполнить";
            this.tsbRun.Visible = false;
            this.tsbRun.Click += new System.EventHandler(this.tsbRun_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblNotMapped);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 323);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(876, 21);
            this.panel1.TabIndex = 1;
            // 
            // lblNotMapped
            // 
            this.lblNotMapped.AutoSize = true;
            this.lblNotMapped.Location = new System.Drawing.Point(3, 3);
            this.lblNotMapped.Name = "lblNotMapped";
            this.lblNotMapped.Size = new System.Drawing.Size(0, 13);
            this.lblNotMapped.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(876, 298);
            this.panel2.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 34);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listView1);
            this.splitContainer1.Size = new System.Drawing.Size(876, 264);
            this.splitContainer1.SplitterDistance = 629;
            this.splitContainer1.TabIndex = 1;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(629, 264);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.VirtualMode = true;
            this.dataGridView1.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEnter);
            this.dataGridView1.CellErrorTextNeeded += new System.Windows.Forms.DataGridViewCellErrorTextNeededEventHandler(this.dataGridView1_CellErrorTextNeeded);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView1_CellValueNeeded);
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            // 
            // listView1
            // 
            this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.HotTracking = true;
            this.listView1.HoverSelection = true;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(243, 264);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Ошибки";
            this.columnHeader1.Width = 222;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.flowLayoutPanel1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(876, 34);
            this.panel3.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(876, 34);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // contextMenuColumnStrip
            // 
            this.contextMenuColumnStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appendUniqueCountToolStripMenuItem,
            this.removeRowsWithEmptyValuesToolStripMenuItem});
            this.contextMenuColumnStrip.Name = "contextMenuColumnStrip";
            this.contextMenuColumnStrip.Size = new System.Drawing.Size(250, 48);
            // 
            // appendUniqueCountToolStripMenuItem
            // 
            this.appendUniqueCountToolStripMenuItem.Name = "appendUniqueCountToolStripMenuItem";
            this.appendUniqueCountToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.appendUniqueCountToolStripMenuItem.Text = "Повторяющиеся значения";
            this.appendUniqueCountToolStripMenuItem.Click += new System.EventHandler(this.appendUniqueCountToolStripMenuItem_Click);
            // 
            // removeRowsWithEmptyValuesToolStripMenuItem
            // 
            this.removeRowsWithEmptyValuesToolStripMenuItem.Name = "removeRowsWithEmptyValuesToolStripMenuItem";
            this.removeRowsWithEmptyValuesToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.removeRowsWithEmptyValuesToolStripMenuItem.Text = "Удалить с пустыми значениями";
            this.removeRowsWithEmptyValuesToolStripMenuItem.ToolTipText = "Удалить строки в котрых пусттое значение в этой колонке";
            this.removeRowsWithEmptyValuesToolStripMenuItem.Click += new System.EventHandler(this.removeRowsWithEmptyValuesToolStripMenuItem_Click);
            // 
            // MappingEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.MinimumSize = new System.Drawing.Size(480, 130);
            this.Name = "MappingEditor";
            this.Size = new System.Drawing.Size(876, 344);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.contextMenuColumnStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripDropDownButton tsbAddColumn;
        private System.Windows.Forms.ToolStripMenuItem menuAddIntegerColumn;
        private System.Windows.Forms.ToolStripMenuItem menuAddDecimalColumn;
        private System.Windows.Forms.ToolStripMenuItem menuAddDateTimeColumn;
        private System.Windows.Forms.ToolStripMenuItem menuAddStringColumn;
        private System.Windows.Forms.ToolStripButton tsbViewDataOnly;
        private System.Windows.Forms.Label lblNotMapped;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem deleteWithEmptyValuesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbCheckData;
        private System.Windows.Forms.ToolStripMenuItem deleteWithErrorsToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStripMenuItem deleteNotEmptyToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbRun;
        private System.Windows.Forms.ContextMenuStrip contextMenuColumnStrip;
        private System.Windows.Forms.ToolStripMenuItem appendUniqueCountToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeRowsWithEmptyValuesToolStripMenuItem;
    }
}
