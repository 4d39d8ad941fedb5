namespace WeldaRel
{
    partial class DataFieldFilterBuilderControl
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
            this.pnlEdit = new System.Windows.Forms.Panel();
            this.pnlToken = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.andOrFields = new WeldaRel.DataFieldFilterAndOrControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tsbLoad = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.cmbField = new System.Windows.Forms.ComboBox();
            this.lblField = new System.Windows.Forms.Label();
            this.flpTokens = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlEdit.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlEdit
            // 
            this.pnlEdit.Controls.Add(this.pnlToken);
            this.pnlEdit.Controls.Add(this.btnAdd);
            this.pnlEdit.Controls.Add(this.andOrFields);
            this.pnlEdit.Controls.Add(this.toolStrip1);
            this.pnlEdit.Controls.Add(this.cmbField);
            this.pnlEdit.Controls.Add(this.lblField);
            this.pnlEdit.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlEdit.Location = new System.Drawing.Point(1, 1);
            this.pnlEdit.Name = "pnlEdit";
            this.pnlEdit.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.pnlEdit.Size = new System.Drawing.Size(765, 28);
            this.pnlEdit.TabIndex = 0;
            // 
            // pnlToken
            // 
            this.pnlToken.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlToken.Location = new System.Drawing.Point(198, 2);
            this.pnlToken.Name = "pnlToken";
            this.pnlToken.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.pnlToken.Size = new System.Drawing.Size(302, 24);
            this.pnlToken.TabIndex = 2;
            this.pnlToken.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.pnlToken_ControlRemoved);
            // 
            // btnAdd
            // 
            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnAdd.Enabled = false;
            this.btnAdd.Image = global::WeldaRel.Properties.Resources.funnel_add;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(500, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 24);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Добавить";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnAdd, "Добавить условие в фильтр");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // andOrFields
            // 
            this.andOrFields.Dock = System.Windows.Forms.DockStyle.Right;
            this.andOrFields.Enabled = false;
            this.andOrFields.Location = new System.Drawing.Point(590, 2);
            this.andOrFields.Name = "andOrFields";
            this.andOrFields.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.andOrFields.Size = new System.Drawing.Size(96, 24);
            this.andOrFields.TabIndex = 4;
            this.toolTip1.SetToolTip(this.andOrFields, "Связка условий разных полей");
            this.andOrFields.IsORChanged += new System.EventHandler(this.andOrFields_IsORChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbClear,
            this.tsbLoad,
            this.tsbSave});
            this.toolStrip1.Location = new System.Drawing.Point(686, 2);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(79, 24);
            this.toolStrip1.TabIndex = 5;
            // 
            // tsbClear
            // 
            this.tsbClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClear.Image = global::WeldaRel.Properties.Resources.funnel_delete;
            this.tsbClear.Name = "tsbClear";
            this.tsbClear.Size = new System.Drawing.Size(23, 21);
            this.tsbClear.Text = "Очистить условия";
            this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
            // 
            // tsbLoad
            // 
            this.tsbLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLoad.Image = global::WeldaRel.Properties.Resources.funnel_preferences;
            this.tsbLoad.Name = "tsbLoad";
            this.tsbLoad.Size = new System.Drawing.Size(23, 21);
            this.tsbLoad.Text = "Загрузить сохраненный фильтр";
            this.tsbLoad.Click += new System.EventHandler(this.tsbLoad_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.Image = global::WeldaRel.Properties.Resources.disk_blue;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(23, 21);
            this.tsbSave.Text = "Сохранить фильтр";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // cmbField
            // 
            this.cmbField.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbField.DropDownWidth = 220;
            this.cmbField.FormattingEnabled = true;
            this.cmbField.Location = new System.Drawing.Point(38, 2);
            this.cmbField.Name = "cmbField";
            this.cmbField.Size = new System.Drawing.Size(160, 21);
            this.cmbField.TabIndex = 1;
            this.cmbField.SelectedIndexChanged += new System.EventHandler(this.cmbField_SelectedIndexChanged);
            // 
            // lblField
            // 
            this.lblField.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblField.Location = new System.Drawing.Point(0, 2);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(38, 24);
            this.lblField.TabIndex = 0;
            this.lblField.Text = "Поле";
            this.lblField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flpTokens
            // 
            this.flpTokens.AutoScroll = true;
            this.flpTokens.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpTokens.Location = new System.Drawing.Point(1, 29);
            this.flpTokens.Name = "flpTokens";
            this.flpTokens.Size = new System.Drawing.Size(765, 0);
            this.flpTokens.TabIndex = 1;
            this.flpTokens.Visible = false;
            // 
            // DataFieldFilterBuilderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpTokens);
            this.Controls.Add(this.pnlEdit);
            this.Name = "DataFieldFilterBuilderControl";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(767, 30);
            this.pnlEdit.ResumeLayout(false);
            this.pnlEdit.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlEdit;
        private System.Windows.Forms.Panel pnlToken;
        private System.Windows.Forms.Button btnAdd;
        private WeldaRel.DataFieldFilterAndOrControl andOrFields;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbClear;
        private System.Windows.Forms.ToolStripButton tsbLoad;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ComboBox cmbField;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.FlowLayoutPanel flpTokens;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
