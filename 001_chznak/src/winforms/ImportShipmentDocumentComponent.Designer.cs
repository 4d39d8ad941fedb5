namespace chznak.winforms
{
    partial class ImportShipmentDocumentComponent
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
            this.btnImportCZ = new System.Windows.Forms.Button();
            this.lblOurID = new System.Windows.Forms.Label();
            this.lblPost = new System.Windows.Forms.Label();
            this.lblDocDate = new System.Windows.Forms.Label();
            this.lblDocIdent = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.shipmentDocumentRowsViewer1 = new ShipmentDocumentRowsViewer();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnImportCZ
            // 
            this.btnImportCZ.Location = new System.Drawing.Point(219, 66);
            this.btnImportCZ.Name = "btnImportCZ";
            this.btnImportCZ.Size = new System.Drawing.Size(168, 23);
            this.btnImportCZ.TabIndex = 19;
            this.btnImportCZ.Text = "Импорт из ЧЗ";
            this.btnImportCZ.UseVisualStyleBackColor = true;
            this.btnImportCZ.Click += new System.EventHandler(this.btnImportCZ_Click);
            // 
            // lblOurID
            // 
            this.lblOurID.AutoSize = true;
            this.lblOurID.Location = new System.Drawing.Point(21, 172);
            this.lblOurID.Name = "lblOurID";
            this.lblOurID.Size = new System.Drawing.Size(70, 13);
            this.lblOurID.TabIndex = 18;
            this.lblOurID.Text = "Маркировка";
            // 
            // lblPost
            // 
            this.lblPost.AutoSize = true;
            this.lblPost.Location = new System.Drawing.Point(21, 143);
            this.lblPost.Name = "lblPost";
            this.lblPost.Size = new System.Drawing.Size(65, 13);
            this.lblPost.TabIndex = 17;
            this.lblPost.Text = "Поставщик";
            this.lblPost.Click += new System.EventHandler(this.lblPost_Click);
            // 
            // lblDocDate
            // 
            this.lblDocDate.AutoSize = true;
            this.lblDocDate.Location = new System.Drawing.Point(21, 119);
            this.lblDocDate.Name = "lblDocDate";
            this.lblDocDate.Size = new System.Drawing.Size(33, 13);
            this.lblDocDate.TabIndex = 16;
            this.lblDocDate.Text = "Дата";
            // 
            // lblDocIdent
            // 
            this.lblDocIdent.AutoSize = true;
            this.lblDocIdent.Location = new System.Drawing.Point(21, 97);
            this.lblDocIdent.Name = "lblDocIdent";
            this.lblDocIdent.Size = new System.Drawing.Size(87, 13);
            this.lblDocIdent.TabIndex = 15;
            this.lblDocIdent.Text = "Идентификатор";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(958, 591);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(852, 590);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(92, 25);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "ОК";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(24, 66);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(179, 23);
            this.button1.TabIndex = 11;
            this.button1.Text = "Импорт из файла УПД";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.AutoSize = true;
            this.lblDisplayName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDisplayName.Location = new System.Drawing.Point(20, 18);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new System.Drawing.Size(148, 20);
            this.lblDisplayName.TabIndex = 10;
            this.lblDisplayName.Text = "Импорт прихода";
            // 
            // shipmentDocumentRowsViewer1
            // 
            this.shipmentDocumentRowsViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.shipmentDocumentRowsViewer1.Location = new System.Drawing.Point(24, 198);
            this.shipmentDocumentRowsViewer1.Name = "shipmentDocumentRowsViewer1";
            this.shipmentDocumentRowsViewer1.Size = new System.Drawing.Size(1029, 373);
            this.shipmentDocumentRowsViewer1.TabIndex = 12;
            this.shipmentDocumentRowsViewer1.UseDefineProductID = true;
            this.shipmentDocumentRowsViewer1.OnDefine += new System.EventHandler<ShipmentProductEventArgs>(this.shipmentDocumentRowsViewer1_OnDefine);
            this.shipmentDocumentRowsViewer1.OnDismiss += new System.EventHandler<ShipmentProductEventArgs>(this.shipmentDocumentRowsViewer1_OnDismiss);
            this.shipmentDocumentRowsViewer1.OnProductFormatting += new System.EventHandler<System.Windows.Forms.DataGridViewCellFormattingEventArgs>(this.shipmentDocumentRowsViewer1_OnProductFormatting);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(21, 38);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(35, 13);
            this.lblDescription.TabIndex = 20;
            this.lblDescription.Text = "label1";
            // 
            // ImportShipmentDocumentComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnImportCZ);
            this.Controls.Add(this.lblOurID);
            this.Controls.Add(this.lblPost);
            this.Controls.Add(this.lblDocDate);
            this.Controls.Add(this.lblDocIdent);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.shipmentDocumentRowsViewer1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblDisplayName);
            this.Name = "ImportShipmentDocumentComponent";
            this.Size = new System.Drawing.Size(1079, 645);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnImportCZ;
        private System.Windows.Forms.Label lblOurID;
        private System.Windows.Forms.Label lblPost;
        private System.Windows.Forms.Label lblDocDate;
        private System.Windows.Forms.Label lblDocIdent;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private ShipmentDocumentRowsViewer shipmentDocumentRowsViewer1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lblDisplayName;
        private System.Windows.Forms.Label lblDescription;
    }
}
