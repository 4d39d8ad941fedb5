/*
 * A text box that keeps a running log: each AddMessage call wraps the text in a LogRow stamped
 * with the current time, stores it in an in-memory list and appends its "time: message" form on a
 * new line. It then moves the caret near the end and repaints at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanbeVex
{
    public class DMLogTextBox : TextBox
    {
        private IContainer components;
        /// <summary>
        /// Holds one LogRow per AddMessage call, in call order.
        /// </summary>
        List<LogRow> _lst = new List<LogRow>();

        public DMLogTextBox()
        {
            InitializeComponent();
        }

        public void AddMessage(string value)
        {
            LogRow row = new LogRow(value);
            this._lst.Add(row);
            // The newline goes before the row, so when the box starts empty the first message sits
            // below an empty first line.
            this.AppendText(Environment.NewLine);
            this.AppendText(row.ToString());
            if (this.Text.Length > 0)
            {
                // The caret lands before the last character, which is the final character of the
                // newest message.
                this.SelectionStart = this.Text.Length - 1;
            }
            // Forces an immediate repaint, so the new line shows before the message loop next
            // runs.
            this.Refresh();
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

    class LogRow
    {
        DateTime _moment;
        string _message;

        public LogRow(string value)
        {
            this._moment = DateTime.Now;
            this._message = value;
        }

        public override string ToString()
        {
            // ToShortTimeString follows the current culture's short time pattern and drops
            // seconds, e.g. "14:05: Started".
            return this._moment.ToShortTimeString() + ": " + this._message;
        }

        public DateTime Moment
        {
            get { return this._moment; }
        }

        public string Message
        {
            get { return this._message; }
        }
    }
}
