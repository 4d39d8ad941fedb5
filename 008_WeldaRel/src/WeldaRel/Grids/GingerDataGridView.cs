/*
 * Extends the grid with four behaviours: colours and borders for the current column, bold type for
 * rows a host reports as unsaved, Escape to undo a row, and one event per custom column type on
 * content clicks. The unsaved state is a query. The grid sends an IntegerEventArgs holding the row
 * index with Result false, and a handler sets Result to true. Painting and Escape both use this
 * exchange. Double buffering is turned off while a header is pressed and back on at mouse up, as
 * long as the DoubleBuffered property declared here is true.
 */
using GingerCore;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    public class GingerDataGridView : DataGridView
    {
        public GingerDataGridView()
        {
            // This only enables the header-press toggling. Base buffering is first switched on at
            // a mouse up or through DoubleBuffered.
            _preventFlick = true;
        }

        /// <summary>
        /// When true, every painted cell asks RowIsEditted about its row.
        /// </summary>
        public bool BoldUnsavedRows { get; set; }

        /// <summary>
        /// The custom colours apply only while the grid has focus, and only in the current cell's
        /// column.
        /// </summary>
        public bool SelectedCellEnable { get; set; }
        public bool EditableCellBorderStyleAdvanced { get; set; }

        /// <summary>
        /// ReadOnly columns use the ReadOnly colour pair and editable columns use the other pair.
        /// Both default to the system highlight colours.
        /// </summary>
        public Color SelectedCellBackColorReadOnly { get; set; } = SystemColors.Highlight;

        public Color SelectedCellForeColorReadOnly { get; set; } = SystemColors.HighlightText;

        public Color SelectedCellBackColor { get; set; } = SystemColors.Highlight;

        public Color SelectedCellForeColor { get; set; } = SystemColors.HighlightText;

        public DataGridViewAdvancedCellBorderStyle SelectedCellEditabletBorderStyleLeft { get; set; } = DataGridViewAdvancedCellBorderStyle.Inset;
        public DataGridViewAdvancedCellBorderStyle SelectedCellEditabletBorderStyleRight { get; set; } = DataGridViewAdvancedCellBorderStyle.Outset;
        public DataGridViewAdvancedCellBorderStyle SelectedCellEditabletBorderStyleTop { get; set; } = DataGridViewAdvancedCellBorderStyle.Inset;
        public DataGridViewAdvancedCellBorderStyle SelectedCellEditabletBorderStyleBottom { get; set; } = DataGridViewAdvancedCellBorderStyle.Outset;

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);

            // Header cells arrive with RowIndex -1. Returning here keeps them from indexing Rows
            // and from the unsaved-row query.
            if (e.RowIndex < 0 || e.RowIndex >= RowCount)
            {
                return;
            }

            if (SelectedCellEnable && this.Focused)
            {
                // Both branches style the same way. The first covers a selected row under
                // FullRowSelect, the second every other case, so each row's cell in the current
                // column is treated alike. Only the selection colours change, so they show just
                // where a cell is drawn as selected.
                if (Rows[e.RowIndex].Selected && SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                {
                    if (CurrentCell != null && e.ColumnIndex == CurrentCell.ColumnIndex)
                    {
                        if (Columns[e.ColumnIndex].ReadOnly == false)
                        {
                            e.CellStyle.SelectionBackColor = SelectedCellBackColor;
                            e.CellStyle.SelectionForeColor = SelectedCellForeColor;
                            // The four border styles are set for any row in this column.
                            if (EditableCellBorderStyleAdvanced)
                            {
                                e.AdvancedBorderStyle.Left = SelectedCellEditabletBorderStyleLeft;
                                e.AdvancedBorderStyle.Top = SelectedCellEditabletBorderStyleTop;
                                e.AdvancedBorderStyle.Bottom = SelectedCellEditabletBorderStyleBottom;
                                e.AdvancedBorderStyle.Right = SelectedCellEditabletBorderStyleRight;
                            }
                        }
                        else
                        {
                            e.CellStyle.SelectionBackColor = SelectedCellBackColorReadOnly;
                            e.CellStyle.SelectionForeColor = SelectedCellForeColorReadOnly;
                        }
                    }
                }
                else if (CurrentCell != null && e.ColumnIndex == CurrentCell.ColumnIndex)
                {
                    if (Columns[e.ColumnIndex].ReadOnly == false)
                    {
                        e.CellStyle.SelectionBackColor = SelectedCellBackColor;
                        e.CellStyle.SelectionForeColor = SelectedCellForeColor;
                        if (EditableCellBorderStyleAdvanced)
                        {
                            e.AdvancedBorderStyle.Left = SelectedCellEditabletBorderStyleLeft;
                            e.AdvancedBorderStyle.Top = SelectedCellEditabletBorderStyleTop;
                            e.AdvancedBorderStyle.Bottom = SelectedCellEditabletBorderStyleBottom;
                            e.AdvancedBorderStyle.Right = SelectedCellEditabletBorderStyleRight;
                        }
                    }
                    else
                    {
                        e.CellStyle.SelectionBackColor = SelectedCellBackColorReadOnly;
                        e.CellStyle.SelectionForeColor = SelectedCellForeColorReadOnly;
                    }
                }
            }

            if (BoldUnsavedRows)
            {
                // Result starts false on each query, so a row counts as unsaved only if a handler
                // says so. With no subscriber the font is unchanged.
                IntegerEventArgs e1 = new IntegerEventArgs(e.RowIndex);
                e1.Result = false;
                this.RowIsEditted?.Invoke(this, e1);
                if (e1.Result)
                {
                    // Only this paint's style gets the bold copy of the font.
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Keeps the current column, or uses column 0 when there is no current cell. For example,
        /// with the current cell in column 2, GoTo(5) moves to cell (2,5). An index outside
        /// 0..RowCount-1 changes nothing and returns false.
        /// </summary>
        public bool GoTo(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < RowCount)
            {
                if (CurrentCell == null)
                {
                    CurrentCell = this[0, rowIndex];
                }
                else
                {
                    CurrentCell = this[CurrentCell.ColumnIndex, rowIndex];
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handlers of RowIsEditted answer through Result. RejectChanges is raised only from the
        /// Escape handling in OnKeyDown.
        /// </summary>
        public event EventHandler<IntegerEventArgs> RowIsEditted;
        public event EventHandler<IntegerEventArgs> RejectChanges;

        /// <summary>
        /// Returns the first column whose DataPropertyName matches, ignoring case under the current
        /// culture. A null or empty name, or no match, returns null.
        /// </summary>
        public DataGridViewColumn GetColumnByDataProperty(string dataProperty)
        {
            if (string.IsNullOrEmpty(dataProperty))
            {
                return null;
            }

            foreach (DataGridViewColumn column in Columns)
            {
                if (dataProperty.Equals(column.DataPropertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Every glyph is cleared first, so at most one header shows one. A null or NotSortable
        /// column leaves all headers clear.
        /// </summary>
        public void SetSortedColumn(DataGridViewColumn col, SortOrder order)
        {
            foreach (DataGridViewColumn c in Columns)
            {
                c.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            if (col == null)
            {
                return;
            }
            if (col.SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }
            col.HeaderCell.SortGlyphDirection = order;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_preventFlick)
            {
                // Only column and row header presses turn buffering off; other hit areas leave it
                // unchanged.
                DataGridView.HitTestInfo info = this.HitTest(e.X, e.Y);
                switch (info.Type)
                {
                    case DataGridViewHitTestType.ColumnHeader:
                    case DataGridViewHitTestType.RowHeader:
                        base.DoubleBuffered = false;
                        break;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_preventFlick)
            {
                if (!base.DoubleBuffered) base.DoubleBuffered = true;
            }
        }

        private bool _preventFlick;

        /// <summary>
        /// This property hides the base one. Setting it stores whether header-press toggling runs
        /// and also sets base buffering, so false turns both off.
        /// </summary>
        public bool DoubleBuffered
        {
            get { return _preventFlick; }
            set
            {
                _preventFlick = value;
                base.DoubleBuffered = _preventFlick;
            }

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape on a row reported as unsaved raises RejectChanges with the same args. It then
            // consumes the key, so the base grid's own Escape handling does not run. Every other
            // key, or Escape on a saved row, goes to the base as usual.
            if (e.KeyCode == Keys.Escape && CurrentCell != null && CurrentCell.RowIndex >= 0)
            {
                IntegerEventArgs e1 = new IntegerEventArgs(CurrentCell.RowIndex);
                e1.Result = false;
                this.RowIsEditted?.Invoke(this, e1);
                if (e1.Result)
                {
                    this.RejectChanges?.Invoke(this, e1);
                    // Repaints the row named by the args' Value so reverted values show. The
                    // repaint is skipped when Value is at or past RowCount.
                    if (e1.Value < RowCount)
                        this.InvalidateRow(e1.Value);
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        public event EventHandler<DataGridViewCellEventArgs> CellWithEditButtonClick;
        public event EventHandler<DataGridViewCellEventArgs> CellWithCreateButtonClick;
        public event EventHandler<DataGridViewCellEventArgs> CellWithDismissButtonClick;
        public event EventHandler<ConfigMenuGridViewEventArgs> CellWithMenuClick;
        public event EventHandler<DataGridViewCellEventArgs> CellActionClick;
        public event EventHandler<DataGridViewCellEventArgs> CellLinkClick;
        public event EventHandler<DataGridViewCellEventArgs> CellCheckBoxProtectedClick;

        protected virtual void OnCellWithEditButtonClick(DataGridViewCellEventArgs e)
        {
            CellWithEditButtonClick?.Invoke(this, e);
        }

        protected virtual void OnCellWithCreateButtonClick(DataGridViewCellEventArgs e)
        {
            CellWithCreateButtonClick?.Invoke(this, e);
        }

        protected virtual void OnCellWithDismissButtonClick(DataGridViewCellEventArgs e)
        {
            CellWithDismissButtonClick?.Invoke(this, e);
        }

        protected virtual void OnCellActionClick(DataGridViewCellEventArgs e)
        {
            CellActionClick?.Invoke(this, e);
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);

            // Dispatch compares the column's exact runtime type, so a subclass of a listed column
            // matches no branch. Header clicks, with index -1, are ignored.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {             
                Type columnType = Columns[e.ColumnIndex].GetType();
                if (columnType.Equals(typeof(DataGridViewLabelButtonColumn)))
                {
                    this.OnCellWithEditButtonClick(e);
                }

                else if (columnType.Equals(typeof(DataGridViewBoolButtonColumn)))
                {
                    this.OnCellWithEditButtonClick(e);
                }

                else if (columnType.Equals(typeof(DataGridViewLableEntityActionButtonsColumn)))
                {
                    // The cell's Action chooses which event fires; any value other than Edit,
                    // Create or Dismiss raises nothing.
                    DataGridViewLableEntityActionButtonCell cell = this[e.ColumnIndex, e.RowIndex] as DataGridViewLableEntityActionButtonCell;
                    if (cell.Action == EntityAction.Edit)
                    {
                        this.OnCellWithEditButtonClick(e);
                    }
                    if (cell.Action == EntityAction.Create)
                    {
                        this.OnCellWithCreateButtonClick(e);
                    }
                    if (cell.Action == EntityAction.Dismiss)
                    {
                        this.OnCellWithDismissButtonClick(e);
                    }
                }

                else if (columnType.Equals(typeof(DataGridViewConfigMenuColumn)))
                {
                    // The event gets the column's MenuItem and the row index, not the column
                    // index.
                    CellWithMenuClick?.Invoke(this, new ConfigMenuGridViewEventArgs(((DataGridViewConfigMenuColumn)Columns[e.ColumnIndex]).MenuItem, e.RowIndex));
                }

                else if (columnType.Equals(typeof(DataGridViewImageButtonColumn)))
                {
                    OnCellActionClick(e);
                }

                else if (columnType.Equals(typeof(DataGridViewLinkColumn)))
                {
                    CellLinkClick?.Invoke(this, new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex));
                }

                else if (columnType.Equals(typeof(DataGridViewCheckBoxColumn)))
                {
                    // Checkbox clicks are reported only under EditProgrammatically, where a click
                    // does not start editing, so the handler decides what happens.
                    if (this.EditMode == DataGridViewEditMode.EditProgrammatically)
                        CellCheckBoxProtectedClick?.Invoke(this, new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex));
                }
            }
        }

        public void ApplyVisualStyler(VisualStyler vs)
        {
            if (vs == null)
            {
                return;
            }
            vs.Apply(this);
        }
    }
}
