namespace WeldaRel.Config
{
    partial class ConfigIDSetEditor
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
            this.configItemsCollectionEditor1 = new WeldaRel.Config.ConfigItemsCollectionEditor();
            this.SuspendLayout();
            // 
            // configItemsCollectionEditor1
            // 
            this.configItemsCollectionEditor1.ButtonsVisible = false;
            this.configItemsCollectionEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configItemsCollectionEditor1.Location = new System.Drawing.Point(0, 0);
            this.configItemsCollectionEditor1.Name = "configItemsCollectionEditor1";
            this.configItemsCollectionEditor1.Size = new System.Drawing.Size(480, 380);
            this.configItemsCollectionEditor1.TabIndex = 0;
            // 
            // ConfigIDSetEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.configItemsCollectionEditor1);
            this.Name = "ConfigIDSetEditor";
            this.Size = new System.Drawing.Size(480, 380);
            this.ResumeLayout(false);
        }

        #endregion

        private WeldaRel.Config.ConfigItemsCollectionEditor configItemsCollectionEditor1;
    }
}
