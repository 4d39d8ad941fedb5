/*
 * Filters key presses so the box holds a number. Digits and control keys always pass. The
 * culture's minus sign is accepted only as the first character. A '.', ',' or the culture
 * separator inserts the culture separator once, unless IntegerValue is set. Every other key is
 * swallowed.
 */
using System.Globalization;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Text box that takes digits, a leading minus and, unless IntegerValue is set, one decimal
    /// separator. A typed '.' or ',' becomes the current culture's separator.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        public bool IntegerValue { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
            {
                return;
            }

            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string negative = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            // Gives the text as it would be once the typed key replaces the selection, so a
            // selected minus or separator can be typed again.
            string rest = Text.Remove(SelectionStart, SelectionLength);

            if (e.KeyChar.ToString() == negative)
            {
                e.Handled = SelectionStart != 0 || rest.StartsWith(negative);
                return;
            }
            if (!IntegerValue && (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar.ToString() == separator))
            {
                e.Handled = true;
                if (!rest.Contains(separator))
                {
                    SelectedText = separator;
                }
                return;
            }
            e.Handled = true;
        }
    }
}
