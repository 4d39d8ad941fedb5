using System.Windows.Forms;
namespace chznak.winforms
{
    partial class CheckList
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCheckCode = new System.Windows.Forms.ToolStripButton();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblTotal = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.toolStrip1.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCheckCode});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(733, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbCheckCode
            // 
            this.tsbCheckCode.Image = ((System.Drawing.Image)(resources.GetObject("tsbCheckCode.Image")));
            this.tsbCheckCode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCheckCode.Name = "tsbCheckCode";
            this.tsbCheckCode.Size = new System.Drawing.Size(53, 22);
            this.tsbCheckCode.Text = "Ввод";
            this.tsbCheckCode.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // pnlStatus
            // 
            this.pnlStatus.Controls.Add(this.lblTotal);
            this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStatus.Location = new System.Drawing.Point(0, 350);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(733, 37);
            this.pnlStatus.TabIndex = 1;
            this.pnlStatus.Visible = false;
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(20, 13);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(13, 13);
            this.lblTotal.TabIndex = 0;
            this.lblTotal.Text = "0";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gingerDataGridView1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(733, 325);
            this.panel2.TabIndex = 2;
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.ColumnHeadersVisible = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Info;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gingerDataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.gingerDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.ReadOnly = true;
            this.gingerDataGridView1.RowHeadersVisible = false;
            this.gingerDataGridView1.RowTemplate.Height = 30;
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = false;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gingerDataGridView1.Size = new System.Drawing.Size(733, 325);
            this.gingerDataGridView1.TabIndex = 2;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gingerDataGridView1_CellContentClick);
            this.gingerDataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gingerDataGridView1_CellFormatting);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            // 
            // CheckList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CheckList";
            this.Size = new System.Drawing.Size(733, 387);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlStatus.ResumeLayout(false);
            this.pnlStatus.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolStripButton tsbCheckCode;
        protected WeldaRel.Grids.GingerDataGridView gingerDataGridView1;
        protected DataGridViewButtonColumn colRemove;
        private DataGridViewButtonColumn colHelp;
        private System.Drawing.Font _productSelectedFont;
        public ToolStrip toolStrip1;
        private Panel panel2;
        private Label lblTotal;
        protected Panel pnlStatus;
    }
}
