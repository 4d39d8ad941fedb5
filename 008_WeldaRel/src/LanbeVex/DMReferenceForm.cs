/*
 * Provides a plain form that becomes fully opaque whenever it is activated and, only when
 * CanOpacity is true, turns half-transparent on deactivation. CanOpacity starts false, so by
 * default the form stays opaque.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public class DMReferenceForm : Form
    {
        private bool _canOpacity = false;

        private System.ComponentModel.IContainer components = null;

        public DMReferenceForm()
        {
            InitializeComponent();
        }

        private void DMReferenceForm_Activated(object sender, EventArgs e)
        {
            // Activation always restores full opacity, undoing any fade from deactivation.
            Opacity = 1.0;
        }

        private void DMReferenceForm_Deactivate(object sender, EventArgs e)
        {
            // The flag is read at deactivation time, so clearing it while the form is faded leaves
            // it at 0.5 until the next activation.
            if (CanOpacity)
            {
                Opacity = 0.5;
            }
        }

        public bool CanOpacity
        {
            get
            {
                return _canOpacity;
            }
            set
            {
                _canOpacity = value;
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMReferenceForm));
            this.SuspendLayout();
            // 
            // DMReferenceForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 262);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DMReferenceForm";
            this.Text = "DMReferenceForm";
            this.Activated += new EventHandler(this.DMReferenceForm_Activated);
            this.Deactivate += new EventHandler(this.DMReferenceForm_Deactivate);
            this.ResumeLayout(false);
        }
    }
}
