namespace WeldaRel
{
    partial class DataFieldFilterTokenEntityControl
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tbValues = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.ValuePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbValues
            // 
            this.tbValues.BackColor = System.Drawing.SystemColors.Window;
            this.tbValues.Location = new System.Drawing.Point(3, 2);
            this.tbValues.Name = "tbValues";
            this.tbValues.ReadOnly = true;
            this.tbValues.Size = new System.Drawing.Size(92, 20);
            this.tbValues.TabIndex = 0;
            this.tbValues.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(95, 0);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(26, 24);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.Text = "...";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnClear
            // 
            this.btnClear.Text = "×";
            this.btnClear.Location = new System.Drawing.Point(121, 0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(24, 24);
            this.btnClear.TabIndex = 2;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // DataFieldFilterTokenEntityControl
            // 
            this.ValuePanel.Controls.Add(this.tbValues);
            this.ValuePanel.Controls.Add(this.btnSelect);
            this.ValuePanel.Controls.Add(this.btnClear);
            this.Name = "DataFieldFilterTokenEntityControl";
            this.ValuePanel.ResumeLayout(false);
            this.ValuePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox tbValues;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnClear;
    }
}
