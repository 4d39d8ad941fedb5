/*
 * Date-time input that wraps a DateTimeEditor in the InputValueCtrl layout. It forwards the
 * read-only state, value changes and value access to the editor.
 */
using System;
namespace WeldaRel
{
    public class InputValueCtrlDateTime : InputValueCtrl
    {
        public DateTimeEditor DateTimeEditorInput { get; } = new DateTimeEditor();

        /// <summary>
        /// Starts the editor at its minimum size and stops the control from growing in height to
        /// fit it.
        /// </summary>
        public InputValueCtrlDateTime()
        {
            this.DateTimeEditorInput.Size = this.DateTimeEditorInput.MinimumSize;
            this.HeigthGrowByControl = false;
            this.PlaceInputControl((System.Windows.Forms.Control)this.DateTimeEditorInput);
            this.DateTimeEditorInput.ValueChanged += new EventHandler(this.DateTimeEditorInput_ValueChanged);
        }

        protected override void SetReadOnly(bool value)
        {
            this.DateTimeEditorInput.ReadOnly = value;
        }

        protected override bool GetReadOnly() => this.DateTimeEditorInput.ReadOnly;

        private void DateTimeEditorInput_ValueChanged(object sender, EventArgs e)
        {
            this.ValueChanged();
        }

        /// <summary>
        /// Null, DBNull and any text that DateTime.TryParse rejects all become DateTime.Now. The
        /// ignore flag is held true while both the editor and the base value are updated.
        /// </summary>
        internal override void SetValue(object value)
        {
            this._ignoreValueChanged = true;
            DateTime result;
            if (value == null)
                result = DateTime.Now;
            else if (value.Equals(DBNull.Value))
                result = DateTime.Now;
            else if (value is DateTime)
            {
                result = (DateTime)value;
            }
            else
            {
                if (!DateTime.TryParse(value.ToString(), out result))
                    result = DateTime.Now;
            }
            this.DateTimeEditorInput.Value = result;
            base.SetValue((object)result);
            this._ignoreValueChanged = false;
        }

        internal override object GetValue() => (object)this.DateTimeEditorInput.Value;
    }
}
