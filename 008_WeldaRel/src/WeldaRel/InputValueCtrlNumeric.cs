/*
 * Edits a number in a NumericTextBox whose IntegerValue flag selects int or double handling for
 * parsing, validation and reading. SetValue sets that flag from the runtime type of the incoming
 * value and fills the text. ValidateValue and GetValue both re-parse the current text on every
 * call. Parsing uses FormatProvider with NumberStyle when a provider is set, and the default parse
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    public class InputValueCtrlNumeric : InputValueCtrl
    {
        public NumberStyles NumberStyle { get; set; } = NumberStyles.Any;

        public InputValueCtrlNumeric()
        {
            TextBoxInput = new NumericTextBox()
            {
                IntegerValue = false
            };

            PlaceInputControl(TextBoxInput);

            virtualButtonApply.Height = TextBoxInput.Height;
            virtualButtonCancel.Height = TextBoxInput.Height;

            TextBoxInput.TextChanged += Tb_TextChanged;
        }

        private void Tb_TextChanged(object sender, EventArgs e)
        {
            ValueChanged();
        }

        private bool ParseAsInt(out int value)
        {
            if (FormatProvider == null)
            {
                // Without a FormatProvider, NumberStyle is ignored and the default int parse of
                // the current culture applies.
                if (int.TryParse(TextBoxInput.Text, out value)) return true;
            }
            else
            {
                // With the default NumberStyles.Any and an invariant provider, "1,000" parses to
                // 1000 because thousands separators are allowed.
                if (int.TryParse(TextBoxInput.Text, NumberStyle, FormatProvider, out value)) return true;
            }
            return false;
        }

        private bool ParseAsDouble(out double value)
        {
            if (FormatProvider == null)
            {
                if (double.TryParse(TextBoxInput.Text, out value)) return true;
            }
            else
            {
                if (double.TryParse(TextBoxInput.Text, NumberStyle, FormatProvider, out value)) return true;
            }
            return false;
        }

        internal override bool ValidateValue()
        {
            int numInt;
            if(TextBoxInput.IntegerValue)
            {
                if(ParseAsInt(out numInt))
                {
                    // Range checks run only after a successful parse; for example "-3" fails when
                    // DisallowMinus is set, and "0" fails when DisallowZero is set.
                    if (DisallowMinus && numInt < 0) return false;
                    if (DisallowZero && numInt == 0) return false;
                    return base.ValidateValue();
                }
                else
                {
                    return false;
                }
            }

            // Only reached in double mode, since the integer branch above returns on every path.
            double numDouble;
            if (ParseAsDouble(out numDouble))
            {
                if (DisallowMinus && numDouble < 0) return false;
                // "0.0" parses to 0 and is rejected when DisallowZero is set.
                if (DisallowZero && numDouble == 0) return false;
                return base.ValidateValue();
            }
            else
            {
                return false;
            }
        }

        internal override object GetValue()
        {
            if(TextBoxInput.IntegerValue)
            {
                int numInt;
                if (ParseAsInt(out numInt)) return numInt;
            }
            else
            {
                double numDouble;
                if (ParseAsDouble(out numDouble)) return numDouble;
            }
            // Unparsable text yields a boxed int 0 even in double mode, so callers get 0 rather
            // than an error.
            return 0;
        }

        internal override void SetValue(object value)
        {
            // The flag stays true while the text is rewritten, so the TextChanged raised by that
            // write happens with it set.
            _ignoreValueChanged = true;
            base.SetValue(value);

            if (ValueUtils.IsNullOrDBNull(value))
            {
                TextBoxInput.IntegerValue = false;
                TextBoxInput.Text = string.Empty;
            }
            else
            {
                // An integer-typed value switches the box to integer mode; any other type, such as
                // a double or decimal, leaves it in double mode.
                TextBoxInput.IntegerValue = GingerCore.ReflectionUtils.IsIntegerDataType(value.GetType());
                TextBoxInput.Text = ValueUtils.ValueToString(value, Format);
            }

            _ignoreValueChanged = false;
        }

        public bool DisallowMinus { get; set; }
        public bool DisallowZero { get; set; }
        public string Format { get; set; }
        public IFormatProvider FormatProvider { get; set; }
        public NumericTextBox TextBoxInput { get; }

        protected override bool GetReadOnly()
        {
            return TextBoxInput.ReadOnly;
        }

        protected override void SetReadOnly(bool value)
        {
            TextBoxInput.ReadOnly = value;
        }
    }
}
