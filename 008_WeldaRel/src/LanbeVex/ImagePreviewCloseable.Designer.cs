namespace LanbeVex
{
    partial class ImagePreviewCloseable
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bitButtonCloseable1 = new BitButtonCloseable();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(197, 39);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            this.label1.MouseEnter += new System.EventHandler(this.label1_MouseEnter);
            this.label1.MouseLeave += new System.EventHandler(this.label1_MouseLeave);
            this.label1.MouseHover += new System.EventHandler(this.label1_MouseHover);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 22);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(197, 122);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseHover += new System.EventHandler(this.pictureBox1_MouseHover);
            // 
            // bitButtonCloseable1
            // 
            this.bitButtonCloseable1.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonCloseable1.Caption = null;
            this.bitButtonCloseable1.CloseButtonStyle = BitButtonSystemEmulateState.windowClose;
            this.bitButtonCloseable1.CloseButtonVisible = true;
            this.bitButtonCloseable1.ColorSet = null;
            this.bitButtonCloseable1.Description = null;
            this.bitButtonCloseable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bitButtonCloseable1.HighLighted = false;
            this.bitButtonCloseable1.Image = null;
            this.bitButtonCloseable1.InnerSpace = 2;
            this.bitButtonCloseable1.Location = new System.Drawing.Point(0, 0);
            this.bitButtonCloseable1.Name = "bitButtonCloseable1";
            this.bitButtonCloseable1.PaintSolid = false;
            this.bitButtonCloseable1.Selected = false;
            this.bitButtonCloseable1.Size = new System.Drawing.Size(197, 22);
            this.bitButtonCloseable1.TabIndex = 0;
            this.bitButtonCloseable1.CloseButtonClick += new System.EventHandler(this.bitButtonCloseable1_CloseButtonClick);
            this.bitButtonCloseable1.Click += new System.EventHandler(this.bitButtonCloseable1_Click);
            this.bitButtonCloseable1.MouseEnter += new System.EventHandler(this.bitButtonCloseable1_MouseEnter);
            this.bitButtonCloseable1.MouseLeave += new System.EventHandler(this.bitButtonCloseable1_MouseLeave);
            this.bitButtonCloseable1.MouseHover += new System.EventHandler(this.bitButtonCloseable1_MouseHover);
            // 
            // ImagePreviewCloseable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bitButtonCloseable1);
            this.Name = "ImagePreviewCloseable";
            this.Size = new System.Drawing.Size(197, 183);
            this.MouseHover += new System.EventHandler(this.ImagePreviewCloseable_MouseHover);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private BitButtonCloseable bitButtonCloseable1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
