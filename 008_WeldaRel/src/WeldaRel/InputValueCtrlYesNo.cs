/*
 * Edits a yes/no value with a YesNoEditor and reports its changes through the base ValueChanged.
 * SetValue maps any incoming object to a bool, and GetValue returns the editor's bool.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{   
    public class InputValueCtrlYesNo : InputValueCtrl
    {
        public InputValueCtrlYesNo()
        {
            YesNoEditorInput = new YesNoEditor();
            HeigthGrowByControl = false;
            PlaceInputControl(YesNoEditorInput);

            YesNoEditorInput.ValueChanged += YesNoEditorInput_ValueChanged;
        }

        private void YesNoEditorInput_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged();
        }

        internal override void SetValue(object value)
        {
            base.SetValue(value);

            if (value == null)
            {
                YesNoEditorInput.Value = false;
                return;
            }

            // DBNull also falls through to the parse below, where its empty string fails to parse,
            // so the value still ends up false.
            if (value.Equals(DBNull.Value))
            {
                YesNoEditorInput.Value = false;
            }

            if (value.GetType().Equals(typeof(bool)))
            {
                YesNoEditorInput.Value = (bool)value;
            }
            else
            {
                bool result;
                // bool.TryParse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; other input such as 1 or "yes" gives false.
                if (bool.TryParse(value.ToString(), out result))
                {
                    YesNoEditorInput.Value = result;
                }
                else
                {
                    YesNoEditorInput.Value = false;
                }
            }
        }

        internal override object GetValue()
        {
            return YesNoEditorInput.Value;
        }

        public YesNoEditor YesNoEditorInput { get; }

        protected override bool GetReadOnly()
        {
            return YesNoEditorInput.ReadOnly;
        }

        protected override void SetReadOnly(bool value)
        {
            YesNoEditorInput.ReadOnly = value;
        }
    }
}
