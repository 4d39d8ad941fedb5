/*
 * Edits a boolean through a Yes and a No radio button kept in opposite states. Setting Value from
 * code updates both buttons under the _ignoreCheckChangeEvent guard, so ValueChanged is raised
 * only for changes made through the buttons. ReadOnly disables both buttons, and reading it back
 * checks the Yes button's Enabled state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
    public class YesNoEditor : UserControl
    {
        private bool _value;
        private bool _ignoreCheckChangeEvent;

        private System.ComponentModel.IContainer components;
        private RadioButton radioButtonYes;
        private RadioButton radioButtonNo;

        void SetValue(bool value)
        {
            _value = value;

            // The guard stops both CheckedChanged handlers from treating these assignments as user
            // input. It is cleared afterwards so that later clicks are handled.
            _ignoreCheckChangeEvent = true;
            radioButtonYes.Checked = _value;
            radioButtonNo.Checked = !_value;
            _ignoreCheckChangeEvent = false;
        }

        bool GetReadOnly()
        {
            // SetReadOnly sets both buttons together, so the Yes button stands for both.
            return !radioButtonYes.Enabled;
        }

        void SetReadOnly(bool value)
        {
            radioButtonNo.Enabled = !value;
            radioButtonYes.Enabled = !value;
        }

        public YesNoEditor()
        {
            InitializeComponent();
        }

        public event EventHandler ValueChanged;

        private void RadioButtonYes_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreCheckChangeEvent) return;

            _value = radioButtonYes.Checked;
            // The No button is set to the opposite state as well; _value already matches the Yes
            // state.
            radioButtonNo.Checked = !radioButtonYes.Checked;

            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        private void RadioButtonNo_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreCheckChangeEvent) return;

            // Yes means true, so the value is the inverse of the No button.
            _value = !radioButtonNo.Checked;
            radioButtonYes.Checked = !radioButtonNo.Checked;


            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        public bool Value
        {
            get { return _value; }
            set { SetValue(value); }
        }

        public bool ReadOnly
        {
            get { return GetReadOnly(); }
            set { SetReadOnly(value); }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.radioButtonYes = new System.Windows.Forms.RadioButton();
            this.radioButtonNo = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonYes
            // 
            this.radioButtonYes.AutoSize = true;
            this.radioButtonYes.Location = new System.Drawing.Point(3, 3);
            this.radioButtonYes.Name = "radioButtonYes";
            this.radioButtonYes.Size = new System.Drawing.Size(62, 24);
            this.radioButtonYes.TabIndex = 0;
            this.radioButtonYes.TabStop = true;
            this.radioButtonYes.Text = "Yes";
            this.radioButtonYes.UseVisualStyleBackColor = true;
            this.radioButtonYes.CheckedChanged += new System.EventHandler(this.RadioButtonYes_CheckedChanged);
            // 
            // radioButtonNo
            // 
            this.radioButtonNo.AutoSize = true;
            this.radioButtonNo.Location = new System.Drawing.Point(111, 3);
            this.radioButtonNo.Name = "radioButtonNo";
            this.radioButtonNo.Size = new System.Drawing.Size(54, 24);
            this.radioButtonNo.TabIndex = 1;
            this.radioButtonNo.TabStop = true;
            this.radioButtonNo.Text = "No";
            this.radioButtonNo.UseVisualStyleBackColor = true;
            this.radioButtonNo.CheckedChanged += new System.EventHandler(this.RadioButtonNo_CheckedChanged);
            // 
            // YesNoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonNo);
            this.Controls.Add(this.radioButtonYes);
            this.Name = "YesNoEditor";
            this.Size = new System.Drawing.Size(197, 32);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
