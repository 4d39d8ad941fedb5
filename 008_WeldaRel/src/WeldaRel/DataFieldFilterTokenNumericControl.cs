/*
 * Edits a numeric condition on a TokenNumeric. Both bounds are always read and written, even when
 * the method uses only the first. Both boxes switch to integer entry for an Integral field, and
 * their text is shown and parsed in the current culture.
 */
using System.Globalization;
using GingerCore;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a numeric condition; Between takes a second bound. A value that does not read as a
    /// number counts as 0.
    /// </summary>
    public partial class DataFieldFilterTokenNumericControl : DataFieldFilterTokenEditControl
    {
        public DataFieldFilterTokenNumericControl()
        {
            InitializeComponent();
        }

        protected override void ReadTokenValues()
        {
            TokenNumeric token = (TokenNumeric)Token;
            bool integral = token.Field.ValueType == GingerValueType.Integral;
            tbValue.IntegerValue = integral;
            tbValueTo.IntegerValue = integral;
            tbValue.Text = token.Value.ToString(CultureInfo.CurrentCulture);
            tbValueTo.Text = token.ValueTo.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Both bounds are stored whatever the method, so ValueTo keeps its last value when the
        /// method is not Between.
        /// </summary>
        protected override void WriteTokenValues()
        {
            TokenNumeric token = (TokenNumeric)Token;
            token.Value = ReadNumber(tbValue.Text);
            token.ValueTo = ReadNumber(tbValueTo.Text);
        }

        protected override void ResetValueEditors(TokenMethod method)
        {
            LayoutRange(tbValue, lblDash, tbValueTo, method);
        }

        /// <summary>
        /// NumberStyles.Number allows a sign, group separators and a decimal point, but not an
        /// exponent or a currency symbol. In en-US "1,234.5" reads as 1234.5, while "" or "abc"
        /// gives 0.
        /// </summary>
        private static decimal ReadNumber(string text)
        {
            decimal value;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Both boxes share this handler. Text set by ReadTokenValues during loading is ignored by
        /// ValueEdited, so only user typing marks the token for commit on leave.
        /// </summary>
        private void tbValue_TextChanged(object sender, System.EventArgs e)
        {
            ValueEdited();
        }
    }
}
