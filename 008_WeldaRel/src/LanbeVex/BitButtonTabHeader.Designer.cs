namespace LanbeVex
{
    partial class BitButtonTabHeader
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
            this.components = new System.ComponentModel.Container();
            this.pnlButtonLeft = new System.Windows.Forms.Panel();
            this.bitButtonLeft = new LanbeVex.BitButtonScroll();
            this.pnlButtonThumbs = new System.Windows.Forms.Panel();
            this.bitButtonWins = new LanbeVex.BitButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.pnlUndock = new System.Windows.Forms.Panel();
            this.bitButtonUndock = new LanbeVex.BitButton();
            this.pnlButtonRight = new System.Windows.Forms.Panel();
            this.bitButtonRight = new LanbeVex.BitButtonScroll();
            this.pnlLentaHolder = new System.Windows.Forms.Panel();
            this.bitButtonTabLenta1 = new LanbeVex.BitButtonTabLenta();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtonLeft.SuspendLayout();
            this.pnlButtonThumbs.SuspendLayout();
            this.pnlUndock.SuspendLayout();
            this.pnlButtonRight.SuspendLayout();
            this.pnlLentaHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtonLeft
            // 
            this.pnlButtonLeft.Controls.Add(this.bitButtonLeft);
            this.pnlButtonLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlButtonLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlButtonLeft.Name = "pnlButtonLeft";
            this.pnlButtonLeft.Size = new System.Drawing.Size(17, 30);
            this.pnlButtonLeft.TabIndex = 1;
            // 
            // bitButtonLeft
            // 
            this.bitButtonLeft.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonLeft.Caption = "";
            this.bitButtonLeft.ColorSet = null;
            this.bitButtonLeft.Description = null;
            this.bitButtonLeft.Direction = System.Windows.Forms.ArrowDirection.Left;
            this.bitButtonLeft.HighLighted = false;
            this.bitButtonLeft.Image = global::WeldaRel.Properties.Resources.arrow_left_blue;
            this.bitButtonLeft.InnerSpace = 2;
            this.bitButtonLeft.Location = new System.Drawing.Point(1, 9);
            this.bitButtonLeft.Name = "bitButtonLeft";
            this.bitButtonLeft.PaintSolid = false;
            this.bitButtonLeft.Selected = false;
            this.bitButtonLeft.Size = new System.Drawing.Size(15, 20);
            this.bitButtonLeft.TabIndex = 0;
            this.bitButtonLeft.Click += new System.EventHandler(this.bitButtonLeft_Click);
            this.bitButtonLeft.DoubleClick += new System.EventHandler(this.bitButtonLeft_DoubleClick);
            this.bitButtonLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bitButtonLeft_MouseDown);
            // 
            // pnlButtonThumbs
            // 
            this.pnlButtonThumbs.Controls.Add(this.bitButtonWins);
            this.pnlButtonThumbs.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlButtonThumbs.Location = new System.Drawing.Point(645, 0);
            this.pnlButtonThumbs.Name = "pnlButtonThumbs";
            this.pnlButtonThumbs.Size = new System.Drawing.Size(30, 30);
            this.pnlButtonThumbs.TabIndex = 2;
            // 
            // bitButtonWins
            // 
            this.bitButtonWins.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonWins.Caption = null;
            this.bitButtonWins.ColorSet = null;
            this.bitButtonWins.Description = null;
            this.bitButtonWins.HighLighted = false;
            this.bitButtonWins.Image = global::WeldaRel.Properties.Resources.window_view;
            this.bitButtonWins.InnerSpace = 2;
            this.bitButtonWins.Location = new System.Drawing.Point(6, 7);
            this.bitButtonWins.Name = "bitButtonWins";
            this.bitButtonWins.PaintSolid = false;
            this.bitButtonWins.Selected = false;
            this.bitButtonWins.Size = new System.Drawing.Size(20, 20);
            this.bitButtonWins.TabIndex = 1;
            this.bitButtonWins.Click += new System.EventHandler(this.bitButtonWins_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 1;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // pnlUndock
            // 
            this.pnlUndock.Controls.Add(this.bitButtonUndock);
            this.pnlUndock.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlUndock.Location = new System.Drawing.Point(615, 0);
            this.pnlUndock.Name = "pnlUndock";
            this.pnlUndock.Size = new System.Drawing.Size(30, 30);
            this.pnlUndock.TabIndex = 5;
            // 
            // bitButtonUndock
            // 
            this.bitButtonUndock.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonUndock.Caption = null;
            this.bitButtonUndock.ColorSet = null;
            this.bitButtonUndock.Description = null;
            this.bitButtonUndock.HighLighted = false;
            this.bitButtonUndock.Image = global::WeldaRel.Properties.Resources.windows;
            this.bitButtonUndock.InnerSpace = 2;
            this.bitButtonUndock.Location = new System.Drawing.Point(7, 7);
            this.bitButtonUndock.Name = "bitButtonUndock";
            this.bitButtonUndock.PaintSolid = false;
            this.bitButtonUndock.Selected = false;
            this.bitButtonUndock.Size = new System.Drawing.Size(20, 20);
            this.bitButtonUndock.TabIndex = 2;
            this.bitButtonUndock.Click += new System.EventHandler(this.bitButtonUndock_Click);
            // 
            // pnlButtonRight
            // 
            this.pnlButtonRight.Controls.Add(this.bitButtonRight);
            this.pnlButtonRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlButtonRight.Location = new System.Drawing.Point(598, 0);
            this.pnlButtonRight.Name = "pnlButtonRight";
            this.pnlButtonRight.Size = new System.Drawing.Size(17, 30);
            this.pnlButtonRight.TabIndex = 6;
            // 
            // bitButtonRight
            // 
            this.bitButtonRight.AlignmentHor = System.Windows.Forms.HorizontalAlignment.Left;
            this.bitButtonRight.Caption = "";
            this.bitButtonRight.ColorSet = null;
            this.bitButtonRight.Description = null;
            this.bitButtonRight.Direction = System.Windows.Forms.ArrowDirection.Right;
            this.bitButtonRight.HighLighted = false;
            this.bitButtonRight.Image = global::WeldaRel.Properties.Resources.arrow_right_blue;
            this.bitButtonRight.InnerSpace = 2;
            this.bitButtonRight.Location = new System.Drawing.Point(1, 9);
            this.bitButtonRight.Name = "bitButtonRight";
            this.bitButtonRight.PaintSolid = false;
            this.bitButtonRight.Selected = false;
            this.bitButtonRight.Size = new System.Drawing.Size(15, 20);
            this.bitButtonRight.TabIndex = 1;
            this.bitButtonRight.Click += new System.EventHandler(this.bitButtonRight_Click);
            this.bitButtonRight.DoubleClick += new System.EventHandler(this.bitButtonRight_DoubleClick);
            this.bitButtonRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bitButtonRight_MouseDown);
            // 
            // pnlLentaHolder
            // 
            this.pnlLentaHolder.Controls.Add(this.bitButtonTabLenta1);
            this.pnlLentaHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLentaHolder.Location = new System.Drawing.Point(17, 0);
            this.pnlLentaHolder.Name = "pnlLentaHolder";
            this.pnlLentaHolder.Size = new System.Drawing.Size(581, 30);
            this.pnlLentaHolder.TabIndex = 7;
            // 
            // bitButtonTabLenta1
            // 
            this.bitButtonTabLenta1.ColorSet = null;
            this.bitButtonTabLenta1.ContextTabMenuStrip = null;
            this.bitButtonTabLenta1.Location = new System.Drawing.Point(1, 3);
            this.bitButtonTabLenta1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.bitButtonTabLenta1.Name = "bitButtonTabLenta1";
            this.bitButtonTabLenta1.SelectedTab = null;
            this.bitButtonTabLenta1.Size = new System.Drawing.Size(39, 27);
            this.bitButtonTabLenta1.TabAsButton = false;
            this.bitButtonTabLenta1.TabIndex = 0;
            this.bitButtonTabLenta1.TabAdded += new System.EventHandler<LanbeVex.BitButtonTabEventArgs>(this.bitButtonTabLenta1_TabAdded);
            this.bitButtonTabLenta1.TabRemoved += new System.EventHandler<LanbeVex.BitButtonTabEventArgs>(this.bitButtonTabLenta1_TabRemoved);
            this.bitButtonTabLenta1.TabSelectedChanged += new System.EventHandler<LanbeVex.BitButtonTabEventArgs>(this.bitButtonTabLenta1_TabSelectedChanged);
            this.bitButtonTabLenta1.WidthChanged += new System.EventHandler(this.bitButtonTabLenta1_WidthChanged);
            // 
            // BitButtonTabHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLentaHolder);
            this.Controls.Add(this.pnlButtonRight);
            this.Controls.Add(this.pnlUndock);
            this.Controls.Add(this.pnlButtonThumbs);
            this.Controls.Add(this.pnlButtonLeft);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.Name = "BitButtonTabHeader";
            this.Size = new System.Drawing.Size(675, 30);
            this.pnlButtonLeft.ResumeLayout(false);
            this.pnlButtonThumbs.ResumeLayout(false);
            this.pnlUndock.ResumeLayout(false);
            this.pnlButtonRight.ResumeLayout(false);
            this.pnlLentaHolder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlButtonLeft;
        private System.Windows.Forms.Panel pnlButtonThumbs;
        private BitButtonScroll bitButtonLeft;
        private BitButton bitButtonWins;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Panel pnlUndock;
        private BitButton bitButtonUndock;
        private System.Windows.Forms.Panel pnlButtonRight;
        private BitButtonScroll bitButtonRight;
        private System.Windows.Forms.Panel pnlLentaHolder;
        internal BitButtonTabLenta bitButtonTabLenta1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
