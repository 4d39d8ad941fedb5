using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Asks for one value of a field to write into every selected record, or for clearing the
    /// field in all of them.
    /// </summary>
    public partial class PackEditForm : Form
    {
        private ValueController _controller;
        private InputValueCtrl _input;

        public PackEditForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the input for the field; rowsCount is the number of records to change.
        /// </summary>
        public void Initialize(DataField field, int rowsCount)
        {
            if (_input != null)
            {
                pnlInput.Controls.Remove(_input);
                _input.Dispose();
            }
            _controller = new ValueController(field);
            _input = InputUtils.ProduceInputControl(_controller);
            _input.Dock = DockStyle.Top;
            _input.EnableConfirm = false;
            _input.ReadOnly = false;
            pnlInput.Controls.Add(_input);
            lblDescription.Text = string.Format("Новое значение поля «{0}» для выделенных записей ({1})", field.Caption, rowsCount);
            Text = "Изменить «" + field.Caption + "»";
            cbClear.Checked = false;
        }

        /// <summary>
        /// The value the input starts with.
        /// </summary>
        public void SetValue(object value)
        {
            if (_controller == null)
            {
                return;
            }
            _controller.Value = value is DBNull ? null : value;
            _input.ResetValue();
        }

        /// <summary>
        /// The value to write: the stored form of the entered value, or DBNull when the field is
        /// to be cleared.
        /// </summary>
        public object GetValue()
        {
            if (_controller == null || cbClear.Checked)
            {
                return DBNull.Value;
            }
            object value = _controller.KeyValue;
            return value ?? DBNull.Value;
        }

        private void cbClear_CheckedChanged(object sender, EventArgs e)
        {
            if (_input != null)
            {
                _input.Enabled = !cbClear.Checked;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_input == null)
            {
                return;
            }
            if (!cbClear.Checked)
            {
                if (_input.ValueEdited && !_input.RaiseApplyEvent())
                {
                    _input.Focus();
                    return;
                }
                string message;
                if (!_controller.ValidateValue(_controller.Value, out message))
                {
                    MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _input.Focus();
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }

        private void PackEditForm_Shown(object sender, EventArgs e)
        {
            if (_input != null)
            {
                _input.SelectNextControl(_input, true, true, true, false);
            }
        }
    }
}
