using System.ComponentModel;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Edits a date. Format is the picker's custom format; an empty one shows the short date.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditDateTimeCtrl : HolderEditCtrl
    {
        public HolderEditDateTimeCtrl() : base(new DMDateTimePicker { Format = DateTimePickerFormat.Short })
        {
        }

        private DMDateTimePicker Picker
        {
            get { return (DMDateTimePicker)HostedControl; }
        }

        public override string Format
        {
            get { return base.Format; }
            set
            {
                base.Format = value;
                if (string.IsNullOrEmpty(base.Format))
                {
                    Picker.Format = DateTimePickerFormat.Short;
                }
                else
                {
                    Picker.Format = DateTimePickerFormat.Custom;
                    Picker.CustomFormat = base.Format;
                }
            }
        }

        /// <summary>
        /// Until the date is changed this is the value that was set, which may be empty.
        /// </summary>
        protected override object getValue()
        {
            return Picker.ValueDB;
        }

        protected override void setValue(object value)
        {
            Picker.ValueDB = value;
        }

        protected override void setHostedReadOnly(bool value)
        {
            Picker.Enabled = !value;
        }
    }
}
