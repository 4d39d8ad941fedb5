namespace WeldaRel
{
    partial class DataFieldFilterBuilderVertControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbFilterEnable = new System.Windows.Forms.ToolStripButton();
            this.tsbClearFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAllFiledsAND = new System.Windows.Forms.ToolStripDropDownButton();
            this.allConditionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anyConditionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLoadExistFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbSaveFilter = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteFilterProfile = new System.Windows.Forms.ToolStripButton();
            this.pnlAppend = new System.Windows.Forms.Panel();
            this.dataFieldFilterAndOrControlAllFields = new WeldaRel.DataFieldFilterAndOrControl();
            this.btnAddFilterCondition = new System.Windows.Forms.Button();
            this.pnlTokenEditor = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxFieldSelect = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1.SuspendLayout();
            this.pnlAppend.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbFilterEnable,
            this.tsbClearFilter,
            this.toolStripSeparator2,
            this.tsbAllFiledsAND,
            this.toolStripSeparator1,
            this.tsbLoadExistFilter,
            this.tsbSaveFilter,
            this.tsbDeleteFilterProfile});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(610, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbFilterEnable
            // 
            this.tsbFilterEnable.Checked = true;
            this.tsbFilterEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbFilterEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFilterEnable.Image = global::WeldaRel.Properties.Resources.funnel;
            this.tsbFilterEnable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFilterEnable.Name = "tsbFilterEnable";
            this.tsbFilterEnable.Size = new System.Drawing.Size(28, 28);
            this.tsbFilterEnable.Text = "Вкл/откл фильтр";
            this.tsbFilterEnable.ToolTipText = "Включить/Отключить фильтр";
            this.tsbFilterEnable.Click += new System.EventHandler(this.tsbFilterEnable_Click);
            // 
            // tsbClearFilter
            // 
            this.tsbClearFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearFilter.Image = global::WeldaRel.Properties.Resources.funnel_delete;
            this.tsbClearFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearFilter.Name = "tsbClearFilter";
            this.tsbClearFilter.Size = new System.Drawing.Size(28, 28);
            this.tsbClearFilter.Text = "Очистить";
            this.tsbClearFilter.ToolTipText = "Очистиь условия";
            this.tsbClearFilter.Click += new System.EventHandler(this.tsbClearFilter_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // tsbAllFiledsAND
            // 
            this.tsbAllFiledsAND.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAllFiledsAND.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allConditionsToolStripMenuItem,
            this.anyConditionsToolStripMenuItem});
            this.tsbAllFiledsAND.Image = global::WeldaRel.Properties.Resources.sql_join_inner_16;
            this.tsbAllFiledsAND.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAllFiledsAND.Name = "tsbAllFiledsAND";
            this.tsbAllFiledsAND.Size = new System.Drawing.Size(37, 28);
            this.tsbAllFiledsAND.Text = "Все  поля";
            this.tsbAllFiledsAND.Click += new System.EventHandler(this.tsbAllFiledsAND_Click);
            // 
            // allConditionsToolStripMenuItem
            // 
            this.allConditionsToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.sql_join_inner_16;
            this.allConditionsToolStripMenuItem.Name = "allConditionsToolStripMenuItem";
            this.allConditionsToolStripMenuItem.Size = new System.Drawing.Size(323, 30);
            this.allConditionsToolStripMenuItem.Text = "Все условия обязательны для полей (AND)";
            this.allConditionsToolStripMenuItem.Click += new System.EventHandler(this.allConditionsToolStripMenuItem_Click);
            // 
            // anyConditionsToolStripMenuItem
            // 
            this.anyConditionsToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.sql_join_outer_16;
            this.anyConditionsToolStripMenuItem.Name = "anyConditionsToolStripMenuItem";
            this.anyConditionsToolStripMenuItem.Size = new System.Drawing.Size(323, 30);
            this.anyConditionsToolStripMenuItem.Text = "Достаточно одного условия для полей (OR)";
            this.anyConditionsToolStripMenuItem.Click += new System.EventHandler(this.anyConditionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // tsbLoadExistFilter
            // 
            this.tsbLoadExistFilter.Image = global::WeldaRel.Properties.Resources.funnel_preferences;
            this.tsbLoadExistFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLoadExistFilter.Name = "tsbLoadExistFilter";
            this.tsbLoadExistFilter.Size = new System.Drawing.Size(142, 28);
            this.tsbLoadExistFilter.Text = "Загрузить фильтр";
            this.tsbLoadExistFilter.ToolTipText = "Загрузить фильтр";
            this.tsbLoadExistFilter.DropDownOpening += new System.EventHandler(this.tsbLoadExistFilter_DropDownOpening);
            // 
            // tsbSaveFilter
            // 
            this.tsbSaveFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveFilter.Image = global::WeldaRel.Properties.Resources.disk_blue;
            this.tsbSaveFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveFilter.Name = "tsbSaveFilter";
            this.tsbSaveFilter.Size = new System.Drawing.Size(28, 28);
            this.tsbSaveFilter.Text = "Сохранить фильтр";
            this.tsbSaveFilter.ToolTipText = "Сохранить фильтр";
            this.tsbSaveFilter.Click += new System.EventHandler(this.tsbSaveFilter_Click);
            // 
            // tsbDeleteFilterProfile
            // 
            this.tsbDeleteFilterProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDeleteFilterProfile.Image = global::WeldaRel.Properties.Resources.delete1;
            this.tsbDeleteFilterProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteFilterProfile.Name = "tsbDeleteFilterProfile";
            this.tsbDeleteFilterProfile.Size = new System.Drawing.Size(28, 28);
            this.tsbDeleteFilterProfile.Text = "Удалить текущий фильтр";
            this.tsbDeleteFilterProfile.Click += new System.EventHandler(this.tsbDeleteFilterProfile_Click);
            // 
            // pnlAppend
            // 
            this.pnlAppend.Controls.Add(this.dataFieldFilterAndOrControlAllFields);
            this.pnlAppend.Controls.Add(this.btnAddFilterCondition);
            this.pnlAppend.Controls.Add(this.pnlTokenEditor);
            this.pnlAppend.Controls.Add(this.label3);
            this.pnlAppend.Controls.Add(this.comboBoxFieldSelect);
            this.pnlAppend.Controls.Add(this.label1);
            this.pnlAppend.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAppend.Location = new System.Drawing.Point(0, 25);
            this.pnlAppend.Name = "pnlAppend";
            this.pnlAppend.Size = new System.Drawing.Size(610, 99);
            this.pnlAppend.TabIndex = 1;
            // 
            // dataFieldFilterAndOrControlAllFields
            // 
            this.dataFieldFilterAndOrControlAllFields.IsOr = false;
            this.dataFieldFilterAndOrControlAllFields.Location = new System.Drawing.Point(16, 65);
            this.dataFieldFilterAndOrControlAllFields.Name = "dataFieldFilterAndOrControlAllFields";
            this.dataFieldFilterAndOrControlAllFields.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.dataFieldFilterAndOrControlAllFields.Size = new System.Drawing.Size(113, 28);
            this.dataFieldFilterAndOrControlAllFields.TabIndex = 7;
            this.dataFieldFilterAndOrControlAllFields.IsORChanged += new System.EventHandler(this.dataFieldFilterAndOrControlAllFields_IsORChanged);
            // 
            // btnAddFilterCondition
            // 
            this.btnAddFilterCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddFilterCondition.Image = global::WeldaRel.Properties.Resources.funnel_add;
            this.btnAddFilterCondition.Location = new System.Drawing.Point(494, 65);
            this.btnAddFilterCondition.Name = "btnAddFilterCondition";
            this.btnAddFilterCondition.Size = new System.Drawing.Size(102, 28);
            this.btnAddFilterCondition.TabIndex = 6;
            this.btnAddFilterCondition.Text = "Добавить";
            this.btnAddFilterCondition.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddFilterCondition.UseVisualStyleBackColor = true;
            this.btnAddFilterCondition.Click += new System.EventHandler(this.btnAddFilterCondition_Click);
            // 
            // pnlTokenEditor
            // 
            this.pnlTokenEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTokenEditor.Location = new System.Drawing.Point(93, 35);
            this.pnlTokenEditor.Name = "pnlTokenEditor";
            this.pnlTokenEditor.Size = new System.Drawing.Size(503, 24);
            this.pnlTokenEditor.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Значение";
            // 
            // comboBoxFieldSelect
            // 
            this.comboBoxFieldSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFieldSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFieldSelect.FormattingEnabled = true;
            this.comboBoxFieldSelect.Location = new System.Drawing.Point(93, 8);
            this.comboBoxFieldSelect.Name = "comboBoxFieldSelect";
            this.comboBoxFieldSelect.Size = new System.Drawing.Size(503, 21);
            this.comboBoxFieldSelect.TabIndex = 1;
            this.comboBoxFieldSelect.SelectedIndexChanged += new System.EventHandler(this.comboBoxFieldSelect_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Поле";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 124);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(610, 476);
            this.panel1.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(610, 10);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // DataFieldFilterBuilderVertControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlAppend);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DataFieldFilterBuilderVertControl";
            this.Size = new System.Drawing.Size(610, 600);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlAppend.ResumeLayout(false);
            this.pnlAppend.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton tsbLoadExistFilter;
        private System.Windows.Forms.ToolStripButton tsbSaveFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbClearFilter;
        private System.Windows.Forms.ToolStripButton tsbFilterEnable;
        private System.Windows.Forms.Panel pnlAppend;
        private System.Windows.Forms.Button btnAddFilterCondition;
        private System.Windows.Forms.Panel pnlTokenEditor;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxFieldSelect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripDropDownButton tsbAllFiledsAND;
        private System.Windows.Forms.ToolStripMenuItem allConditionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem anyConditionsToolStripMenuItem;
        private DataFieldFilterAndOrControl dataFieldFilterAndOrControlAllFields;
        private System.Windows.Forms.ToolStripButton tsbDeleteFilterProfile;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
