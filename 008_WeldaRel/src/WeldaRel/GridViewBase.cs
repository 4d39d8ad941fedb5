/*
 * Hosts a data grid in virtual mode over a DataView, with a filter bar above it and a totals strip
 * below it. SetDataView or SetDataFields build the columns, and ResetView sizes the row count. The
 * grid then asks for each cell through CellValueNeeded, which reads the row through a DataField
 * when one matches the column's DataPropertyName and otherwise reads the raw table column.
 * CellFormatting applies the conditional colors and the field formatters. Header clicks change the
 * DataView's Sort. Row entry and F9 raise GlobalContextChange with the current row. Calling
 * SetDataFields before SetDataView keeps the field-based columns, because ExtendedColumnsApplied
 * stops the rebuild from the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using WeldaRel.Grids;
namespace WeldaRel
{
    public class GridViewBase : UserControl
    {
        /// <summary>
        /// Rules for conditional colors. CellFormatting checks them for every cell; they are edited
        /// in EditConditions and saved or loaded as a string.
        /// </summary>
        private ConditionCheckerSet _conditions = new ConditionCheckerSet();
        /// <summary>
        /// The view that every virtual-mode handler reads from. Grid row index N maps to _view[N].
        /// </summary>
        private DataView _view;
        /// <summary>
        /// Field definitions. When set, they take priority over raw table columns for values,
        /// formatting, sorting and context sending.
        /// </summary>
        private DataFieldSet _datafields;
        /// <summary>
        /// Cached "_datafields is not null" flag. Every field-based branch tests it before touching
        /// _datafields.
        /// </summary>
        private bool _dataFieldsExist;
        private IContainer components = (IContainer)null;
        internal DataFieldFilterBuilderControl filterBuilderCtrl1;
        private TotalViewControl totalViewControl1;
        private Panel panel1;
        internal GingerDataGridView dataGridViewMain;
        /// <summary>
        /// Names of the fields that can send application context. An empty array makes
        /// CanSendAppContext false, which turns off all context sending.
        /// </summary>
        private string[] _contextSenders = new string[0];

        public DataView GetDataView() => this._view;

        public ConditionCheckerSet Conditions => this._conditions;

        /// <summary>
        /// Virtual so subclasses can build columns their own way. SetDataView calls it only while
        /// ExtendedColumnsApplied is false.
        /// </summary>
        internal virtual void ResetColumns(DataTable table)
        {
            this.SetColumnsFromTable(table);
        }

        /// <summary>
        /// Clears DataSource so the grid stays unbound and is driven only by the virtual-mode
        /// events. A null view returns early and leaves the previous _view in place.
        /// </summary>
        public void SetDataView(DataView view)
        {
            this.dataGridViewMain.DataSource = (object)null;
            if (view == null)
                return;
            this._view = view;
            if (!this.ExtendedColumnsApplied)
                this.ResetColumns(view.Table);
            this.ResetView();
        }

        /// <summary>
        /// Passing null only clears the flag and leaves the existing columns. A non-null set
        /// rebuilds the columns from the fields and marks ExtendedColumnsApplied, so later
        /// SetDataView calls keep these columns.
        /// </summary>
        public void SetDataFields(DataFieldSet dfs)
        {
            this._datafields = dfs;
            this._dataFieldsExist = dfs != null;
            if (!this._dataFieldsExist)
                return;
            GridUtils.ResetColumnsByDataFields((DataGridView)this.dataGridViewMain, this._datafields, false);
            this._contextSenders = dfs.GetAppContextSenderFieldNames();
            this.ExtendedColumnsApplied = true;
            DataFieldsChange?.Invoke((object)this, new EventArgs());
        }

        /// <summary>
        /// A calculator with zero totals hides the totals strip and disables the calculator. With
        /// one or more totals, the strip is shown in single style.
        /// </summary>
        public void SetTotalCalculator(ITotalCalculator totalCalculator)
        {
            this.totalViewControl1.TotalCalculator = totalCalculator;
            bool hasTotals = totalCalculator.Count > 0;
            this.TotalVisible = hasTotals;
            totalCalculator.Enable = hasTotals;
            if (!hasTotals)
                return;
            this.totalViewControl1.TotalStyle = TotalViewControl.TotalViewControlStyle.single;
        }

        public Color CurrentCellBorderColor { get; set; } = SystemColors.Control;

        /// <summary>
        /// For each table column the order is: a mapped DataField if there is one; else the config
        /// field if the column carries one; else a plain column. Mapped and config fields that are
        /// not Visible get no grid column.
        /// </summary>
        private void SetColumnsFromTable(DataTable tbl)
        {
            this.dataGridViewMain.Columns.Clear();
            this.dataGridViewMain.AutoGenerateColumns = false;
            for (int index = 0; index < tbl.Columns.Count; ++index)
            {
                DataField mappedDataField = DataUtils.GetMappedDataField(tbl.Columns[index]);
                if (mappedDataField == null)
                {
                    if (GingerCore.Config.ConfigDataField.Contains(tbl.Columns[index]))
                    {
                        GingerCore.Config.ConfigDataField configDataField = GingerCore.Config.ConfigDataField.RetriveFrom(tbl.Columns[index]);
                        if (configDataField.Visible)
                            GridUtils.AddColumn((DataGridView)this.dataGridViewMain, configDataField);
                    }
                    else
                        GridUtils.AddColumn((DataGridView)this.dataGridViewMain, tbl.Columns[index]);
                }
                else if (mappedDataField.Visible)
                    GridUtils.AddColumn((DataGridView)this.dataGridViewMain, mappedDataField);
            }
        }

        public GridViewBase()
        {
            this.InitializeComponent();
            GridUtils.StyleGingerGridDefault(this.dataGridViewMain);
        }

        private void FilterBuilderCtrl1_FilterChanged(object sender, EventArgs e)
        {
            this.ResetView();
        }

        /// <summary>
        /// Virtual mode keeps no row objects, so setting RowCount to 0 and then to dataView.Count
        /// drops every cached cell and makes the grid request all values again. The current cell is
        /// saved first and clamped afterward. For example, if the current cell was row 10 and the
        /// filtered view now has 5 rows, it moves to row 4. Totals are recalculated only when the
        /// strip is visible and a calculator is set.
        /// </summary>
        public void ResetView()
        {
            DataView dataView = this.GetDataView();
            if (dataView == null)
                return;
            int num1 = -1;
            int num2 = -1;
            if (this.dataGridViewMain.CurrentCell != null)
            {
                num2 = this.dataGridViewMain.CurrentCell.ColumnIndex;
                num1 = this.dataGridViewMain.CurrentCell.RowIndex;
            }
            this.dataGridViewMain.RowCount = 0;
            this.dataGridViewMain.Invalidate();
            this.dataGridViewMain.RowCount = dataView.Count;
            if (this.dataGridViewMain.RowCount > 0)
            {
                // Clamp to the last row and column so a shrinking view or column set does not lose
                // the current cell.
                if (num1 >= this.dataGridViewMain.RowCount)
                    num1 = this.dataGridViewMain.RowCount - 1;
                if (num2 >= this.dataGridViewMain.ColumnCount)
                    num2 = this.dataGridViewMain.ColumnCount - 1;
                if (num1 >= 0 && num2 >= 0 && (num1 < this.dataGridViewMain.RowCount && num2 < this.dataGridViewMain.ColumnCount))
                    this.dataGridViewMain.CurrentCell = this.dataGridViewMain[num2, num1];
            }
            this.dataGridViewMain.Invalidate();
            if (!this.TotalVisible || this.TotalCalculator == null)
                return;
            this.TotalCalculator.Calculate();
            this.totalViewControl1.Invalidate();
        }

        public bool ExtendedColumnsApplied { get; private set; }

        public bool BoldUnsavedRows
        {
            get => this.dataGridViewMain.BoldUnsavedRows;
            set => this.dataGridViewMain.BoldUnsavedRows = value;
        }

        public bool FilterVisible
        {
            get => this.filterBuilderCtrl1.Visible;
            set => this.filterBuilderCtrl1.Visible = value;
        }

        public bool TotalVisible
        {
            get => this.totalViewControl1.Visible;
            set => this.totalViewControl1.Visible = value;
        }

        public bool CanSendAppContext => this._contextSenders.Length != 0;

        public bool ContextSendingAutoEnabled { get; set; }

        public bool PackEditEnabled { get; set; }

        public event EventHandler<GingerEntityContextEventArgs> GlobalContextChange;

        public event EventHandler DataFieldsChange;

        public event EventHandler<IntegerEventArgs> PackEditRequied;

        public ITotalCalculator TotalCalculator => this.totalViewControl1.TotalCalculator;

        /// <summary>
        /// Unlike ResetView, this also requires data fields and does not repaint the totals strip.
        /// </summary>
        public void CalculateTotalsIfRequied()
        {
            if (!this._dataFieldsExist || !this.TotalVisible || this.TotalCalculator == null)
                return;
            this.TotalCalculator.Calculate();
        }

        /// <summary>
        /// Returns an empty string when no data fields are set or the name is not among them.
        /// </summary>
        public string GetDefaultDataFieldFormat(string fieldName)
        {
            return this._dataFieldsExist && this._datafields.Contains(fieldName) ? this._datafields.Find(fieldName).Format : string.Empty;
        }

        /// <summary>
        /// Passes the editor the grid columns and the fields, if any, and shows it modally.
        /// Invalidate afterward repaints the grid so CellFormatting applies the edited conditions.
        /// </summary>
        public void EditConditions()
        {
            ConditionEditor conditionEditor = new ConditionEditor();
            conditionEditor.ConditionSet = this._conditions;
            DataGridViewColumn[] array = new DataGridViewColumn[this.dataGridViewMain.Columns.Count];
            this.dataGridViewMain.Columns.CopyTo(array, 0);
            conditionEditor.SetDataGridViewColumns(array);
            if (this._dataFieldsExist)
                conditionEditor.SetDataFields(((List<DataField>)this._datafields).ToArray());
            new Form()
            {
                Text = "Условное форматирование",
                Controls = {
          (Control) conditionEditor
        },
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                AutoSize = true,
                StartPosition = FormStartPosition.CenterScreen
            }.ShowDialog();
            this.dataGridViewMain.Invalidate();
        }

        /// <summary>
        /// Round-trips the condition set as a string so the formatting rules can be stored and
        /// restored.
        /// </summary>
        public string GetConditionSettingString() => this._conditions.GetSerializeString();

        public void SetConditionSettingString(string value)
        {
            this._conditions.SetSerializeString(value);
        }

        /// <summary>
        /// Supplies each cell value in virtual mode. A matching DataField wins: calculating fields
        /// are evaluated with a GingerContext over the row, and other fields use GetValue. Without
        /// a field, the raw column is read only if the table has a column with that name; otherwise
        /// the cell stays empty.
        /// </summary>
        private void dataGridViewMain_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataView dataView = this.GetDataView();
            if (dataView == null || e.RowIndex < 0 || e.RowIndex >= dataView.Count)
                return;
            if (this._dataFieldsExist)
            {
                DataField dataField = this._datafields.Find(this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName);
                if (dataField != null)
                {
                    if (dataField.IsCalculating)
                    {
                        e.Value = dataField.GetCalculatedValue(new GingerContext(dataView[e.RowIndex].Row));
                        return;
                    }
                    e.Value = dataField.GetValue(dataView[e.RowIndex].Row);
                    return;
                }
            }
            if (dataView.Table.Columns.IndexOf(this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName) < 0)
                return;
            e.Value = dataView[e.RowIndex].Row[this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName];
        }

        /// <summary>
        /// First applies a matching condition's colors. Either color falls back to the grid default
        /// when it equals NO_COLOR. Then, if a DataField matches, it replaces the display value.
        /// Formatable virtual fields format GetValue's result, while other formatable fields format
        /// the stored column. Compound fields build their text from the row and the incoming value.
        /// FormattingApplied stops the grid from formatting the value again.
        /// </summary>
        private void dataGridViewMain_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataView dataView = this.GetDataView();
            if (e.RowIndex < 0 || e.RowIndex >= dataView.Count || e.ColumnIndex < 0)
                return;
            ConditionChecker condition;
            if (this.Conditions.Check(dataView[e.RowIndex].Row, this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName, out condition))
            {
                Color color1 = this.dataGridViewMain.DefaultCellStyle.BackColor;
                Color color2 = this.dataGridViewMain.DefaultCellStyle.ForeColor;
                if (condition.BackColorValue != ConditionChecker.NO_COLOR)
                    color1 = Color.FromArgb(condition.BackColorValue);
                if (condition.ForeColorValue != ConditionChecker.NO_COLOR)
                    color2 = Color.FromArgb(condition.ForeColorValue);
                e.CellStyle.BackColor = color1;
                e.CellStyle.ForeColor = color2;
            }
            if (!this._dataFieldsExist)
                return;
            DataField dataField = this._datafields.Find(this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName);
            if (dataField == null)
                return;
            if (dataField.IsFormatable)
            {
                e.Value = !dataField.IsVirtual ? dataField.Formatter.GetDisplayValue(dataView[e.RowIndex].Row[dataField.FieldName]) : dataField.Formatter.GetDisplayValue(dataField.GetValue(dataView[e.RowIndex].Row));
                e.FormattingApplied = true;
            }
            else
            {
                if (!dataField.IsCompaund)
                    return;
                e.Value = (object)((DataFieldCompaund)dataField).GetCompaundDisplayValue(dataView[e.RowIndex].Row, e.Value);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Sorts by the column that is clicked. A compound field sorts by its DisplayFieldName, and
        /// entity fields are not sortable. The sort name must exist in the table. Clicking the same
        /// column flips "Name" to "Name DESC"; a third click sees "Name DESC" differ from "Name"
        /// and sets ascending again.
        /// </summary>
        private void dataGridViewMain_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            string str = string.Empty;
            if (!this._dataFieldsExist)
            {
                str = this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName;
            }
            else
            {
                DataField dataField = this._datafields.Find(this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName);
                if (dataField.IsEntity)
                    return;
                str = dataField.FieldName;
                if (dataField.IsCompaund)
                    str = ((DataFieldCompaund)dataField).DisplayFieldName;
            }
            if (string.IsNullOrEmpty(str) || this._view == null || this._view.Table.Columns.IndexOf(str) < 0)
                return;
            if (this._view.Sort.Equals(str))
            {
                DataView view = this._view;
                view.Sort = view.Sort + " DESC";
            }
            else
                this._view.Sort = str;
            this.dataGridViewMain.Invalidate();
        }

        /// <summary>
        /// Sends the newly entered row as global context, but only when some field is a context
        /// sender and automatic sending is on.
        /// </summary>
        private void dataGridViewMain_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.dataGridViewMain.RowCount || (!this.CanSendAppContext || !this.ContextSendingAutoEnabled))
                return;
            DataView dataView = this.GetDataView();
            if (dataView == null)
                return;
            if (dataView.Count > e.RowIndex)
                GlobalContextChange?.Invoke((object)this, new GingerEntityContextEventArgs(new GingerEntityContext(this._datafields, dataView[e.RowIndex].Row)));
        }

        /// <summary>
        /// Same as the RowEnter path, but it uses the current cell's row.
        /// </summary>
        public void PerfomContextSending()
        {
            if (this.dataGridViewMain.CurrentCell == null || (!this.CanSendAppContext || !this.ContextSendingAutoEnabled))
                return;
            DataView dataView = this.GetDataView();
            if (dataView == null)
                return;
            if (dataView.Count > this.dataGridViewMain.CurrentCell.RowIndex)
                GlobalContextChange?.Invoke((object)this, new GingerEntityContextEventArgs(new GingerEntityContext(this._datafields, dataView[this.dataGridViewMain.CurrentCell.RowIndex].Row)));
        }

        /// <summary>
        /// Sends context even when automatic sending is off; only a sender field and a current cell
        /// are required.
        /// </summary>
        public void PerfomContextSendingInsure()
        {
            if (this.dataGridViewMain.CurrentCell == null || !this.CanSendAppContext)
                return;
            DataView dataView = this.GetDataView();
            if (dataView == null)
                return;
            if (dataView.Count > this.dataGridViewMain.CurrentCell.RowIndex)
                GlobalContextChange?.Invoke((object)this, new GingerEntityContextEventArgs(new GingerEntityContext(this._datafields, dataView[this.dataGridViewMain.CurrentCell.RowIndex].Row)));
        }

        /// <summary>
        /// F9 forces a context send. Ctrl+C copies the current cell's value as text, and Handled
        /// stops the grid's own copy. Empty values leave the clipboard unchanged.
        /// </summary>
        private void dataGridViewMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                this.PerfomContextSendingInsure();
            }
            else
            {
                if (e.KeyCode != Keys.C || !e.Control || this.dataGridViewMain.CurrentCell == null)
                    return;
                e.Handled = true;
                string text = Convert.ToString(this.dataGridViewMain.CurrentCell.Value);
                if (!string.IsNullOrEmpty(text))
                    Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// Requests a bulk edit of a column only when pack edit is on, the column is editable and
        /// more than one row is selected. The column index is passed in the event.
        /// </summary>
        private void dataGridViewMain_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!this.PackEditEnabled || e.ColumnIndex < 0 || this.dataGridViewMain.Columns[e.ColumnIndex].ReadOnly || this.dataGridViewMain.SelectedRows.Count <= 1)
                return;
            PackEditRequied?.Invoke((object)this, new IntegerEventArgs(e.ColumnIndex));
        }

        /// <summary>
        /// Resizes the totals strip to the height its new style needs.
        /// </summary>
        private void totalViewControl1_StyleChanged(object sender, EventArgs e)
        {
            this.totalViewControl1.Height = this.totalViewControl1.GetRequiedHeigt();
        }

        /// <summary>
        /// Handling DataError keeps DataGridView from showing its default error dialog.
        /// </summary>
        private void dataGridViewMain_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        public void ApplyVisualStyler(VisualStyler vs)
        {
            if (vs == null)
                return;
            this.filterBuilderCtrl1.BackColor = vs.DocumentBackColorEditable;
            this.totalViewControl1.BackColor = vs.GridBackColor;
            vs.Apply((DataGridView)this.dataGridViewMain);
        }

        /// <summary>
        /// Shows the DataRow's RowError in the row header, but only for rows flagged HasErrors.
        /// </summary>
        private void dataGridViewMain_RowErrorTextNeeded(object sender, DataGridViewRowErrorTextNeededEventArgs e)
        {
            DataView dataView = this.GetDataView();
            if (dataView == null || e.RowIndex < 0 || e.RowIndex >= dataView.Count || !dataView[e.RowIndex].Row.HasErrors)
                return;
            e.ErrorText = dataView[e.RowIndex].Row.RowError;
        }

        /// <summary>
        /// Shows the column error stored on the DataRow for this cell's DataPropertyName. Only rows
        /// flagged HasErrors are checked.
        /// </summary>
        private void dataGridViewMain_CellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            DataView dataView = this.GetDataView();
            if (dataView == null || e.RowIndex < 0 || e.RowIndex >= dataView.Count || !dataView[e.RowIndex].Row.HasErrors || e.ColumnIndex < 0 || e.ColumnIndex >= this.dataGridViewMain.ColumnCount)
                return;
            e.ErrorText = dataView[e.RowIndex].Row.GetColumnError(this.dataGridViewMain.Columns[e.ColumnIndex].DataPropertyName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. VirtualMode is on and the grid is not bound, so values come from
        /// CellValueNeeded. The filter bar is docked at the top, the totals strip at the bottom,
        /// and the panel holding the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.dataGridViewMain = new GingerDataGridView();
            this.totalViewControl1 = new TotalViewControl();
            this.filterBuilderCtrl1 = new DataFieldFilterBuilderControl();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewMain).BeginInit();
            this.SuspendLayout();
            this.panel1.Controls.Add((Control)this.dataGridViewMain);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(767, 349);
            this.panel1.TabIndex = 4;
            this.dataGridViewMain.AllowUserToResizeRows = false;
            this.dataGridViewMain.BackgroundColor = SystemColors.Window;
            this.dataGridViewMain.BoldUnsavedRows = false;
            this.dataGridViewMain.BorderStyle = BorderStyle.None;
            this.dataGridViewMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = Color.AliceBlue;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dataGridViewMain.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewMain.Dock = DockStyle.Fill;
            this.dataGridViewMain.DoubleBuffered = true;
            this.dataGridViewMain.EditableCellBorderStyleAdvanced = false;
            this.dataGridViewMain.EditMode = DataGridViewEditMode.EditOnF2;
            this.dataGridViewMain.Location = new Point(0, 0);
            this.dataGridViewMain.Name = "dataGridViewMain";
            this.dataGridViewMain.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = Color.Linen;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridViewMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewMain.RowHeadersWidth = 40;
            this.dataGridViewMain.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewMain.SelectedCellBackColor = SystemColors.Highlight;
            this.dataGridViewMain.SelectedCellBackColorReadOnly = SystemColors.Highlight;
            this.dataGridViewMain.SelectedCellEditabletBorderStyleBottom = DataGridViewAdvancedCellBorderStyle.Outset;
            this.dataGridViewMain.SelectedCellEditabletBorderStyleLeft = DataGridViewAdvancedCellBorderStyle.Inset;
            this.dataGridViewMain.SelectedCellEditabletBorderStyleRight = DataGridViewAdvancedCellBorderStyle.Outset;
            this.dataGridViewMain.SelectedCellEditabletBorderStyleTop = DataGridViewAdvancedCellBorderStyle.Inset;
            this.dataGridViewMain.SelectedCellEnable = true;
            this.dataGridViewMain.SelectedCellForeColor = SystemColors.HighlightText;
            this.dataGridViewMain.SelectedCellForeColorReadOnly = SystemColors.HighlightText;
            this.dataGridViewMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewMain.Size = new Size(767, 349);
            this.dataGridViewMain.TabIndex = 3;
            this.dataGridViewMain.VirtualMode = true;
            this.dataGridViewMain.CellErrorTextNeeded += new DataGridViewCellErrorTextNeededEventHandler(this.dataGridViewMain_CellErrorTextNeeded);
            this.dataGridViewMain.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridViewMain_CellFormatting);
            this.dataGridViewMain.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridViewMain_CellMouseUp);
            this.dataGridViewMain.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dataGridViewMain_CellValueNeeded);
            this.dataGridViewMain.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridViewMain_ColumnHeaderMouseClick);
            this.dataGridViewMain.DataError += new DataGridViewDataErrorEventHandler(this.dataGridViewMain_DataError);
            this.dataGridViewMain.RowEnter += new DataGridViewCellEventHandler(this.dataGridViewMain_RowEnter);
            this.dataGridViewMain.RowErrorTextNeeded += new DataGridViewRowErrorTextNeededEventHandler(this.dataGridViewMain_RowErrorTextNeeded);
            this.totalViewControl1.Dock = DockStyle.Bottom;
            this.totalViewControl1.Location = new Point(0, 379);
            this.totalViewControl1.Name = "totalViewControl1";
            this.totalViewControl1.Size = new Size(767, 60);
            this.totalViewControl1.TabIndex = 3;
            this.totalViewControl1.Text = "totalViewControl1";
            this.totalViewControl1.TotalCalculator = null;
            this.totalViewControl1.TotalStyle = TotalViewControl.TotalViewControlStyle.multi;
            this.totalViewControl1.TotalStyleChanged += new EventHandler(this.totalViewControl1_StyleChanged);
            this.filterBuilderCtrl1.AllowFilterSave = false;
            this.filterBuilderCtrl1.Dock = DockStyle.Top;
            this.filterBuilderCtrl1.Location = new Point(0, 0);
            this.filterBuilderCtrl1.Margin = new Padding(1);
            this.filterBuilderCtrl1.Name = "filterBuilderCtrl1";
            this.filterBuilderCtrl1.Size = new Size(767, 30);
            this.filterBuilderCtrl1.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add((Control)this.panel1);
            this.Controls.Add((Control)this.totalViewControl1);
            this.Controls.Add((Control)this.filterBuilderCtrl1);
            this.Name = nameof(GridViewBase);
            this.Size = new Size(767, 439);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridViewMain).EndInit();
            this.ResumeLayout(false);
        }
    }
}
