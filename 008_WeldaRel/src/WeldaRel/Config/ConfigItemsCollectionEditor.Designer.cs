namespace WeldaRel.Config
{
    partial class ConfigItemsCollectionEditor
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
            this.lblCaption = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbUp = new System.Windows.Forms.ToolStripButton();
            this.tsbDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tslFind = new System.Windows.Forms.ToolStripLabel();
            this.tstFind = new System.Windows.Forms.ToolStripTextBox();
            this.clbItems = new System.Windows.Forms.CheckedListBox();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnReject = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblCaption.Size = new System.Drawing.Size(480, 24);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbUp,
            this.tsbDown,
            this.toolStripSeparator1,
            this.tsbCheckAll,
            this.tsbUncheckAll,
            this.toolStripSeparator2,
            this.tslFind,
            this.tstFind});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(480, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // tsbUp
            // 
            this.tsbUp.Image = global::WeldaRel.Properties.Resources.nav_up_green;
            this.tsbUp.Name = "tsbUp";
            this.tsbUp.Text = "Выше";
            this.tsbUp.Click += new System.EventHandler(this.tsbUp_Click);
            // 
            // tsbDown
            // 
            this.tsbDown.Image = global::WeldaRel.Properties.Resources.nav_down_green;
            this.tsbDown.Name = "tsbDown";
            this.tsbDown.Text = "Ниже";
            this.tsbDown.Click += new System.EventHandler(this.tsbDown_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsbCheckAll
            // 
            this.tsbCheckAll.Image = global::WeldaRel.Properties.Resources.checked_16;
            this.tsbCheckAll.Name = "tsbCheckAll";
            this.tsbCheckAll.Text = "Все";
            this.tsbCheckAll.ToolTipText = "Отметить все";
            this.tsbCheckAll.Click += new System.EventHandler(this.tsbCheckAll_Click);
            // 
            // tsbUncheckAll
            // 
            this.tsbUncheckAll.Image = global::WeldaRel.Properties.Resources.uncheced_16;
            this.tsbUncheckAll.Name = "tsbUncheckAll";
            this.tsbUncheckAll.Text = "Ни одного";
            this.tsbUncheckAll.ToolTipText = "Снять все отметки";
            this.tsbUncheckAll.Click += new System.EventHandler(this.tsbUncheckAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tslFind
            // 
            this.tslFind.Image = global::WeldaRel.Properties.Resources.find;
            this.tslFind.Name = "tslFind";
            this.tslFind.Text = "Найти";
            // 
            // tstFind
            // 
            this.tstFind.Name = "tstFind";
            this.tstFind.Size = new System.Drawing.Size(140, 25);
            this.tstFind.TextChanged += new System.EventHandler(this.tstFind_TextChanged);
            // 
            // clbItems
            // 
            this.clbItems.CheckOnClick = true;
            this.clbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbItems.FormattingEnabled = true;
            this.clbItems.IntegralHeight = false;
            this.clbItems.Location = new System.Drawing.Point(0, 49);
            this.clbItems.Name = "clbItems";
            this.clbItems.Size = new System.Drawing.Size(480, 290);
            this.clbItems.TabIndex = 2;
            this.clbItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbItems_ItemCheck);
            this.clbItems.SelectedIndexChanged += new System.EventHandler(this.clbItems_SelectedIndexChanged);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblCount);
            this.pnlBottom.Controls.Add(this.btnApply);
            this.pnlBottom.Controls.Add(this.btnReject);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 339);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(480, 41);
            this.pnlBottom.TabIndex = 3;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblCount.Location = new System.Drawing.Point(6, 14);
            this.lblCount.Name = "lblCount";
            this.lblCount.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(294, 9);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(85, 23);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Применить";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnReject
            // 
            this.btnReject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReject.Location = new System.Drawing.Point(385, 9);
            this.btnReject.Name = "btnReject";
            this.btnReject.Size = new System.Drawing.Size(85, 23);
            this.btnReject.TabIndex = 2;
            this.btnReject.Text = "Отменить";
            this.btnReject.UseVisualStyleBackColor = true;
            this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
            // 
            // ConfigItemsCollectionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.clbItems);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.pnlBottom);
            this.Name = "ConfigItemsCollectionEditor";
            this.Size = new System.Drawing.Size(480, 380);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbUp;
        private System.Windows.Forms.ToolStripButton tsbDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCheckAll;
        private System.Windows.Forms.ToolStripButton tsbUncheckAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tslFind;
        private System.Windows.Forms.ToolStripTextBox tstFind;
        private System.Windows.Forms.CheckedListBox clbItems;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnReject;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
