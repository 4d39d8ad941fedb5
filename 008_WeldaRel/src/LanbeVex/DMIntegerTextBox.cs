using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    public class DMIntegerTextBox : TextBox
    {        
        private IContainer components;

        public DMIntegerTextBox()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Allows keys only 0-9
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Every non-digit key character except Backspace is swallowed, including minus. Text that
            // is pasted or set in code does not pass through here, so TextToInteger can still meet
            // non-digits.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        public int TextToInteger()
        {
            int value;
            // Empty, non-numeric or out-of-range text such as "3000000000" is replaced by "0" in
            // the box, and 0 is returned.
            if (!Int32.TryParse(this.Text, out value))
            {
                this.Text = "0";
                return 0;
            }
            return value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
