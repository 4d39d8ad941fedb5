namespace WeldaRel
{
    partial class ValuesControllerBrowser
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
            this.flpInputs = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // flpInputs
            // 
            this.flpInputs.AutoScroll = true;
            this.flpInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpInputs.Location = new System.Drawing.Point(0, 0);
            this.flpInputs.Name = "flpInputs";
            this.flpInputs.Padding = new System.Windows.Forms.Padding(3);
            this.flpInputs.Size = new System.Drawing.Size(600, 200);
            this.flpInputs.TabIndex = 0;
            // 
            // ValuesControllerBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpInputs);
            this.Name = "ValuesControllerBrowser";
            this.Size = new System.Drawing.Size(600, 200);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flpInputs;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
