namespace WeldaRel
{
    partial class ConfigItemEditor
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
            this.tsbChangeConfigurableType = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tsbShowHiddenProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopyClipboard = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveConfigItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.txbLoadFromFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonMethods = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbValidate = new System.Windows.Forms.ToolStripButton();
            this.tsbViewObject = new System.Windows.Forms.ToolStripButton();
            this.tsbRecreateObject = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbChangeConfigurableType,
            this.toolStripButton1,
            this.tsbShowHiddenProperties,
            this.toolStripButton2,
            this.toolStripButtonCopyClipboard,
            this.tsbSaveConfigItem,
            this.toolStripButtonPaste,
            this.txbLoadFromFile,
            this.toolStripDropDownButtonMethods,
            this.toolStripSeparator1,
            this.tsbValidate,
            this.tsbViewObject,
            this.tsbRecreateObject,
            this.tsbDelete});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(685, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbChangeConfigurableType
            // 
            this.tsbChangeConfigurableType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbChangeConfigurableType.Image = WeldaRel.Properties.Resources.component_replace;
            this.tsbChangeConfigurableType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbChangeConfigurableType.Name = "tsbChangeConfigurableType";
            this.tsbChangeConfigurableType.Size = new System.Drawing.Size(23, 22);
            this.tsbChangeConfigurableType.Text = "Изменить тип";
            this.tsbChangeConfigurableType.Click += new System.EventHandler(this.tsbChangeConfigurableType_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = WeldaRel.Properties.Resources.refresh_16;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Обновить";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // tsbShowHiddenProperties
            // 
            this.tsbShowHiddenProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowHiddenProperties.Image = WeldaRel.Properties.Resources.component_preferences;
            this.tsbShowHiddenProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowHiddenProperties.Name = "tsbShowHiddenProperties";
            this.tsbShowHiddenProperties.Size = new System.Drawing.Size(23, 22);
            this.tsbShowHiddenProperties.Text = "Показывать скрытые свойства";
            this.tsbShowHiddenProperties.Click += new System.EventHandler(this.tsbShowHiddenProperties_Click);
            // 
            // toolStripButtonCopyClipboard
            // 
            this.toolStripButtonCopyClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopyClipboard.Image = WeldaRel.Properties.Resources.clipboard;
            this.toolStripButtonCopyClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCopyClipboard.Name = "toolStripButtonCopyClipboard";
            this.toolStripButtonCopyClipboard.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCopyClipboard.Text = "Копировать";
            this.toolStripButtonCopyClipboard.Click += new System.EventHandler(this.toolStripButtonCopyClipboard_Click);
            // 
            // tsbSaveConfigItem
            // 
            this.tsbSaveConfigItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveConfigItem.Image = WeldaRel.Properties.Resources.disk_blue;
            this.tsbSaveConfigItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveConfigItem.Name = "tsbSaveConfigItem";
            this.tsbSaveConfigItem.Size = new System.Drawing.Size(23, 22);
            this.tsbSaveConfigItem.Text = "Сохранить в файл";
            this.tsbSaveConfigItem.Click += new System.EventHandler(this.tsbSaveConfigItem_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPaste.Image = WeldaRel.Properties.Resources.clipboard_next_down;
            this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPaste.Text = "toolStripButton3";
            this.toolStripButtonPaste.ToolTipText = "Вставить";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // txbLoadFromFile
            // 
            this.txbLoadFromFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.txbLoadFromFile.Image = WeldaRel.Properties.Resources.folder_16;
            this.txbLoadFromFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.txbLoadFromFile.Name = "txbLoadFromFile";
            this.txbLoadFromFile.Size = new System.Drawing.Size(23, 22);
            this.txbLoadFromFile.Text = "Загрузить из файла";
            this.txbLoadFromFile.Click += new System.EventHandler(this.txbLoadFromFile_Click);
            // 
            // toolStripDropDownButtonMethods
            // 
            this.toolStripDropDownButtonMethods.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonMethods.Image = WeldaRel.Properties.Resources.wrench;
            this.toolStripDropDownButtonMethods.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonMethods.Name = "toolStripDropDownButtonMethods";
            this.toolStripDropDownButtonMethods.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonMethods.Text = "toolStripDropDownButton1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbValidate
            // 
            this.tsbValidate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbValidate.Image = WeldaRel.Properties.Resources.check2;
            this.tsbValidate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbValidate.Name = "tsbValidate";
            this.tsbValidate.Size = new System.Drawing.Size(23, 22);
            this.tsbValidate.Text = "Валидация";
            this.tsbValidate.Click += new System.EventHandler(this.tsbValidate_Click);
            // 
            // tsbViewObject
            // 
            this.tsbViewObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewObject.Image = WeldaRel.Properties.Resources.window_view;
            this.tsbViewObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewObject.Name = "tsbViewObject";
            this.tsbViewObject.Size = new System.Drawing.Size(23, 22);
            this.tsbViewObject.Text = "Посмотреть";
            this.tsbViewObject.Click += new System.EventHandler(this.tsbViewObject_Click);
            // 
            // tsbRecreateObject
            // 
            this.tsbRecreateObject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRecreateObject.Image = WeldaRel.Properties.Resources.recycle;
            this.tsbRecreateObject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRecreateObject.Name = "tsbRecreateObject";
            this.tsbRecreateObject.Size = new System.Drawing.Size(23, 22);
            this.tsbRecreateObject.Text = "Перегрузить контроллер";
            this.tsbRecreateObject.Click += new System.EventHandler(this.tsbRecreateObject_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDelete.Image = WeldaRel.Properties.Resources.delete2;
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbDelete.Text = "Удалить объект";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.EditableCellBorderStyleAdvanced = false;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 25);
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
            this.gingerDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gingerDataGridView1.Size = new System.Drawing.Size(685, 398);
            this.gingerDataGridView1.TabIndex = 1;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellContentClick);
            this.gingerDataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellDoubleClick);
            this.gingerDataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gingerDataGridView1_CellFormatting);
            this.gingerDataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gingerDataGridView1_CellPainting);
            this.gingerDataGridView1.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.gingerDataGridView1_CellToolTipTextNeeded);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = WeldaRel.Properties.Resources.link_16;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "Ссылки в конфигурации";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // ConfigItemEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gingerDataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ConfigItemEditor";
            this.Size = new System.Drawing.Size(685, 423);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private WeldaRel.Grids.GingerDataGridView gingerDataGridView1;
        private System.Windows.Forms.ToolStripButton tsbChangeConfigurableType;
        private System.Windows.Forms.ToolStripButton tsbShowHiddenProperties;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopyClipboard;
        private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonMethods;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbRecreateObject;
        private System.Windows.Forms.ToolStripButton tsbViewObject;
        private System.Windows.Forms.ToolStripButton tsbValidate;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbSaveConfigItem;
        private System.Windows.Forms.ToolStripButton txbLoadFromFile;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
    }
}
