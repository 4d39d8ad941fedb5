namespace WeldaRel.Mail
{
    partial class MailListBrowser
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsddbDetectors = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsbDownloadAttachments = new System.Windows.Forms.ToolStripButton();
			this.dataGridView1 = new WeldaRel.Grids.GingerDataGridView();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuDownloadRawMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbDetectors,
            this.tsbDownloadAttachments});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(760, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsddbDetectors
			// 
			this.tsddbDetectors.Image = WeldaRel.Properties.Resources.mail_view;
			this.tsddbDetectors.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsddbDetectors.Name = "tsddbDetectors";
			this.tsddbDetectors.Size = new System.Drawing.Size(131, 22);
			this.tsddbDetectors.Text = "<Определитель>";
			this.tsddbDetectors.ToolTipText = "Выберите определитель";
			// 
			// tsbDownloadAttachments
			// 
			this.tsbDownloadAttachments.Image = WeldaRel.Properties.Resources.mail_attachment;
			this.tsbDownloadAttachments.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDownloadAttachments.Name = "tsbDownloadAttachments";
			this.tsbDownloadAttachments.Size = new System.Drawing.Size(131, 22);
			this.tsbDownloadAttachments.Text = "Извлечь вложения";
			this.tsbDownloadAttachments.ToolTipText = "Извлечь вложения из отмеченных писем";
			this.tsbDownloadAttachments.Click += new System.EventHandler(this.TsbDownloadAttachments_Click);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridView1.BoldUnsavedRows = false;
			this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.DoubleBuffered = true;
			this.dataGridView1.EditableCellBorderStyleAdvanced = false;
			this.dataGridView1.Location = new System.Drawing.Point(0, 25);
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
			this.dataGridView1.SelectedCellBackColorReadOnly = System.Drawing.SystemColors.Highlight;
			this.dataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
			this.dataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
			this.dataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
			this.dataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
			this.dataGridView1.SelectedCellEnable = false;
			this.dataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
			this.dataGridView1.SelectedCellForeColorReadOnly = System.Drawing.SystemColors.HighlightText;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(760, 420);
			this.dataGridView1.TabIndex = 1;
			this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellContentClick);
			this.dataGridView1.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentDoubleClick);
			this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellDoubleClick);
			this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
			this.dataGridView1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DataGridView1_CellPainting);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDownloadRawMessage});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(164, 26);
			// 
			// menuDownloadRawMessage
			// 
			this.menuDownloadRawMessage.Name = "menuDownloadRawMessage";
			this.menuDownloadRawMessage.Size = new System.Drawing.Size(180, 22);
			this.menuDownloadRawMessage.Text = "Скачать письмо";
			this.menuDownloadRawMessage.Click += new System.EventHandler(this.menuDownloadRawMessage_Click);
			// 
			// MailListBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "MailListBrowser";
			this.Size = new System.Drawing.Size(760, 445);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbDownloadAttachments;
		private System.Windows.Forms.ToolStripDropDownButton tsddbDetectors;
		protected WeldaRel.Grids.GingerDataGridView dataGridView1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuDownloadRawMessage;

    }
}
