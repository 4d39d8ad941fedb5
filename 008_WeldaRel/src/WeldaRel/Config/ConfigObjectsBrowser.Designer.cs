namespace WeldaRel.Config
{
    partial class ConfigObjectsBrowser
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

        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowProperties = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.configObjectListView1 = new WeldaRel.Config.ConfigObjectListView();
            this.configComponentPropertiesEditor1 = new WeldaRel.Config.ConfigComponentPropertiesEditor();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripSeparator1,
            this.tsbShowProperties});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(814, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::WeldaRel.Properties.Resources.@add;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::WeldaRel.Properties.Resources.delete;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.ToolStripButton2_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbShowProperties
            // 
            this.tsbShowProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowProperties.Image = global::WeldaRel.Properties.Resources.edi_pen_16;
            this.tsbShowProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowProperties.Name = "tsbShowProperties";
            this.tsbShowProperties.Size = new System.Drawing.Size(23, 22);
            this.tsbShowProperties.Text = "toolStripButton3";
            this.tsbShowProperties.CheckedChanged += new System.EventHandler(this.TsbShowProperties_CheckedChanged);
            this.tsbShowProperties.Click += new System.EventHandler(this.TsbShowProperties_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.configObjectListView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.configComponentPropertiesEditor1);
            this.splitContainer1.Size = new System.Drawing.Size(814, 351);
            this.splitContainer1.SplitterDistance = 432;
            this.splitContainer1.TabIndex = 1;
            // 
            // configObjectListView1
            // 
            this.configObjectListView1.ConfigDeveloper = null;
            this.configObjectListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configObjectListView1.EnableDeleteKeyDown = false;
            this.configObjectListView1.EnableInsertKeyDown = false;
            this.configObjectListView1.EnableSelectKeyDown = false;
            this.configObjectListView1.FullRowSelect = true;
            this.configObjectListView1.HideSelection = false;
            this.configObjectListView1.Location = new System.Drawing.Point(0, 0);
            this.configObjectListView1.Name = "configObjectListView1";
            this.configObjectListView1.Size = new System.Drawing.Size(432, 351);
            this.configObjectListView1.TabIndex = 0;
            this.configObjectListView1.UseCompatibleStateImageBehavior = false;
            this.configObjectListView1.View = System.Windows.Forms.View.Details;
            this.configObjectListView1.VirtualMode = true;
            this.configObjectListView1.SelectedIndexChanged += new System.EventHandler(this.ConfigObjectListView1_SelectedIndexChanged);
            // 
            // configComponentPropertiesEditor1
            // 
            this.configComponentPropertiesEditor1.ConfigColumn = null;
            this.configComponentPropertiesEditor1.ConfigDeveloper = null;
            this.configComponentPropertiesEditor1.ConfigRow = null;
            this.configComponentPropertiesEditor1.DialogStyle = false;
            this.configComponentPropertiesEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configComponentPropertiesEditor1.Location = new System.Drawing.Point(0, 0);
            this.configComponentPropertiesEditor1.Name = "configComponentPropertiesEditor1";
            this.configComponentPropertiesEditor1.PropertiesSet = null;
            this.configComponentPropertiesEditor1.Size = new System.Drawing.Size(378, 351);
            this.configComponentPropertiesEditor1.TabIndex = 0;
            // 
            // ConfigObjectsBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ConfigObjectsBrowser";
            this.Size = new System.Drawing.Size(814, 376);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ConfigObjectListView configObjectListView1;
        private ConfigComponentPropertiesEditor configComponentPropertiesEditor1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbShowProperties;
    }
}
