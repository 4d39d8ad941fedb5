namespace WeldaRel
{
    partial class DataFieldFilterTokenEditControl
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
            this.cmbMethod = new System.Windows.Forms.ComboBox();
            this.pnlValue = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmbMethod
            // 
            this.cmbMethod.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMethod.DropDownWidth = 160;
            this.cmbMethod.FormattingEnabled = true;
            this.cmbMethod.Location = new System.Drawing.Point(0, 0);
            this.cmbMethod.Name = "cmbMethod";
            this.cmbMethod.Size = new System.Drawing.Size(130, 21);
            this.cmbMethod.TabIndex = 0;
            this.cmbMethod.SelectionChangeCommitted += new System.EventHandler(this.cmbMethod_SelectionChangeCommitted);
            this.cmbMethod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbMethod_KeyDown);
            // 
            // pnlValue
            // 
            this.pnlValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlValue.Location = new System.Drawing.Point(130, 0);
            this.pnlValue.Name = "pnlValue";
            this.pnlValue.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.pnlValue.Size = new System.Drawing.Size(146, 24);
            this.pnlValue.TabIndex = 1;
            this.pnlValue.Resize += new System.EventHandler(this.pnlValue_Resize);
            // 
            // btnRemove
            // 
            this.btnRemove.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.Text = "×";
            this.btnRemove.Location = new System.Drawing.Point(276, 0);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(24, 24);
            this.btnRemove.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnRemove, "Удалить условие");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Visible = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // DataFieldFilterTokenEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlValue);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.cmbMethod);
            this.Name = "DataFieldFilterTokenEditControl";
            this.Size = new System.Drawing.Size(300, 24);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox cmbMethod;
        private System.Windows.Forms.Panel pnlValue;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
