/*
 * Edits one DateTime through two pickers, one for the calendar date and one for the time of day,
 * and exposes them as a single Value. Setting Value pushes the same DateTime into both pickers.
 * Reading it rebuilds the DateTime from the date picker's date plus, when UseTime is on, the time
 * picker's clock fields. A change in either picker raises this control's ValueChanged, and a key
 * press in either picker raises its KeyDown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
    public class DateTimeEditor : UserControl
    {
        private IContainer components;
        private DateTimePicker dateTimePickerDate;
        private DateTimePicker dateTimePickerTime;
        private bool useTime;

        public event EventHandler ValueChanged;

        public DateTimeEditor()
        {
            InitializeComponent();

            // Runs before any caller can subscribe, so the ValueChanged raised here reaches no
            // handler.
            SetValue(DateTime.Now);
            SetUseTime(true);

            dateTimePickerDate.KeyDown += DateTimePickerDate_KeyDown;
            dateTimePickerTime.KeyDown += DateTimePickerDate_KeyDown;
        }

        private void DateTimePickerDate_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        public bool UseTime
        {
            get { return useTime; }
            set { SetUseTime(value); }
        }

        public DateTime Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        public bool ReadOnly
        {
            get { return GetReadOnly(); }
            set { SetReadOnly(value); }
        }

        private void SetValue(DateTime value)
        {
            DistributeValue(value);
        }

        private void DistributeValue(DateTime value)
        {
            dateTimePickerDate.Value = value;
            dateTimePickerTime.Value = value;
        }

        private void SetUseTime(bool value)
        {
            useTime = value;
            dateTimePickerTime.Visible = value;
            // When we show the time the textbox should accommodate it
            int val = 0;
            if (value)
            {
                val = dateTimePickerTime.Right + 1;
            }
            else
            {
                val = dateTimePickerDate.Right + 1;
            }

            MinimumSize = new Size(val, dateTimePickerDate.Height + 2);
        }

        private void SetReadOnly(bool value)
        {
            dateTimePickerDate.Enabled = !value;
            // The time picker mirrors the date picker, so GetReadOnly only needs to check the date
            // picker.
            dateTimePickerTime.Enabled = dateTimePickerDate.Enabled;
        }

        private bool GetReadOnly()
        {
            return !dateTimePickerDate.Enabled;
        }

        private DateTime GetValue()
        {
            DateTime retVal = dateTimePickerDate.Value.Date;

            // Milliseconds are never carried over, and with UseTime off the result is midnight of
            // the picked date.
            if (UseTime)
            {
                retVal = retVal.AddHours(dateTimePickerTime.Value.Hour);
                retVal = retVal.AddMinutes(dateTimePickerTime.Value.Minute);
                retVal = retVal.AddSeconds(dateTimePickerTime.Value.Second);
            }

            return retVal;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            dateTimePickerDate = new DateTimePicker();
            dateTimePickerTime = new DateTimePicker();

            SuspendLayout();

            dateTimePickerDate.Location = new Point(1, 1);
            dateTimePickerDate.Name = "dateTimePickerDate";
            dateTimePickerDate.Size = new Size(145, 20);
            dateTimePickerDate.TabIndex = 0;
            dateTimePickerDate.ValueChanged += new EventHandler(DateTimePickerDate_ValueChanged);

            dateTimePickerTime.Format = DateTimePickerFormat.Time;
            dateTimePickerTime.Location = new Point(154, 1);
            dateTimePickerTime.Name = "dateTimePickerTime";
            dateTimePickerTime.ShowUpDown = true;
            dateTimePickerTime.Size = new Size(72, 20);
            dateTimePickerTime.TabIndex = 1;
            dateTimePickerTime.ValueChanged += new EventHandler(DateTimePickerDate_ValueChanged);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dateTimePickerTime);
            Controls.Add(dateTimePickerDate);
            Margin = new Padding(1);
            Name = "DateTimeEditor";
            Size = new Size(229, 24);

            ResumeLayout(false);
        }

        private void DateTimePickerDate_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(this, new EventArgs());
        }
    }
}
