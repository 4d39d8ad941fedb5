using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// The values of a controller set as a form: inputs of ElementWidth side by side, wrapping to
    /// the next line when the row is full. A field marked Separate starts a new line, unless such
    /// fields are left out (SeparateFieldsIgnore). Each input writes its value to its controller
    /// when the user leaves it.
    /// </summary>
    public partial class ValuesControllerBrowser : UserControl, IValuesControllerEditor
    {
        private ValueControllerSet _set;
        private readonly List<InputValueCtrl> _inputs = new List<InputValueCtrl>();
        private int _elementWidth = 400;

        public ValuesControllerBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Leaves out the fields that are edited in a place of their own.
        /// </summary>
        [DefaultValue(false)]
        public bool SeparateFieldsIgnore { get; set; }

        [DefaultValue(400)]
        public int ElementWidth
        {
            get
            {
                return _elementWidth;
            }
            set
            {
                _elementWidth = Math.Max(100, value);
                foreach (InputValueCtrl input in _inputs)
                {
                    input.Width = _elementWidth;
                }
            }
        }

        public void SetValuesController(ValueControllerSet value)
        {
            flpInputs.SuspendLayout();
            foreach (InputValueCtrl input in _inputs)
            {
                flpInputs.Controls.Remove(input);
                input.Controller = null;
                input.Dispose();
            }
            _inputs.Clear();
            _set = value;
            if (_set != null)
            {
                int captionWidth = 0;
                foreach (ValueController vc in _set.GetVisibleControllers(SeparateFieldsIgnore))
                {
                    InputValueCtrl input = InputUtils.ProduceInputControl(vc);
                    input.Width = _elementWidth;
                    input.Margin = new Padding(3, 1, 12, 1);
                    input.ReadOnly = vc.State == ValueControllerState.ReadOnly;
                    if (!SeparateFieldsIgnore && vc.Field.Separate && _inputs.Count > 0)
                    {
                        flpInputs.SetFlowBreak(_inputs[_inputs.Count - 1], true);
                    }
                    toolTip1.SetToolTip(input, vc.Description);
                    captionWidth = Math.Max(captionWidth, input.MeasureCaptionString());
                    _inputs.Add(input);
                    flpInputs.Controls.Add(input);
                }
                captionWidth = Math.Min(captionWidth, _elementWidth / 2);
                foreach (InputValueCtrl input in _inputs)
                {
                    input.SetCaptionWidth(captionWidth);
                }
            }
            flpInputs.ResumeLayout();
        }

        /// <summary>
        /// Shows the controllers' current values.
        /// </summary>
        public void RefreshView()
        {
            foreach (InputValueCtrl input in _inputs)
            {
                if (input.Controller != null)
                {
                    input.ResetValue();
                }
            }
        }
    }
}
