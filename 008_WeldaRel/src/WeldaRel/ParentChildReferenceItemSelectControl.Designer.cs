namespace WeldaRel
{
    partial class ParentChildReferenceItemSelectControl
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstParents = new System.Windows.Forms.ListBox();
            this.lblParents = new System.Windows.Forms.Label();
            this.referenceItemSelectControl1 = new WeldaRel.ReferenceItemSelectControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstParents);
            this.splitContainer1.Panel1.Controls.Add(this.lblParents);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.referenceItemSelectControl1);
            this.splitContainer1.Size = new System.Drawing.Size(680, 420);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 0;
            // 
            // lstParents
            // 
            this.lstParents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstParents.FormattingEnabled = true;
            this.lstParents.IntegralHeight = false;
            this.lstParents.Location = new System.Drawing.Point(0, 24);
            this.lstParents.Name = "lstParents";
            this.lstParents.Size = new System.Drawing.Size(200, 396);
            this.lstParents.TabIndex = 1;
            this.lstParents.SelectedIndexChanged += new System.EventHandler(this.lstParents_SelectedIndexChanged);
            this.lstParents.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstParents_KeyDown);
            // 
            // lblParents
            // 
            this.lblParents.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblParents.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblParents.Image = global::WeldaRel.Properties.Resources.folder;
            this.lblParents.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblParents.Location = new System.Drawing.Point(0, 0);
            this.lblParents.Name = "lblParents";
            this.lblParents.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblParents.Size = new System.Drawing.Size(200, 24);
            this.lblParents.TabIndex = 0;
            this.lblParents.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // referenceItemSelectControl1
            // 
            this.referenceItemSelectControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.referenceItemSelectControl1.Location = new System.Drawing.Point(0, 0);
            this.referenceItemSelectControl1.Name = "referenceItemSelectControl1";
            this.referenceItemSelectControl1.Size = new System.Drawing.Size(476, 420);
            this.referenceItemSelectControl1.TabIndex = 0;
            // 
            // ParentChildReferenceItemSelectControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ParentChildReferenceItemSelectControl";
            this.Size = new System.Drawing.Size(680, 420);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lstParents;
        private System.Windows.Forms.Label lblParents;
        private WeldaRel.ReferenceItemSelectControl referenceItemSelectControl1;
    }
}
