using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits one filter token: the condition method and the value editors of a variant. A token
    /// held by a builder takes each change at once (Enter, leaving the editor, a choice made) and
    /// is removed with the cross button; a new token takes the values on
    /// ApplyTokenConditionValue, and Enter raises Confirm.
    /// </summary>
    public abstract partial class DataFieldFilterTokenEditControl : UserControl
    {
        private const int METHOD_WIDTH = 130;
        private const int METHOD_WIDTH_SHORT = 58;

        private TokenBase _token;
        private bool _shortMethodDisplay;
        private bool _loading;
        private bool _edited;

        protected DataFieldFilterTokenEditControl()
        {
            InitializeComponent();
        }

        public event EventHandler Confirm;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TokenBase Token
        {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
                LoadToken();
            }
        }

        [DefaultValue(false)]
        public bool ShortMethodDisplay
        {
            get
            {
                return _shortMethodDisplay;
            }
            set
            {
                _shortMethodDisplay = value;
                cmbMethod.Width = value ? METHOD_WIDTH_SHORT : METHOD_WIDTH;
                FillMethods();
            }
        }

        /// <summary>
        /// Writes the chosen method and the typed values into the token.
        /// </summary>
        public void ApplyTokenConditionValue()
        {
            if (_token == null)
            {
                return;
            }
            _token.Method = SelectedMethod;
            WriteTokenValues();
        }

        protected Panel ValuePanel
        {
            get { return pnlValue; }
        }

        protected TokenMethod SelectedMethod
        {
            get
            {
                MethodItem item = cmbMethod.SelectedItem as MethodItem;
                return item == null ? _token.Method : item.Method;
            }
        }

        protected bool IsHeldByBuilder
        {
            get { return _token != null && _token.Builder != null; }
        }

        protected abstract void ReadTokenValues();

        protected abstract void WriteTokenValues();

        /// <summary>
        /// Shows the value editors the method needs: none for IsEmpty and NotEmpty, a range for
        /// Between.
        /// </summary>
        protected abstract void ResetValueEditors(TokenMethod method);

        protected static bool MethodNeedsValue(TokenMethod method)
        {
            return method != TokenMethod.IsEmpty && method != TokenMethod.NotEmpty;
        }

        /// <summary>
        /// Places a from-to pair across the value panel: both halves for Between, the first
        /// editor alone otherwise.
        /// </summary>
        protected void LayoutRange(Control from, Label dash, Control to, TokenMethod method)
        {
            bool needsValue = MethodNeedsValue(method);
            bool between = method == TokenMethod.Between;
            System.Drawing.Rectangle area = pnlValue.DisplayRectangle;
            int top = area.Top + Math.Max(0, (area.Height - from.Height) / 2);
            int left = area.Left;
            int width = area.Width;
            from.Visible = needsValue;
            dash.Visible = between;
            to.Visible = between;
            if (between)
            {
                int half = Math.Max(20, (width - dash.Width) / 2);
                from.SetBounds(left, top, half, from.Height);
                dash.SetBounds(left + half, top, dash.Width, from.Height);
                to.SetBounds(left + half + dash.Width, top, Math.Max(20, width - half - dash.Width), to.Height);
            }
            else
            {
                from.SetBounds(left, top, Math.Max(20, width), from.Height);
            }
        }

        /// <summary>
        /// Variants call this when the user changed a value; a token held by a builder takes it
        /// when the user leaves the editor.
        /// </summary>
        protected void ValueEdited()
        {
            if (!_loading)
            {
                _edited = true;
            }
        }

        /// <summary>
        /// Gives a builder's token the edited values; the builder hears of it after the current
        /// event, as it may rebuild the panel holding this editor.
        /// </summary>
        protected void CommitValue()
        {
            if (_loading || !IsHeldByBuilder)
            {
                return;
            }
            _edited = false;
            ApplyTokenConditionValue();
            TokenBase token = _token;
            RunAfterEvent(token.RaiseChanged);
        }

        /// <summary>
        /// Enter takes the value (or confirms a new token), Escape brings back the token's values.
        /// </summary>
        protected void ValueEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                if (_token == null)
                {
                    return;
                }
                if (IsHeldByBuilder)
                {
                    CommitValue();
                }
                else
                {
                    ApplyTokenConditionValue();
                    RunAfterEvent(() => Confirm?.Invoke(this, EventArgs.Empty));
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                LoadToken();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (_edited)
            {
                CommitValue();
            }
        }

        private void RunAfterEvent(Action action)
        {
            if (IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void LoadToken()
        {
            _loading = true;
            try
            {
                FillMethods();
                btnRemove.Visible = IsHeldByBuilder;
                if (_token != null)
                {
                    toolTip1.SetToolTip(cmbMethod, _token.Field.Caption);
                    ReadTokenValues();
                    ResetValueEditors(_token.Method);
                }
                _edited = false;
            }
            finally
            {
                _loading = false;
            }
        }

        private void FillMethods()
        {
            bool loading = _loading;
            _loading = true;
            cmbMethod.Items.Clear();
            if (_token != null)
            {
                foreach (TokenMethod method in _token.GetAvailableMethods())
                {
                    MethodItem item = new MethodItem(method, _token.GetMethodCaption(method, _shortMethodDisplay));
                    cmbMethod.Items.Add(item);
                    if (method == _token.Method)
                    {
                        cmbMethod.SelectedItem = item;
                    }
                }
                cmbMethod.Enabled = cmbMethod.Items.Count > 1;
            }
            _loading = loading;
        }

        private void cmbMethod_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_token == null)
            {
                return;
            }
            ResetValueEditors(SelectedMethod);
            ValueEdited();
            if (IsHeldByBuilder && (!MethodNeedsValue(SelectedMethod) || !MethodNeedsValue(_token.Method)))
            {
                CommitValue();
            }
        }

        private void cmbMethod_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                ValueEditor_KeyDown(sender, e);
            }
        }

        private void pnlValue_Resize(object sender, EventArgs e)
        {
            if (_token != null)
            {
                ResetValueEditors(SelectedMethod);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (!IsHeldByBuilder)
            {
                return;
            }
            TokenBase token = _token;
            DataFieldsFilterBuilder builder = token.Builder;
            RunAfterEvent(() => builder.RemoveToken(token));
        }

        private class MethodItem
        {
            public MethodItem(TokenMethod method, string caption)
            {
                Method = method;
                Caption = caption;
            }

            public TokenMethod Method { get; }

            public string Caption { get; }

            public override string ToString()
            {
                return Caption;
            }
        }
    }
}
