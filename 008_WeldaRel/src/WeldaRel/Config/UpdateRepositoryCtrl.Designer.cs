namespace WeldaRel.Config
{
    partial class UpdateRepositoryCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateRepositoryCtrl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbPathLoad = new System.Windows.Forms.ToolStripButton();
            this.tsbAddFile = new System.Windows.Forms.ToolStripButton();
            this.tsbRunUpdate = new System.Windows.Forms.ToolStripButton();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsbChangeOutputFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tabChangeDerscription = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbPathLoad,
            this.tsbAddFile,
            this.tsbRunUpdate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(920, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbPathLoad
            // 
            this.tsbPathLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbPathLoad.Image = ((System.Drawing.Image)(resources.GetObject("tsbPathLoad.Image")));
            this.tsbPathLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPathLoad.Name = "tsbPathLoad";
            this.tsbPathLoad.Size = new System.Drawing.Size(134, 22);
            this.tsbPathLoad.Text = "Загрузить программы";
            this.tsbPathLoad.Click += new System.EventHandler(this.tsbPathLoad_Click);
            // 
            // tsbAddFile
            // 
            this.tsbAddFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbAddFile.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFile.Image")));
            this.tsbAddFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddFile.Name = "tsbAddFile";
            this.tsbAddFile.Size = new System.Drawing.Size(95, 22);
            this.tsbAddFile.Text = "Добавить файл";
            this.tsbAddFile.Click += new System.EventHandler(this.tsbAddFile_Click);
            // 
            // tsbRunUpdate
            // 
            this.tsbRunUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbRunUpdate.Image = ((System.Drawing.Image)(resources.GetObject("tsbRunUpdate.Image")));
            this.tsbRunUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRunUpdate.Name = "tsbRunUpdate";
            this.tsbRunUpdate.Size = new System.Drawing.Size(173, 22);
            this.tsbRunUpdate.Text = "Загрузить выбранные файлы";
            this.tsbRunUpdate.Click += new System.EventHandler(this.tsbRunUpdate_Click);
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 25);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(920, 455);
            this.listView1.SmallImageList = this.imageList1;
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Файл";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Источник";
            this.columnHeader2.Width = 250;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Папка";
            this.columnHeader3.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Статус";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Описание";
            this.columnHeader5.Width = 250;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbChangeOutputFolder,
            this.tabChangeDerscription,
            this.toolStripMenuItem1,
            this.tsbRemove});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(185, 76);
            // 
            // tsbChangeOutputFolder
            // 
            this.tsbChangeOutputFolder.Name = "tsbChangeOutputFolder";
            this.tsbChangeOutputFolder.Size = new System.Drawing.Size(184, 22);
            this.tsbChangeOutputFolder.Text = "Изменить путь";
            this.tsbChangeOutputFolder.Click += new System.EventHandler(this.tsbChangeOutputFolder_Click);
            // 
            // tabChangeDerscription
            // 
            this.tabChangeDerscription.Name = "tabChangeDerscription";
            this.tabChangeDerscription.Size = new System.Drawing.Size(184, 22);
            this.tabChangeDerscription.Text = "Изменить описание";
            this.tabChangeDerscription.Click += new System.EventHandler(this.tabChangeDerscription_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(181, 6);
            // 
            // tsbRemove
            // 
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsbRemove.Size = new System.Drawing.Size(184, 22);
            this.tsbRemove.Text = "Убрать";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "gear.png");
            this.imageList1.Images.SetKeyName(1, "wrench.png");
            this.imageList1.Images.SetKeyName(2, "document_text.png");
            // 
            // UpdateRepositoryCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "UpdateRepositoryCtrl";
            this.Size = new System.Drawing.Size(920, 480);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ToolStripButton tsbPathLoad;
        private System.Windows.Forms.ToolStripButton tsbAddFile;
        private System.Windows.Forms.ToolStripButton tsbRunUpdate;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsbChangeOutputFolder;
        private System.Windows.Forms.ToolStripMenuItem tabChangeDerscription;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsbRemove;
        private System.Windows.Forms.ImageList imageList1;
    }
}
