using System.Globalization;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Takes digits, a leading minus and one decimal separator; both '.' and ',' type the
    /// separator of the current culture. LockDecimalSeparator leaves whole numbers only.
    /// </summary>
    public class DMDoubleTextBox : TextBox
    {
        private bool _lockDecimalSeparator;

        public DMDoubleTextBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        public bool LockDecimalSeparator
        {
            get { return _lockDecimalSeparator; }
            set { _lockDecimalSeparator = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (char.IsControl(c) || char.IsDigit(c))
            {
                base.OnKeyPress(e);
                return;
            }
            // What the text would keep besides the selection the key replaces.
            string rest = Text.Remove(SelectionStart, SelectionLength);
            if (c == '-' && SelectionStart == 0 && rest.IndexOf('-') < 0)
            {
                base.OnKeyPress(e);
                return;
            }
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if ((c == '.' || c == ',') && !_lockDecimalSeparator && rest.IndexOf(separator, System.StringComparison.Ordinal) < 0)
            {
                e.KeyChar = separator[0];
                base.OnKeyPress(e);
                return;
            }
            e.Handled = true;
        }
    }
}
