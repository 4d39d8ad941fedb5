using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Base of the editors AutoEditor lays out: a caption at the left and the editing control from
    /// LeftEditControlPosition on. Value shows and commits a value, SetProposedValue only shows it,
    /// and IsEdited tells whether what is shown differs from the committed value. Enter posts an
    /// edited value through OnPost and moves on, Escape brings the committed value back, and with
    /// AutoPost an edited value is posted when the focus leaves the editor.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class HolderEditCtrl : UserControl, IControlHolder
    {
        private const int cSpace = 3;

        private IContainer components;
        private readonly Label _captionLabel;
        private readonly Control _hostedControl;
        private readonly ToolTip _toolTip;

        private string _dataPropertyName = string.Empty;
        private string _keyDataPropertyName = string.Empty;
        private string _format = string.Empty;
        private string _errorMessage = string.Empty;
        private object _valueOriginal;
        private bool _readOnly;
        private bool _locked;
        private bool _hidden;
        private int _leftEditControlPosition = 120;
        private int _displayIndex;
        private DMControlEditType _editorType = DMControlEditType.unkown;
        private GradientColorSet _colorSet;
        private Control _ownerControl;
        private bool _autoPost;
        private bool _autoFitHostedControl = true;

        public event EventHandler<DMBoolEventArgs> OnPost;
        public event EventHandler OnPostSuccess;
        public event EventHandler OnPostError;
        public event EventHandler OnCancel;
        public event EventHandler OnNext;

        protected HolderEditCtrl(Control hostedControl)
        {
            components = new Container();
            _toolTip = new ToolTip(components);
            _captionLabel = new Label();
            _captionLabel.AutoEllipsis = true;
            _hostedControl = hostedControl;
            _hostedControl.KeyDown += hostedControl_KeyDown;
            SuspendLayout();
            Controls.Add(_hostedControl);
            Controls.Add(_captionLabel);
            Margin = new Padding(cSpace, 0, cSpace, 0);
            Size = new Size(300, _hostedControl.Height + cSpace * 2);
            ResumeLayout(false);
            commitValue();
        }

        /// <summary>
        /// The editor's value as it stands; DBNull.Value when it is empty.
        /// </summary>
        protected abstract object getValue();

        /// <summary>
        /// Shows the value in the editor without committing it.
        /// </summary>
        protected abstract void setValue(object value);

        protected abstract void setHostedReadOnly(bool value);

        /// <summary>
        /// True for editors that take Enter themselves; they post on Ctrl+Enter.
        /// </summary>
        protected virtual bool hostedAcceptsReturn
        {
            get { return false; }
        }

        /// <summary>
        /// True for editors that take the whole height of the holder.
        /// </summary>
        protected virtual bool hostedFillsHeight
        {
            get { return false; }
        }

        protected virtual void commitValue()
        {
            _valueOriginal = getValue();
        }

        protected virtual void revertValue()
        {
            setValue(_valueOriginal);
        }

        /// <summary>
        /// The value as text, through Format when the value can be formatted.
        /// </summary>
        protected string formatValue(object value)
        {
            if (DMConverter.ValueIsEmpty(value))
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(_format))
            {
                return formattable.ToString(_format, CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public string DataPropertyName
        {
            get { return _dataPropertyName; }
            set { _dataPropertyName = value ?? string.Empty; }
        }

        public string KeyDataPropertyName
        {
            get { return _keyDataPropertyName; }
            set { _keyDataPropertyName = value ?? string.Empty; }
        }

        public string Caption
        {
            get { return _captionLabel.Text; }
            set { _captionLabel.Text = value; }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                setHostedReadOnly(_readOnly || _locked);
            }
        }

        /// <summary>
        /// Locked by the program rather than by the user; either one makes the editor read-only.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                setHostedReadOnly(_readOnly || _locked);
            }
        }

        /// <summary>
        /// Hidden by the user's choice; the owner turns it into Visible.
        /// </summary>
        public bool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        public object Value
        {
            get { return getValue(); }
            set
            {
                setValue(value);
                commitValue();
            }
        }

        public object ValueOriginal
        {
            get { return _valueOriginal; }
        }

        public virtual string FormattedDisplayValue
        {
            get { return formatValue(getValue()); }
        }

        /// <summary>
        /// A message makes the caption red and shows as the tooltip of the holder; an empty one
        /// clears both.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value ?? string.Empty;
                _toolTip.SetToolTip(_captionLabel, _errorMessage);
                _toolTip.SetToolTip(_hostedControl, _errorMessage);
                applyCaptionColor();
            }
        }

        public virtual string Format
        {
            get { return _format; }
            set { _format = value ?? string.Empty; }
        }

        public virtual bool IsEdited
        {
            get { return !valuesEqual(getValue(), _valueOriginal); }
        }

        public Control HostedControl
        {
            get { return _hostedControl; }
        }

        public Control Control
        {
            get { return this; }
        }

        public int LeftEditControlPosition
        {
            get { return _leftEditControlPosition; }
            set
            {
                _leftEditControlPosition = Math.Max(value, cSpace);
                PerformLayout();
            }
        }

        public int DisplayIndex
        {
            get { return _displayIndex; }
            set { _displayIndex = value; }
        }

        /// <summary>
        /// Where the editor would start for the whole caption to show.
        /// </summary>
        public int GetPreferedLeftControlPosition()
        {
            return TextRenderer.MeasureText(Caption ?? string.Empty, _captionLabel.Font).Width + cSpace * 3;
        }

        public void SetProposedValue(object value)
        {
            setValue(value);
        }

        public virtual void SetInfo(DataColumnInfo value)
        {
            Caption = value.Caption;
            DataPropertyName = value.ColumnName;
            KeyDataPropertyName = string.IsNullOrEmpty(value.KeyValueColumn) ? value.ColumnName : value.KeyValueColumn;
            Format = value.Format;
            Hidden = !value.Visible;
            if (value.DefaultWidth > 0)
            {
                Width = value.DefaultWidth;
            }
            if (value.ControlHeight > 0)
            {
                Height = value.ControlHeight;
            }
        }

        public void SetEmptyValue()
        {
            Value = DBNull.Value;
        }

        public DMControlEditType EditorType
        {
            get { return _editorType; }
            set { _editorType = value; }
        }

        /// <summary>
        /// The holder takes FormColor as background and the unselected text colour for its
        /// caption; null brings the default look back.
        /// </summary>
        public GradientColorSet ColorSet
        {
            get { return _colorSet; }
            set
            {
                _colorSet = value;
                if (_colorSet == null)
                {
                    ResetBackColor();
                }
                else
                {
                    BackColor = _colorSet.FormColor;
                }
                applyCaptionColor();
            }
        }

        public Control OwnerControl
        {
            get { return _ownerControl; }
            set { _ownerControl = value; }
        }

        public bool AutoPost
        {
            get { return _autoPost; }
            set { _autoPost = value; }
        }

        /// <summary>
        /// When true the editor stretches to the right edge of the holder; otherwise it keeps its
        /// own width.
        /// </summary>
        public bool AutoFitHostedControl
        {
            get { return _autoFitHostedControl; }
            set
            {
                _autoFitHostedControl = value;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            layoutControls();
        }

        protected virtual void layoutControls()
        {
            Size client = ClientSize;
            int left = _leftEditControlPosition;
            _captionLabel.TextAlign = hostedFillsHeight ? ContentAlignment.TopLeft : ContentAlignment.MiddleLeft;
            _captionLabel.Bounds = new Rectangle(cSpace, hostedFillsHeight ? cSpace : 0, Math.Max(left - cSpace * 2, 0), hostedFillsHeight ? client.Height - cSpace : client.Height);

            int width = _autoFitHostedControl ? client.Width - left - cSpace : _hostedControl.Width;
            if (hostedFillsHeight)
            {
                _hostedControl.Bounds = new Rectangle(left, cSpace, Math.Max(width, 0), Math.Max(client.Height - cSpace * 2, 0));
            }
            else
            {
                _hostedControl.Bounds = new Rectangle(left, (client.Height - _hostedControl.Height) / 2, Math.Max(width, 0), _hostedControl.Height);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (_autoPost && IsEdited)
            {
                post();
            }
        }

        /// <summary>
        /// Handlers of OnPost may refuse the value by setting Result to false; an accepted value
        /// becomes the committed one.
        /// </summary>
        private bool post()
        {
            DMBoolEventArgs args = new DMBoolEventArgs(true);
            OnPost?.Invoke(this, args);
            if (args.Result)
            {
                commitValue();
                OnPostSuccess?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnPostError?.Invoke(this, EventArgs.Empty);
            }
            return args.Result;
        }

        private void hostedControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && IsEdited)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                revertValue();
                OnCancel?.Invoke(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.Enter && (!hostedAcceptsReturn || e.Control))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                if (!IsEdited || post())
                {
                    OnNext?.Invoke(this, EventArgs.Empty);
                    Parent?.SelectNextControl(this, true, true, true, true);
                }
            }
        }

        private void applyCaptionColor()
        {
            if (_errorMessage.Length > 0)
            {
                _captionLabel.ForeColor = Color.Red;
            }
            else if (_colorSet != null)
            {
                _captionLabel.ForeColor = _colorSet.UnselectedColorText;
            }
            else
            {
                _captionLabel.ResetForeColor();
            }
        }

        /// <summary>
        /// Empty values are all alike; values that convert are compared as text, so 1 and 1.0
        /// are the same value.
        /// </summary>
        private static bool valuesEqual(object first, object second)
        {
            bool firstEmpty = DMConverter.ValueIsEmpty(first);
            bool secondEmpty = DMConverter.ValueIsEmpty(second);
            if (firstEmpty || secondEmpty)
            {
                return firstEmpty && secondEmpty;
            }
            if (first.Equals(second))
            {
                return true;
            }
            if (first is IConvertible && second is IConvertible)
            {
                return Convert.ToString(first, CultureInfo.InvariantCulture) == Convert.ToString(second, CultureInfo.InvariantCulture);
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
