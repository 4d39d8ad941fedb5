namespace WeldaRel
{
    partial class DataFieldColorFormatBuilderControl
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
            this.lblDescription = new System.Windows.Forms.Label();
            this.conditionEditor1 = new WeldaRel.ConditionEditor();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblDescription.Size = new System.Drawing.Size(360, 30);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Условия проверяются по порядку; ячейка получает цвета первого выполненного условия.";
            // 
            // conditionEditor1
            // 
            this.conditionEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conditionEditor1.Location = new System.Drawing.Point(0, 30);
            this.conditionEditor1.Name = "conditionEditor1";
            this.conditionEditor1.Size = new System.Drawing.Size(360, 440);
            this.conditionEditor1.TabIndex = 1;
            this.conditionEditor1.ConditionSetChanged += new System.EventHandler(this.conditionEditor1_ConditionSetChanged);
            // 
            // DataFieldColorFormatBuilderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.conditionEditor1);
            this.Controls.Add(this.lblDescription);
            this.Name = "DataFieldColorFormatBuilderControl";
            this.Size = new System.Drawing.Size(360, 470);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblDescription;
        private WeldaRel.ConditionEditor conditionEditor1;
    }
}
