/*
 * A TextBox that drops typed characters listed in SkippedChars and leaves every other key press to
 * the TextBox.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace LanbeVex
{
    public class DMTextBox : TextBox
    {
        List<char> _skippedChars;
        IContainer components;
        public DMTextBox() : base()
        {
            InitializeComponent();
            _skippedChars = new List<char>();
        }

        /// <summary>
        /// The getter returns a copy, so changing that array does not change the filter. The setter
        /// replaces the whole list, and a null value throws after the list has already been
        /// cleared.
        /// </summary>
        public char[] SkippedChars
        {
            get
            {
                return _skippedChars.ToArray();
            }
            set
            {
                _skippedChars.Clear();
                _skippedChars.AddRange(value);
            }
        }

        /// <summary>
        /// Only typed characters pass through here; text that is pasted or assigned to Text is not
        /// filtered.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_skippedChars.Contains(e.KeyChar))
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyPress(e);
            }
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
            components = new System.ComponentModel.Container();
        }
    }
}
