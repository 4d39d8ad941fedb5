namespace WeldaRel
{
    partial class DataFieldFilterTokenCheckBoxControl
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cbValue = new System.Windows.Forms.CheckBox();
            this.ValuePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbValue
            // 
            this.cbValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbValue.Name = "cbValue";
            this.cbValue.TabIndex = 0;
            this.cbValue.Text = "да";
            this.cbValue.UseVisualStyleBackColor = true;
            this.cbValue.CheckedChanged += new System.EventHandler(this.cbValue_CheckedChanged);
            this.cbValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // DataFieldFilterTokenCheckBoxControl
            // 
            this.ValuePanel.Controls.Add(this.cbValue);
            this.Name = "DataFieldFilterTokenCheckBoxControl";
            this.ValuePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox cbValue;
    }
}
