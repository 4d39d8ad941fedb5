/*
 * Hosts a DMTextBox and maps its text to the value, turning the value into text with formatValue.
 */
using System;
using System.ComponentModel;

namespace LanbeVex
{
    /// <summary>
    /// Edits a line of text; empty text is DBNull.Value.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditTextLineCtrl : HolderEditCtrl
    {
        public HolderEditTextLineCtrl() : this(new DMTextBox())
        {
        }

        /// <summary>
        /// Lets subclasses host a text box configured their own way, such as a multiline one.
        /// </summary>
        protected HolderEditTextLineCtrl(DMTextBox textBox) : base(textBox)
        {
        }

        public DMTextBox TextBox
        {
            get { return (DMTextBox)HostedControl; }
        }

        protected override object getValue()
        {
            // Only zero-length text counts as empty; spaces come back as they are.
            if (TextBox.Text.Length == 0)
            {
                return DBNull.Value;
            }
            return TextBox.Text;
        }

        protected override void setValue(object value)
        {
            TextBox.Text = formatValue(value);
        }

        protected override void setHostedReadOnly(bool value)
        {
            TextBox.ReadOnly = value;
        }
    }
}
