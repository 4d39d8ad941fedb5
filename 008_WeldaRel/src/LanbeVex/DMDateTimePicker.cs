using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    /// <summary>
    /// Keeps the raw database value so that an untouched control returns exactly what was loaded,
    /// DBNull included, instead of the date it shows.
    /// </summary>
    public class DMDateTimePicker : DateTimePicker
    {
        private object _dbValue;
        private bool _wasChanged;
        private IContainer components;

        /// <summary>
        /// Protected read-only property accessible to anyone who inherits from this class.
        /// Tells whether the value was changed since the DB value was set.
        /// </summary>
        protected bool wasChanged
        {
            get { return this._wasChanged; }
        }
        
        /// <summary>
        /// Stores the given DB value. If the value is empty, the "Value" property
        /// is set to current time, otherwise to the value converted to DateTime.
        /// Finally the changed flag is reset.
        /// </summary>
        /// <param name="value">We send in an object of type object</param>
        private void setDBValue(object value) {
            this._dbValue = value;
            // For values that DMConverter.ValueIsEmpty reports as empty, the control shows the
            // current time. ValueDB still returns the stored value until the user changes the
            // date.
            if (DMConverter.ValueIsEmpty(value)) {
                this.Value = DateTime.Now;
            } else {
                this.Value = DMConverter.ConvertToDateTime(this._dbValue);
            }
            // The flag must be reset after Value is assigned, because that assignment raises
            // OnValueChanged, which sets the flag.
            this._wasChanged = false;
        }
        
        /// <summary>
        /// Returns the stored DB value if the value was not changed,
        /// otherwise the "Value" property selected in the control.
        /// </summary>
        /// <returns></returns>
        private object getDBValue() {
            if (!this._wasChanged) {
                return this._dbValue;
            } else {
                return this.Value;
            }
        }

        /// <summary>
        /// Marks the value as changed.
        /// </summary>
        /// <param name="eventargs"></param>
        protected override void OnValueChanged(EventArgs eventargs) {
            base.OnValueChanged(eventargs);
            // Any change counts, including Value being assigned in code outside ValueDB. From then
            // on ValueDB returns the picker's DateTime.
            this._wasChanged = true;
        }

        public DMDateTimePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the value of DB.
        /// </summary>
        public object ValueDB
        {
            get { return this.getDBValue(); }
            set { this.setDBValue(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
