namespace WeldaRel.Config
{
    partial class ConfigTesterControl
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
            this.tsbRepeat = new System.Windows.Forms.ToolStripButton();
            this.lblSummary = new System.Windows.Forms.ToolStripLabel();
            this.lvResults = new System.Windows.Forms.ListView();
            this.colLevel = new System.Windows.Forms.ColumnHeader();
            this.colKind = new System.Windows.Forms.ColumnHeader();
            this.colObject = new System.Windows.Forms.ColumnHeader();
            this.colMessage = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbRepeat,
            this.lblSummary});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(720, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbRepeat
            // 
            this.tsbRepeat.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbRepeat.Name = "tsbRepeat";
            this.tsbRepeat.Text = "Повторить проверку";
            this.tsbRepeat.Click += new System.EventHandler(this.TsbRepeat_Click);
            // 
            // lblSummary
            // 
            this.lblSummary.Name = "lblSummary";
            // 
            // lvResults
            // 
            this.lvResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLevel,
            this.colKind,
            this.colObject,
            this.colMessage});
            this.lvResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvResults.FullRowSelect = true;
            this.lvResults.GridLines = true;
            this.lvResults.HideSelection = false;
            this.lvResults.Location = new System.Drawing.Point(0, 25);
            this.lvResults.Name = "lvResults";
            this.lvResults.Size = new System.Drawing.Size(720, 175);
            this.lvResults.SmallImageList = this.imageList1;
            this.lvResults.TabIndex = 1;
            this.lvResults.UseCompatibleStateImageBehavior = false;
            this.lvResults.View = System.Windows.Forms.View.Details;
            // 
            // colLevel
            // 
            this.colLevel.Text = "Уровень";
            this.colLevel.Width = 140;
            // 
            // colKind
            // 
            this.colKind.Text = "Вид";
            this.colKind.Width = 110;
            // 
            // colObject
            // 
            this.colObject.Text = "Объект";
            this.colObject.Width = 200;
            // 
            // colMessage
            // 
            this.colMessage.Text = "Сообщение";
            this.colMessage.Width = 360;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ConfigTesterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvResults);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ConfigTesterControl";
            this.Size = new System.Drawing.Size(720, 200);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbRepeat;
        private System.Windows.Forms.ToolStripLabel lblSummary;
        private System.Windows.Forms.ListView lvResults;
        private System.Windows.Forms.ColumnHeader colLevel;
        private System.Windows.Forms.ColumnHeader colKind;
        private System.Windows.Forms.ColumnHeader colObject;
        private System.Windows.Forms.ColumnHeader colMessage;
        private System.Windows.Forms.ImageList imageList1;
    }
}
