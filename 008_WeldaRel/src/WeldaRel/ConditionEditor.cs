/*
 * Edits a ConditionCheckerSet through the reference it is given: the list draws each condition
 * with a colour sample and a description, and the table below edits the selected one. Selecting a
 * row runs ResetEditor, which fills the inputs while _loading is set so the change handlers skip.
 * After that, each handler writes its input straight into the selected condition and calls
 * ConditionEdited, which redraws and raises ConditionSetChanged. Add, remove and move change the
 * set itself, rebuild the list through ResetList and raise the event directly. Field choices come
 * from grid columns or data fields and are matched by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a set of colour conditions in place: the list of conditions in the order they are
    /// checked, and the field, comparison, colours and font of the selected one. Every change is
    /// written to the set at once and raises ConditionSetChanged.
    /// </summary>
    public partial class ConditionEditor : UserControl
    {
        /// <summary>
        /// The set passed to ConditionSet, edited directly; while null, adding and editing are
        /// disabled.
        /// </summary>
        private ConditionCheckerSet _conditions;
        /// <summary>
        /// Kept in cmbField's order, so an index here is an index into cmbField.Items; names are
        /// unique ignoring case.
        /// </summary>
        private readonly List<FieldItem> _fields = new List<FieldItem>();
        private Color _defaultForeColor = SystemColors.WindowText;
        private Color _defaultBackColor = SystemColors.Window;
        /// <summary>
        /// True while ResetEditor copies a condition into the inputs, so the change handlers do not
        /// write the values back or raise events.
        /// </summary>
        private bool _loading;

        public ConditionEditor()
        {
            InitializeComponent();
            // One MethodItem per TokenMethod value, in enum order.
            foreach (TokenMethod method in Enum.GetValues(typeof(TokenMethod)))
            {
                cmbMethod.Items.Add(new MethodItem(method));
            }
            // cmbStyle's index is cast to and from StyleFont, so these four entries must stay in
            // the same order as the StyleFont values.
            cmbStyle.Items.AddRange(new object[] { "Обычный", "Жирный", "Курсив", "Зачеркнутый" });
            // Starts with the table disabled, since there is no set yet.
            ResetEditor();
        }

        public event EventHandler ConditionSetChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConditionCheckerSet ConditionSet
        {
            get
            {
                return _conditions;
            }
            set
            {
                _conditions = value;
                // Rebuilds the list and selects the first condition, if there is one.
                ResetList(0);
            }
        }

        /// <summary>
        /// Offers the bound columns of a grid, by their header text.
        /// </summary>
        public void SetDataGridViewColumns(DataGridViewColumn[] columns)
        {
            _fields.Clear();
            // A null array counts as empty; columns without a DataPropertyName cannot be matched
            // and are skipped, and an empty header falls back to the property name.
            foreach (DataGridViewColumn column in columns ?? new DataGridViewColumn[0])
            {
                if (!string.IsNullOrEmpty(column.DataPropertyName))
                {
                    AddField(column.DataPropertyName, string.IsNullOrEmpty(column.HeaderText) ? column.DataPropertyName : column.HeaderText);
                }
            }
            ResetFields();
        }

        /// <summary>
        /// Offers the data fields, by their captions; they replace the columns given before.
        /// </summary>
        public void SetDataFields(DataField[] fields)
        {
            // Unlike SetDataGridViewColumns, a null or empty array leaves the current choices as
            // they are.
            if (fields == null || fields.Length == 0)
            {
                return;
            }
            _fields.Clear();
            foreach (DataField df in fields)
            {
                if (df != null && !string.IsNullOrEmpty(df.FieldName))
                {
                    AddField(df.FieldName, df.Caption);
                }
            }
            ResetFields();
        }

        /// <summary>
        /// The colours of the list's cells, shown where a condition sets none.
        /// </summary>
        public void SetDefaultColors(Color foreColor, Color backColor)
        {
            _defaultForeColor = foreColor;
            _defaultBackColor = backColor;
            // Redrawn so the list's samples use the new defaults.
            lstConditions.Invalidate();
            ResetPreview();
        }

        private ConditionChecker Current
        {
            get
            {
                // Null when there is no set, nothing is selected, or the list has more rows than
                // the set.
                if (_conditions == null || lstConditions.SelectedIndex < 0 || lstConditions.SelectedIndex >= _conditions.Count)
                {
                    return null;
                }
                return _conditions[lstConditions.SelectedIndex];
            }
        }

        private void AddField(string name, string caption)
        {
            // The first caption given for a name wins; later duplicates are ignored.
            if (!_fields.Exists(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                _fields.Add(new FieldItem(name, caption));
            }
        }

        private void ResetFields()
        {
            cmbField.Items.Clear();
            cmbField.Items.AddRange(_fields.ToArray());
            lstConditions.Invalidate();
            // The editor is reloaded so cmbField shows the condition's field in the new list, or
            // nothing if the field is gone.
            ResetEditor();
        }

        private string GetFieldCaption(string name)
        {
            FieldItem item = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            // A field name that is not among the choices is shown as is.
            return item == null ? name : item.Caption;
        }

        private void ResetList(int selectIndex)
        {
            // The list holds the condition objects themselves; their text comes from
            // lstConditions_DrawItem.
            lstConditions.BeginUpdate();
            lstConditions.Items.Clear();
            if (_conditions != null)
            {
                foreach (ConditionChecker checker in _conditions)
                {
                    lstConditions.Items.Add(checker);
                }
            }
            lstConditions.EndUpdate();
            if (lstConditions.Items.Count > 0)
            {
                // The index is clamped into range: removing the last of three at index 2 leaves
                // two rows and selects index 1.
                lstConditions.SelectedIndex = Math.Max(0, Math.Min(selectIndex, lstConditions.Items.Count - 1));
            }
            tsbAdd.Enabled = _conditions != null;
            // Called even after setting SelectedIndex, because when the index does not change, or
            // the list is empty, no selection event fires.
            ResetEditor();
        }

        private void ResetEditor()
        {
            ConditionChecker checker = Current;
            // Set before any input is touched; finally clears it even if loading throws.
            _loading = true;
            try
            {
                tlpEdit.Enabled = checker != null;
                tsbRemove.Enabled = checker != null;
                tsbUp.Enabled = checker != null && lstConditions.SelectedIndex > 0;
                // Up is off on the first row and Down on the last.
                tsbDown.Enabled = checker != null && lstConditions.SelectedIndex < lstConditions.Items.Count - 1;
                if (checker == null)
                {
                    // Only the field, values and check box are cleared; method and style keep
                    // their last selection while the table is disabled.
                    cmbField.SelectedIndex = -1;
                    tbValue.Text = string.Empty;
                    tbValueTo.Text = string.Empty;
                    cbWholeRow.Checked = false;
                    ResetPreview();
                    return;
                }
                // FindIndex gives -1 for an unknown field, which leaves cmbField blank.
                cmbField.SelectedIndex = _fields.FindIndex(f => string.Equals(f.Name, checker.FieldName, StringComparison.OrdinalIgnoreCase));
                foreach (MethodItem item in cmbMethod.Items)
                {
                    if (item.Method == checker.Method)
                    {
                        cmbMethod.SelectedItem = item;
                    }
                }
                tbValue.Text = checker.Value;
                tbValueTo.Text = checker.ValueTo;
                cbWholeRow.Checked = checker.WholeRow;
                cmbStyle.SelectedIndex = (int)checker.Style;
                // Shows or hides the value inputs for the loaded method before the preview is
                // drawn.
                ResetValueEditors(checker.Method);
                ResetPreview();
            }
            finally
            {
                _loading = false;
            }
        }

        private void ResetValueEditors(TokenMethod method)
        {
            // IsEmpty and NotEmpty take no value.
            bool needsValue = method != TokenMethod.IsEmpty && method != TokenMethod.NotEmpty;
            tbValue.Enabled = needsValue;
            bool between = method == TokenMethod.Between;
            lblValueTo.Visible = between;
            tbValueTo.Visible = between;
            // A row height of 0 collapses the "по" row, so the table has no gap for methods other
            // than Between.
            tlpEdit.RowStyles[tlpEdit.GetRow(tbValueTo)].Height = between ? 28F : 0F;
        }

        private void ResetPreview()
        {
            ConditionChecker checker = Current;
            // NO_COLOR means the condition sets no colour, so the grid's default is shown instead.
            Color fore = checker == null || checker.ForeColorValue == ConditionChecker.NO_COLOR ? _defaultForeColor : Color.FromArgb(checker.ForeColorValue);
            Color back = checker == null || checker.BackColorValue == ConditionChecker.NO_COLOR ? _defaultBackColor : Color.FromArgb(checker.BackColorValue);
            lblPreview.ForeColor = fore;
            lblPreview.BackColor = back;
            lblPreview.Font = new Font(Font, checker == null ? FontStyle.Regular : ToFontStyle(checker.Style));
            // An unset colour shows on its button as the plain control colour with the text "нет".
            btnBackColor.BackColor = checker == null || checker.BackColorValue == ConditionChecker.NO_COLOR ? SystemColors.Control : back;
            btnForeColor.BackColor = checker == null || checker.ForeColorValue == ConditionChecker.NO_COLOR ? SystemColors.Control : fore;
            btnBackColor.Text = checker == null || checker.BackColorValue == ConditionChecker.NO_COLOR ? "нет" : string.Empty;
            btnForeColor.Text = checker == null || checker.ForeColorValue == ConditionChecker.NO_COLOR ? "нет" : string.Empty;
        }

        private static FontStyle ToFontStyle(StyleFont style)
        {
            switch (style)
            {
                case StyleFont.Bold:
                    return FontStyle.Bold;
                case StyleFont.Italic:
                    return FontStyle.Italic;
                case StyleFont.StrikeOut:
                    return FontStyle.Strikeout;
                default:
                    return FontStyle.Regular;
            }
        }

        private string Describe(ConditionChecker checker)
        {
            // Worked example: field "Price", method Between, values 10 and 20, WholeRow set gives
            // "Price от и до 10 … 20 (вся строка)"; Contains with "abc" gives "Price содержит
            // «abc»".
            string text = GetFieldCaption(checker.FieldName) + " " + MethodItem.GetCaption(checker.Method);
            if (checker.Method == TokenMethod.Between)
            {
                text += " " + checker.Value + " … " + checker.ValueTo;
            }
            else if (checker.Method != TokenMethod.IsEmpty && checker.Method != TokenMethod.NotEmpty)
            {
                text += " «" + checker.Value + "»";
            }
            if (checker.WholeRow)
            {
                text += " (вся строка)";
            }
            return text;
        }

        /// <summary>
        /// Redraws the list and tells the listeners; called after each edit of a condition.
        /// </summary>
        private void ConditionEdited()
        {
            // Changes made while ResetEditor loads the inputs are not edits.
            if (_loading)
            {
                return;
            }
            int index = lstConditions.SelectedIndex;
            if (index >= 0)
            {
                // The edited condition is stored again at its own place in the list.
                lstConditions.Items[index] = _conditions[index];
            }
            lstConditions.Invalidate();
            ResetPreview();
            ConditionSetChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Pure white packs to -1, the value meaning "no colour"; it is kept as a white just off it.
        /// </summary>
        private static int ToColorValue(Color color)
        {
            int value = color.ToArgb();
            // Packed, 255,255,255,254 is 0xFFFFFFFE, that is -2.
            return value == ConditionChecker.NO_COLOR ? Color.FromArgb(255, 255, 255, 254).ToArgb() : value;
        }

        private bool SelectColor(int current, out int result)
        {
            // With no colour set, the dialog opens on white.
            int initial = current == ConditionChecker.NO_COLOR ? Color.White.ToArgb() : current;
            if (InputUtils.SelectColorCode(out result, initial))
            {
                // Each picked colour goes through ToColorValue, so a white pick is not stored as
                // "no colour".
                result = ToColorValue(Color.FromArgb(result));
                return true;
            }
            return false;
        }

        private void lstConditions_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Skips rows that have no matching condition in the set.
            if (e.Index < 0 || _conditions == null || e.Index >= _conditions.Count)
            {
                return;
            }
            ConditionChecker checker = _conditions[e.Index];
            Color fore = checker.ForeColorValue == ConditionChecker.NO_COLOR ? _defaultForeColor : Color.FromArgb(checker.ForeColorValue);
            Color back = checker.BackColorValue == ConditionChecker.NO_COLOR ? _defaultBackColor : Color.FromArgb(checker.BackColorValue);
            // A 28-pixel-wide sample, inset by 2 pixels; with the 22-pixel item height it is
            // 28×18.
            Rectangle sample = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 28, e.Bounds.Height - 4);
            e.DrawBackground();
            using (Brush brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, sample);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, sample);
            using (Font font = new Font(e.Font, ToFontStyle(checker.Style)))
            {
                // The sample letters are drawn in the condition's own colours and font style.
                TextRenderer.DrawText(e.Graphics, "Аа", font, sample, fore, back, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            // The description starts 4 pixels after the sample and uses the rest of the row's
            // width.
            Rectangle textBounds = new Rectangle(sample.Right + 4, e.Bounds.Top, e.Bounds.Width - sample.Width - 8, e.Bounds.Height);
            Color textColor = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : e.ForeColor;
            // Numbered from 1, in the order the conditions are checked.
            TextRenderer.DrawText(e.Graphics, (e.Index + 1) + ". " + Describe(checker), e.Font, textBounds, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        private void lstConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetEditor();
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (_conditions == null)
            {
                return;
            }
            ConditionChecker checker = new ConditionChecker();
            // A new condition takes the field chosen in the editor, else the first choice, else
            // none.
            FieldItem field = cmbField.SelectedItem as FieldItem ?? (_fields.Count > 0 ? _fields[0] : null);
            if (field != null)
            {
                checker.FieldName = field.Name;
            }
            // Starts with a light yellow background, packed like any picked colour.
            checker.BackColorValue = ToColorValue(Color.LightYellow);
            _conditions.Add(checker);
            // Selects the new condition, which is last.
            ResetList(_conditions.Count - 1);
            ConditionSetChanged?.Invoke(this, EventArgs.Empty);
            // Focus moves to the field box so the new condition can be set up at once.
            cmbField.Focus();
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
            // The index is read before removal, so ResetList selects the next condition, or the
            // new last one if the last was removed.
            int index = lstConditions.SelectedIndex;
            if (Current == null)
            {
                return;
            }
            _conditions.RemoveAt(index);
            ResetList(index);
            ConditionSetChanged?.Invoke(this, EventArgs.Empty);
        }

        private void MoveCondition(int shift)
        {
            int index = lstConditions.SelectedIndex;
            ConditionChecker checker = Current;
            // Moves that would go past either end are ignored; index 0 with a shift of -1 returns
            // here.
            if (checker == null || index + shift < 0 || index + shift >= _conditions.Count)
            {
                return;
            }
            _conditions.RemoveAt(index);
            // After the removal, inserting at index+shift puts the condition one place up or down;
            // at index 2 with a shift of 1 it lands at 3.
            _conditions.Insert(index + shift, checker);
            ResetList(index + shift);
            ConditionSetChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tsbUp_Click(object sender, EventArgs e)
        {
            MoveCondition(-1);
        }

        private void tsbDown_Click(object sender, EventArgs e)
        {
            MoveCondition(1);
        }

        private void cmbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            FieldItem field = cmbField.SelectedItem as FieldItem;
            // SelectedItem is null when cmbField was cleared.
            if (_loading || Current == null || field == null)
            {
                return;
            }
            Current.FieldName = field.Name;
            ConditionEdited();
        }

        private void cmbMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            MethodItem item = cmbMethod.SelectedItem as MethodItem;
            if (_loading || Current == null || item == null)
            {
                return;
            }
            Current.Method = item.Method;
            // The value inputs change with the method at once, such as showing "по" for Between.
            ResetValueEditors(item.Method);
            ConditionEdited();
        }

        private void tbValue_TextChanged(object sender, EventArgs e)
        {
            if (_loading || Current == null)
            {
                return;
            }
            // Both text boxes share this handler, so both values are written on each change.
            Current.Value = tbValue.Text;
            Current.ValueTo = tbValueTo.Text;
            ConditionEdited();
        }

        private void cbWholeRow_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading || Current == null)
            {
                return;
            }
            Current.WholeRow = cbWholeRow.Checked;
            ConditionEdited();
        }

        private void cmbStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading || Current == null || cmbStyle.SelectedIndex < 0)
            {
                return;
            }
            // The same index-to-StyleFont cast used when loading.
            Current.Style = (StyleFont)cmbStyle.SelectedIndex;
            ConditionEdited();
        }

        private void btnBackColor_Click(object sender, EventArgs e)
        {
            int color;
            if (Current != null && SelectColor(Current.BackColorValue, out color))
            {
                Current.BackColorValue = color;
                ConditionEdited();
            }
        }

        private void btnForeColor_Click(object sender, EventArgs e)
        {
            int color;
            if (Current != null && SelectColor(Current.ForeColorValue, out color))
            {
                Current.ForeColorValue = color;
                ConditionEdited();
            }
        }

        private void btnBackColorReset_Click(object sender, EventArgs e)
        {
            if (Current != null)
            {
                // Sets the background back to "no colour", so the grid default applies.
                Current.BackColorValue = ConditionChecker.NO_COLOR;
                ConditionEdited();
            }
        }

        private void btnForeColorReset_Click(object sender, EventArgs e)
        {
            if (Current != null)
            {
                Current.ForeColorValue = ConditionChecker.NO_COLOR;
                ConditionEdited();
            }
        }

        /// <summary>
        /// Shown in cmbField by its caption, and stored by its name.
        /// </summary>
        private class FieldItem
        {
            public FieldItem(string name, string caption)
            {
                Name = name;
                Caption = caption;
            }

            public string Name { get; }

            public string Caption { get; }

            public override string ToString()
            {
                return Caption;
            }
        }

        /// <summary>
        /// Shown in cmbMethod by its caption.
        /// </summary>
        private class MethodItem
        {
            public MethodItem(TokenMethod method)
            {
                Method = method;
            }

            public TokenMethod Method { get; }

            public static string GetCaption(TokenMethod method)
            {
                switch (method)
                {
                    case TokenMethod.Contains:
                        return "содержит";
                    case TokenMethod.NotContains:
                        return "не содержит";
                    case TokenMethod.StartsWith:
                        return "начинается с";
                    case TokenMethod.EndsWith:
                        return "заканчивается на";
                    case TokenMethod.Equal:
                        return "равно";
                    case TokenMethod.NotEqual:
                        return "не равно";
                    case TokenMethod.Greater:
                        return "больше";
                    case TokenMethod.GreaterOrEqual:
                        return "больше или равно";
                    case TokenMethod.Less:
                        return "меньше";
                    case TokenMethod.LessOrEqual:
                        return "меньше или равно";
                    case TokenMethod.Between:
                        return "от и до";
                    case TokenMethod.IsEmpty:
                        return "не заполнено";
                    // Covers NotEmpty and any value not listed above.
                    default:
                        return "заполнено";
                }
            }

            public override string ToString()
            {
                return GetCaption(Method);
            }
        }
    }
}
