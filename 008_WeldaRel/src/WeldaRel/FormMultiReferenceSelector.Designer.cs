namespace WeldaRel
{
    partial class FormMultiReferenceSelector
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabBooks = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabBooks
            // 
            this.tabBooks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabBooks.Location = new System.Drawing.Point(0, 0);
            this.tabBooks.Name = "tabBooks";
            this.tabBooks.SelectedIndex = 0;
            this.tabBooks.ShowToolTips = true;
            this.tabBooks.Size = new System.Drawing.Size(584, 461);
            this.tabBooks.TabIndex = 0;
            this.tabBooks.SelectedIndexChanged += new System.EventHandler(this.tabBooks_SelectedIndexChanged);
            // 
            // FormMultiReferenceSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.tabBooks);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "FormMultiReferenceSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор";
            this.Shown += new System.EventHandler(this.FormMultiReferenceSelector_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabBooks;
    }
}
