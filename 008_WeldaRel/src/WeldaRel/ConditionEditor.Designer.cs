namespace WeldaRel
{
    partial class ConditionEditor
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUp = new System.Windows.Forms.ToolStripButton();
            this.tsbDown = new System.Windows.Forms.ToolStripButton();
            this.lstConditions = new System.Windows.Forms.ListBox();
            this.tlpEdit = new System.Windows.Forms.TableLayoutPanel();
            this.lblField = new System.Windows.Forms.Label();
            this.cmbField = new System.Windows.Forms.ComboBox();
            this.lblMethod = new System.Windows.Forms.Label();
            this.cmbMethod = new System.Windows.Forms.ComboBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lblValueTo = new System.Windows.Forms.Label();
            this.tbValueTo = new System.Windows.Forms.TextBox();
            this.cbWholeRow = new System.Windows.Forms.CheckBox();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.btnBackColor = new System.Windows.Forms.Button();
            this.btnBackColorReset = new System.Windows.Forms.Button();
            this.lblForeColor = new System.Windows.Forms.Label();
            this.btnForeColor = new System.Windows.Forms.Button();
            this.btnForeColorReset = new System.Windows.Forms.Button();
            this.lblStyle = new System.Windows.Forms.Label();
            this.cmbStyle = new System.Windows.Forms.ComboBox();
            this.lblPreviewCaption = new System.Windows.Forms.Label();
            this.lblPreview = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            this.tlpEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd,
            this.tsbRemove,
            this.toolStripSeparator1,
            this.tsbUp,
            this.tsbDown});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(420, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbAdd
            // 
            this.tsbAdd.Image = global::WeldaRel.Properties.Resources.add_16;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Text = "Добавить";
            this.tsbAdd.ToolTipText = "Добавить условие";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbRemove
            // 
            this.tsbRemove.Image = global::WeldaRel.Properties.Resources.delete1;
            this.tsbRemove.Name = "tsbRemove";
            this.tsbRemove.Text = "Удалить";
            this.tsbRemove.ToolTipText = "Удалить условие";
            this.tsbRemove.Click += new System.EventHandler(this.tsbRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsbUp
            // 
            this.tsbUp.Image = global::WeldaRel.Properties.Resources.nav_up_green;
            this.tsbUp.Name = "tsbUp";
            this.tsbUp.Text = "Выше";
            this.tsbUp.ToolTipText = "Проверять раньше";
            this.tsbUp.Click += new System.EventHandler(this.tsbUp_Click);
            // 
            // tsbDown
            // 
            this.tsbDown.Image = global::WeldaRel.Properties.Resources.nav_down_green;
            this.tsbDown.Name = "tsbDown";
            this.tsbDown.Text = "Ниже";
            this.tsbDown.ToolTipText = "Проверять позже";
            this.tsbDown.Click += new System.EventHandler(this.tsbDown_Click);
            // 
            // lstConditions
            // 
            this.lstConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstConditions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstConditions.IntegralHeight = false;
            this.lstConditions.ItemHeight = 22;
            this.lstConditions.Location = new System.Drawing.Point(0, 25);
            this.lstConditions.Name = "lstConditions";
            this.lstConditions.Size = new System.Drawing.Size(420, 161);
            this.lstConditions.TabIndex = 1;
            this.lstConditions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstConditions_DrawItem);
            this.lstConditions.SelectedIndexChanged += new System.EventHandler(this.lstConditions_SelectedIndexChanged);
            // 
            // tlpEdit
            // 
            this.tlpEdit.ColumnCount = 3;
            this.tlpEdit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpEdit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEdit.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpEdit.Controls.Add(this.lblField, 0, 0);
            this.tlpEdit.Controls.Add(this.cmbField, 1, 0);
            this.tlpEdit.SetColumnSpan(this.cmbField, 2);
            this.tlpEdit.Controls.Add(this.lblMethod, 0, 1);
            this.tlpEdit.Controls.Add(this.cmbMethod, 1, 1);
            this.tlpEdit.SetColumnSpan(this.cmbMethod, 2);
            this.tlpEdit.Controls.Add(this.lblValue, 0, 2);
            this.tlpEdit.Controls.Add(this.tbValue, 1, 2);
            this.tlpEdit.SetColumnSpan(this.tbValue, 2);
            this.tlpEdit.Controls.Add(this.lblValueTo, 0, 3);
            this.tlpEdit.Controls.Add(this.tbValueTo, 1, 3);
            this.tlpEdit.SetColumnSpan(this.tbValueTo, 2);
            this.tlpEdit.Controls.Add(this.cbWholeRow, 1, 4);
            this.tlpEdit.SetColumnSpan(this.cbWholeRow, 2);
            this.tlpEdit.Controls.Add(this.lblBackColor, 0, 5);
            this.tlpEdit.Controls.Add(this.btnBackColor, 1, 5);
            this.tlpEdit.Controls.Add(this.btnBackColorReset, 2, 5);
            this.tlpEdit.Controls.Add(this.lblForeColor, 0, 6);
            this.tlpEdit.Controls.Add(this.btnForeColor, 1, 6);
            this.tlpEdit.Controls.Add(this.btnForeColorReset, 2, 6);
            this.tlpEdit.Controls.Add(this.lblStyle, 0, 7);
            this.tlpEdit.Controls.Add(this.cmbStyle, 1, 7);
            this.tlpEdit.SetColumnSpan(this.cmbStyle, 2);
            this.tlpEdit.Controls.Add(this.lblPreviewCaption, 0, 8);
            this.tlpEdit.Controls.Add(this.lblPreview, 1, 8);
            this.tlpEdit.SetColumnSpan(this.lblPreview, 2);
            this.tlpEdit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpEdit.Location = new System.Drawing.Point(0, 186);
            this.tlpEdit.Name = "tlpEdit";
            this.tlpEdit.Padding = new System.Windows.Forms.Padding(2, 4, 2, 2);
            this.tlpEdit.RowCount = 9;
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpEdit.Size = new System.Drawing.Size(420, 258);
            this.tlpEdit.TabIndex = 2;
            // 
            // lblField
            // 
            this.lblField.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblField.AutoSize = true;
            this.lblField.Name = "lblField";
            this.lblField.TabIndex = 0;
            this.lblField.Text = "Поле";
            // 
            // cmbField
            // 
            this.cmbField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbField.FormattingEnabled = true;
            this.cmbField.SelectedIndexChanged += new System.EventHandler(this.cmbField_SelectedIndexChanged);
            this.cmbField.Name = "cmbField";
            this.cmbField.TabIndex = 1;
            // 
            // lblMethod
            // 
            this.lblMethod.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMethod.AutoSize = true;
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.TabIndex = 2;
            this.lblMethod.Text = "Условие";
            // 
            // cmbMethod
            // 
            this.cmbMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.FormattingEnabled = true;
            this.cmbMethod.SelectedIndexChanged += new System.EventHandler(this.cmbMethod_SelectedIndexChanged);
            this.cmbMethod.Name = "cmbMethod";
            this.cmbMethod.TabIndex = 3;
            // 
            // lblValue
            // 
            this.lblValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblValue.AutoSize = true;
            this.lblValue.Name = "lblValue";
            this.lblValue.TabIndex = 4;
            this.lblValue.Text = "Значение";
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            this.tbValue.Name = "tbValue";
            this.tbValue.TabIndex = 5;
            // 
            // lblValueTo
            // 
            this.lblValueTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblValueTo.AutoSize = true;
            this.lblValueTo.Name = "lblValueTo";
            this.lblValueTo.TabIndex = 6;
            this.lblValueTo.Text = "по";
            // 
            // tbValueTo
            // 
            this.tbValueTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValueTo.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            this.tbValueTo.Name = "tbValueTo";
            this.tbValueTo.TabIndex = 7;
            // 
            // cbWholeRow
            // 
            this.cbWholeRow.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbWholeRow.AutoSize = true;
            this.cbWholeRow.Text = "Выделять всю строку";
            this.cbWholeRow.UseVisualStyleBackColor = true;
            this.cbWholeRow.CheckedChanged += new System.EventHandler(this.cbWholeRow_CheckedChanged);
            this.cbWholeRow.Name = "cbWholeRow";
            this.cbWholeRow.TabIndex = 8;
            // 
            // lblBackColor
            // 
            this.lblBackColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.TabIndex = 9;
            this.lblBackColor.Text = "Цвет фона";
            // 
            // btnBackColor
            // 
            this.btnBackColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBackColor.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnBackColor.Click += new System.EventHandler(this.btnBackColor_Click);
            this.toolTip1.SetToolTip(this.btnBackColor, "Выбрать цвет");
            this.btnBackColor.Name = "btnBackColor";
            this.btnBackColor.TabIndex = 10;
            // 
            // btnBackColorReset
            // 
            this.btnBackColorReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBackColorReset.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
            this.btnBackColorReset.Text = "×";
            this.btnBackColorReset.Name = "btnBackColorReset";
            this.btnBackColorReset.Size = new System.Drawing.Size(30, 26);
            this.btnBackColorReset.TabIndex = 11;
            this.toolTip1.SetToolTip(this.btnBackColorReset, "Без цвета");
            this.btnBackColorReset.UseVisualStyleBackColor = true;
            this.btnBackColorReset.Click += new System.EventHandler(this.btnBackColorReset_Click);
            // 
            // lblForeColor
            // 
            this.lblForeColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblForeColor.AutoSize = true;
            this.lblForeColor.Name = "lblForeColor";
            this.lblForeColor.TabIndex = 12;
            this.lblForeColor.Text = "Цвет текста";
            // 
            // btnForeColor
            // 
            this.btnForeColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnForeColor.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnForeColor.Click += new System.EventHandler(this.btnForeColor_Click);
            this.toolTip1.SetToolTip(this.btnForeColor, "Выбрать цвет");
            this.btnForeColor.Name = "btnForeColor";
            this.btnForeColor.TabIndex = 13;
            // 
            // btnForeColorReset
            // 
            this.btnForeColorReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnForeColorReset.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
            this.btnForeColorReset.Text = "×";
            this.btnForeColorReset.Name = "btnForeColorReset";
            this.btnForeColorReset.Size = new System.Drawing.Size(30, 26);
            this.btnForeColorReset.TabIndex = 14;
            this.toolTip1.SetToolTip(this.btnForeColorReset, "Без цвета");
            this.btnForeColorReset.UseVisualStyleBackColor = true;
            this.btnForeColorReset.Click += new System.EventHandler(this.btnForeColorReset_Click);
            // 
            // lblStyle
            // 
            this.lblStyle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStyle.AutoSize = true;
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.TabIndex = 15;
            this.lblStyle.Text = "Шрифт";
            // 
            // cmbStyle
            // 
            this.cmbStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStyle.FormattingEnabled = true;
            this.cmbStyle.SelectedIndexChanged += new System.EventHandler(this.cmbStyle_SelectedIndexChanged);
            this.cmbStyle.Name = "cmbStyle";
            this.cmbStyle.TabIndex = 16;
            // 
            // lblPreviewCaption
            // 
            this.lblPreviewCaption.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPreviewCaption.AutoSize = true;
            this.lblPreviewCaption.Name = "lblPreviewCaption";
            this.lblPreviewCaption.TabIndex = 17;
            this.lblPreviewCaption.Text = "Образец";
            // 
            // lblPreview
            // 
            this.lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPreview.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblPreview.Text = "Пример текста 123";
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.TabIndex = 18;
            // 
            // ConditionEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstConditions);
            this.Controls.Add(this.tlpEdit);
            this.Controls.Add(this.toolStrip1);
            this.MinimumSize = new System.Drawing.Size(300, 360);
            this.Name = "ConditionEditor";
            this.Size = new System.Drawing.Size(420, 440);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tlpEdit.ResumeLayout(false);
            this.tlpEdit.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbUp;
        private System.Windows.Forms.ToolStripButton tsbDown;
        private System.Windows.Forms.ListBox lstConditions;
        private System.Windows.Forms.TableLayoutPanel tlpEdit;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.ComboBox cmbField;
        private System.Windows.Forms.Label lblMethod;
        private System.Windows.Forms.ComboBox cmbMethod;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label lblValueTo;
        private System.Windows.Forms.TextBox tbValueTo;
        private System.Windows.Forms.CheckBox cbWholeRow;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.Button btnBackColor;
        private System.Windows.Forms.Button btnBackColorReset;
        private System.Windows.Forms.Label lblForeColor;
        private System.Windows.Forms.Button btnForeColor;
        private System.Windows.Forms.Button btnForeColorReset;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.ComboBox cmbStyle;
        private System.Windows.Forms.Label lblPreviewCaption;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
