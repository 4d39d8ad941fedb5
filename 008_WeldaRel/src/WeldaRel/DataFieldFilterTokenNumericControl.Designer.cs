namespace WeldaRel
{
    partial class DataFieldFilterTokenNumericControl
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tbValue = new WeldaRel.NumericTextBox();
            this.lblDash = new System.Windows.Forms.Label();
            this.tbValueTo = new WeldaRel.NumericTextBox();
            this.ValuePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(3, 2);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(60, 20);
            this.tbValue.TabIndex = 0;
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            this.tbValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // lblDash
            // 
            this.lblDash.Location = new System.Drawing.Point(63, 2);
            this.lblDash.Name = "lblDash";
            this.lblDash.Size = new System.Drawing.Size(16, 20);
            this.lblDash.TabIndex = 1;
            this.lblDash.Text = "…";
            this.lblDash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbValueTo
            // 
            this.tbValueTo.Location = new System.Drawing.Point(79, 2);
            this.tbValueTo.Name = "tbValueTo";
            this.tbValueTo.Size = new System.Drawing.Size(60, 20);
            this.tbValueTo.TabIndex = 2;
            this.tbValueTo.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            this.tbValueTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // DataFieldFilterTokenNumericControl
            // 
            this.ValuePanel.Controls.Add(this.tbValue);
            this.ValuePanel.Controls.Add(this.lblDash);
            this.ValuePanel.Controls.Add(this.tbValueTo);
            this.Name = "DataFieldFilterTokenNumericControl";
            this.ValuePanel.ResumeLayout(false);
            this.ValuePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private WeldaRel.NumericTextBox tbValue;
        private System.Windows.Forms.Label lblDash;
        private WeldaRel.NumericTextBox tbValueTo;
    }
}
