namespace WeldaRel.Config
{
    partial class FormImageResourceSelect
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.lblImageInfo = new System.Windows.Forms.Label();
            this.lblAssemblyName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Anchor= System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(33, 31);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(316, 329);
            this.listBox1.TabIndex = 1;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor= System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox1.BackColor= System.Drawing.SystemColors.ControlDark;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Location = new System.Drawing.Point(376, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(257, 312);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // button1
            // 
            this.button1.Anchor= System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Right;
            this.button1.DialogResult= System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(463, 382);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor= System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Right;
            this.button2.DialogResult= System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(558, 382);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "Отмена";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // lblImageInfo
            // 
            this.lblImageInfo.Anchor= System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Right;
            this.lblImageInfo.AutoSize = true;
            this.lblImageInfo.Location = new System.Drawing.Point(373, 345);
            this.lblImageInfo.Name = "lblImageInfo";
            this.lblImageInfo.Size = new System.Drawing.Size(35, 13);
            this.lblImageInfo.TabIndex = 5;
            this.lblImageInfo.Text = "label1";
            // 
            // lblAssemblyName
            // 
            this.lblAssemblyName.Anchor= System.Windows.Forms.AnchorStyles.Bottom |System.Windows.Forms.AnchorStyles.Left;
            this.lblAssemblyName.AutoSize = true;
            this.lblAssemblyName.Location = new System.Drawing.Point(30, 382);
            this.lblAssemblyName.Name = "lblAssemblyName";
            this.lblAssemblyName.Size = new System.Drawing.Size(35, 13);
            this.lblAssemblyName.TabIndex = 6;
            this.lblAssemblyName.Text = "label1";
            // 
            // FormImageResourceSelect
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(665, 417);
            this.Controls.Add(this.lblAssemblyName);
            this.Controls.Add(this.lblImageInfo);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.listBox1);
            this.Name = "FormImageResourceSelect";
            this.Text = "FormImageResourceSelect";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lblImageInfo;
        private System.Windows.Forms.Label lblAssemblyName;
    }
}
