/*
 * A WinForms user control that lays out a caption label, an input area and a pair of apply/cancel
 * buttons, and runs an edit cycle for one value bound to a ValueController. Subclasses supply the
 * real input control through PlaceInputControl and override the GetValue, SetValue and read-only
 * hooks. A user edit calls ValueChanged, which marks the value edited and shows the buttons.
 * Enter, leaving the input or the apply button validates the value, lets Apply handlers accept or
 * reject it, and on success makes it the new original; Escape or the cancel button restores the
 * original.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public class InputValueCtrl : UserControl, IValueControllerListener
    {
        /// <summary>
        /// Subclasses set this while writing a value into their input control, so their change
        /// events do not count as a user edit.
        /// </summary>
        protected internal bool _ignoreValueChanged;
        /// <summary>
        /// True makes PlaceInputControl size this control to the input control's height; false
        /// stretches the input control to the panel height instead.
        /// </summary>
        internal bool HeigthGrowByControl { get; set; }
        public event EventHandler<BooleanEventArgs> Apply;
        public event EventHandler Cancel;
        
        private Control _inputControl;

        private bool _valueEdited;
        /// <summary>
        /// Value last loaded or applied; cancel restores it.
        /// </summary>
        private object _originalValue;
        /// <summary>
        /// Storage read by the base GetValue; subclasses that read from their input control do not
        /// use it.
        /// </summary>
        private object _currentValue;
        private bool _enableConfirm = true;

        private IContainer components;
        private Panel pnlCaption;
        private Label label1;
        private Panel pnlConfirm;
        private Panel pnlControl;
        internal VirtualButton virtualButtonCancel;
        internal VirtualButton virtualButtonApply;

        private ValueController _valueController;
        /// <summary>
        /// Assigning goes through SetValueController, which moves the listener registration and
        /// reloads the value.
        /// </summary>
        public ValueController Controller
        {
            get
            {
                return _valueController;
            }
            set
            {
                SetValueController(value);
            }
        }

        /// <summary>
        /// Hiding the confirm panel also stops SetValueEdited from toggling the buttons.
        /// </summary>
        public bool EnableConfirm
        {
            get
            {
                return _enableConfirm;
            }
            set
            {
                _enableConfirm = value;
                pnlConfirm.Visible = value;
            }
        }

        public bool ValueEdited
        {
            get
            {
                return _valueEdited;
            }
            set
            {
                SetValueEdited(value);
            }
        }

        public string Caption
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }

        public object Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        public bool ReadOnly
        {
            get
            {
                return GetReadOnly();
            }
            set
            {
                SetReadOnly(value);
            }
        }

        public object ValueOriginal
        {
            get
            {
                return _originalValue;
            }
        }

        /// <summary>
        /// Enter applies and Escape cancels only while an edit is pending, but both keys are
        /// swallowed in every case so the input control never receives them.
        /// </summary>
        private void C_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                if (ValueEdited == true)
                {
                    RaiseApplyEvent();
                }                
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                if(ValueEdited == true)
                {
                    RaiseCancelEvent();
                }
            }
        }

        /// <summary>
        /// If validation or an Apply handler refuses the edit, focus is pulled back so the
        /// unapplied value cannot be left behind.
        /// </summary>
        private void C_Leave(object sender, EventArgs e)
        {
            if (ValueEdited == true)
            {
                if (RaiseApplyEvent() == false)
                {
                    _inputControl.Focus();
                }
            }

        }

        /// <summary>
        /// A failed validation colours the caption red and returns false. Otherwise the handlers
        /// decide through e.Result, which starts as false, so with handlers attached nothing is
        /// committed unless one sets it true; with no handler the value is committed
        /// unconditionally. The base ValidateValue has already written the value to the controller
        /// before the handlers run.
        /// </summary>
        internal bool RaiseApplyEvent()
        {
            if (ValidateValue() == false)
            {
                label1.ForeColor = Color.Red;
                return false;
            }

            label1.ForeColor = SystemColors.ControlText;
            if (Apply != null)
            {
                BooleanEventArgs e = new BooleanEventArgs(false);
                Apply(this, e);
                if (e.Result == true)
                {
                    _originalValue = GetValue();
                    _currentValue = _originalValue;
                    ValueEdited = false;
                }
                return e.Result;
            }

            _originalValue = GetValue();
            _currentValue = _originalValue;
            ValueEdited = false;
            return true;
        }

        /// <summary>
        /// Handlers run before the restore, so they still see the edited value. Validating the
        /// restored value recomputes the caption colour and, through the base ValidateValue, writes
        /// it back to the controller.
        /// </summary>
        internal void RaiseCancelEvent()
        {
            Cancel?.Invoke(this, new EventArgs());
            SetValue(_originalValue);
            if (ValidateValue() == false)
            {
                label1.ForeColor = Color.Red;
            }
            else
            {
                label1.ForeColor = SystemColors.ControlText;
            }
            ValueEdited = false;
        }



        private void VirtualButtonApply_Click(object sender, System.EventArgs e)
        {
            RaiseApplyEvent();
        }

        private void VirtualButtonCancel_Click(object sender, System.EventArgs e)
        {
            RaiseCancelEvent();
        }

        /// <summary>
        /// Button visibility follows the flag only while the confirm panel is enabled.
        /// </summary>
        internal void SetValueEdited(bool value)
        {
            _valueEdited = value;

            if (EnableConfirm)
            {
                virtualButtonApply.Visible = _valueEdited;
                virtualButtonCancel.Visible = _valueEdited;
            }
        }

        internal void ValueChanged()
        {
            if (_ignoreValueChanged)
            {
                return;
            }

            ValueEdited = true;
        }

        /// <summary>
        /// Width is the measured text, truncated, plus the label's horizontal margin plus 6; for
        /// example, text 80.7 wide with a margin of 6 gives 80 + 6 + 6 = 92.
        /// </summary>
        internal int MeasureCaptionString()
        {
            using (Graphics g = this.CreateGraphics())
            {
                SizeF size = g.MeasureString(Caption, label1.Font);
                int w = (int)size.Width;
                w = w + label1.Margin.Horizontal + 6;
                return w;
            }
        }

        protected void AutoResizeCaption()
        {
            pnlCaption.Width = MeasureCaptionString();
        }

        /// <summary>
        /// The base control has no editable input, so it reports read-only and ignores SetReadOnly.
        /// </summary>
        protected virtual Boolean GetReadOnly()
        {
            return true;
        }

        protected virtual void SetReadOnly(Boolean value)
        {
        }

 
        /// <summary>
        /// If the controller reports an edit that was not submitted, the buttons stay visible. The
        /// flag is set before the value is loaded, and a guarded SetValue leaves it unchanged.
        /// </summary>
        public virtual void ResetValue()
        {
            if (Controller.ValueState == ValueControllerValueState.Err_EditValue_NotSubmitted)
            {
                SetValueEdited(true);
            }
            else
            {
                SetValueEdited(false);
            }
            Value = Controller.Value;
        }

        public void SetCaptionWidth(int value)
        {
            pnlCaption.Width = value;
        }

        /// <summary>
        /// Both fields are set, so a loaded value is not an edit and becomes the value that cancel
        /// restores.
        /// </summary>
        internal virtual void SetValue(object value)
        {
            _originalValue = value;
            _currentValue = value;
        }

        internal virtual object GetValue()
        {
            return _currentValue;
        }

        /// <summary>
        /// Writes the current value to the controller without validation; does nothing when there
        /// is no controller.
        /// </summary>
        public virtual void PushValue()
        {
            if (Controller == null)
            {
                return;
            }

            Controller.Value = Value;
        }

        

        /// <summary>
        /// Disposes any previous input control and fits the new one to the panel, less its margins
        /// and a 2-pixel border. The Leave and KeyDown handlers attached at the end feed this
        /// control into the apply/cancel cycle.
        /// </summary>
        internal virtual void PlaceInputControl(Control c)
        {
            if (_inputControl != null)
            {
                _inputControl.Dispose();
                pnlControl.Controls.Clear();
            }

            c.Width = pnlControl.Width - pnlControl.Margin.Horizontal - 2;
            if (HeigthGrowByControl)
            {
                Height = c.Height + pnlControl.Margin.Vertical + 2;
            }
            else
            {
                c.Height = pnlControl.Height - pnlControl.Margin.Vertical - 2;
                
                
                // on create control 
                virtualButtonApply.Height = c.Height;
                virtualButtonCancel.Height = c.Height;
            }

            pnlControl.Controls.Add(c);
            _inputControl = c;

            c.Location = new Point(1, 1);
            c.Anchor =  AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            c.Leave += C_Leave;
            c.KeyDown += C_KeyDown;

            
        }

        /// <summary>
        /// Every value passes when there is no controller. On success the value is also written to
        /// the controller, so a validation call commits the value there; the controller's message
        /// is discarded.
        /// </summary>
        internal virtual bool ValidateValue()
        {
            if (Controller == null)
            {                
                return true;
            }

            object v = GetValue();
            if (Controller.ValidateValue(v, out string msg) == false)
            {                
                return false;
            }

            Controller.Value = GetValue();
            return true;
        }

        
        /// <summary>
        /// The listener moves from the old controller to the new one, and null only detaches.
        /// AfterControllerSet runs before ResetValue so that subclass settings are in place for the
        /// first load.
        /// </summary>
        internal virtual void SetValueController(ValueController vc)
        {
            if (_valueController != null)
            {
                _valueController.RemoveListener(this);
            }
            _valueController = vc;

            if (_valueController == null)
            {
                return;
            }
            Caption = _valueController.Field.Caption;

            _valueController.AddListener(this);

            AfterControllerSet();

            ResetValue();
        }

        internal virtual void AfterControllerSet()
        {
            
        }

        public InputValueCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removing the listener stops the controller from keeping a reference to the disposed
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _valueController != null)
            {
                _valueController.RemoveListener(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlCaption docks left and pnlConfirm docks right, and pnlControl fills the space that
        /// remains between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlCaption = new Panel();
            this.label1 = new Label();
            this.pnlConfirm = new Panel();
            this.pnlControl = new Panel();
            this.virtualButtonCancel = new VirtualButton();
            this.virtualButtonApply = new VirtualButton();
            this.pnlCaption.SuspendLayout();
            this.pnlConfirm.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCaption
            // 
            this.pnlCaption.Controls.Add(this.label1);
            this.pnlCaption.Dock = DockStyle.Left;
            this.pnlCaption.Location = new Point(0, 0);
            this.pnlCaption.Name = "pnlCaption";
            this.pnlCaption.Size = new Size(93, 27);
            this.pnlCaption.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Location = new Point(1, 1);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pnlConfirm
            // 
            this.pnlConfirm.Controls.Add(this.virtualButtonCancel);
            this.pnlConfirm.Controls.Add(this.virtualButtonApply);
            this.pnlConfirm.Dock = DockStyle.Right;
            this.pnlConfirm.Location = new Point(372, 0);
            this.pnlConfirm.Name = "pnlConfirm";
            this.pnlConfirm.Size = new Size(56, 27);
            this.pnlConfirm.TabIndex = 1;
            // 
            // pnlControl
            // 
            this.pnlControl.Dock = DockStyle.Fill;
            this.pnlControl.Location = new Point(93, 0);
            this.pnlControl.Name = "pnlControl";
            this.pnlControl.Size = new Size(279, 27);
            this.pnlControl.TabIndex = 2;
            // 
            // virtualButtonCancel
            // 
            this.virtualButtonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.virtualButtonCancel.AutoWidth = false;
            this.virtualButtonCancel.Checked = false;
            this.virtualButtonCancel.ContentAlignment = ContentAlignment.MiddleCenter;
            this.virtualButtonCancel.Image = WeldaRel.Properties.Resources.delete2;
            this.virtualButtonCancel.ImageFixedSize = true;
            this.virtualButtonCancel.Location = new Point(30, 1);
            this.virtualButtonCancel.Name = "virtualButtonCancel";
            this.virtualButtonCancel.NormalAsLabel = false;
            this.virtualButtonCancel.SelectedFrameColor = SystemColors.WindowText;
            this.virtualButtonCancel.Size = new Size(25, 25);
            this.virtualButtonCancel.TabIndex = 1;
            this.virtualButtonCancel.UseChecking = false;
            this.virtualButtonCancel.Click += new EventHandler(this.VirtualButtonCancel_Click);
            // 
            // virtualButtonApply
            // 
            this.virtualButtonApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.virtualButtonApply.AutoWidth = false;
            this.virtualButtonApply.Checked = false;
            this.virtualButtonApply.ContentAlignment = ContentAlignment.MiddleCenter;
            this.virtualButtonApply.Image = WeldaRel.Properties.Resources.check2;
            this.virtualButtonApply.ImageFixedSize = true;
            this.virtualButtonApply.Location = new Point(2, 1);
            this.virtualButtonApply.Name = "virtualButtonApply";
            this.virtualButtonApply.NormalAsLabel = false;
            this.virtualButtonApply.SelectedFrameColor = SystemColors.WindowText;
            this.virtualButtonApply.Size = new Size(25, 25);
            this.virtualButtonApply.TabIndex = 0;
            this.virtualButtonApply.UseChecking = false;
            this.virtualButtonApply.Click += new EventHandler(this.VirtualButtonApply_Click);
            // 
            // InputValueCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlControl);
            this.Controls.Add(this.pnlConfirm);
            this.Controls.Add(this.pnlCaption);
            this.Name = "InputValueCtrl";
            this.Size = new Size(428, 27);
            this.pnlCaption.ResumeLayout(false);
            this.pnlConfirm.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
