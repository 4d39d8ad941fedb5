/*
 * Closes with OK only from the OK button handler, which first ties typed text to a matching list
 * item so callers can read the choice through SelectedIndex as well as Text.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Choice of one value in a combo box that callers fill through ComboBox. Unless
    /// AllowNotInList is set, OK needs one of the listed values.
    /// </summary>
    public partial class FormDialogSelectValue : Form
    {
        public FormDialogSelectValue()
        {
            InitializeComponent();
        }

        public ComboBox ComboBox
        {
            get { return cbValue; }
        }

        public bool AllowNotInList { get; set; }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public void SetVisualStyler(VisualStyler vs)
        {
            vs.Apply(this, btnOk, btnCancel);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // The check runs only when nothing is selected and text was typed; empty text with no
            // selection closes with OK and SelectedIndex stays -1.
            if (!AllowNotInList && cbValue.SelectedIndex < 0 && !string.IsNullOrEmpty(cbValue.Text))
            {
                // The match ignores case, so typed text "abc" selects a listed "ABC" and the
                // dialog then closes.
                int index = cbValue.FindStringExact(cbValue.Text);
                if (index < 0)
                {
                    MessageBox.Show("Выберите значение из списка", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cbValue.Focus();
                    return;
                }
                cbValue.SelectedIndex = index;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
