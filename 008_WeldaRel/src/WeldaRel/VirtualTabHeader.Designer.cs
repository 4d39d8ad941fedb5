using System.ComponentModel;

namespace WeldaRel
{
    partial class VirtualTabHeader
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
            this.pnlLeftContainer = new System.Windows.Forms.Panel();
            this.pnlRightContainer = new System.Windows.Forms.Panel();
            this.pnlMainContainer = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.virtualButtonScroll1 = new WeldaRel.VirtualButtonScroll();
            this.virtualButtonScroll2 = new WeldaRel.VirtualButtonScroll();
            this.virtualButtonScroll3 = new WeldaRel.VirtualButtonScroll();
            this.pnlLeftContainer.SuspendLayout();
            this.pnlRightContainer.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLeftContainer
            // 
            this.pnlLeftContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlLeftContainer.Controls.Add(this.virtualButtonScroll1);
            this.pnlLeftContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlLeftContainer.Name = "pnlLeftContainer";
            this.pnlLeftContainer.Size = new System.Drawing.Size(46, 50);
            this.pnlLeftContainer.TabIndex = 0;
            // 
            // pnlRightContainer
            // 
            this.pnlRightContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlRightContainer.Controls.Add(this.virtualButtonScroll3);
            this.pnlRightContainer.Controls.Add(this.virtualButtonScroll2);
            this.pnlRightContainer.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRightContainer.Location = new System.Drawing.Point(407, 0);
            this.pnlRightContainer.Name = "pnlRightContainer";
            this.pnlRightContainer.Size = new System.Drawing.Size(113, 50);
            this.pnlRightContainer.TabIndex = 1;
            // 
            // pnlMainContainer
            // 
            this.pnlMainContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlMainContainer.Controls.Add(this.flowLayoutPanel1);
            this.pnlMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainContainer.Location = new System.Drawing.Point(46, 0);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Size = new System.Drawing.Size(361, 50);
            this.pnlMainContainer.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(11, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(317, 47);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // virtualButtonScroll1
            // 
            this.virtualButtonScroll1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.virtualButtonScroll1.Checked = false;
            this.virtualButtonScroll1.Direction = System.Windows.Forms.ArrowDirection.Left;
            this.virtualButtonScroll1.Location = new System.Drawing.Point(3, 3);
            this.virtualButtonScroll1.Name = "virtualButtonScroll1";
            this.virtualButtonScroll1.Size = new System.Drawing.Size(37, 44);
            this.virtualButtonScroll1.TabIndex = 0;
            this.virtualButtonScroll1.Text = "virtualButtonScroll1";
            this.virtualButtonScroll1.UseChecking = false;
            // 
            // virtualButtonScroll2
            // 
            this.virtualButtonScroll2.Checked = false;
            this.virtualButtonScroll2.Direction = System.Windows.Forms.ArrowDirection.Right;
            this.virtualButtonScroll2.Location = new System.Drawing.Point(25, 3);
            this.virtualButtonScroll2.Name = "virtualButtonScroll2";
            this.virtualButtonScroll2.Size = new System.Drawing.Size(37, 44);
            this.virtualButtonScroll2.TabIndex = 0;
            this.virtualButtonScroll2.Text = "virtualButtonScroll2";
            this.virtualButtonScroll2.UseChecking = false;
            // 
            // virtualButtonScroll3
            // 
            this.virtualButtonScroll3.Checked = false;
            this.virtualButtonScroll3.Direction = System.Windows.Forms.ArrowDirection.Down;
            this.virtualButtonScroll3.Location = new System.Drawing.Point(69, 3);
            this.virtualButtonScroll3.Name = "virtualButtonScroll3";
            this.virtualButtonScroll3.Size = new System.Drawing.Size(37, 44);
            this.virtualButtonScroll3.TabIndex = 1;
            this.virtualButtonScroll3.Text = "virtualButtonScroll3";
            this.virtualButtonScroll3.UseChecking = false;
            // 
            // VirtualTabHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlRightContainer);
            this.Controls.Add(this.pnlLeftContainer);
            this.Name = "VirtualTabHeader";
            this.Size = new System.Drawing.Size(520, 50);
            this.pnlLeftContainer.ResumeLayout(false);
            this.pnlRightContainer.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel pnlLeftContainer;
        private System.Windows.Forms.Panel pnlRightContainer;
        private System.Windows.Forms.Panel pnlMainContainer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private VirtualButtonScroll virtualButtonScroll1;
        private VirtualButtonScroll virtualButtonScroll3;
        private VirtualButtonScroll virtualButtonScroll2;
    }
}
