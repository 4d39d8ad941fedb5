namespace chznak.winforms
{
    partial class ShipmentDocumentEditCtrl2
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
            this.btnApply = new System.Windows.Forms.ToolStripButton();
            this.btnReject = new System.Windows.Forms.ToolStripButton();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblDocument = new System.Windows.Forms.Label();
            this.lblReceiver = new System.Windows.Forms.Label();
            this.lblSender = new System.Windows.Forms.Label();
            this.checkList1 = new chznak.winforms.CheckList();
            this.toolStrip1.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnApply,
            this.btnReject});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(750, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(70, 22);
            this.btnApply.Text = "Сохранить";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnReject
            // 
            this.btnReject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnReject.Name = "btnReject";
            this.btnReject.Size = new System.Drawing.Size(55, 22);
            this.btnReject.Text = "Закрыть";
            this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.lblDocument);
            this.panelHeader.Controls.Add(this.lblReceiver);
            this.panelHeader.Controls.Add(this.lblSender);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 25);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(750, 66);
            this.panelHeader.TabIndex = 1;
            // 
            // lblDocument
            // 
            this.lblDocument.AutoSize = true;
            this.lblDocument.Location = new System.Drawing.Point(8, 46);
            this.lblDocument.Name = "lblDocument";
            this.lblDocument.Size = new System.Drawing.Size(60, 13);
            this.lblDocument.TabIndex = 2;
            this.lblDocument.Text = "Документ";
            // 
            // lblReceiver
            // 
            this.lblReceiver.AutoSize = true;
            this.lblReceiver.Location = new System.Drawing.Point(8, 26);
            this.lblReceiver.Name = "lblReceiver";
            this.lblReceiver.Size = new System.Drawing.Size(66, 13);
            this.lblReceiver.TabIndex = 1;
            this.lblReceiver.Text = "Получатель";
            // 
            // lblSender
            // 
            this.lblSender.AutoSize = true;
            this.lblSender.Location = new System.Drawing.Point(8, 6);
            this.lblSender.Name = "lblSender";
            this.lblSender.Size = new System.Drawing.Size(72, 13);
            this.lblSender.TabIndex = 0;
            this.lblSender.Text = "Отправитель";
            // 
            // checkList1
            // 
            this.checkList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkList1.Location = new System.Drawing.Point(0, 91);
            this.checkList1.Name = "checkList1";
            this.checkList1.Size = new System.Drawing.Size(750, 359);
            this.checkList1.TabIndex = 2;
            // 
            // ShipmentDocumentEditCtrl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkList1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ShipmentDocumentEditCtrl2";
            this.Size = new System.Drawing.Size(750, 450);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnApply;
        private System.Windows.Forms.ToolStripButton btnReject;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label lblDocument;
        private System.Windows.Forms.Label lblReceiver;
        private System.Windows.Forms.Label lblSender;
        private chznak.winforms.CheckList checkList1;
    }
}
