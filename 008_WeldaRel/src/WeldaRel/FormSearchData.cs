/*
 * SetSearchData takes a DataView, fills the column list and resets the search position. Find walks
 * the view from the row after or before _lastIndex, wrapping round, and tests each row with
 * RowMatches. On a hit it stores the index, shows it and raises ItemLocate. Changing the text only
 * clears the result label and updates the Find button; it does not reset _lastIndex.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Find window over the rows of a view: each search goes on from the row found last, in all
    /// columns or in one, and comes round to the other end. ItemLocate gives the index of the
    /// row in the view.
    /// </summary>
    public partial class FormSearchData : Form
    {
        private DataView _view;
        /// <summary>
        /// -1 means nothing has been found yet, so the next search starts at the first row going
        /// forward or the last row going backward.
        /// </summary>
        private int _lastIndex = -1;

        public FormSearchData()
        {
            InitializeComponent();
        }

        public event EventHandler<IntegerEventArgs> ItemLocate;

        public void SetSearchData(DataView view)
        {
            _view = view;
            _lastIndex = -1;
            cmbColumn.Items.Clear();
            // An entry with a null column stands for all columns and always sits at index 0.
            cmbColumn.Items.Add(new ColumnItem(null));
            if (_view != null && _view.Table != null)
            {
                foreach (DataColumn column in _view.Table.Columns)
                {
                    cmbColumn.Items.Add(new ColumnItem(column));
                }
            }
            cmbColumn.SelectedIndex = 0;
            ResetButtons();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // With no owner set, the active form becomes the owner, which keeps the find window
            // above it.
            if (Owner == null && Form.ActiveForm != null && Form.ActiveForm != this)
            {
                Owner = Form.ActiveForm;
            }
        }

        private void ResetButtons()
        {
            btnFind.Enabled = _view != null && tbText.Text.Length > 0;
        }

        private bool RowMatches(DataRowView row, DataColumn[] columns, string pattern, CompareOptions options)
        {
            CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
            foreach (DataColumn column in columns)
            {
                object value = row[column.ColumnName];
                // Null and DBNull cells never match.
                if (value == null || value is DBNull)
                {
                    continue;
                }
                string text = Convert.ToString(value, CultureInfo.CurrentCulture);
                if (cbWhole.Checked)
                {
                    // In whole-value mode the cell text is trimmed and must compare equal to the
                    // pattern under the given options.
                    if (compare.Compare(text.Trim(), pattern, options) == 0)
                    {
                        return true;
                    }
                }
                else if (compare.IndexOf(text, pattern, options) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void Find()
        {
            if (_view == null || _view.Count == 0 || tbText.Text.Length == 0)
            {
                return;
            }
            ColumnItem item = cmbColumn.SelectedItem as ColumnItem;
            DataColumn[] columns;
            if (item == null || item.Column == null)
            {
                columns = new DataColumn[_view.Table.Columns.Count];
                _view.Table.Columns.CopyTo(columns, 0);
            }
            else
            {
                columns = new[] { item.Column };
            }
            // The search ignores case unless cbCase is checked.
            CompareOptions options = cbCase.Checked ? CompareOptions.None : CompareOptions.IgnoreCase;
            int step = cbBackward.Checked ? -1 : 1;
            int count = _view.Count;
            // With no usable last index, a forward search starts at -1, so row 0 is tested first,
            // and a backward search starts at count, so row count-1 is tested first. The >= count
            // check covers a view that has shrunk since the last search.
            int start = _lastIndex < 0 || _lastIndex >= count ? (step > 0 ? -1 : count) : _lastIndex;
            for (int i = 1; i <= count; i++)
            {
                // The double modulo keeps negative values in range. For example, with count 5,
                // start 3 and step -1, i=4 gives ((-1)%5+5)%5 = 4. Over count steps every row is
                // tested once, and the previous hit is tested last.
                int index = ((start + step * i) % count + count) % count;
                if (RowMatches(_view[index], columns, tbText.Text, options))
                {
                    _lastIndex = index;
                    // Shows the 1-based position of the row in the view.
                    lblResult.Text = string.Format("Найдена запись {0} из {1}", index + 1, count);
                    ItemLocate?.Invoke(this, new IntegerEventArgs(index));
                    return;
                }
            }
            // Reached after a full round with no match; _lastIndex keeps its old value.
            lblResult.Text = "Не найдено";
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            Find();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tbText_TextChanged(object sender, EventArgs e)
        {
            lblResult.Text = string.Empty;
            ResetButtons();
        }

        private class ColumnItem
        {
            public ColumnItem(DataColumn column)
            {
                Column = column;
            }

            public DataColumn Column { get; }

            public override string ToString()
            {
                if (Column == null)
                {
                    return "<все колонки>";
                }
                // The caption is preferred, and the column name is used when the caption is empty.
                return string.IsNullOrEmpty(Column.Caption) ? Column.ColumnName : Column.Caption;
            }
        }
    }
}
