/*
 * A TextBox that suggests values from AutoCompleteCustomSource in one of two modes. With
 * CustomAutoComplete off it uses the built-in suggest-append list. With it on, every focused text
 * change filters the source into a ListBox on a borderless top-level popup form placed under the
 * box, matching by prefix or, with AnyPart, anywhere in the string. AddValues merges values into a
 * case-insensitive set and rebuilds the source from it. List-box handlers copy the chosen item
 * back into the box, and Return or double-click raises OnTextValueSelect. Handlers set Text while
 * the box lacks focus, and OnTextChanged only filters when the box is focused, so these writes do
 * not refilter the list.
 */
using GingerCore;

namespace WeldaRel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class TextBoxCustomAutoComplete : TextBox
    {
        /// <summary>
        /// Effective enumeration of strings for autosuggestion with sorting and duplicate removing
        /// </summary>
        private HashSet<string> _lexemSet = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Starts false, but the built-in mode is only switched on once CustomAutoComplete is
        /// assigned, because the constructor does not call SetCustomAutoComplete.
        /// </summary>
        private bool _customAutoComplete = false;
        /// <summary>
        /// Created on first use by CheckAutoCompleteForm and released in Dispose.
        /// </summary>
        private Form _autoCompleteForm;
        private ListBox _autoCompleteListBox;

        public TextBoxCustomAutoComplete() : base()
        {
        }

        /// <summary>
        /// Using standard or custom autosuggestion logic
        /// </summary>
        /// <param name="value"></param>
        private void SetCustomAutoComplete(bool value)
        {
            _customAutoComplete = value;
            if (!_customAutoComplete)
            {
                // In built-in mode the standard suggest-append list reads
                // AutoCompleteCustomSource; custom mode turns it off so it does not compete with
                // the popup.
                AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                AutoCompleteSource = AutoCompleteSource.CustomSource;
            }
            else
            {
                AutoCompleteMode = AutoCompleteMode.None;
                AutoCompleteSource = AutoCompleteSource.None;
            }
        }

        /// <summary>
        /// Action for custom autosuggestion
        /// </summary>
        /// <param name="text">Text for filtering</param>
        /// <param name="anyPart">Looking for a match in any part of the string</param>
        private void ExecuteCustomAutoComplete(string text, bool anyPart)
        {
            // If the popup cannot be built, no filtering or display happens.
            if (!CheckAutoCompleteForm())
            {
                return;
            }
            _autoCompleteListBox.BeginUpdate();
            _autoCompleteListBox.Items.Clear();

            // Empty text leaves the list empty, and the popup is hidden below.
            if (text.Length > 0)
            {
                // Filtering reads AutoCompleteCustomSource, not _lexemSet.
                foreach (String item in AutoCompleteCustomSource)
                {
                    // For text "ab", AnyPart matches both "Cabin" and "Abbey", while prefix mode
                    // matches only "Abbey", ignoring case.
                    if (anyPart)
                    {
                        if (item.Contains(text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            _autoCompleteListBox.Items.Add(item);
                        }
                    }
                    else
                    {
                        if (item.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            _autoCompleteListBox.Items.Add(item);
                        }
                    }
                }
            }
            // The list box does the alphabetical ordering; the hash set keeps none.
            _autoCompleteListBox.Sorted = true;

            _autoCompleteListBox.EndUpdate();

            bool visibled = _autoCompleteForm.Visible;

            if (_autoCompleteListBox.Items.Count > 0)
            {
                // One spare row is added and the total is capped at 10 rows, e.g. 3 matches give 4
                // rows of height and 15 matches give 10.
                int displayedItemsCount = _autoCompleteListBox.Items.Count + 1;
                if (displayedItemsCount > 10)
                {
                    displayedItemsCount = 10;
                }
                _autoCompleteForm.Height = (_autoCompleteListBox.ItemHeight * displayedItemsCount);

                // The popup is placed only when it first appears, directly under the box and at
                // its width; while it stays visible, only its height changes.
                if (!visibled)
                {
                    _autoCompleteForm.Location = this.PointToScreen(Point.Empty);
                    _autoCompleteForm.Top += this.Height;
                    _autoCompleteForm.Width = this.Width;

                    _autoCompleteForm.Visible = true;
                    // The caret moves to the end of the text once the popup appears.
                    this.SelectionStart = Text.Length;
                }
            }
            else
            {
                _autoCompleteForm.Visible = false;
            }

        }

        /// <summary>
        /// Looking for a match in any part of the string
        /// </summary>
        public bool AnyPart { get; set; }
        /// <summary>
        /// Using standard or custom autosuggestion logic
        /// </summary>
        public bool CustomAutoComplete
        {
            get
            {
                return _customAutoComplete;
            }
            set
            {
                SetCustomAutoComplete(value);
            }
        }

        /// <summary>
        /// Clear values for autosuggestion
        /// </summary>
        public void ClearValues()
        {
            // Both stores are cleared so a later AddValues cannot bring old entries back from the
            // set.
            _lexemSet.Clear();
            AutoCompleteCustomSource.Clear();
        }

        /// <summary>
        /// Add value for autosuggestion
        /// </summary>
        /// <param name="value"></param>
        private void AddValue(string value)
        {
            _lexemSet.Add(value);
        }
        private void AddValuesArray(IEnumerable<String> values)
        {
            AutoCompleteCustomSource.AddRange(values.ToArray());
        }
        /// <summary>
        /// Add values for autosuggestion
        /// </summary>
        /// <param name="values"></param>
        public void AddValues(IEnumerable<String> values)
        {
            // New values merge into the set, which drops duplicates ignoring case, and the source
            // is then rebuilt from the set. With "Abc" already held, adding "abc" and "Xy" leaves
            // two entries.
            foreach (String item in values)
            {
                _lexemSet.Add(item);
            }
            AutoCompleteCustomSource.Clear();

            AutoCompleteCustomSource.AddRange(_lexemSet.ToArray());
        }

        public event EventHandler OnTextValueSelect;

        /// <summary>
        /// Raised on Return or a double-click in the popup list, but not on a single click.
        /// </summary>
        protected virtual void RaiseOnTextValueSelect()
        {
            OnTextValueSelect?.Invoke(this, new EventArgs()); 
        }

        private bool CheckAutoCompleteForm()
        {
            bool result;
            // The popup is built once, and later calls return true at once. If building throws,
            // the method returns false.
            if (_autoCompleteForm == null)
            {
                try
                {
                    _autoCompleteForm = new Form();
                    _autoCompleteForm.ControlBox = false;
                    _autoCompleteForm.FormBorderStyle = FormBorderStyle.None;
                    _autoCompleteForm.BackColor = this.BackColor;
                    // The popup uses the box's font family at 2 points larger.
                    _autoCompleteForm.Font = new Font(this.Font.FontFamily, this.Font.Size + 2);
                    _autoCompleteForm.TopMost = true;
                    _autoCompleteForm.ShowInTaskbar = false;
                    _autoCompleteForm.StartPosition = FormStartPosition.Manual;
                    _autoCompleteListBox = new ListBox();
                    _autoCompleteListBox.Dock = DockStyle.Fill;
                    _autoCompleteForm.Controls.Add(_autoCompleteListBox);
                    _autoCompleteListBox.MouseClick += new MouseEventHandler(AutoCompleteListBox_MouseClick);
                    _autoCompleteListBox.MouseDoubleClick += new MouseEventHandler(AutoCompleteListBox_MouseDoubleClick);
                    _autoCompleteListBox.KeyDown += new KeyEventHandler(AutoCompleteListBox_KeyDown);
                    _autoCompleteListBox.KeyPress += new KeyPressEventHandler(AutoCompleteListBox_KeyPress);
                    _autoCompleteListBox.SelectedIndexChanged += new EventHandler(AutoCompleteListBox_SelectedIndexChanged);

                    result = true;
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                return true;
            }
            return result;
        }

        private void AutoCompleteListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // While the list has focus, a typed letter or digit is appended to the box.
            // OnTextChanged skips filtering because the box is not focused, so filtering is run
            // here directly.
            if (char.IsLetterOrDigit(e.KeyChar))
            {
                e.Handled = true;
                Text = Text + e.KeyChar.ToString();
                this.SelectionStart = Text.Length;
                ExecuteCustomAutoComplete(this.Text, this.AnyPart);
            }
        }
        private void AutoCompleteListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focus check stops list rebuilds from overwriting the text. The chosen item
            // replaces the text and is fully selected, and no refiltering happens because the box
            // lacks focus.
            if (_autoCompleteListBox.Focused && (_autoCompleteListBox.SelectedItem != null))
            {
                this.Text = _autoCompleteListBox.SelectedItem.ToString();
                this.SelectionStart = 0;
                this.SelectionLength = this.Text.Length;
            }
        }
        private void AutoCompleteListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Focus();
                _autoCompleteForm.Visible = false;
            }
            else if (e.KeyCode == Keys.Back)
            {
                // Focus returns to the box before clearing, so in custom mode OnTextChanged
                // filters the empty text, which leaves no matches and hides the popup.
                this.Focus();
                Text = String.Empty;
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.Focus();
                _autoCompleteForm.Visible = false;
                RaiseOnTextValueSelect();
            }
        }

        private void AutoCompleteListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (_autoCompleteListBox.SelectedItem != null)
            {
                // Text is set before Focus, while the box is still unfocused, so OnTextChanged
                // does not filter again.
                this.Text = _autoCompleteListBox.SelectedItem.ToString();
                this.Focus();
                _autoCompleteForm.Visible = false;
                RaiseOnTextValueSelect();
            }
        }

        private void AutoCompleteListBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (_autoCompleteListBox.SelectedItem != null)
            {
                // A single click fills the box and closes the popup without raising
                // OnTextValueSelect.
                this.Text = _autoCompleteListBox.SelectedItem.ToString();
                this.Focus();
                _autoCompleteForm.Visible = false;
            }
        }


        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Filtering only while focused keeps text set from code or from the list handlers from
            // reopening the popup.
            if (this.Focused)
            {
                if (this.CustomAutoComplete)
                {
                    ExecuteCustomAutoComplete(this.Text, this.AnyPart);
                };
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Down arrow moves focus into a visible, non-empty popup and selects its first item;
            // because the list is focused, SelectedIndexChanged copies that item into the box.
            if (e.KeyCode == Keys.Down && _autoCompleteForm != null)
            {
                if(_autoCompleteForm.Visible && (_autoCompleteListBox.Items.Count > 0))
                { 
                    _autoCompleteListBox.Focus();
                    _autoCompleteListBox.SelectedIndex = 0;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The popup is a separate top-level form, not a child control, so base disposal would
            // not release it.
            if (disposing && _autoCompleteForm != null)
            {
                _autoCompleteForm.Dispose();
                _autoCompleteForm = null;
            }
            base.Dispose(disposing);
        }
    }
}
