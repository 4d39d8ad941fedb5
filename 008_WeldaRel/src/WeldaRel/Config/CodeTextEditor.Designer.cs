namespace WeldaRel.Config
{
    partial class CodeTextEditor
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
            this.components = new System.ComponentModel.Container();
            this.rtbCode = new System.Windows.Forms.RichTextBox();
            this.pnlLineNumbers = new System.Windows.Forms.Panel();
            this.timerColor = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // rtbCode
            // 
            this.rtbCode.AcceptsTab = true;
            this.rtbCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbCode.DetectUrls = false;
            this.rtbCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbCode.Font = new System.Drawing.Font("Courier New", 10F);
            this.rtbCode.HideSelection = false;
            this.rtbCode.Location = new System.Drawing.Point(40, 0);
            this.rtbCode.Name = "rtbCode";
            this.rtbCode.Size = new System.Drawing.Size(460, 300);
            this.rtbCode.TabIndex = 0;
            this.rtbCode.Text = "";
            this.rtbCode.WordWrap = false;
            this.rtbCode.TextChanged += new System.EventHandler(this.rtbCode_TextChanged);
            this.rtbCode.HandleCreated += new System.EventHandler(this.rtbCode_HandleCreated);
            this.rtbCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtbCode_MouseDown);
            this.rtbCode.VScroll += new System.EventHandler(this.rtbCode_VScroll);
            this.rtbCode.Resize += new System.EventHandler(this.rtbCode_Resize);
            // 
            // pnlLineNumbers
            // 
            this.pnlLineNumbers.BackColor = System.Drawing.SystemColors.Control;
            this.pnlLineNumbers.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLineNumbers.Location = new System.Drawing.Point(0, 0);
            this.pnlLineNumbers.Name = "pnlLineNumbers";
            this.pnlLineNumbers.Size = new System.Drawing.Size(40, 300);
            this.pnlLineNumbers.TabIndex = 1;
            this.pnlLineNumbers.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLineNumbers_Paint);
            // 
            // timerColor
            // 
            this.timerColor.Interval = 400;
            this.timerColor.Tick += new System.EventHandler(this.timerColor_Tick);
            // 
            // CodeTextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.rtbCode);
            this.Controls.Add(this.pnlLineNumbers);
            this.Name = "CodeTextEditor";
            this.Size = new System.Drawing.Size(500, 300);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RichTextBox rtbCode;
        private System.Windows.Forms.Panel pnlLineNumbers;
        private System.Windows.Forms.Timer timerColor;
    }
}
