namespace WeldaRel
{
    partial class EncodingPreviewControl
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
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.lblFile = new System.Windows.Forms.ToolStripLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbEncodings = new System.Windows.Forms.ListBox();
            this.tbPreview = new System.Windows.Forms.TextBox();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpen,
            this.lblFile});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(624, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Text = "Открыть файл...";
            this.tsbOpen.Click += new System.EventHandler(this.TsbOpen_Click);
            // 
            // lblFile
            // 
            this.lblFile.Name = "lblFile";
            this.lblFile.Text = "Файл не выбран";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lbEncodings);
            this.splitContainer1.Panel2.Controls.Add(this.tbPreview);
            this.splitContainer1.Panel2.Controls.Add(this.lblEncoding);
            this.splitContainer1.Size = new System.Drawing.Size(624, 416);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 1;
            // 
            // lbEncodings
            // 
            this.lbEncodings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbEncodings.FormattingEnabled = true;
            this.lbEncodings.IntegralHeight = false;
            this.lbEncodings.Location = new System.Drawing.Point(0, 0);
            this.lbEncodings.Name = "lbEncodings";
            this.lbEncodings.Size = new System.Drawing.Size(220, 416);
            this.lbEncodings.TabIndex = 0;
            this.lbEncodings.SelectedIndexChanged += new System.EventHandler(this.LbEncodings_SelectedIndexChanged);
            this.lbEncodings.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.LbEncodings_Format);
            // 
            // tbPreview
            // 
            this.tbPreview.BackColor = System.Drawing.SystemColors.Window;
            this.tbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPreview.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.tbPreview.Location = new System.Drawing.Point(0, 20);
            this.tbPreview.MaxLength = 0;
            this.tbPreview.Multiline = true;
            this.tbPreview.Name = "tbPreview";
            this.tbPreview.ReadOnly = true;
            this.tbPreview.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbPreview.Size = new System.Drawing.Size(400, 396);
            this.tbPreview.TabIndex = 1;
            this.tbPreview.WordWrap = false;
            // 
            // lblEncoding
            // 
            this.lblEncoding.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblEncoding.Location = new System.Drawing.Point(0, 0);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(400, 20);
            this.lblEncoding.TabIndex = 0;
            this.lblEncoding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EncodingPreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "EncodingPreviewControl";
            this.Size = new System.Drawing.Size(624, 441);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripLabel lblFile;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lbEncodings;
        private System.Windows.Forms.TextBox tbPreview;
        private System.Windows.Forms.Label lblEncoding;
    }
}
