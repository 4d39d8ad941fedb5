/*
 * Builds a filter condition by condition on top of a DataFieldsFilterBuilder given through
 * SetBuilder. Picking a field in cmbField puts a token editor into pnlToken, and Add or the
 * editor's Confirm hands the token to the builder. Every FilterChanged from the builder rebuilds
 * the token strip in flpTokens from scratch, then recomputes the height and raises
 * FixedHeightChanged for the host. Token buttons, crosses and join labels carry their token or
 * field in Tag, and clicks on them act on the builder. Where the rebuild would dispose the clicked
 * control, the click defers through BeginInvoke.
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
    /// The extended filter as a strip over a list: a line to add a condition (field, method,
    /// value) and below it the conditions of the builder, each opened for editing by a click and
    /// removed by its cross. The strip grows with the conditions; hosts follow FixedHeightChanged.
    /// Saving and loading named filters is left to the host (SaveFilter, LoadFilterSettings).
    /// </summary>
    public partial class DataFieldFilterBuilderControl : UserControl, IFixedHeightControl, IVisualGingerElementFilter
    {
        /// <summary>
        /// Cap on the token strip's height in pixels; past it flpTokens scrolls, since AutoScroll
        /// is on.
        /// </summary>
        private const int MAX_TOKENS_HEIGHT = 90;

        /// <summary>
        /// Set only by SetBuilder; null until then.
        /// </summary>
        private DataFieldsFilterBuilder _builder;
        /// <summary>
        /// The editor hosted in pnlToken; this control owns it and disposes it when it is replaced.
        /// </summary>
        private DataFieldFilterTokenEditControl _editor;
        /// <summary>
        /// Set while ResetHeight changes Height, so OnSizeChanged does not start another height
        /// pass.
        /// </summary>
        private bool _resizing;
        /// <summary>
        /// Width seen by the last OnSizeChanged; comparing with it skips height-only changes.
        /// </summary>
        private int _lastWidth;

        public DataFieldFilterBuilderControl()
        {
            InitializeComponent();
            // With no builder yet, this disables Save.
            ResetSaveButtons();
        }

        public event EventHandler ControlRelease;

        /// <summary>
        /// Raised with the name the user gave the filter; the host stores Builder.GetSerializeString.
        /// </summary>
        public event EventHandler<StringEventArgs> SaveFilter;

        /// <summary>
        /// Raised when the user asks for a saved filter; the host lets him choose and calls
        /// LoadFilter.
        /// </summary>
        public event EventHandler LoadFilterSettings;

        public event EventHandler FixedHeightChanged;

        [Browsable(false)]
        public DataFieldsFilterBuilder Builder
        {
            get { return _builder; }
        }

        [DefaultValue(true)]
        public bool AllowFilterSave
        {
            get
            {
                return btnSave.Visible;
            }
            set
            {
                btnSave.Visible = value;
                btnLoad.Visible = value;
            }
        }

        public int FixedHeight
        {
            get
            {
                // Example: edit row 28 plus padding 1+1 gives 30; tokens wanting 120 pixels are
                // capped at 90, giving 120.
                int height = pnlEdit.Height + Padding.Vertical;
                if (flpTokens.Controls.Count > 0)
                {
                    // Asks the flow panel how tall it wants to be at the current inner width
                    // (never below 100) with unlimited height, that is, how many wrapped lines the
                    // tokens need.
                    int tokensHeight = flpTokens.GetPreferredSize(new Size(Math.Max(100, ClientSize.Width - Padding.Horizontal), 0)).Height;
                    height += Math.Min(tokensHeight, MAX_TOKENS_HEIGHT);
                }
                return height;
            }
        }

        public string Caption
        {
            get { return "Расширенный фильтр"; }
        }

        public bool Closeable
        {
            get { return true; }
        }

        public IGingerFilterEngine Filter
        {
            get { return _builder; }
        }

        public void SetBuilder(DataFieldsFilterBuilder builder)
        {
            if (_builder != null)
            {
                // Unsubscribe first so the old builder no longer rebuilds this strip.
                _builder.FilterChanged -= Builder_FilterChanged;
            }
            _builder = builder;
            cmbField.Items.Clear();
            // Drops any editor from the previous builder, which also disables Add.
            SetEditor(null);
            if (_builder != null)
            {
                foreach (DataField df in _builder.GetAvailableFields())
                {
                    // Only fields for which the builder can create a token are offered in the
                    // field list.
                    if (_builder.CreateToken(df) != null)
                    {
                        cmbField.Items.Add(new DataFieldHandler(df));
                    }
                }
                _builder.FilterChanged += Builder_FilterChanged;
            }
            // Rebuilds the strip for the new builder, or empties it when the builder is null.
            ResetTokens();
        }

        /// <summary>
        /// Loads a filter saved with SaveFilter into the builder.
        /// </summary>
        public void LoadFilter(string serializeString)
        {
            if (_builder == null)
            {
                return;
            }
            // The strip is rebuilt only if the builder raises FilterChanged for this.
            _builder.SetSerializeString(serializeString);
        }

        /// <summary>
        /// Fits the height to the conditions shown.
        /// </summary>
        public void ResetHeight()
        {
            int height = FixedHeight;
            if (Height != height)
            {
                _resizing = true;
                Height = height;
                _resizing = false;
            }
            // Raised even when the height did not change, so the host can relay out either way.
            FixedHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Release()
        {
            if (_builder != null)
            {
                _builder.FilterChanged -= Builder_FilterChanged;
            }
            ControlRelease?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new width may wrap the conditions onto another number of lines.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Height-only changes, including those made by ResetHeight, return here; only a change
            // of width can alter the wrapping.
            if (_resizing || Width == _lastWidth)
            {
                return;
            }
            _lastWidth = Width;
            if (flpTokens.Controls.Count > 0)
            {
                ResetHeight();
            }
        }

        private void ResetSaveButtons()
        {
            btnSave.Enabled = _builder != null && _builder.GetAllTokens().Length > 0;
        }

        private void SetEditor(DataFieldFilterTokenEditControl editor)
        {
            if (_editor != null)
            {
                // Removing the editor raises pnlToken_ControlRemoved, which resets the Add button
                // caption.
                pnlToken.Controls.Remove(_editor);
                _editor.Dispose();
            }
            _editor = editor;
            // Add is usable only while an editor is shown.
            btnAdd.Enabled = _editor != null;
            if (_editor != null)
            {
                _editor.Dock = DockStyle.Fill;
                // Confirm from the editor adds the token, just as the Add button does.
                _editor.Confirm += Editor_Confirm;
                pnlToken.Controls.Add(_editor);
            }
        }

        private void CreateEditor(DataField df)
        {
            // Null when there is no builder, no field, or no token for the field; the editor is
            // then removed.
            TokenBase token = _builder == null || df == null ? null : _builder.CreateToken(df);
            SetEditor(token == null ? null : InputUtils.CreateFilterTokenEdit(token));
        }

        private void SelectField(DataField df)
        {
            for (int i = 0; i < cmbField.Items.Count; i++)
            {
                if (((DataFieldHandler)cmbField.Items[i]).Field.Equals(df))
                {
                    cmbField.SelectedIndex = i;
                    return;
                }
            }
        }

        private void AddToken()
        {
            if (_editor == null || _builder == null)
            {
                return;
            }
            // Pushes the editor's current input into its token before the completeness check.
            _editor.ApplyTokenConditionValue();
            TokenBase token = _editor.Token;
            if (!token.IsComplete)
            {
                MessageBox.Show("Укажите значение условия", Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                _editor.Focus();
                return;
            }
            _builder.AddToken(token);
            // Gives a fresh editor for the same field, so another condition on it can be added at
            // once.
            CreateEditor(token.Field);
        }

        private void ResetTokens()
        {
            flpTokens.SuspendLayout();
            // Controls are removed one by one and disposed, because clearing the collection would
            // leave them undisposed.
            while (flpTokens.Controls.Count > 0)
            {
                Control c = flpTokens.Controls[0];
                flpTokens.Controls.RemoveAt(0);
                c.Dispose();
            }
            if (_builder != null)
            {
                List<TokenBase> tokens = new List<TokenBase>(_builder.GetAllTokens());
                // Sorting by field caption puts conditions on the same field side by side, which
                // CreateJoinLabel relies on. Example: A1, B, A2 become A1 и A2 И B, with a
                // clickable join inside field A and a disabled cross-field join before B.
                tokens.Sort((t1, t2) => string.Compare(t1.Field.Caption, t2.Field.Caption, StringComparison.CurrentCulture));
                DataField previous = null;
                foreach (TokenBase token in tokens)
                {
                    if (previous != null)
                    {
                        flpTokens.Controls.Add(CreateJoinLabel(token, previous));
                    }
                    flpTokens.Controls.Add(CreateTokenButton(token));
                    flpTokens.Controls.Add(CreateRemoveButton(token));
                    previous = token.Field;
                }
                DataField[] filtered = _builder.GetFilteredFields();
                // Setting IsOr from code raises no IsORChanged, so this does not loop back into
                // andOrFields_IsORChanged.
                andOrFields.IsOr = _builder.JoinFieldResults;
                // The join between fields matters only when more than one field is filtered.
                andOrFields.Enabled = filtered.Length > 1;
            }
            else
            {
                andOrFields.Enabled = false;
            }
            // Hidden when empty, so FixedHeight counts only the edit row.
            flpTokens.Visible = flpTokens.Controls.Count > 0;
            flpTokens.ResumeLayout();
            ResetSaveButtons();
            // Height is computed last, after layout resumes, so the preferred size reflects the
            // new tokens.
            ResetHeight();
        }

        private Control CreateJoinLabel(TokenBase token, DataField previous)
        {
            LinkLabel label = new LinkLabel();
            label.AutoSize = true;
            label.Margin = new Padding(2, 6, 2, 0);
            // Same field as its left neighbour: a clickable join that toggles how this field's own
            // conditions combine.
            if (token.Field.Equals(previous))
            {
                label.Text = _builder.IsFieldJoin(token.Field) ? "или" : "и";
                // Tag holds the field for FieldJoin_LinkClicked.
                label.Tag = token.Field;
                toolTip1.SetToolTip(label, "Сменить связку условий поля «" + token.Field.Caption + "»");
                label.LinkClicked += FieldJoin_LinkClicked;
            }
            else
            {
                // Different fields: shows the builder-wide join as disabled text; only andOrFields
                // changes it.
                label.Text = _builder.JoinFieldResults ? "ИЛИ" : "И";
                label.LinkBehavior = LinkBehavior.NeverUnderline;
                label.Enabled = false;
            }
            return label;
        }

        private Control CreateTokenButton(TokenBase token)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            button.FlatStyle = FlatStyle.Flat;
            button.Margin = new Padding(2, 2, 0, 2);
            button.Text = token.ToString();
            // Tag holds the token for TokenButton_Click.
            button.Tag = token;
            // Incomplete tokens are drawn greyed.
            button.ForeColor = token.IsComplete ? SystemColors.ControlText : SystemColors.GrayText;
            toolTip1.SetToolTip(button, "Изменить условие");
            button.Click += TokenButton_Click;
            return button;
        }

        private Control CreateRemoveButton(TokenBase token)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Text = "×";
            button.Size = new Size(20, 23);
            button.Margin = new Padding(0, 2, 4, 2);
            // Tag holds the token for RemoveButton_Click.
            button.Tag = token;
            toolTip1.SetToolTip(button, "Удалить условие");
            button.Click += RemoveButton_Click;
            return button;
        }

        /// <summary>
        /// Any change in the builder, made here or elsewhere, rebuilds the whole strip.
        /// </summary>
        private void Builder_FilterChanged(object sender, EventArgs e)
        {
            ResetTokens();
        }

        private void cmbField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DropDownList allows only listed items, so this is a DataFieldHandler, or null when
            // nothing is selected.
            DataFieldHandler item = cmbField.SelectedItem as DataFieldHandler;
            CreateEditor(item == null ? null : item.Field);
        }

        private void Editor_Confirm(object sender, EventArgs e)
        {
            AddToken();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddToken();
        }

        private void TokenButton_Click(object sender, EventArgs e)
        {
            TokenBase token = (TokenBase)((Control)sender).Tag;
            // Selecting the field may itself create a fresh editor through
            // cmbField_SelectedIndexChanged; the editor set next replaces it.
            SelectField(token.Field);
            SetEditor(InputUtils.CreateFilterTokenEdit(TokenBase.Clone(token)));
            // Set after SetEditor, because replacing the editor fires pnlToken_ControlRemoved,
            // which would reset this caption.
            btnAdd.Text = "Изменить";
            _editor.Focus();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            TokenBase token = (TokenBase)((Control)sender).Tag;
            // Deferred: if the removal raises FilterChanged, ResetTokens would dispose this button
            // while its Click is still running.
            BeginInvoke((Action)(() => _builder.RemoveToken(token)));
        }

        private void FieldJoin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DataField df = (DataField)((Control)sender).Tag;
            _builder.SetFieldJoin(df, !_builder.IsFieldJoin(df));
            // Deferred for the same reason: raising FilterChanged now would dispose the clicked
            // label inside its own event.
            BeginInvoke((Action)_builder.RaiseFilterChangedEvent);
        }

        private void andOrFields_IsORChanged(object sender, EventArgs e)
        {
            if (_builder == null)
            {
                return;
            }
            // A direct raise is fine here, since andOrFields is not in flpTokens and survives the
            // rebuild.
            _builder.JoinFieldResults = andOrFields.IsOr;
            _builder.RaiseFilterChangedEvent();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (_builder != null)
            {
                _builder.Clear(false);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            LoadFilterSettings?.Invoke(this, EventArgs.Empty);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Same condition as Save's Enabled state, checked again at click time.
            if (_builder == null || _builder.GetAllTokens().Length == 0)
            {
                return;
            }
            string name;
            // A cancelled, empty or blank name saves nothing; the name is trimmed before it goes
            // to the host.
            if (InputUtils.EditStringShort(string.Empty, "Сохранить фильтр", "Введите название, чтобы загружать фильтр в дальнейшем", out name) && !string.IsNullOrWhiteSpace(name))
            {
                SaveFilter?.Invoke(this, new StringEventArgs(name.Trim()));
            }
        }

        private void pnlToken_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Whenever an editor leaves pnlToken, the caption returns to adding.
            btnAdd.Text = "Добавить";
        }
    }
}
