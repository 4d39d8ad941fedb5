namespace WeldaRel
{
    partial class ReferenceItemSelectControl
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbShowAll = new System.Windows.Forms.ToolStripButton();
            this.tsbCardGo = new System.Windows.Forms.ToolStripButton();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFilterModeEnable = new System.Windows.Forms.ToolStripButton();
            this.tsbVisibleColumns = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblFilterStr = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.referenceBookListView1 = new WeldaRel.ReferenceBookListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCheckAll,
            this.tsbShowAll,
            this.tsbCardGo,
            this.tsbAdd,
            this.tsbUpdate,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator2,
            this.tsbRefresh,
            this.toolStripSeparator3,
            this.tsbFilterModeEnable,
            this.tsbVisibleColumns,
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(695, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbCheckAll
            // 
            this.tsbCheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCheckAll.Image = global::WeldaRel.Properties.Resources.check2;
            this.tsbCheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCheckAll.Name = "tsbCheckAll";
            this.tsbCheckAll.Size = new System.Drawing.Size(23, 22);
            this.tsbCheckAll.Text = "Отметить все";
            this.tsbCheckAll.Visible = false;
            this.tsbCheckAll.Click += new System.EventHandler(this.tsbCheckAll_Click);
            // 
            // tsbShowAll
            // 
            this.tsbShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowAll.Image = global::WeldaRel.Properties.Resources.folder_out;
            this.tsbShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowAll.Name = "tsbShowAll";
            this.tsbShowAll.Size = new System.Drawing.Size(23, 22);
            this.tsbShowAll.Text = "Весь список";
            this.tsbShowAll.Click += new System.EventHandler(this.tsbShowAll_Click);
            // 
            // tsbCardGo
            // 
            this.tsbCardGo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCardGo.Image = global::WeldaRel.Properties.Resources.document;
            this.tsbCardGo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCardGo.Name = "tsbCardGo";
            this.tsbCardGo.Size = new System.Drawing.Size(23, 22);
            this.tsbCardGo.Text = "Карточка";
            this.tsbCardGo.Visible = false;
            this.tsbCardGo.Click += new System.EventHandler(this.tsbCardGo_Click);
            // 
            // tsbAdd
            // 
            this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAdd.Image = global::WeldaRel.Properties.Resources.add;
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(23, 22);
            this.tsbAdd.Text = "Добавить";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbUpdate
            // 
            this.tsbUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUpdate.Image = global::WeldaRel.Properties.Resources.check;
            this.tsbUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpdate.Name = "tsbUpdate";
            this.tsbUpdate.Size = new System.Drawing.Size(23, 22);
            this.tsbUpdate.Text = "Изменить";
            this.tsbUpdate.Click += new System.EventHandler(this.tsbUpdate_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRemove.Image = global::WeldaRel.Properties.Resources.delete;
            this.tsbRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Size = new System.Drawing.Size(23, 22);
            this.tsbRemove.Text = "Удалить";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbCopy
            // 
            this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCopy.Image = global::WeldaRel.Properties.Resources.clipboard;
            this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Size = new System.Drawing.Size(23, 22);
            this.tsbCopy.Text = "Копировать";
            this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPaste.Image = global::WeldaRel.Properties.Resources.clipboard_next_down;
            this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Size = new System.Drawing.Size(23, 22);
            this.tsbPaste.Text = "Вставить";
            this.tsbPaste.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRefresh
            // 
            this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRefresh.Image = global::WeldaRel.Properties.Resources.refresh_16;
            this.tsbRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsbRefresh.Text = "Обновить";
            this.tsbRefresh.Click += new System.EventHandler(this.tsbRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFilterModeEnable
            // 
            this.tsbFilterModeEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFilterModeEnable.Image = global::WeldaRel.Properties.Resources.find_again;
            this.tsbFilterModeEnable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFilterModeEnable.Name = "tsbFilterModeEnable";
            this.tsbFilterModeEnable.Size = new System.Drawing.Size(23, 22);
            this.tsbFilterModeEnable.Text = "Режим отбора";
            this.tsbFilterModeEnable.Click += new System.EventHandler(this.tsbFilterModeEnable_Click);
            // 
            // tsbVisibleColumns
            // 
            this.tsbVisibleColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbVisibleColumns.Image = global::WeldaRel.Properties.Resources.preferences;
            this.tsbVisibleColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVisibleColumns.Name = "tsbVisibleColumns";
            this.tsbVisibleColumns.Size = new System.Drawing.Size(23, 22);
            this.tsbVisibleColumns.Text = "Колонки";
            this.tsbVisibleColumns.Click += new System.EventHandler(this.tsbVisibleColumns_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::WeldaRel.Properties.Resources.gear;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Настройки";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblFilterStr);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOk);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 321);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(695, 30);
            this.pnlBottom.TabIndex = 1;
            // 
            // lblFilterStr
            // 
            this.lblFilterStr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilterStr.Location = new System.Drawing.Point(3, 9);
            this.lblFilterStr.Name = "lblFilterStr";
            this.lblFilterStr.Size = new System.Drawing.Size(518, 13);
            this.lblFilterStr.TabIndex = 2;
            this.lblFilterStr.Text = "Добавить условие - пробел убрать - backspace";
            this.lblFilterStr.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(608, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(527, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "ОК";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.referenceBookListView1);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 25);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(695, 296);
            this.pnlBody.TabIndex = 2;
            // 
            // referenceBookListView1
            // 
            this.referenceBookListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.referenceBookListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.referenceBookListView1.HideSelection = false;
            this.referenceBookListView1.InFilterMode = false;
            this.referenceBookListView1.Location = new System.Drawing.Point(0, 0);
            this.referenceBookListView1.Name = "referenceBookListView1";
            this.referenceBookListView1.Size = new System.Drawing.Size(695, 296);
            this.referenceBookListView1.TabIndex = 0;
            this.referenceBookListView1.UseCompatibleStateImageBehavior = false;
            this.referenceBookListView1.FilterStringChanged += new System.EventHandler(this.referenceBookListView1_FilterStringChanged);
            this.referenceBookListView1.ListCountChanged += new System.EventHandler(this.referenceBookListView1_ListCountChanged);
            this.referenceBookListView1.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.referenceBookListView1_DrawColumnHeader);
            this.referenceBookListView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.referenceBookListView1_DrawItem);
            this.referenceBookListView1.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.referenceBookListView1_DrawSubItem);
            this.referenceBookListView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.referenceBookListView1_KeyDown);
            this.referenceBookListView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.referenceBookListView1_MouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(20, 20);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ReferenceItemSelectControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ReferenceItemSelectControl";
            this.Size = new System.Drawing.Size(695, 351);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbUpdate;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlBody;
        private ReferenceBookListView referenceBookListView1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbRefresh;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.ToolStripButton tsbPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbFilterModeEnable;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Label lblFilterStr;
        private System.Windows.Forms.ToolStripButton tsbVisibleColumns;
        private System.Windows.Forms.ToolStripButton tsbShowAll;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripButton tsbCheckAll;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton tsbCardGo;
    }
}
