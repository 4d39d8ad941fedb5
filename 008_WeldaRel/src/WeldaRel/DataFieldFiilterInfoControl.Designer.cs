namespace WeldaRel
{
    partial class DataFieldFiilterInfoControl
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
            this.pnlLine = new System.Windows.Forms.Panel();
            this.lblFilter = new System.Windows.Forms.Label();
            this.picFunnel = new System.Windows.Forms.PictureBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFunnel)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlLine
            // 
            this.pnlLine.Controls.Add(this.lblFilter);
            this.pnlLine.Controls.Add(this.picFunnel);
            this.pnlLine.Controls.Add(this.btnEdit);
            this.pnlLine.Controls.Add(this.btnClear);
            this.pnlLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLine.Location = new System.Drawing.Point(1, 1);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(598, 24);
            this.pnlLine.TabIndex = 0;
            this.pnlLine.SizeChanged += new System.EventHandler(this.pnlLine_SizeChanged);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoEllipsis = true;
            this.lblFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFilter.Location = new System.Drawing.Point(22, 0);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(396, 24);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFilter.DoubleClick += new System.EventHandler(this.lblFilter_DoubleClick);
            // 
            // picFunnel
            // 
            this.picFunnel.Dock = System.Windows.Forms.DockStyle.Left;
            this.picFunnel.Image = global::WeldaRel.Properties.Resources.funnel;
            this.picFunnel.Location = new System.Drawing.Point(0, 0);
            this.picFunnel.Name = "picFunnel";
            this.picFunnel.Size = new System.Drawing.Size(22, 24);
            this.picFunnel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picFunnel.TabIndex = 1;
            this.picFunnel.TabStop = false;
            // 
            // btnEdit
            // 
            this.btnEdit.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnEdit.Image = global::WeldaRel.Properties.Resources.funnel_preferences;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Location = new System.Drawing.Point(418, 0);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(90, 24);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Изменить";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnEdit, "Открыть редактор фильтра");
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnClear
            // 
            this.btnClear.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClear.Image = global::WeldaRel.Properties.Resources.funnel_delete;
            this.btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClear.Location = new System.Drawing.Point(508, 0);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(90, 24);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Сбросить";
            this.btnClear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnClear, "Сбросить фильтр");
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // DataFieldFiilterInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLine);
            this.Name = "DataFieldFiilterInfoControl";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(600, 26);
            this.pnlLine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picFunnel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlLine;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.PictureBox picFunnel;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
