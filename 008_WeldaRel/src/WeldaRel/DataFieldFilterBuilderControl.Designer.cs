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
            this.btnClear = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.cmbField = new System.Windows.Forms.ComboBox();
            this.lblField = new System.Windows.Forms.Label();
            this.flpTokens = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlEdit
            // 
            this.pnlEdit.Controls.Add(this.pnlToken);
            this.pnlEdit.Controls.Add(this.btnAdd);
            this.pnlEdit.Controls.Add(this.andOrFields);
            this.pnlEdit.Controls.Add(this.btnClear);
            this.pnlEdit.Controls.Add(this.btnLoad);
            this.pnlEdit.Controls.Add(this.btnSave);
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
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.Location = new System.Drawing.Point(705, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 24);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Сохр.";
            this.toolTip1.SetToolTip(this.btnSave, "Сохранить фильтр под именем");
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnLoad.Location = new System.Drawing.Point(645, 2);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(60, 24);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Загр.";
            this.toolTip1.SetToolTip(this.btnLoad, "Загрузить сохраненный фильтр");
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnClear
            // 
            this.btnClear.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClear.Location = new System.Drawing.Point(575, 2);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(70, 24);
            this.btnClear.TabIndex = 5;
            this.btnClear.Text = "Очистить";
            this.toolTip1.SetToolTip(this.btnClear, "Удалить все условия");
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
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
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlEdit;
        private System.Windows.Forms.Panel pnlToken;
        private System.Windows.Forms.Button btnAdd;
        private WeldaRel.DataFieldFilterAndOrControl andOrFields;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cmbField;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.FlowLayoutPanel flpTokens;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
