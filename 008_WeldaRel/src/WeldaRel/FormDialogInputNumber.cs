/*
 * Validates a number before closing. OK has no DialogResult of its own, so BtnOk_Click closes the
 * dialog only when IsValid parses the trimmed text. Otherwise it warns and selects the text for
 * retyping.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Closes with OK only when the text is a number of the kind asked for (an integer when
    /// IntegerOnly is set), so ValueAsInteger and ValueAsDecimal can be read after OK.
    /// </summary>
    public partial class FormDialogInputNumber : Form
    {
        /// <summary>
        /// The same style in IsValid and ValueAsDecimal keeps accepted text parseable; for example,
        /// "1.5E3" passes and yields 1500.
        /// </summary>
        private const NumberStyles DECIMAL_STYLE = NumberStyles.Number | NumberStyles.AllowExponent;

        public FormDialogInputNumber()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public bool IntegerOnly
        {
            get { return tbValue.IntegerValue; }
            set { tbValue.IntegerValue = value; }
        }

        public string Value
        {
            get { return tbValue.Text; }
            set { tbValue.Text = value; }
        }

        public int ValueAsInteger()
        {
            // With IntegerOnly off, accepted text such as "2.5" makes this throw.
            return int.Parse(tbValue.Text.Trim());
        }

        public decimal ValueAsDecimal()
        {
            return decimal.Parse(tbValue.Text.Trim(), DECIMAL_STYLE);
        }

        public void SetVisualStyler(VisualStyler vs)
        {
            vs.Apply(this, btnOk, btnCancel);
        }

        private bool IsValid()
        {
            string text = tbValue.Text.Trim();
            if (IntegerOnly)
            {
                int i;
                return int.TryParse(text, out i);
            }
            decimal d;
            // Uses the current culture, as decimal.Parse in ValueAsDecimal does by default.
            return decimal.TryParse(text, DECIMAL_STYLE, CultureInfo.CurrentCulture, out d);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (IsValid())
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // Leaves DialogResult unset, so the modal dialog stays open.
            MessageBox.Show(IntegerOnly ? "Введите целое число" : "Введите число", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            tbValue.Focus();
            tbValue.SelectAll();
        }
    }
}
