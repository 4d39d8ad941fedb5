/*
 * Drives an IGingerFilterEngine from one line holding a field combo box, a text box and apply and
 * clear buttons. SetFilterEngine must run first. It fills the combo with the engine's
 * quick-filterable fields and, when there are any, a leading all-columns entry that has no field.
 * Enter or the apply button splits the text on spaces and sends the words to the engine, for the
 * chosen field or for all columns; blank text or no selection clears the filter instead. Height
 * changes, release and the Down key are reported to the host as events.
 */
using GingerCore;
using System;
using System.Data;
using System.Windows.Forms;

namespace WeldaRel
{
    #region QuickFilterLineControl
    public partial class QuickFilterLineControl : UserControl, IFixedHeightControl, IVisualGingerElementFilter
    {
        #region IFixedHeightControl enforce implementation

        public event EventHandler FixedHeightChanged;

        public int FixedHeight
        {
            get
            {
                // Text box height plus vertical margin plus 2. For example, a 20-pixel box with
                // 3-pixel top and bottom margins gives 20 + 6 + 2 = 28.
                return textBox1.Height + this.Margin.Vertical + 2;
            }
        }

        #endregion

        #region IVisualGingerElementFilter enforce implementation

        public event EventHandler ControlRelease;

        public event EventHandler OnKeyDownPress;

        public bool Closeable
        {
            get
            {
                return true;
            }
        }

        public string Caption
        {
            get
            {
                return "Быстрый фильтр";
            }
        }

        public IGingerFilterEngine Filter
        {
            get
            {
                return _filterEngine;
            }
        }

        #endregion

        private IGingerFilterEngine _filterEngine;

        public QuickFilterLineControl()
        {
            InitializeComponent();
        }

        public void SetFilterEngine(IGingerFilterEngine engine)
        {
            _filterEngine = engine;

            comboBox1.Items.Clear();

            comboBox1.DisplayMember = "Caption";

            DataField[] availFields = engine.GetAvailableFields();

            for (int i = 0; i < availFields.Length; i++)
            {
                if (availFields[i].IsQuickFiltering)
                {
                    DataFieldHandler item = new DataFieldHandler(availFields[i]);

                    comboBox1.Items.Add(item);
                }
            }

            // The all-columns entry is added only if at least one field qualified. With none, the
            // combo stays empty and its SelectedIndex remains -1.
            if (comboBox1.Items.Count > 0)
            {
                comboBox1.Items.Insert(0, new DataFieldHandler("Все колонки"));

                comboBox1.SelectedIndex = 0;
            }
        }

        public void SetFilterField(string dataPropertyName)
        {
            // The search starts at 1 to skip the all-columns entry, whose Field is null. With no
            // match, SelectedIndex becomes -1, which SetFilterValue treats as a clear.
            int index = -1;

            //0 is "All columns"
            for (int i = 1; i < comboBox1.Items.Count; i++)
            {
                if (((DataFieldHandler)comboBox1.Items[i]).Field.FieldName.Equals(dataPropertyName))
                {
                    index = i;
                    break;
                }
            }

            comboBox1.SelectedIndex = index;
        }

        public void SetInputFocus()
        {
            textBox1.Focus();
        }

        private void SetFilterValue()
        {
            if (String.IsNullOrWhiteSpace(textBox1.Text))
            {
                _filterEngine.Clear(false);

                return;
            }

            if (comboBox1.SelectedIndex < 0)
            {
                _filterEngine.Clear(false);

                return;
            }

            // RemoveEmptyEntries drops repeated and trailing spaces. For example, "a  b " gives
            // {"a", "b"}.
            string[] values = textBox1.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            DataFieldHandler itemSelected = comboBox1.Items[comboBox1.SelectedIndex] as DataFieldHandler;

            // A null Field marks the all-columns entry, which uses the engine's overload that
            // takes no field.
            if (itemSelected.Field == null)
            {
                _filterEngine.QuickFilter(values);
            }
            else
            {
                _filterEngine.QuickFilter(itemSelected.Field, values);
            }
        }

        public void SetFilterDisplayValueString(string filterStr)
        {
            textBox1.Text = filterStr;
        }

        public void Release()
        {
            ControlRelease?.Invoke(this, new EventArgs());
        }

        #region Events

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Emptying the text makes SetFilterValue clear the engine's filter. TextChanged also
            // disables apply.
            textBox1.Text = String.Empty;

            SetFilterValue();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            SetFilterValue();
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the Enter keystroke from reaching the text box after it
                // triggers the filter.
                e.SuppressKeyPress = true;

                SetFilterValue();
            }
            else if (e.KeyCode == Keys.Down)
            {
                e.SuppressKeyPress = true;

                // Down does nothing in the text box itself; it is only passed to whoever handles
                // OnKeyDownPress.
                OnKeyDownPress?.Invoke(this, new EventArgs());
            }
        }

        private void textBox1_SizeChanged(object sender, EventArgs e)
        {
            // FixedHeight is computed from the text box, so a text box resize is reported as a
            // fixed-height change.
            FixedHeightChanged?.Invoke(this, new EventArgs());
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            int length = textBox1.Text?.Length ?? 0;

            // Apply is enabled for any non-empty text, whitespace included. SetFilterValue turns
            // whitespace-only text into a clear.
            btnApply.Enabled = length > 0;
        }

        #endregion Events
    }
    #endregion
}
