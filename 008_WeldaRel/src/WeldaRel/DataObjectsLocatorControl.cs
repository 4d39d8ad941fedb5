/*
 * Searches the rows of a data collection for text, stepping forward or backward from the last hit
 * and wrapping around at either end. SetCollection fills the field list from the collection's
 * visible fields and hooks its list-change event. Locate builds the set of fields to test, walks
 * the rows in circular order and asks Matches, which reads each cell through GetDisplayText. The
 * shared _lastIndex is where the next search starts; changing the pattern, the collection or its
 * list resets it to -1, so the next search begins at the first row (forward) or the last row
 * (backward). Release unhooks the collection's event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Search panel over a data collection: finds the next or previous record whose shown value
    /// holds the pattern, in one field or in every visible field, and reports its row index with
    /// LocatingOccured.
    /// </summary>
    public partial class DataObjectsLocatorControl : UserControl, IVisualGingerElement, IFocusingControl
    {
        /// <summary>
        /// Collection being searched; it is null before SetCollection and after Release, and every
        /// search returns early while it is null.
        /// </summary>
        private IGingerDataObjectsCollection _collection;
        /// <summary>
        /// Row of the last hit, or -1 when the next search should start from an end of the list.
        /// </summary>
        private int _lastIndex = -1;

        public DataObjectsLocatorControl()
        {
            InitializeComponent();
        }

        public event EventHandler<IntegerEventArgs> LocatingOccured;

        public string Caption
        {
            get { return "Поиск"; }
        }

        public bool Closeable
        {
            get { return true; }
        }

        /// <summary>
        /// fieldName chooses the field searched (null for every visible field); pattern is the
        /// text to start with.
        /// </summary>
        public void SetCollection(IGingerDataObjectsCollection collection, string fieldName, string pattern)
        {
            // Unhook the previous collection first, or its list changes would keep resetting this
            // control's position.
            if (_collection != null)
            {
                _collection.ObjectsListChanged -= Collection_ObjectsListChanged;
            }
            _collection = collection;
            _lastIndex = -1;
            cmbField.Items.Clear();
            cmbField.Items.Add(new DataFieldHandler("<все поля>"));
            // Stays 0, the first entry that searches all fields, when fieldName is empty or names
            // no visible field; if several visible fields match ignoring case, the last one wins.
            int selected = 0;
            if (_collection != null && _collection.DataFields != null)
            {
                foreach (DataField df in _collection.DataFields)
                {
                    if (df == null || !df.Visible)
                    {
                        continue;
                    }
                    cmbField.Items.Add(new DataFieldHandler(df));
                    if (!string.IsNullOrEmpty(fieldName) && string.Equals(df.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        selected = cmbField.Items.Count - 1;
                    }
                }
                _collection.ObjectsListChanged += Collection_ObjectsListChanged;
            }
            cmbField.SelectedIndex = selected;
            tbPattern.Text = pattern ?? string.Empty;
            lblResult.Text = string.Empty;
            // Needed because assigning the same pattern text again raises no TextChanged, yet the
            // collection may have changed.
            ResetButtons();
        }

        public void SetFocusToBegin()
        {
            tbPattern.Focus();
            tbPattern.SelectAll();
        }

        public void Release()
        {
            if (_collection != null)
            {
                _collection.ObjectsListChanged -= Collection_ObjectsListChanged;
                _collection = null;
            }
        }

        private void ResetButtons()
        {
            // Both buttons stay disabled until there is a collection and a non-empty pattern.
            bool canSearch = _collection != null && tbPattern.Text.Length > 0;
            btnNext.Enabled = canSearch;
            btnPrevious.Enabled = canSearch;
        }

        private string GetDisplayText(DataField df, int index)
        {
            // Fields that need context read their value from the collection's context for the row;
            // the others are read from the collection by field and row. Null and DBNull become an
            // empty string, so Matches always gets text.
            object value = df.IsContextRequied ? df.GetValue(_collection.GetContext(index)) : _collection.GetValue(df, index);
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            return df.GetDisplayValue(value) ?? string.Empty;
        }

        private bool Matches(int index, DataField[] fields, string pattern)
        {
            CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
            // Comparison uses the current culture; the case box switches between exact case and
            // ignoring case.
            CompareOptions options = cbCase.Checked ? CompareOptions.None : CompareOptions.IgnoreCase;
            foreach (DataField df in fields)
            {
                string text = GetDisplayText(df, index);
                // With the start box checked the pattern must begin the cell text once leading
                // whitespace is trimmed, so "  Anna" matches "An"; otherwise it may occur
                // anywhere. A row matches as soon as any one field matches.
                if (cbStart.Checked ? compare.IsPrefix(text.TrimStart(), pattern, options) : compare.IndexOf(text, pattern, options) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void Locate(int step)
        {
            // An empty collection or pattern does nothing: no label change and no event.
            if (_collection == null || _collection.Count == 0 || tbPattern.Text.Length == 0)
            {
                return;
            }
            DataFieldHandler item = cmbField.SelectedItem as DataFieldHandler;
            DataField[] fields;
            // When the chosen entry carries no field, every listed field is searched; entries from
            // index 1 on are the visible fields added by SetCollection.
            if (item == null || item.Field == null)
            {
                List<DataField> visible = new List<DataField>();
                for (int i = 1; i < cmbField.Items.Count; i++)
                {
                    visible.Add(((DataFieldHandler)cmbField.Items[i]).Field);
                }
                fields = visible.ToArray();
            }
            else
            {
                fields = new[] { item.Field };
            }
            int count = _collection.Count;
            // A missing or out-of-range last hit (the list may have shrunk) is replaced by a start
            // just outside the list, -1 going forward and count going back, so the first row
            // tested is 0 or count-1.
            int start = _lastIndex < 0 || _lastIndex >= count ? (step > 0 ? -1 : count) : _lastIndex;
            Cursor = Cursors.WaitCursor;
            try
            {
                for (int i = 1; i <= count; i++)
                {
                    // The double modulo keeps the index in 0..count-1 for negative steps too: with
                    // count 5 and _lastIndex 0 going back, ((0 - 1) % 5 + 5) % 5 = 4, the last
                    // row. Since i runs up to count, the start row itself is tested last, so a
                    // lone match is found again.
                    int index = ((start + step * i) % count + count) % count;
                    if (Matches(index, fields, tbPattern.Text))
                    {
                        _lastIndex = index;
                        lblResult.Text = string.Format("Запись {0} из {1}", index + 1, count);
                        // Subscribers get the 0-based row; the label shows it 1-based.
                        LocatingOccured?.Invoke(this, new IntegerEventArgs(index));
                        return;
                    }
                }
            }
            finally
            {
                // Also runs on the early return after a hit.
                Cursor = Cursors.Default;
            }
            // Reached only when no row matched; _lastIndex keeps the previous hit and subscribers
            // get -1.
            lblResult.Text = "Не найдено";
            LocatingOccured?.Invoke(this, new IntegerEventArgs(-1));
        }

        private void Collection_ObjectsListChanged(object sender, EventArgs e)
        {
            // Rows may have moved, so the old hit is no longer a valid starting point.
            _lastIndex = -1;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            Locate(1);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            Locate(-1);
        }

        private void tbPattern_TextChanged(object sender, EventArgs e)
        {
            _lastIndex = -1;
            lblResult.Text = string.Empty;
            ResetButtons();
        }

        private void tbPattern_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Stops Enter from being processed further as a key press by the text box; Enter
                // searches forward, Shift+Enter backward.
                e.SuppressKeyPress = true;
                Locate(e.Shift ? -1 : 1);
            }
        }
    }
}
