/*
 * Text-box form of the input control: it hosts a TextBox, reports edits from its TextChanged event
 * and reads the value straight from the text. Empty text fails validation unless AllowEmpty is
 * set, and the controller's field sets AllowEmpty when the controller is assigned.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    
    public class InputValueCtrlText : InputValueCtrl
    {
        protected override Boolean GetReadOnly()
        {
            return TextBoxInput.ReadOnly;
        }

        protected override void SetReadOnly(Boolean value)
        {
            TextBoxInput.ReadOnly = value;
        }

        public TextBox TextBoxInput { get; }

        public InputValueCtrlText()
        {
            TextBoxInput = new TextBox();
            HeigthGrowByControl = false;
            PlaceInputControl(TextBoxInput);

            virtualButtonApply.Height = TextBoxInput.Height;
            virtualButtonCancel.Height = TextBoxInput.Height;

            // Events
            TextBoxInput.TextChanged += Tb_TextChanged;            
        }

        private void Tb_TextChanged(object sender, EventArgs e)
        {
            ValueChanged();
            return;
        }

        /// <summary>
        /// Always returns a string, so a non-string value loaded through SetValue comes back as its
        /// ToString text.
        /// </summary>
        internal override object GetValue()
        {
            return TextBoxInput.Text;
        }
        
        internal override void SetValue(object value)
        {
            base.SetValue(value);
            
            // The guard keeps this write from counting as a user edit; null is shown as empty
            // text.
            _ignoreValueChanged = true;
            if (value == null)
            {
                TextBoxInput.Text = string.Empty;
            }
            else
            {
                TextBoxInput.Text = value.ToString();
            }
            _ignoreValueChanged = false;
        }

        public Boolean AllowEmpty { get; set; }

        internal override bool ValidateValue()
        {
            if (AllowEmpty == false &&  string.IsNullOrEmpty(TextBoxInput.Text))
            {
                return false;
            }
            return base.ValidateValue();
        }

        /// <summary>
        /// SetValueController runs this before ResetValue, so the rule applies from the first load.
        /// </summary>
        internal override void AfterControllerSet()
        {
            AllowEmpty = !Controller.Field.Requied;
            return;
        }
    }
}
