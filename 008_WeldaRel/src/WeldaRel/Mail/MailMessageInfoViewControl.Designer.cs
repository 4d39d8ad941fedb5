namespace WeldaRel.Mail
{
    partial class MailMessageInfoViewControl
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
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lblFrom = new System.Windows.Forms.Label();
            this.lblFromValue = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDateValue = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblSubjectValue = new System.Windows.Forms.Label();
            this.lblAttachments = new System.Windows.Forms.Label();
            this.lblAttachmentsValue = new System.Windows.Forms.Label();
            this.tbBody = new System.Windows.Forms.TextBox();
            this.toolStrip1.SuspendLayout();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tsbCopy});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(464, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbSave
            // 
            this.tsbSave.Image = global::WeldaRel.Properties.Resources.saveas_alt_16;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Text = "Сохранить письмо";
            this.tsbSave.ToolTipText = "Сохранить письмо целиком в файл .eml";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbCopy
            // 
            this.tsbCopy.Image = global::WeldaRel.Properties.Resources.clipboard;
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Text = "Копировать текст";
            this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // tlpHeader
            // 
            this.tlpHeader.ColumnCount = 2;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpHeader.Controls.Add(this.lblFrom, 0, 0);
            this.tlpHeader.Controls.Add(this.lblFromValue, 1, 0);
            this.tlpHeader.Controls.Add(this.lblDate, 0, 1);
            this.tlpHeader.Controls.Add(this.lblDateValue, 1, 1);
            this.tlpHeader.Controls.Add(this.lblSubject, 0, 2);
            this.tlpHeader.Controls.Add(this.lblSubjectValue, 1, 2);
            this.tlpHeader.Controls.Add(this.lblAttachments, 0, 3);
            this.tlpHeader.Controls.Add(this.lblAttachmentsValue, 1, 3);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeader.Location = new System.Drawing.Point(0, 25);
            this.tlpHeader.Name = "tlpHeader";
            this.tlpHeader.Padding = new System.Windows.Forms.Padding(3);
            this.tlpHeader.RowCount = 4;
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.Size = new System.Drawing.Size(464, 94);
            this.tlpHeader.TabIndex = 1;
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFrom.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = "От:";
            // 
            // lblFromValue
            // 
            this.lblFromValue.AutoEllipsis = true;
            this.lblFromValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFromValue.Name = "lblFromValue";
            this.lblFromValue.TabIndex = 1;
            this.lblFromValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDate.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblDate.Name = "lblDate";
            this.lblDate.TabIndex = 2;
            this.lblDate.Text = "Дата:";
            // 
            // lblDateValue
            // 
            this.lblDateValue.AutoEllipsis = true;
            this.lblDateValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDateValue.Name = "lblDateValue";
            this.lblDateValue.TabIndex = 3;
            this.lblDateValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSubject.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.TabIndex = 4;
            this.lblSubject.Text = "Тема:";
            // 
            // lblSubjectValue
            // 
            this.lblSubjectValue.AutoEllipsis = true;
            this.lblSubjectValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSubjectValue.Name = "lblSubjectValue";
            this.lblSubjectValue.TabIndex = 5;
            this.lblSubjectValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAttachments
            // 
            this.lblAttachments.AutoSize = true;
            this.lblAttachments.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAttachments.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblAttachments.Name = "lblAttachments";
            this.lblAttachments.TabIndex = 6;
            this.lblAttachments.Text = "Вложения:";
            // 
            // lblAttachmentsValue
            // 
            this.lblAttachmentsValue.AutoEllipsis = true;
            this.lblAttachmentsValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAttachmentsValue.Name = "lblAttachmentsValue";
            this.lblAttachmentsValue.TabIndex = 7;
            this.lblAttachmentsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSubjectValue.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            // 
            // tbBody
            // 
            this.tbBody.BackColor = System.Drawing.SystemColors.Window;
            this.tbBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbBody.Location = new System.Drawing.Point(0, 119);
            this.tbBody.Multiline = true;
            this.tbBody.Name = "tbBody";
            this.tbBody.ReadOnly = true;
            this.tbBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbBody.Size = new System.Drawing.Size(464, 481);
            this.tbBody.TabIndex = 2;
            this.tbBody.WordWrap = true;
            // 
            // MailMessageInfoViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbBody);
            this.Controls.Add(this.tlpHeader);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MailMessageInfoViewControl";
            this.Size = new System.Drawing.Size(464, 600);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Label lblFromValue;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblDateValue;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblSubjectValue;
        private System.Windows.Forms.Label lblAttachments;
        private System.Windows.Forms.Label lblAttachmentsValue;
        private System.Windows.Forms.TextBox tbBody;
    }
}
