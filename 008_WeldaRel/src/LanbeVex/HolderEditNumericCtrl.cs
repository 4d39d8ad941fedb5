using System;
using System.ComponentModel;
using System.Globalization;

namespace LanbeVex
{
    /// <summary>
    /// Edits a number: a double, or an int when the text box locks the decimal separator. Format
    /// is the number format the value is shown with.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditNumericCtrl : HolderEditCtrl
    {
        public HolderEditNumericCtrl() : base(new DMDoubleTextBox())
        {
        }

        public DMDoubleTextBox TextBox
        {
            get { return (DMDoubleTextBox)HostedControl; }
        }

        /// <summary>
        /// A new format shows the current value again in it.
        /// </summary>
        public override string Format
        {
            get { return base.Format; }
            set
            {
                object current = getValue();
                base.Format = value;
                setValue(current);
            }
        }

        /// <summary>
        /// Text that does not read as a number is DBNull.Value, as empty text is.
        /// </summary>
        protected override object getValue()
        {
            string text = TextBox.Text.Trim();
            if (TextBox.LockDecimalSeparator)
            {
                int whole;
                if (int.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out whole))
                {
                    return whole;
                }
                return DBNull.Value;
            }
            double number;
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
                || double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return DBNull.Value;
        }

        protected override void setValue(object value)
        {
            if (DMConverter.ValueIsEmpty(value))
            {
                TextBox.Text = string.Empty;
                return;
            }
            double number;
            try
            {
                number = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException)
            {
                TextBox.Text = value.ToString();
                return;
            }
            if (TextBox.LockDecimalSeparator)
            {
                number = Math.Round(number);
            }
            TextBox.Text = string.IsNullOrEmpty(Format) ? number.ToString(CultureInfo.CurrentCulture) : number.ToString(Format, CultureInfo.CurrentCulture);
        }

        protected override void setHostedReadOnly(bool value)
        {
            TextBox.ReadOnly = value;
        }
    }
}
