namespace WeldaRel
{
    partial class DataFieldFilterTokenTextControl
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tbText = new System.Windows.Forms.TextBox();
            this.ValuePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(3, 2);
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(140, 20);
            this.tbText.TabIndex = 0;
            this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            this.tbText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // DataFieldFilterTokenTextControl
            // 
            this.ValuePanel.Controls.Add(this.tbText);
            this.Name = "DataFieldFilterTokenTextControl";
            this.ValuePanel.ResumeLayout(false);
            this.ValuePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox tbText;
    }
}
