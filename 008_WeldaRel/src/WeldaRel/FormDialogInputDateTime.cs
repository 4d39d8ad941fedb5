/*
 * A date or date-time entry dialog: OK and Cancel close it through their DialogResult, then the
 * caller reads Value. UseTime switches the picker between the short date format and
 * DATE_TIME_FORMAT, and Value's getter drops the time when it is off. The setter pins out-of-range
 * input to the picker's limits.
 */
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class FormDialogInputDateTime : Form
    {
        private const string DATE_TIME_FORMAT = "dd.MM.yyyy HH:mm:ss";

        private bool _useTime;

        public FormDialogInputDateTime()
        {
            InitializeComponent();
            // Goes through the property, not the field, so the picker really gets the Short
            // format.
            UseTime = false;
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// Without time the picker shows the date only and Value is at midnight.
        /// </summary>
        public bool UseTime
        {
            get { return _useTime; }
            set
            {
                _useTime = value;
                if (_useTime)
                {
                    dtpValue.Format = DateTimePickerFormat.Custom;
                    dtpValue.CustomFormat = DATE_TIME_FORMAT;
                }
                else
                {
                    dtpValue.Format = DateTimePickerFormat.Short;
                }
            }
        }

        public DateTime Value
        {
            // With UseTime off, a picker value of 14:30 on some day returns that day at 00:00.
            get { return _useTime ? dtpValue.Value : dtpValue.Value.Date; }
            set
            {
                // Assigning outside MinDate..MaxDate makes the picker throw, hence the clamping.
                if (value < dtpValue.MinDate)
                {
                    dtpValue.Value = dtpValue.MinDate;
                }
                else if (value > dtpValue.MaxDate)
                {
                    dtpValue.Value = dtpValue.MaxDate;
                }
                else
                {
                    dtpValue.Value = value;
                }
            }
        }
    }
}
