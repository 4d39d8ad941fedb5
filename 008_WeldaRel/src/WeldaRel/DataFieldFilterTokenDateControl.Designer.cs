namespace WeldaRel
{
    partial class DataFieldFilterTokenDateControl
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dtpValue = new System.Windows.Forms.DateTimePicker();
            this.lblDash = new System.Windows.Forms.Label();
            this.dtpValueTo = new System.Windows.Forms.DateTimePicker();
            this.ValuePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtpValue
            // 
            this.dtpValue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpValue.Location = new System.Drawing.Point(3, 2);
            this.dtpValue.Name = "dtpValue";
            this.dtpValue.Size = new System.Drawing.Size(60, 20);
            this.dtpValue.TabIndex = 0;
            this.dtpValue.ValueChanged += new System.EventHandler(this.dtpValue_ValueChanged);
            this.dtpValue.CloseUp += new System.EventHandler(this.dtpValue_CloseUp);
            this.dtpValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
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
            // dtpValueTo
            // 
            this.dtpValueTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpValueTo.Location = new System.Drawing.Point(79, 2);
            this.dtpValueTo.Name = "dtpValueTo";
            this.dtpValueTo.Size = new System.Drawing.Size(60, 20);
            this.dtpValueTo.TabIndex = 2;
            this.dtpValueTo.ValueChanged += new System.EventHandler(this.dtpValue_ValueChanged);
            this.dtpValueTo.CloseUp += new System.EventHandler(this.dtpValue_CloseUp);
            this.dtpValueTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ValueEditor_KeyDown);
            // 
            // DataFieldFilterTokenDateControl
            // 
            this.ValuePanel.Controls.Add(this.dtpValue);
            this.ValuePanel.Controls.Add(this.lblDash);
            this.ValuePanel.Controls.Add(this.dtpValueTo);
            this.Name = "DataFieldFilterTokenDateControl";
            this.ValuePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtpValue;
        private System.Windows.Forms.Label lblDash;
        private System.Windows.Forms.DateTimePicker dtpValueTo;
    }
}
