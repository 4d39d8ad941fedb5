/*
 * Shows an IGingerObjectList in a virtual-mode grid, so no rows are stored and every cell value is
 * fetched from the list when the grid asks for it. Assigning List unsubscribes from the old list,
 * rebuilds the columns from the new list's data field set, sets the row count and subscribes to
 * the list's change event. After that, each change only refreshes the row count and repaints. Each
 * column's Tag holds its DataField, which CellValueNeeded and CellFormatting use to read and
 * format values. Subclasses can add first/last navigation buttons and hook InitializeCustom and
 * InitializeCustomColumns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using DataServices;
using WeldaRel.Grids;

namespace WeldaRel
{
    public class ListObjectGridControl : UserControl
    {
        /// <summary>
        /// Handed to the list's GetDataFieldSet every time the columns are rebuilt, so it should be
        /// set before List is assigned.
        /// </summary>
        protected GingerAppManager _appManager { get; set; }

        /// <summary>
        /// Current data source; null means the grid has no rows and no columns, and while it is
        /// non-null its change event is subscribed.
        /// </summary>
        IGingerObjectList _list;

        /// <summary>
        /// Field set produced by the current list; the old set is cleared before ResetColumns
        /// replaces it.
        /// </summary>
        DataFieldSet _dfs;
        /// <summary>
        /// Navigation items stay null until AddNavigationButtons creates them.
        /// </summary>
        ToolStripButton _btnFirst = null;
        ToolStripButton _btnLast = null;
        ToolStripLabel _lblRowsCount = null;

        /// <summary>
        /// Each item is inserted at index 0, so the final order is First, row count, Last, then the
        /// existing tool strip items. The null checks make repeated calls add nothing. With no list
        /// yet the label shows a single space until ResetList sets the count.
        /// </summary>
        protected void AddNavigationButtons()
        {
            if (_btnLast == null)
            {
                _btnLast = new ToolStripButton(WeldaRel.Properties.Resources.resultset_last_16);
                toolStrip1.Items.Insert(0, _btnLast);
                _btnLast.Click += new EventHandler(BtnLast_Click);
            }
            if (_lblRowsCount == null)
            {
                _lblRowsCount = new ToolStripLabel();
                if (_list != null)
                {
                    _lblRowsCount.Text = _list.Count.ToString();
                }
                else
                {
                    _lblRowsCount.Text = " ";
                }
                toolStrip1.Items.Insert(0, _lblRowsCount);
            }
            if (_btnFirst == null)
            {
                _btnFirst = new ToolStripButton(WeldaRel.Properties.Resources.resultset_first_16);
                toolStrip1.Items.Insert(0, _btnFirst);
                _btnFirst.Click += new EventHandler(BtnFirst_Click);
            }
        }

        /// <summary>
        /// Moves to row 0 and keeps the current column, for example from column 2 row 7 to column 2
        /// row 0. It does nothing without a list, rows or columns.
        /// </summary>
        private void BtnFirst_Click(object sender, EventArgs e)
        {
            if (_list == null)
            {
                return;
            }
            if (_list.Count == 0)
            {
                return;
            }
            if (Grid.Columns.Count == 0)
            {
                return;
            }
            int colIndex = 0;
            if (Grid.CurrentCell != null)
            {
                colIndex = Grid.CurrentCell.ColumnIndex;
            }
            Grid.CurrentCell = Grid[colIndex, 0];
        }

        /// <summary>
        /// The last row index comes from the list, not the grid, so for a count of 5 it moves to
        /// row 4. This relies on ResetList keeping RowCount equal to the list count.
        /// </summary>
        private void BtnLast_Click(object sender, EventArgs e)
        {
            if (_list == null)
            {
                return;
            }
            if (_list.Count == 0)
            {
                return;
            }
            if (Grid.Columns.Count == 0)
            {
                return;
            }
            int colIndex = 0;
            if (Grid.CurrentCell != null)
            {
                colIndex = Grid.CurrentCell.ColumnIndex;
            }

            Grid.CurrentCell = Grid[colIndex, _list.Count - 1];
        }

        private IGingerObjectList GetList()
        {
            return _list;
        }

        void MapListEvents()
        {
            _list.ObjectsListChanged += new EventHandler(List_ListChanged);
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method.
        /// </summary>
        protected void DismapListEvents()
        {
            _list.ObjectsListChanged -= new EventHandler(List_ListChanged);
        }

        /// <summary>
        /// A list change only refreshes the rows; the columns are not rebuilt.
        /// </summary>
        void List_ListChanged(object sender, EventArgs e)
        {
            ResetList();
        }
        /// <summary>
        /// True only while ResetColumns is running.
        /// </summary>
        protected bool _ignoreColumnWidthChangeEvent = false;

        // can be implemeted on the child class
        protected virtual void InitializeCustom()
        {
        }

        /// <summary>
        /// Runs at the end of ResetColumns, after the default columns exist and while the
        /// width-change flag is still set.
        /// </summary>
        protected virtual void InitializeCustomColumns()
        {

        }

        // Create the columns
        protected virtual void ResetColumns()
        {
            // Needs a non-null _list, which SetList guarantees by calling this only after its null
            // check.
            _ignoreColumnWidthChangeEvent = true;
            if (_dfs != null)
            {
                _dfs.Clear();
            }

            gingerDataGridView1.Columns.Clear();
            _dfs = _list.GetDataFieldSet(_appManager);
            GridUtils.StyleGingerGridDefault(gingerDataGridView1);
            GridUtils.ResetColumnsByDataFields(gingerDataGridView1, _dfs, true);
            InitializeCustomColumns();
            _ignoreColumnWidthChangeEvent = false;
        }

        /// <summary>
        /// In virtual mode, setting RowCount does not fetch any data, so Invalidate is needed to
        /// force fresh CellValueNeeded calls for the visible cells.
        /// </summary>
        void ResetList()
        {
            if (_lblRowsCount != null)
            {
                _lblRowsCount.Text = _list.Count.ToString();
            }
            gingerDataGridView1.RowCount = _list.Count;
            gingerDataGridView1.Invalidate();
        }

        /// <summary>
        /// The old list must be unsubscribed before _list is overwritten, because DismapListEvents
        /// reads _list. Columns are built before RowCount is set, and the subscription comes last.
        /// </summary>
        protected virtual void SetList(IGingerObjectList value)
        {
            if (_list != null)
            {
                DismapListEvents();
            }
            _list = value;
            if (_list == null)
            {
                gingerDataGridView1.RowCount = 0;
                gingerDataGridView1.Columns.Clear();
                return;
            }
            ResetColumns();
            ResetList();
            MapListEvents();
        }

        // Retrives data field related with the column
        DataField GetDataFieldByDataGridViewColumn(DataGridViewColumn col)
        {
            if (col.Tag == null)
            {
                return null;
            }
            // The tag is ssigned by the method GridUtils.ResetColumnsByDataFields                        
            return (DataField)col.Tag;
        }

        /// <summary>
        /// Indexes outside the column range, such as -1 for a header cell, give null, and so does a
        /// column without a Tag.
        /// </summary>
        DataField GetDataFieldByColumnIndex(int colIndex)
        {
            if (colIndex < 0 || colIndex >= gingerDataGridView1.Columns.Count)
            {
                return null;
            }
            return GetDataFieldByDataGridViewColumn(gingerDataGridView1.Columns[colIndex]);
        }

        /// <summary>
        /// Returns null for rows outside the list or columns without a DataField, which leaves
        /// those cells blank.
        /// </summary>
        object GetValue(int rowIndex, int colIndex)
        {
            if (rowIndex < 0 || rowIndex >= _list.Count)
            {
                return null;
            }
            DataField dataField = GetDataFieldByColumnIndex(colIndex);

            if (dataField == null)
            {
                return null;
            }

            return _list.GetValue(dataField, rowIndex);
        }

        /// <summary>
        /// A virtual InitializeCustom override runs here, after the designer controls exist but
        /// before the constructor body of any derived class.
        /// </summary>
        public ListObjectGridControl()
        {
            InitializeComponent();
            InitializeCustom();
        }

        [Browsable(false)]
        public DataGridView Grid { get { return gingerDataGridView1; } }

        [Browsable(false)]
        public IGingerObjectList List
        {
            get
            {
                return GetList();
            }
            set
            {
                SetList(value);
            }
        }

        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            e.Value = GetValue(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Nothing is written back, so edits are not pushed to the list.
        /// </summary>
        private void gingerDataGridView1_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        /// <summary>
        /// Only fields marked IsFormatable convert the raw value through GetDisplayValue; any other
        /// value is shown unchanged.
        /// </summary>
        private void gingerDataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataField dataField = GetDataFieldByColumnIndex(e.ColumnIndex);
            if (dataField != null)
            {
                if (dataField.IsFormatable)
                {
                    e.Value = dataField.GetDisplayValue(e.Value);
                }
            }
        }

        // Raised when the control Dispose() method is called
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gingerDataGridView1 = new WeldaRel.Grids.GingerDataGridView();
            this.BottomPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(710, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.btnCancel);
            this.BottomPanel.Controls.Add(this.btnOK);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomPanel.Location = new System.Drawing.Point(0, 342);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(710, 48);
            this.BottomPanel.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(621, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(530, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "ОК";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gingerDataGridView1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(710, 317);
            this.panel2.TabIndex = 2;
            // 
            // gingerDataGridView1
            // 
            this.gingerDataGridView1.AllowUserToAddRows = false;
            this.gingerDataGridView1.AllowUserToDeleteRows = false;
            this.gingerDataGridView1.AllowUserToResizeRows = false;
            this.gingerDataGridView1.BoldUnsavedRows = false;
            this.gingerDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gingerDataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gingerDataGridView1.DoubleBuffered = true;
            this.gingerDataGridView1.Location = new System.Drawing.Point(0, 0);
            this.gingerDataGridView1.Name = "gingerDataGridView1";
            this.gingerDataGridView1.SelectedCellBackColor = System.Drawing.SystemColors.Highlight;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleBottom = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleLeft = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleRight = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Outset;
            this.gingerDataGridView1.SelectedCellEditabletBorderStyleTop = System.Windows.Forms.DataGridViewAdvancedCellBorderStyle.Inset;
            this.gingerDataGridView1.SelectedCellEnable = true;
            this.gingerDataGridView1.SelectedCellForeColor = System.Drawing.SystemColors.HighlightText;
            this.gingerDataGridView1.Size = new System.Drawing.Size(710, 317);
            this.gingerDataGridView1.TabIndex = 0;
            this.gingerDataGridView1.VirtualMode = true;
            this.gingerDataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gingerDataGridView1_CellFormatting);
            this.gingerDataGridView1.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValueNeeded);
            this.gingerDataGridView1.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gingerDataGridView1_CellValuePushed);
            // 
            // ListObjectGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ListObjectGridControl";
            this.Size = new System.Drawing.Size(710, 390);
            this.BottomPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gingerDataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public ToolStrip toolStrip1;
        public System.Windows.Forms.Panel BottomPanel;
        private System.Windows.Forms.Panel panel2;
        private Grids.GingerDataGridView gingerDataGridView1;
        protected Button btnCancel;
        protected Button btnOK;
        private System.ComponentModel.IContainer components;

        #endregion Component Designer genrated code

    }
}
