/*
 * Shows one ValueController as a caption label beside a TextBoxAction that displays the
 * controller's DisplayValue. SetValueController binds a controller, decides from its Field which
 * action buttons are enabled, and fills both controls; Refresh later re-reads DisplayValue. The
 * select button hands the controller to the AppManager reached through Field.FieldSet and
 * refreshes only when that call returns true. The dismiss button asks for confirmation before
 * calling DismissValue. Height follows the text box plus vertical padding, and entering the
 * control moves focus into the text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using WeldaRel.Properties;

namespace WeldaRel
{
    public class ValueControllerEditor : UserControl
    {
        /// <summary>
        /// The bound controller. It is null until SetValueController receives a non-null value, and
        /// every handler returns early while it is null.
        /// </summary>
        private ValueController _vc;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBoxAction textBoxAction1;

        public ValueControllerEditor()
        {
            InitializeComponent();

            // This is set after InitializeComponent because the designer code sets
            // AllowContentCopy to false.
            textBoxAction1.AllowContentCopy = true;
           
        }

        /// <summary>
        /// Returns the width the caption needs: the measured text width plus the label's horizontal
        /// margin plus this control's horizontal padding. For example, a caption measuring 60 px
        /// with label margins totalling 6 and the designer padding of 3 on each side gives 72.
        /// </summary>
        public int GetCaptionWidth()
        {
            return TextRenderer.MeasureText(label1.Text, label1.Font).Width + label1.Margin.Horizontal + Padding.Horizontal;
        }

        public Label Label
        {
            get { return label1; }
        }

        public TextBoxAction TextBoxAction
        {
            get { return textBoxAction1; }
        }

        public ValueController Controller
        {
            get { return _vc; }
        }

        /// <summary>
        /// Any previous binding is cleared first, so passing null leaves an empty label, an empty
        /// text box and no controller. Only an editable Field enables the select button, and in
        /// that case the create button is always turned off. For a read-only field only AllowSelect
        /// is changed, so AllowDismiss keeps whatever value it had before.
        /// </summary>
        public void SetValueController(ValueController vc)
        {
            if (_vc != null)
            {
                _vc = null;
                label1.Text = string.Empty;
                textBoxAction1.Text = string.Empty;
            }

            if (vc == null) return;

            _vc = vc;

            if (_vc.Field.Editable)
            {
                textBoxAction1.AllowSelect = true;
                textBoxAction1.AllowCreate = false;
                textBoxAction1.AllowDismiss = _vc.Field.AllowDismiss;
            }
            else
            {
                textBoxAction1.AllowSelect = false;
            }
            

            label1.Text = _vc.Caption;
            textBoxAction1.Text = _vc.DisplayValue;
        }

        /// <summary>
        /// Re-reads DisplayValue so that changes made through the dialog or DismissValue are shown,
        /// then repaints.
        /// </summary>
        public override void Refresh()
        {
            if (_vc == null)
                textBoxAction1.Text = string.Empty;
            else
                textBoxAction1.Text = _vc.DisplayValue;
            
            base.Refresh();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize resets the height to the text box height plus top and bottom padding,
            // e.g. 20 + 6 = 26 with the designer sizes.
            Height = textBoxAction1.Height + Padding.Vertical;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Forwards focus so that tabbing into the editor lands in the text box rather than on
            // the UserControl.
            textBoxAction1.Focus();
        }

        private void textBoxAction1_ButtonSelectClick(object sender, EventArgs e)
        {
            if (_vc == null) return;
            
            // The display is refreshed only when the application manager's dialog call returns
            // true.
            if (_vc.Field.FieldSet.AppManager.ExecuteValueControllerDialog(_vc))
                Refresh();


        }

        private void textBoxAction1_ButtonCreateClick(object sender, EventArgs e)
        {
        }

        private void textBoxAction1_ButtonDismissClick(object sender, EventArgs e)
        {
            if (_vc == null) return;

            // Clearing needs the user's OK; Cancel or closing the box leaves the value untouched.
            if (MessageBox.Show(Resources.strClearFieldQuestion, Resources.strConfirmRequied, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                _vc.DismissValue();
                Refresh();
            }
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
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAction1 = new TextBoxAction();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // textBoxAction1
            // 
            this.textBoxAction1.AllowContentCopy = false;
            this.textBoxAction1.AllowCreate = false;
            this.textBoxAction1.AllowDismiss = false;
            this.textBoxAction1.AllowSelect = true;
            this.textBoxAction1.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxAction1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxAction1.DrawAsTextBox = false;
            this.textBoxAction1.EnableHotKeys = false;
            this.textBoxAction1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxAction1.Location = new System.Drawing.Point(103, 3);
            this.textBoxAction1.Name = "textBoxAction1";
            this.textBoxAction1.Size = new System.Drawing.Size(338, 20);
            this.textBoxAction1.TabIndex = 1;
            this.textBoxAction1.Text = "textBoxAction1";
            this.textBoxAction1.ButtonSelectClick += new System.EventHandler(this.textBoxAction1_ButtonSelectClick);
            this.textBoxAction1.ButtonCreateClick += new System.EventHandler(this.textBoxAction1_ButtonCreateClick);
            this.textBoxAction1.ButtonDismissClick += new System.EventHandler(this.textBoxAction1_ButtonDismissClick);
            // 
            // ValueControllerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxAction1);
            this.Controls.Add(this.label1);
            this.Name = "ValueControllerEditor";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(444, 28);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
