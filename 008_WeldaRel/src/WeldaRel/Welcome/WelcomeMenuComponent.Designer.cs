namespace WeldaRel.Welcome
{
    partial class WelcomeMenuComponent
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.welcomeMenuLenta1 = new WelcomeMenuLenta();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.pnlHead = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblHead = new System.Windows.Forms.Label();
            this.lblHeadDescription = new System.Windows.Forms.Label();
            this.welcomeLeftPanel1 = new WelcomeLeftPanel();
            this.panel1.SuspendLayout();
            this.pnlHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.welcomeMenuLenta1);
            this.panel1.Controls.Add(this.panelBottom);
            this.panel1.Controls.Add(this.pnlHead);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(247, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(561, 418);
            this.panel1.TabIndex = 1;
            // 
            // welcomeMenuLenta1
            // 
            this.welcomeMenuLenta1.AutoScroll = true;
            this.welcomeMenuLenta1.BackColor = System.Drawing.SystemColors.Window;
            this.welcomeMenuLenta1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.welcomeMenuLenta1.Location = new System.Drawing.Point(0, 70);
            this.welcomeMenuLenta1.Name = "welcomeMenuLenta1";
            this.welcomeMenuLenta1.Size = new System.Drawing.Size(561, 323);
            this.welcomeMenuLenta1.TabIndex = 2;
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 393);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(561, 25);
            this.panelBottom.TabIndex = 1;
            // 
            // pnlHead
            // 
            this.pnlHead.Controls.Add(this.pictureBox1);
            this.pnlHead.Controls.Add(this.lblHead);
            this.pnlHead.Controls.Add(this.lblHeadDescription);
            this.pnlHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHead.Location = new System.Drawing.Point(0, 0);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(561, 70);
            this.pnlHead.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::WeldaRel.Properties.Resources.access__32;
            this.pictureBox1.Location = new System.Drawing.Point(6, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(47, 42);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // lblHead
            // 
            this.lblHead.AutoSize = true;
            this.lblHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblHead.Location = new System.Drawing.Point(53, 12);
            this.lblHead.Name = "lblHead";
            this.lblHead.Size = new System.Drawing.Size(158, 20);
            this.lblHead.TabIndex = 1;
            this.lblHead.Text = "Добро пожаловать!";
            // 
            // lblHeadDescription
            // 
            this.lblHeadDescription.AutoSize = true;
            this.lblHeadDescription.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHeadDescription.Location = new System.Drawing.Point(54, 41);
            this.lblHeadDescription.Name = "lblHeadDescription";
            this.lblHeadDescription.Size = new System.Drawing.Size(281, 13);
            this.lblHeadDescription.TabIndex = 0;
            this.lblHeadDescription.Text = "Выберите пункт слева или в меню для начала работы";
            // 
            // welcomeLeftPanel1
            // 
            this.welcomeLeftPanel1.ColorBorder = System.Drawing.SystemColors.ButtonShadow;
            this.welcomeLeftPanel1.ColorButton = System.Drawing.SystemColors.ButtonFace;
            this.welcomeLeftPanel1.ColorHover = System.Drawing.SystemColors.ButtonHighlight;
            this.welcomeLeftPanel1.ColorLabel = System.Drawing.SystemColors.ControlText;
            this.welcomeLeftPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.welcomeLeftPanel1.Location = new System.Drawing.Point(0, 0);
            this.welcomeLeftPanel1.Name = "welcomeLeftPanel1";
            this.welcomeLeftPanel1.Size = new System.Drawing.Size(247, 418);
            this.welcomeLeftPanel1.TabIndex = 0;
            this.welcomeLeftPanel1.OnMenuClick += new System.EventHandler<GingerCore.GingerConfigEventArgs>(this.welcomeLeftPanel1_OnMenuClick);
            this.welcomeLeftPanel1.OnConfigNameClick += new System.EventHandler(this.welcomeLeftPanel1_OnConfigNameClick);
            // 
            // WelcomeMenuComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.welcomeLeftPanel1);
            this.Name = "WelcomeMenuComponent";
            this.Size = new System.Drawing.Size(808, 418);
            this.FontChanged += new System.EventHandler(this.WelcomeMenuComponent_FontChanged);
            this.panel1.ResumeLayout(false);
            this.pnlHead.ResumeLayout(false);
            this.pnlHead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private WelcomeLeftPanel welcomeLeftPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlHead;
        private System.Windows.Forms.Label lblHead;
        private System.Windows.Forms.Label lblHeadDescription;
        private WelcomeMenuLenta welcomeMenuLenta1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
