namespace WeldaRel
{
    partial class DataFieldFilterAndOrControl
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rbAnd = new System.Windows.Forms.RadioButton();
            this.rbOr = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.rbAnd, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbOr, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(103, 28);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // rbAnd
            // 
            this.rbAnd.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbAnd.AutoCheck = false;
            this.rbAnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbAnd.Margin = new System.Windows.Forms.Padding(1);
            this.rbAnd.Name = "rbAnd";
            this.rbAnd.TabIndex = 0;
            this.rbAnd.Text = "И";
            this.rbAnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.rbAnd, "Должны выполняться все условия");
            this.rbAnd.Click += new System.EventHandler(this.rbAnd_Click);
            // 
            // rbOr
            // 
            this.rbOr.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbOr.AutoCheck = false;
            this.rbOr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbOr.Margin = new System.Windows.Forms.Padding(1);
            this.rbOr.Name = "rbOr";
            this.rbOr.TabIndex = 1;
            this.rbOr.Text = "ИЛИ";
            this.rbOr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.rbOr, "Достаточно одного из условий");
            this.rbOr.Click += new System.EventHandler(this.rbOr_Click);
            // 
            // DataFieldFilterAndOrControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataFieldFilterAndOrControl";
            this.Size = new System.Drawing.Size(103, 28);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rbAnd;
        private System.Windows.Forms.RadioButton rbOr;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
