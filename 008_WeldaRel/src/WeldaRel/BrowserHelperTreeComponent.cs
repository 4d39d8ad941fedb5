/*
 * Shows an IParentItemCollection as a flat, read-only, virtual-mode grid whose rows are the
 * collection's OutputList. It has an expand column with "+" or "-" for parent items, an optional
 * icon column and a name column. Clicking the expand cell toggles the item's expansion in the
 * collection, and clicks on other columns go to the overridable InvokeItemClick. The collection's
 * OutputBeginUpdate and OutputEndUpdate events bracket each rebuild: the grid saves its current
 * row and drops to zero rows, then takes the new count and restores a row clamped into range.
 * Filter text reaches the collection's ResetOutput after a half-second delay.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using GingerCore;
using WeldaRel;
using WeldaRel.Grids;
using System.ComponentModel;
using System.Collections.Generic;

namespace WeldaRel
{
    public partial class BrowserHelperTreeComponent : UserControl
    {
        [Browsable(false)]
        public GingerAppManager AppManager { get; protected set; }
        /// <summary>
        /// Row index saved at OutputBeginUpdate so the current cell can be restored; -1 means no
        /// cell was current.
        /// </summary>
        private int _currentPosition = 0;

        public BrowserHelperTreeComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Icon cache keyed by the image-key value; nothing here fills it, so getImage returns null
        /// until entries are added.
        /// </summary>
        protected Dictionary<long, Image> _imageDict = new Dictionary<long, Image>();

        private IParentItemCollection _collection;
        private string _imageKeyDataPropertyName;

        private void setImageKeyDataPropertyName(string value)
        {
            _imageKeyDataPropertyName = value;
            // The icon column is shown only while an image-key property name is set.
            if (string.IsNullOrWhiteSpace(_imageKeyDataPropertyName))
            {
                columnIcon.Visible = false;
            }
            else
            {
                columnIcon.Visible = true;
            }
        }

        protected virtual Image getImage(IGingerItem item)
        {
            if (string.IsNullOrWhiteSpace(_imageKeyDataPropertyName))
            {
                return null;
            }
            // A value that does not convert to an integer becomes -1, which finds an image only if
            // the cache holds a -1 key.
            int key = ValueUtils.ValueAsInteger(item.GetValue(ImageKeyDataPropertyName), -1);
            if (_imageDict.ContainsKey(key))
            {
                return _imageDict[key];
            } 
            return null;
        }

        protected void setCollection(IParentItemCollection collection)
        {
            // Unsubscribing first stops a replaced collection from still resizing this grid on its
            // updates.
            if (_collection != null)
            {
                _collection.OutputBeginUpdate -= Collection_OutputBeginUpdate;
                _collection.OutputEndUpdate -= Collection_OutputEndUpdate;
            }
            _collection = collection;
            if (_collection == null)
            {
                gingerDataGridView1.RowCount = 0;
            }
            else
            {
                // RowCount decides which rows the grid asks CellValueNeeded for, so it is taken
                // from OutputList.Count.
                gingerDataGridView1.RowCount = _collection.OutputList.Count;
                _collection.OutputBeginUpdate += Collection_OutputBeginUpdate;
                _collection.OutputEndUpdate += Collection_OutputEndUpdate;
            }
        }

        private void Collection_OutputEndUpdate(object sender, EventArgs e)
        {
            gingerDataGridView1.RowCount = _collection.OutputList.Count;
            // Example: saved row 7 with 5 rows now selects row 4, the last; saved -1 selects row
            // 0; with no rows, no cell is set.
            if (_currentPosition > -1 && _currentPosition < gingerDataGridView1.RowCount)
            {
                gingerDataGridView1.CurrentCell = gingerDataGridView1[0, _currentPosition];
            }
            else
            {
                if (_currentPosition < 0)
                {
                    if (gingerDataGridView1.RowCount > 0)
                    {
                        gingerDataGridView1.CurrentCell = gingerDataGridView1[0, 0];
                    }
                }
                else
                {
                    if (gingerDataGridView1.RowCount > 0)
                    {
                        gingerDataGridView1.CurrentCell = gingerDataGridView1[0, gingerDataGridView1.RowCount - 1];
                    }
                }
            }
        }

        private void Collection_OutputBeginUpdate(object sender, EventArgs e)
        {
            if (gingerDataGridView1.CurrentCell != null)
            {
                _currentPosition = gingerDataGridView1.CurrentCell.RowIndex;
            }
            else
            {
                _currentPosition = -1;
            }
            // Zero rows during the rebuild keep the grid from asking for cells while OutputList is
            // changing.
            gingerDataGridView1.RowCount = 0;
        }

        /// <summary>
        /// Overrides replace the base call to ResetOutput; the grid's row count is refreshed by the
        /// update handlers, not here.
        /// </summary>
        protected virtual void FilterTextChanged(string filterText)
        {
            // Overridable

            _collection.ResetOutput(filterText);
        }

        /// <summary>
        /// Receives the clicked item and the clicked column's DataPropertyName; the base does
        /// nothing.
        /// </summary>
        protected virtual void InvokeItemClick(IGingerItem item, string clickedProperty)
        {
            // Overridable
        }

        public string ImageKeyDataPropertyName
        {
            get
            {
                return _imageKeyDataPropertyName;
            }

            set
            {
                setImageKeyDataPropertyName(value);
            }
        }

        public void SetFocusToFirst()
        {
            textBox1.Focus();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            filterTextChanged();
        }

        /// <summary>
        /// The text is read after the delay, so each change passes the text current at that moment,
        /// and several quick changes each call FilterTextChanged.
        /// </summary>
        private async Task filterTextChanged()
        {
            await Task.Delay(500);

            FilterTextChanged(textBox1.Text);
        }

        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            textBox1.Text = string.Empty;
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                gingerDataGridView1.Focus();
            }
        }

        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Rows outside OutputList get no value, guarding against a grid row count that differs
            // from the list.
            if (e.RowIndex < 0 || e.RowIndex >= _collection.OutputList.Count)
            {
                return;
            }

            IGingerItem item = _collection.OutputList[e.RowIndex];
            DataGridViewColumn column = gingerDataGridView1.Columns[e.ColumnIndex];

            if (column.Equals(columnExpand))
            {
                // Non-parent items get no expand marker, and their cell is painted empty in
                // gingerDataGridView1_CellPainting.
                if (item is IGingerItemParent)
                {
                    if (_collection.IsExpanded(item.ItemID))
                    {
                        e.Value = "-";
                    }
                    else
                    {
                        e.Value = "+";
                    }
                }
                else
                {
                    e.Value = null;
                }
            }
            else if (column.Equals(columnIcon))
            {
                e.Value = getImage(item);
            }
            else if (column.Equals(columnDisplayName))
            {
                e.Value = item.ItemName;
            }
            else
            {
                // Any other column is read from the item by its DataPropertyName.
                e.Value = item.GetValue(column.DataPropertyName);
            }
        }

        private void gingerDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _collection.OutputList.Count)
            {
                return;
            }

            IGingerItem item = _collection.OutputList[e.RowIndex];
            DataGridViewColumn column = gingerDataGridView1.Columns[e.ColumnIndex];

            if (column.Equals(columnExpand))
            {
                IGingerItemParent parent = item as IGingerItemParent;
                if (parent != null)
                {
                    // Expand and Collapse are left to the collection; the grid sees the new rows
                    // through its update events if the collection raises them.
                    if (_collection.IsExpanded(parent.ItemID))
                    {
                        _collection.Collapse(parent.ItemID);
                    }
                    else
                    {
                        _collection.Expand(parent.ItemID);
                    }
                }
            }
            else
            {
                // The icon and name columns have no DataPropertyName set in the designer, so
                // clicks there pass the default empty name.
                InvokeItemClick(item, column.DataPropertyName);
            }
        }

        private void gingerDataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _collection.OutputList.Count)
            {
                return;
            }

            // Only the expand cell of non-parent rows is drawn empty, hiding its button; all other
            // cells paint normally.
            if (!(_collection.OutputList[e.RowIndex] is IGingerItemParent))
            {
                if (gingerDataGridView1.Columns[e.ColumnIndex].Equals(columnExpand))
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                }
            }
        }

        private void gingerDataGridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
    }
}
