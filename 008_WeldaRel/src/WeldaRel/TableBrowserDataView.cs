/*
 * Wraps a data grid in a table-browsing control: a toolbar and a context menu for add, edit,
 * delete, copy, paste, import, export, search, filter, navigation and colour formatting around a
 * GridViewBase that shows a DataView. Most toolbar and menu actions call protected virtual
 * Execute/Get hooks, and their base versions do nothing or return defaults. A derived view
 * supplies the data, the dialogs, the GingerAppManager and the settings id, and the base class
 * wires the buttons to those hooks. Column layout and the formatting conditions are saved under
 * the owner config id through the app manager's settings. RestoreSettings reads them back, and
 * Release saves the layout before unbinding the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using WeldaRel.Grids;
using DataServices;

namespace WeldaRel
{
    public class TableBrowserDataView : UserControl, IVisualGingerElement
    {
        private IContainer components;
        private GridViewBase gridViewBase1;
        private ToolStripButton tsbFilter;
        private ToolStripButton tsbAdd;
        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbReload;
        private ToolStripButton tsbPost;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton tsddbExport;
        private ToolStripButton tsbPreferences;
        private ToolStripButton tsbFirst;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripButton tsbLast;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mnuExportExcel;
        protected ToolStrip toolStrip1;
        private ToolStripButton tsbContextSendingEnable;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripDropDownButton tsbImport;
        private ToolStripMenuItem mnuImportFile;
        private ToolStripMenuItem mnuImportClipboard;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbFind;
        private ToolStripButton tsbPaste;
        private ToolStripButton tsbCopy;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripDropDownButton tsbEditUtils;
        private ToolStripMenuItem packEditToolStripMenuItem;
        private ToolStripMenuItem mnuExportExcelDataView;
        private ToolStripButton tsbColorFormatting;
        private ToolStripMenuItem mnuCopyValue;
        private ToolStripMenuItem mnuCopyText;
        private ToolStripMenuItem mnuChangeValues;
        private ToolStripMenuItem mnuJump;
        protected ToolStripButton tsbSuggest;
        private ToolStripMenuItem exportXMLToolStripMenuItem;
        protected ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuAddRow;
        private ToolStripMenuItem mnuUpdateRow;
        private ToolStripMenuItem mnuDeleteRow;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuSendContext;

        /// <summary>
        /// Hides the filter builder until ResetRowFilter decides to show it. Turns off the grid's
        /// own add and delete rows, so records change only through the Execute hooks. Hooks the
        /// grid events this class reacts to, and attaches the context menu to the inner grid.
        /// </summary>
        public TableBrowserDataView()
        {
            InitializeComponent();
            gridViewBase1.filterBuilderCtrl1.Visible = false;
            gridViewBase1.dataGridViewMain.AllowUserToAddRows = false;
            gridViewBase1.dataGridViewMain.AllowUserToDeleteRows = false;
            gridViewBase1.dataGridViewMain.RowIsEditted += DataGridViewMain_RowIsEditted;
            gridViewBase1.dataGridViewMain.RejectChanges += DataGridViewMain_RejectChanges;
            gridViewBase1.dataGridViewMain.CurrentCellChanged += DataGridViewMain_CurrentCellChanged;
            gridViewBase1.GlobalContextChange += GridViewBase1_GlobalContextChange;
            gridViewBase1.DataFieldsChange += GridViewBase1_DataFieldsChange;
            gridViewBase1.dataGridViewMain.CellDoubleClick += DataGridViewMain_CellDoubleClick;
            Grid.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// Called by both the pack-edit toolbar item and the "change values" context item. The base
        /// version does nothing, so those items have no effect unless a derived class overrides it.
        /// </summary>
        protected virtual void ExecutePackEditDialog()
        {

        }


    
        #region Private Methods

        private GingerDataGridView GetGrid()
        {
            return gridViewBase1.dataGridViewMain;
        }

        private GridViewBase GetGridView()
        {
            return gridViewBase1;
        }

        private bool GetAllowAdd()
        {
            return tsbAdd.Enabled;
        }

        /// <summary>
        /// Add also governs paste, import and the context-menu add item. AllowAdd reads back only
        /// tsbAdd.Enabled.
        /// </summary>
        private void SetAllowAdd(bool value)
        {
            tsbAdd.Enabled = value;
            tsbPaste.Enabled = value;
            tsbImport.Enabled = value;
            mnuAddRow.Enabled = value;
        }

        private void SetAllowEdit(bool value)
        {
            tsbEdit.Enabled = value;
            mnuUpdateRow.Enabled = value;
        }

        private void SetAllowDelete(bool value)
        {
            tsbDelete.Enabled = value;
            mnuDeleteRow.Enabled = value;
        }

        /// <summary>
        /// Controls the visibility of the auto-send toolbar button but only the enabled state of
        /// the manual send menu item (F9). The AllowAppContextSending getter reads that visibility
        /// back.
        /// </summary>
        private void SetAllowAppContextSending(bool value)
        {
            tsbContextSendingEnable.Visible = value;
            mnuSendContext.Enabled = value;
        }
        #endregion Private Methods

        protected  virtual DataView GetDataView()
        {
            return gridViewBase1.GetDataView();
        }

        /// <summary>
        /// Maps the grid's current row index straight into the DataView, so it relies on grid row i
        /// showing DataView row i. Returns null when there is no current cell.
        /// </summary>
        protected DataRow  GetCurrentRow()
        {
            if (gridViewBase1.dataGridViewMain.CurrentCell == null)
            {
                return null;
            }
            var dv = GetDataView();
            return dv[gridViewBase1.dataGridViewMain.CurrentCell.RowIndex].Row;
        }

        /// <summary>
        /// Set through SetFilterBuilder. While it is null, ResetRowFilter hides the filter panel
        /// and applies no filter.
        /// </summary>
        protected DataFieldsFilterBuilder _filterBuilder;

        /// <summary>
        /// Hands the builder to the grid's filter control and subscribes to its FilterChanged
        /// event. From then on, each filter edit reapplies the row filter through ResetRowFilter.
        /// </summary>
        protected void SetFilterBuilder(DataFieldsFilterBuilder builder, bool allowSave = false)
        {
            _filterBuilder = builder;
            GridView.filterBuilderCtrl1.SetBuilder(_filterBuilder);
            GridView.filterBuilderCtrl1.AllowFilterSave = allowSave;
            _filterBuilder.FilterChanged += FilterBuilder_FilterChanged;
        }

        private void FilterBuilder_FilterChanged(object sender, EventArgs e)
        {
            ResetRowFilter();
        }

        /// <summary>
        /// The filter panel's visibility follows the filter toggle button. When the button is
        /// checked, the builder's string becomes the DataView RowFilter. An invalid filter
        /// expression throws, the exception is passed to the app manager with the caption, and the
        /// view is still reset. When the button is unchecked, the filter is cleared with an empty
        /// string.
        /// </summary>
        protected void ResetRowFilter()
        {
            if(_filterBuilder == null)
            {
                GridView.FilterVisible = false;
                return;
            }
            GridView.FilterVisible = GetFilterButtonChecked();
            if (GetFilterButtonChecked() == true)
            {
                try
                {
                    GetDataView().RowFilter =_filterBuilder.GetFilterString();
                }
                catch (Exception e)
                {
                    GetAppManager().SendMessage(e, GetCaption());
                }
              
                GridView.ResetView();
            }
            else
            {
                GetDataView().RowFilter = string.Empty;
                GridView.ResetView();
            }
        }


        /// <summary>
        /// Requires a current cell, because it keeps the current column and clamps a negative index
        /// to 0. It scans every view row by reference equality, and a DataView lists a row at most
        /// once, so at most one row matches. A row that the filter hides leaves the selection
        /// unchanged.
        /// </summary>
        private void SetCurrentRow(DataRow row)
        {
            var dv = GetDataView();
            
            int colIndex = gridViewBase1.dataGridViewMain.CurrentCell.ColumnIndex;
            if (colIndex < 0) colIndex = 0;
            for (var i = 0; i < dv.Count; i++)
            {
                if (dv[i].Row.Equals(row))
                {
                    gridViewBase1.dataGridViewMain.CurrentCell = gridViewBase1.dataGridViewMain[colIndex, i];
                }
            }
        }

        /// <summary>
        /// With no whole rows selected, it falls back to the current row, so single-cell users
        /// still get one row. It returns an empty array when there is no current cell either.
        /// Selected grid rows are mapped to DataView rows by index, in SelectedRows order.
        /// </summary>
        protected DataRow[] GetSelectedRows()
        {
            if (gridViewBase1.dataGridViewMain.SelectedRows.Count == 0)
            {
                var row = GetCurrentRow();
                if(row == null)
                {
                    return new DataRow[0];
                }
                return new DataRow[] { row };
            }

            var retList = new List<DataRow>();

            foreach (DataGridViewRow gridrow in gridViewBase1.dataGridViewMain.SelectedRows)
            {
                retList.Add(GetDataView()[gridrow.Index].Row);
            }

            return retList.ToArray();
        }

        protected internal GingerDataGridView Grid
        {
            get { return GetGrid(); }
        }

        protected internal GridViewBase GridView
        {
            get { return GetGridView(); }
        }

        protected virtual string GetCaption()
        {
            return string.Empty;
        }

        protected virtual bool GetCloseble()
        {
            return true;
        }

         protected virtual void BuildContextMenu()
        {
           
        }



        protected virtual void ExecuteAddDialog()
        {

        }

        protected virtual void ExecuteEditDialog()
        {

        }

        protected virtual void ExecuteDeleteDialog()
        {

        }

        protected virtual void ExecuteRefresh()
        { 
        
        }
        protected virtual void ExecutePost()
        {

        }
        protected virtual void ExecuteExchangeCopy()
        {
        }
        protected virtual void ExecuteExchangePaste()
        {
        }
        protected virtual void ExecuteImportFileDialog()
        {
        }
        protected virtual void ExecuteImportClipboardDialog()
        {
        }
        protected virtual void ExecuteJump(string dataPropertyName,object value)
        {

        }

        protected virtual bool CanJump(string dataPropertyName)
        {
            return false;
        }


        /// <summary>
        /// Starts an empty settings set keyed by the owner config id.
        /// </summary>
        protected virtual SettingFieldsSet GetSettingFields()
        {
            return new SettingFieldsSet(GetOwnerConfigID());
        }

        /// <summary>
        /// Unbinds the grid from its DataView. Release calls this after SaveSettings, so the layout
        /// is captured while the columns are still bound.
        /// </summary>
        protected virtual void FreeLinks()
        {
            gridViewBase1.SetDataView(null);
        }

        /// <summary>
        /// Flips the toggle first, so ResetRowFilter sees the new state.
        /// </summary>
        protected virtual void FilterBtnClick()
        {
            SetFilterButtonChecked(!GetFilterButtonChecked());
            ResetRowFilter();
        }

        protected void SetFilterButtonChecked(bool value)
        {
            tsbFilter.Checked = value;
        }

        protected bool GetFilterButtonChecked()
        {
            return tsbFilter.Checked;
        }

        /// <summary>
        /// A value of 0 means no persistent settings. RestoreSettings and SaveSettings both return
        /// early on it.
        /// </summary>
        protected virtual int GetOwnerConfigID()
        {
            return 0;
        }

        /// <summary>
        /// The base returns null. RestoreSettings, SaveSettings, colour formatting and context
        /// joining then skip their settings or app work.
        /// </summary>
        protected virtual GingerAppManager GetAppManager()
        {
            return null;
        }

        /// <summary>
        /// Styles are applied only when the app uses the WinForms visual component manager and it
        /// provides a styler. Otherwise the grid keeps its own look.
        /// </summary>
        protected void ApplyAppVisualStyles( GingerAppManager appManager)
        {
            if (appManager == null)
            {
                return;
            }
            if (appManager.VisualComponentsManager is VisualComponentManagerWinForms)
            {
                VisualStyler visualStyler = ((VisualComponentManagerWinForms)appManager.VisualComponentsManager).GetVisualStyler();

                if (visualStyler != null)
                {
                    GridView.ApplyVisualStyler(visualStyler);
                }
            }
        }

        /// <summary>
        /// Opens the column layout editor. A null result means nothing is stored. Fields left
        /// without a format get the grid's default format for that field, where one exists, before
        /// the set is stored and reapplied to the grid. Stored formats therefore stay stable even
        /// if grid defaults change later.
        /// </summary>
        protected virtual  void EditPreferences()
        {
            SettingFieldsSet id = GridUtils.ColumnsLayoutOrderEdit(Grid ,GetOwnerConfigID());
            if (id == null)
            {
                return;
            }
            foreach (string name in id.Keys)
            {
                if (string.IsNullOrEmpty(id[name].Format))
                {
                    string format = GridView.GetDefaultDataFieldFormat(name);
                    if (!string.IsNullOrEmpty(format))
                    {
                        id[name].Format = format;
                    }
                }
            }
            GetAppManager().Settings.SettingFieldsStore(id);
            GridUtils.ColumnsLayoutRestore(Grid, id);
        }

        protected ToolStripButton BtnAdd
        {
            get
            { 
                return this.tsbAdd;
            }
        }

        protected ToolStripButton BtnEdit
        {
            get
            {
                return this.tsbEdit;
            }
        }

        protected ToolStripButton BtnDelete
        {
            get
            {
                return this.tsbDelete;
            }
        }


        #region ViewStyle

        /// <summary>
        /// Marked Configurable. Nothing shown in this class reads it.
        /// </summary>
        [Configurable]
        public bool AllowReorderColumns { get; set; }
        public bool AllowAppContextSending
        {
            get { return tsbContextSendingEnable.Visible; }
            set { SetAllowAppContextSending(value); }
        }

        /// <summary>
        /// The checked state is the single source for this flag. The setter swaps the button icon
        /// between the "go" bell and the plain bell, and copies the flag to the grid view's
        /// ContextSendingAutoEnabled.
        /// </summary>
        [UserProperty(false)]
        public bool AppContextSendingAuto
        {
            get
            {
                return this.tsbContextSendingEnable.Checked;
            }
            set
            {
                tsbContextSendingEnable.Checked = value;
                if (tsbContextSendingEnable.Checked == true)
                {
                    tsbContextSendingEnable.Image = Properties.Resources.bell_go_16;
                }
                else
                {
                    tsbContextSendingEnable.Image = Properties.Resources.bell_16;
                }
                GridView.ContextSendingAutoEnabled = tsbContextSendingEnable.Checked;
            }
        }

        public bool AllowImport
        {
            get { return tsbImport.Visible; }
            set { tsbImport.Visible = value; }
        }

         public  bool AllowAdd
         { 
            get 
            { 
                return GetAllowAdd(); 
            }
            set 
            { 
                SetAllowAdd(value); 
            }
         }


        public bool AllowEdit
        {
            get
            {
                return tsbEdit.Enabled;
            }
            set
            {
                SetAllowEdit(value);
            }
        }
  


        public bool AllowDelete
        {
            get 
            { 
                return tsbDelete.Enabled; 
            }
            set 
            { 
                SetAllowDelete(value); 
            }
        }
        

        /// <summary>
        /// Delayed save only shows or hides the post button. Whatever ExecutePost does is left to
        /// the derived class.
        /// </summary>
        public bool DelayedSave
         {
             get
             {
                 return tsbPost.Visible;
             }
             set
             {
                 tsbPost.Visible = value;
             }
         }
  
        public bool Closeable
        {
            get 
            { 
                return GetCloseble(); 
            }
        }

        public string Caption
        {
            get 
            { 
                return GetCaption(); 
            }
        }

        #endregion ViewStyle

        #region RW

        /// <summary>
        /// Requires an app manager and a non-zero config id. The "Checkers" string restores the
        /// colour-formatting conditions saved by tsbColorFormatting_Click, and the stored setting
        /// fields restore column order, visibility and format.
        /// </summary>
        public void RestoreSettings()
        {
            GingerAppManager appManager = GetAppManager();
          
            if (appManager == null)
            {
                return;
            }

            int id = GetOwnerConfigID();
            if (id == 0)
            {
                return;
            }
            gridViewBase1.SetConditionSettingString(appManager.Settings.ReadStringProperty(id, "Checkers", string.Empty));
            GridUtils.ColumnsLayoutRestore(Grid, appManager.Settings.GetSettingFields(id));
        }

       

        /// <summary>
        /// Saves only the column layout. The "Checkers" conditions are already stored each time the
        /// colour-formatting dialog is used.
        /// </summary>
        public void  SaveSettings()
        {
            GingerAppManager appManager = GetAppManager();
            if (appManager == null)
            {
                return;
            }

            int id = GetOwnerConfigID();
            if (id == 0)
            {
                return;
            }


            SettingFieldsSet sfs = new SettingFieldsSet(id);
            GridUtils.ColumnsLayoutSave(Grid, sfs);
            appManager.Settings.SettingFieldsStore(sfs);


        }


        #endregion RW

        #region Public methods

        public void ResetGrid()
        {
            GridView.ResetView();

        }

        public void RefreshGrid()
        {
            Grid.Invalidate();
        }

        /// <summary>
        /// DataRowCollection.Find searches by primary key and throws when the table has none. An
        /// unknown key returns null, no view row equals null, and the cursor stays put. The current
        /// column is kept, so a current cell must exist.
        /// </summary>
        public void Locate(object keyValue)
        {
            var dv = GetDataView();
            var k = dv.Table.Rows.Find(keyValue);
            for (var i = 0; i < dv.Count; i++)
            {
                if (dv[i].Row.Equals(k))
                {
                    int colIndex = Grid.CurrentCell.ColumnIndex;
                    Grid.CurrentCell = Grid[colIndex, i];
                    return;
                }
            }
        }

        /// <summary>
        /// Treats rows from FirstDisplayedScrollingRowIndex through first plus
        /// DisplayedRowCount(true) as visible, both ends inclusive. For example, with first 10 and
        /// 20 shown rows, rows 10 to 30 pass, so one row past the window is also repainted.
        /// </summary>
        private bool IsRowVisible(int rowIndex)
        {
            if (Grid.FirstDisplayedScrollingRowIndex > rowIndex)
            {
                return false;
            }
            if (rowIndex > (Grid.FirstDisplayedScrollingRowIndex + Grid.DisplayedRowCount(true)))
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// Looks the row up by primary key, like Locate, and repaints it only when it is on screen.
        /// Rows outside the view are left alone.
        /// </summary>
        public void RefreshItem(object keyValue)
        {
            var dv = GetDataView();
            var k = dv.Table.Rows.Find(keyValue);
            for (var i = 0; i < dv.Count; i++)
            {
                if (dv[i].Row.Equals(k))
                {
                    if (IsRowVisible(i))
                    {
                        Grid.InvalidateRow(i);
                    }
                    return;
                }
            }
        }
 
        /// <summary>
        /// The order matters: the layout is saved before FreeLinks unbinds the data view.
        /// </summary>
        public virtual  void Release()
        {
            SaveSettings();
            FreeLinks();
        }

        #endregion Public Methods

        #region Events Handlers

        private void TsbFilter_Click(object sender, EventArgs e)
        {
            FilterBtnClick();
        }

        private void TsbAdd_Click(object sender, EventArgs e)
        {
            ExecuteAddDialog();
        }
 
        private void TsbEdit_Click(object sender, EventArgs e)
        {
            ExecuteEditDialog();
        }

        /// <summary>
        /// The wait cursor is restored in finally, so a failing refresh cannot leave it stuck. The
        /// grid view is reset after the refresh so it picks up reloaded data.
        /// </summary>
        private void TsbReload_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ExecuteRefresh();
                ResetGrid();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void TsbDelete_Click(object sender, EventArgs e)
        {
            ExecuteDeleteDialog();
        }

        private void TsbPost_Click(object sender, EventArgs e)
        {
            ExecutePost();
        }

        private void tsbPreferences_Click(object sender, EventArgs e)
        {
            EditPreferences();
        }

        /// <summary>
        /// Keeps the current column when there is one and otherwise uses column 0. An empty grid is
        /// ignored.
        /// </summary>
        private void tsbFirst_Click(object sender, EventArgs e)
        {
          if (Grid.RowCount < 1)
          {
              return;
          }
          else
	      {
              int colIndex = 0;
              if (Grid.CurrentCell != null)
              {
                  colIndex = Grid.CurrentCell.ColumnIndex;
              }
              Grid.CurrentCell = Grid[colIndex,0];
	      }
        }

        private void tsbLast_Click(object sender, EventArgs e)
        {
            if (Grid.RowCount < 1)
            {
                return;
            }
            else
            {
                int colIndex = 0;
                if (Grid.CurrentCell != null)
                {
                    colIndex = Grid.CurrentCell.ColumnIndex;
                }
                Grid.CurrentCell = Grid[colIndex, Grid.RowCount-1];
            }
        }
        #endregion

        /// <summary>
        /// When this returns null, export builds fields from the bound DataColumns. When it returns
        /// a set, only columns found in the set are exported.
        /// </summary>
        protected virtual DataFieldSet GetFieldSet()
        {
            return null;
        }

        /// <summary>
        /// Returns null for unbound columns and for columns whose DataPropertyName is not in the
        /// table. Export skips those columns.
        /// </summary>
        DataColumn GetDataColumn(DataGridViewColumn col)
        {
            if (string.IsNullOrEmpty(col.DataPropertyName))
            {
                return null;
            }
            if (GetDataView().Table.Columns.IndexOf(col.DataPropertyName) >= 0)
            {
                return GetDataView().Table.Columns[col.DataPropertyName];
            }
            return null;
        }

        /// <summary>
        /// Walks grid columns in index order, not display order. It keeps visible columns bound to
        /// a table column. GetDataList must skip exactly the same columns so that values line up
        /// with these headers.
        /// </summary>
        DataField[] GetVisibleFields()
        {
            DataFieldSet dfs = GetFieldSet();

            List<DataField> ret = new List<DataField>();
            for (int i = 0; i < Grid.Columns.Count; i++)
            {
                if (Grid.Columns[i].Visible == true)
                {
                    DataColumn dc = GetDataColumn(Grid.Columns[i]);
                    if (dc != null)
                    {
                        if (dfs == null)
                        {
                            ret.Add(GingerAppManager.CreateDataField(dc));
                        }
                        else
                        {
                            DataField df = dfs.Find(dc.ColumnName);
                            if (df != null)
                            {
                                ret.Add(df);
                            }
                        }
                    }
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Builds one object array per grid row, so only rows that pass the current filter appear.
        /// It applies the same column skips as GetVisibleFields. Formatable, entity or compound
        /// fields take the cell's displayed text, and other columns take the raw cell value. For
        /// example, visible plain A, hidden B and visible formatable C give [A.Value,
        /// C.EditedFormattedValue].
        /// </summary>
        List<object[]> GetDataList()
        {

            DataFieldSet dfs = GetFieldSet();

            List<object[]> data = new List<object[]>(GetDataView().Count);

            for (int r = 0; r < Grid.RowCount; r++)
            {
                List<object> row = new List<object>();
                for (int c = 0; c < Grid.Columns.Count; c++)
                {
                    if (Grid.Columns[c].Visible == true)
                    {
                        DataColumn dc = GetDataColumn(Grid.Columns[c]);
                        if (dc == null)
                        {
                            continue;
                        }
                        if (dfs != null)
                        {
                            DataField df = dfs.Find(dc.ColumnName);
                            if (df != null)
                            {
                                if (df.IsFormatable || df.IsEntity || df.IsCompaund)
                                {
                                    row.Add(Grid[c, r].EditedFormattedValue);
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                        row.Add(Grid[c, r].Value);
                    }
                }
                data.Add(row.ToArray());
            }
            return data;
        }
    
        #region Button Export

        /// <summary>
        /// The "view" export writes what the grid shows, formatted values included, to an .xlsx
        /// file and then passes the file to ShellUtils.OpenFile.
        /// </summary>
        private void mnuExportExcel_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "MS Excel|*.xlsx";
                sfd.DefaultExt = ".xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    OpenXMLHelper.ExportData(GetDataList(), sfd.FileName, "Export", GetVisibleFields());
                    ShellUtils.OpenFile(sfd.FileName);
                }
            }
        }

        /// <summary>
        /// The "data" export passes the DataView itself and lets OpenXMLHelper read the raw values
        /// for the visible fields.
        /// </summary>
        private void mnuExportExcelDataView_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "MS Excel|*.xlsx";
                sfd.DefaultExt = ".xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    OpenXMLHelper.ExportData(GetDataView(), sfd.FileName, GetVisibleFields());
                    ShellUtils.OpenFile(sfd.FileName);
                }
            }

        }

        #endregion Export

        /// <summary>
        /// Turning auto-send on also sends the current context at once, instead of waiting for the
        /// next cell change.
        /// </summary>
        private void tsbContextSendingEnable_Click(object sender, EventArgs e)
        {
            AppContextSendingAuto =! AppContextSendingAuto;
          
            if (AppContextSendingAuto)
            {
                GridView.PerfomContextSending();
            }
        }

        private void mnuImportFile_Click(object sender, EventArgs e)
        {
            ExecuteImportFileDialog();
        }

        private void mnuImportClipboard_Click(object sender, EventArgs e)
        {
            ExecuteImportClipboardDialog();
        }

        /// <summary>
        /// Opens a non-modal search form over the DataView. Each found item comes back through
        /// ItemLocate as a grid row index.
        /// </summary>
        private void tsbFind_Click(object sender, EventArgs e)
        {
            FormSearchData fsd = new FormSearchData();
            fsd.SetSearchData(GetDataView());
            fsd.ItemLocate += F_ItemLocate;
            fsd.Show();
        }

        /// <summary>
        /// Moves to the found row in the first visible column by index. A grid with no visible
        /// column is ignored.
        /// </summary>
        private void F_ItemLocate(object sender, IntegerEventArgs e)
        {
            DataGridViewColumn firstCol = gridViewBase1.dataGridViewMain.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
            if (firstCol == null)
            {
                return;
            }
            gridViewBase1.dataGridViewMain.CurrentCell = gridViewBase1.dataGridViewMain[firstCol.Index, e.Value];
            
        }

        private void tsbPaste_Click(object sender, EventArgs e)
        {
            ExecuteExchangePaste();
        }

        private void tsbCopy_Click(object sender, EventArgs e)
        {
            ExecuteExchangeCopy();
        }

        /// <summary>
        /// Pack edit is enabled only when more than one whole row is selected and the current
        /// column is editable.
        /// </summary>
        private void tsbEditUtils_DropDownOpening(object sender, EventArgs e)
        {
            packEditToolStripMenuItem.Enabled = false;
            if (Grid.SelectedRows.Count > 1 && Grid.Columns[Grid.CurrentCell.ColumnIndex].ReadOnly == false)
            {
                packEditToolStripMenuItem.Enabled = true;
            }
        }

        private void packEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExecutePackEditDialog();
        }

        /// <summary>
        /// The conditions are saved right after the dialog closes, under the same "Checkers" key
        /// that RestoreSettings reads.
        /// </summary>
        private void tsbColorFormatting_Click(object sender, EventArgs e)
        {
            gridViewBase1.EditConditions();
            GingerAppManager appManager = GetAppManager();
            if (appManager == null)
            {
                return;
            }
            appManager.Settings.SaveStringProperty(GetOwnerConfigID(), "Checkers", gridViewBase1.GetConditionSettingString());
        }

        #region MENU

        /// <summary>
        /// Cancels the menu when there is no current cell, because every item below needs one. The
        /// add, update and delete items are not touched here; their enabled state comes from the
        /// Allow properties.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                e.Cancel = true;
                return;
            }
            int columnIndex = Grid.CurrentCell.ColumnIndex;

            this.mnuCopyValue.Enabled = true;
            this.mnuCopyText.Enabled = GridUtils.GridColumnHasText(Grid, columnIndex);
            this.mnuChangeValues.Enabled = !Grid.Columns[columnIndex].ReadOnly;
            this.mnuJump.Enabled = CanJump(Grid.Columns[columnIndex].DataPropertyName);
        }

        private void mnuChangeValues_Click(object sender, EventArgs e)
        {
            ExecutePackEditDialog();
        }

        /// <summary>
        /// Copies the underlying DataRow value when the column is bound to an existing table
        /// column. Otherwise it falls back to the grid cell value. A DBNull value converts to an
        /// empty string, which clears the clipboard.
        /// </summary>
        private void mnuCopyValue_Click(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }
            DataView dv = GetDataView();
            DataRow row = dv[Grid.CurrentCell.RowIndex].Row;
            string name = Grid.Columns[Grid.CurrentCell.ColumnIndex].DataPropertyName;
            if (string.IsNullOrEmpty(name))
            {
                SetClipboardText(Convert.ToString(Grid.CurrentCell.Value));
                return;
            }
            if(row.Table.Columns.IndexOf(name) < 0)
            {
                SetClipboardText(Convert.ToString(Grid.CurrentCell.Value));
                return;
            }
            SetClipboardText(row[name].ToString());
        }

        /// <summary>
        /// Clipboard.SetText rejects null or empty text, so empty values clear the clipboard
        /// instead.
        /// </summary>
        private static void SetClipboardText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                Clipboard.Clear();
                return;
            }
            Clipboard.SetText(text);
        }

        /// <summary>
        /// Copies the text as displayed, including any formatting, unlike mnuCopyValue.
        /// </summary>
        private void mnuCopyText_Click(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }
            SetClipboardText(Grid.CurrentCell.FormattedValue.ToString());
        }

        /// <summary>
        /// Writes the whole underlying table, including rows hidden by the filter, with its schema.
        /// DataTable.WriteXml needs a table name, so a blank name is replaced by the chosen file
        /// name without its extension. The containing folder is then passed to ShellUtils.OpenFile.
        /// </summary>
        private void exportXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataTable dt = GetDataView().Table;
           

            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "XML files|*.xml";
                sfd.DefaultExt = ".xml";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    if (string.IsNullOrWhiteSpace(dt.TableName))
                    {
                        dt.TableName = Path.GetFileNameWithoutExtension(sfd.FileName);
                    }
                    dt.WriteXml(sfd.FileName, XmlWriteMode.WriteSchema);
                    ShellUtils.OpenFile(Path.GetDirectoryName(sfd.FileName));
                }
            }
        }

        /// <summary>
        /// Passes the raw DataRow value of the current column to ExecuteJump. The menu item is
        /// enabled only when CanJump accepts that column.
        /// </summary>
        private void mnuJump_Click(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }
            string dataPropertyName = Grid.Columns[Grid.CurrentCell.ColumnIndex].DataPropertyName;
            DataView dv = GetDataView();
            DataRow row = dv[Grid.CurrentCell.RowIndex].Row;
            ExecuteJump(dataPropertyName, row[dataPropertyName]);
        }

        /// <summary>
        /// The add, update and delete menu items check the matching Allow flag again before calling
        /// their hooks.
        /// </summary>
        private void mnuAddRow_Click(object sender, EventArgs e)
        {
            if (AllowAdd == true)
            {
                ExecuteAddDialog();
            }
        }

        private void mnuUpdateRow_Click(object sender, EventArgs e)
        {
            if (AllowEdit == true)
            {
                ExecuteEditDialog();
            }
        }

        private void mnuDeleteRow_Click(object sender, EventArgs e)
        {
            if (AllowDelete == true)
            {
                ExecuteDeleteDialog();
            }
        }

        private void mnuSendContext_Click(object sender, EventArgs e)
        {
            GridView.PerfomContextSendingInsure();
        }

        #endregion

        #region CTX Menu

        protected virtual  void SetMenuAddText(string text, System.Drawing.Image img = null)
        {
            mnuAddRow.Text = text;
            mnuAddRow.Image = img;
        }

        protected virtual void SetMenuUpdateText(string text, System.Drawing.Image img = null)
        {
            mnuUpdateRow.Text = text;
            mnuUpdateRow.Image = img;
        }

        protected virtual void SetMenuDeleteText(string text, System.Drawing.Image img = null)
        {
            mnuDeleteRow.Text = text;
            mnuDeleteRow.Image = img;
        }

        #endregion

        public void LocateKeyValue(object keyValue)
        {
            Locate(keyValue);
        }

        /// <summary>
        /// Grid context changes reach the app manager only while the auto-send button is visible,
        /// as AllowAppContextSending reads it, and an app manager exists.
        /// </summary>
        private void GridViewBase1_GlobalContextChange(object sender, GingerCore.GingerEntityContextEventArgs e)
        {
            if (AllowAppContextSending)
            {
                GingerAppManager appManager = GetAppManager();
                if (appManager == null)
                {
                    return;
                }
                appManager.GlobalContextJoin(e.Context);
            }

        }

        /// <summary>
        /// Shows a one-based position. For example, current row index 4 in a grid of 10 rows passes
        /// 5 and 10 to the resource format. The box is cleared when there is no current cell.
        /// </summary>
        private void DataGridViewMain_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            if (dg.CurrentCell == null)
            {
                toolStripTextBox1.Text = string.Empty;
                return;                
            }
            toolStripTextBox1.Text = string.Format(WeldaRel.Properties.Resources.strCurrentTotalRowsFormat, dg.CurrentCell.RowIndex + 1, dg.RowCount);
        }

        /// <summary>
        /// e.Value is a DataView row index. Indices past the end are ignored, and only that row's
        /// pending changes are rolled back.
        /// </summary>
        private void DataGridViewMain_RejectChanges(object sender, IntegerEventArgs e)
        {
            DataView view = gridViewBase1.GetDataView();
            if (view != null)
            {
                if (view.Count  > e.Value)
                {
                    view[e.Value].Row.RejectChanges();
                }
            }


        }

        /// <summary>
        /// Reports true for any row state other than Unchanged, such as Added or Modified. With no
        /// view, or an index out of range, e.Result is left as the grid set it.
        /// </summary>
        private void DataGridViewMain_RowIsEditted(object sender, IntegerEventArgs e)
        {
            DataView view = gridViewBase1.GetDataView();
            if (view != null)
            {
                if (view.Count > e.Value)
                {
                    e.Result = !(view[e.Value].Row.RowState == DataRowState.Unchanged);
                }
            }

        }

        /// <summary>
        /// Follows the grid's CanSendAppContext after its fields change. This overrides any earlier
        /// AllowAppContextSending value, which reads the same visibility.
        /// </summary>
        private void GridViewBase1_DataFieldsChange(object sender, EventArgs e)
        {
            tsbContextSendingEnable.Visible = gridViewBase1.CanSendAppContext;
        }

        private void SetEnableAdd(bool value)
        {
            tsbAdd.Enabled = value;
            tsbImport.Visible = value;
        }

        /// <summary>
        /// Header clicks, which have negative indices, are ignored. The edit dialog opens only for
        /// double clicks on read-only columns, so editable columns keep in-place editing.
        /// </summary>
        private void DataGridViewMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if(AllowEdit && gridViewBase1.dataGridViewMain.Columns[e.ColumnIndex].ReadOnly)
            {
                ExecuteEditDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the context menu and the grid docked to fill the area under the
        /// toolbar. The suggest and auto-send buttons start hidden. The import drop-down has no
        /// click handler of its own, so its file and clipboard items do the work. Insert, Delete
        /// and F9 are the shortcuts for adding, deleting and sending context.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSuggest = new System.Windows.Forms.ToolStripButton();
            this.tsbContextSendingEnable = new System.Windows.Forms.ToolStripButton();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFirst = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.tsbLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPost = new System.Windows.Forms.ToolStripButton();
            this.tsbReload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPreferences = new System.Windows.Forms.ToolStripButton();
            this.tsbFind = new System.Windows.Forms.ToolStripButton();
            this.tsbFilter = new System.Windows.Forms.ToolStripButton();
            this.tsbColorFormatting = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbEditUtils = new System.Windows.Forms.ToolStripDropDownButton();
            this.packEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbImport = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuImportFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuExportExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportExcelDataView = new System.Windows.Forms.ToolStripMenuItem();
            this.exportXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdateRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChangeValues = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCopyValue = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuJump = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSendContext = new System.Windows.Forms.ToolStripMenuItem();
            this.gridViewBase1 = new WeldaRel.GridViewBase();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSuggest,
            this.tsbContextSendingEnable,
            this.tsbAdd,
            this.tsbEdit,
            this.tsbDelete,
            this.toolStripSeparator1,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator6,
            this.tsbFirst,
            this.toolStripTextBox1,
            this.tsbLast,
            this.toolStripSeparator3,
            this.tsbPost,
            this.tsbReload,
            this.toolStripSeparator2,
            this.tsbPreferences,
            this.tsbFind,
            this.tsbFilter,
            this.tsbColorFormatting,
            this.toolStripSeparator4,
            this.tsbEditUtils,
            this.tsbImport,
            this.tsddbExport,
            this.toolStripSeparator5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(818, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSuggest
            // 
            this.tsbSuggest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSuggest.Image = WeldaRel.Properties.Resources.window_split_ver;
            this.tsbSuggest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSuggest.Name = "tsbSuggest";
            this.tsbSuggest.Size = new System.Drawing.Size(23, 22);
            this.tsbSuggest.Text = "Подбор";
            this.tsbSuggest.Visible = false;
            // 
            // tsbContextSendingEnable
            // 
            this.tsbContextSendingEnable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbContextSendingEnable.Image = WeldaRel.Properties.Resources.bell_16;
            this.tsbContextSendingEnable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbContextSendingEnable.Name = "tsbContextSendingEnable";
            this.tsbContextSendingEnable.Size = new System.Drawing.Size(23, 22);
            this.tsbContextSendingEnable.Text = "Отправлять в контекст";
            this.tsbContextSendingEnable.ToolTipText = "Отправлять в контекст автомактически";
            this.tsbContextSendingEnable.Visible = false;
            this.tsbContextSendingEnable.Click += new System.EventHandler(this.tsbContextSendingEnable_Click);
            // 
            // tsbAdd
            // 
            this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAdd.Image = WeldaRel.Properties.Resources.add_new_16;
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(23, 22);
            this.tsbAdd.Text = "Добавить";
            this.tsbAdd.Click += new System.EventHandler(this.TsbAdd_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEdit.Image = WeldaRel.Properties.Resources.accept_new_16;
            this.tsbEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(23, 22);
            this.tsbEdit.Text = "Изменить";
            this.tsbEdit.Click += new System.EventHandler(this.TsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDelete.Image = WeldaRel.Properties.Resources.delete_new_16;
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(23, 22);
            this.tsbDelete.Text = "Удалить";
            this.tsbDelete.Click += new System.EventHandler(this.TsbDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbCopy
            // 
            this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCopy.Image = WeldaRel.Properties.Resources.table_multiple_16;
            this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Size = new System.Drawing.Size(23, 22);
            this.tsbCopy.Text = "Копировать";
            this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPaste.Image = WeldaRel.Properties.Resources.table_add_16;
            this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Size = new System.Drawing.Size(23, 22);
            this.tsbPaste.Text = "Вставить";
            this.tsbPaste.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFirst
            // 
            this.tsbFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFirst.Image = WeldaRel.Properties.Resources.resultset_first_16;
            this.tsbFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFirst.Name = "tsbFirst";
            this.tsbFirst.Size = new System.Drawing.Size(23, 22);
            this.tsbFirst.Text = "В начало";
            this.tsbFirst.Click += new System.EventHandler(this.tsbFirst_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.ReadOnly = true;
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 25);
            this.toolStripTextBox1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tsbLast
            // 
            this.tsbLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLast.Image = WeldaRel.Properties.Resources.resultset_last_16;
            this.tsbLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLast.Name = "tsbLast";
            this.tsbLast.Size = new System.Drawing.Size(23, 22);
            this.tsbLast.Text = "В конец";
            this.tsbLast.Click += new System.EventHandler(this.tsbLast_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbPost
            // 
            this.tsbPost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPost.Image = WeldaRel.Properties.Resources.disk_blue;
            this.tsbPost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPost.Name = "tsbPost";
            this.tsbPost.Size = new System.Drawing.Size(23, 22);
            this.tsbPost.Text = "Сохранить и обновить";
            this.tsbPost.Click += new System.EventHandler(this.TsbPost_Click);
            // 
            // tsbReload
            // 
            this.tsbReload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbReload.Image = WeldaRel.Properties.Resources.table_lightning_16;
            this.tsbReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReload.Name = "tsbReload";
            this.tsbReload.Size = new System.Drawing.Size(23, 22);
            this.tsbReload.Text = "Обновить данные";
            this.tsbReload.Click += new System.EventHandler(this.TsbReload_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbPreferences
            // 
            this.tsbPreferences.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPreferences.Image = WeldaRel.Properties.Resources.table_select_column_16;
            this.tsbPreferences.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPreferences.Name = "tsbPreferences";
            this.tsbPreferences.Size = new System.Drawing.Size(23, 22);
            this.tsbPreferences.Text = "Настройки";
            this.tsbPreferences.Click += new System.EventHandler(this.tsbPreferences_Click);
            // 
            // tsbFind
            // 
            this.tsbFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFind.Image = WeldaRel.Properties.Resources.find_new_image_16;
            this.tsbFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFind.Name = "tsbFind";
            this.tsbFind.Size = new System.Drawing.Size(23, 22);
            this.tsbFind.Text = "Поиск";
            this.tsbFind.Click += new System.EventHandler(this.tsbFind_Click);
            // 
            // tsbFilter
            // 
            this.tsbFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFilter.Image = WeldaRel.Properties.Resources.filter_16;
            this.tsbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFilter.Name = "tsbFilter";
            this.tsbFilter.Size = new System.Drawing.Size(23, 22);
            this.tsbFilter.Text = "Фильтр";
            this.tsbFilter.Click += new System.EventHandler(this.TsbFilter_Click);
            // 
            // tsbColorFormatting
            // 
            this.tsbColorFormatting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbColorFormatting.Image = WeldaRel.Properties.Resources.brush2;
            this.tsbColorFormatting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbColorFormatting.Name = "tsbColorFormatting";
            this.tsbColorFormatting.Size = new System.Drawing.Size(23, 22);
            this.tsbColorFormatting.Text = "Выделить цветом";
            this.tsbColorFormatting.Click += new System.EventHandler(this.tsbColorFormatting_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbEditUtils
            // 
            this.tsbEditUtils.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEditUtils.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.packEditToolStripMenuItem});
            this.tsbEditUtils.Image = WeldaRel.Properties.Resources.table_sql_check;
            this.tsbEditUtils.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditUtils.Name = "tsbEditUtils";
            this.tsbEditUtils.Size = new System.Drawing.Size(29, 22);
            this.tsbEditUtils.Text = "Инструменты редактирования";
            this.tsbEditUtils.DropDownOpening += new System.EventHandler(this.tsbEditUtils_DropDownOpening);
            // 
            // packEditToolStripMenuItem
            // 
            this.packEditToolStripMenuItem.Name = "packEditToolStripMenuItem";
            this.packEditToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.packEditToolStripMenuItem.Text = "Изменить значения";
            this.packEditToolStripMenuItem.ToolTipText = "Множественное редактирование выбранных ячеек";
            this.packEditToolStripMenuItem.Click += new System.EventHandler(this.packEditToolStripMenuItem_Click);
            // 
            // tsbImport
            // 
            this.tsbImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportFile,
            this.mnuImportClipboard});
            this.tsbImport.Image = WeldaRel.Properties.Resources.import2;
            this.tsbImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbImport.Name = "tsbImport";
            this.tsbImport.Size = new System.Drawing.Size(29, 22);
            this.tsbImport.Text = "Импорт";
            // 
            // mnuImportFile
            // 
            this.mnuImportFile.Name = "mnuImportFile";
            this.mnuImportFile.Size = new System.Drawing.Size(215, 22);
            this.mnuImportFile.Text = "Импорт из файла";
            this.mnuImportFile.Click += new System.EventHandler(this.mnuImportFile_Click);
            // 
            // mnuImportClipboard
            // 
            this.mnuImportClipboard.Name = "mnuImportClipboard";
            this.mnuImportClipboard.Size = new System.Drawing.Size(215, 22);
            this.mnuImportClipboard.Text = "Иморт из буфера обмена";
            this.mnuImportClipboard.Click += new System.EventHandler(this.mnuImportClipboard_Click);
            // 
            // tsddbExport
            // 
            this.tsddbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddbExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExportExcel,
            this.mnuExportExcelDataView,
            this.exportXMLToolStripMenuItem});
            this.tsddbExport.Image = WeldaRel.Properties.Resources.export1;
            this.tsddbExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbExport.Name = "tsddbExport";
            this.tsddbExport.Size = new System.Drawing.Size(29, 22);
            this.tsddbExport.Text = "Экспорт";
            // 
            // mnuExportExcel
            // 
            this.mnuExportExcel.Name = "mnuExportExcel";
            this.mnuExportExcel.Size = new System.Drawing.Size(263, 22);
            this.mnuExportExcel.Text = "Выгрузить в Excel (представление)";
            this.mnuExportExcel.Click += new System.EventHandler(this.mnuExportExcel_Click);
            // 
            // mnuExportExcelDataView
            // 
            this.mnuExportExcelDataView.Name = "mnuExportExcelDataView";
            this.mnuExportExcelDataView.Size = new System.Drawing.Size(263, 22);
            this.mnuExportExcelDataView.Text = "Выгрузить в Excel (данные)";
            this.mnuExportExcelDataView.Click += new System.EventHandler(this.mnuExportExcelDataView_Click);
            // 
            // exportXMLToolStripMenuItem
            // 
            this.exportXMLToolStripMenuItem.Name = "exportXMLToolStripMenuItem";
            this.exportXMLToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.exportXMLToolStripMenuItem.Text = "Выгрузить в XML (данные)";
            this.exportXMLToolStripMenuItem.Click += new System.EventHandler(this.exportXMLToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddRow,
            this.mnuUpdateRow,
            this.mnuChangeValues,
            this.mnuDeleteRow,
            this.toolStripMenuItem1,
            this.mnuCopyValue,
            this.mnuCopyText,
            this.toolStripMenuItem2,
            this.mnuJump,
            this.mnuSendContext});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(210, 192);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // mnuAddRow
            // 
            this.mnuAddRow.Image = WeldaRel.Properties.Resources.add_new_16;
            this.mnuAddRow.Name = "mnuAddRow";
            this.mnuAddRow.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.mnuAddRow.Size = new System.Drawing.Size(209, 22);
            this.mnuAddRow.Text = "Добавить запись";
            this.mnuAddRow.Click += new System.EventHandler(this.mnuAddRow_Click);
            // 
            // mnuUpdateRow
            // 
            this.mnuUpdateRow.Image = WeldaRel.Properties.Resources.accept_new_16;
            this.mnuUpdateRow.Name = "mnuUpdateRow";
            this.mnuUpdateRow.Size = new System.Drawing.Size(209, 22);
            this.mnuUpdateRow.Text = "Изменить запись";
            this.mnuUpdateRow.Click += new System.EventHandler(this.mnuUpdateRow_Click);
            // 
            // mnuChangeValues
            // 
            this.mnuChangeValues.Name = "mnuChangeValues";
            this.mnuChangeValues.Size = new System.Drawing.Size(209, 22);
            this.mnuChangeValues.Text = "Изменить значения";
            this.mnuChangeValues.Click += new System.EventHandler(this.mnuChangeValues_Click);
            // 
            // mnuDeleteRow
            // 
            this.mnuDeleteRow.Image = WeldaRel.Properties.Resources.delete_new_16;
            this.mnuDeleteRow.Name = "mnuDeleteRow";
            this.mnuDeleteRow.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.mnuDeleteRow.Size = new System.Drawing.Size(209, 22);
            this.mnuDeleteRow.Text = "Удалить запись";
            this.mnuDeleteRow.Click += new System.EventHandler(this.mnuDeleteRow_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(206, 6);
            // 
            // mnuCopyValue
            // 
            this.mnuCopyValue.Name = "mnuCopyValue";
            this.mnuCopyValue.Size = new System.Drawing.Size(209, 22);
            this.mnuCopyValue.Text = "Копировать значение";
            this.mnuCopyValue.Click += new System.EventHandler(this.mnuCopyValue_Click);
            // 
            // mnuCopyText
            // 
            this.mnuCopyText.Name = "mnuCopyText";
            this.mnuCopyText.Size = new System.Drawing.Size(209, 22);
            this.mnuCopyText.Text = "Копировать текст";
            this.mnuCopyText.Click += new System.EventHandler(this.mnuCopyText_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(206, 6);
            // 
            // mnuJump
            // 
            this.mnuJump.Name = "mnuJump";
            this.mnuJump.Size = new System.Drawing.Size(209, 22);
            this.mnuJump.Text = "Перейти";
            this.mnuJump.Click += new System.EventHandler(this.mnuJump_Click);
            // 
            // mnuSendContext
            // 
            this.mnuSendContext.Image = WeldaRel.Properties.Resources.bell_16;
            this.mnuSendContext.Name = "mnuSendContext";
            this.mnuSendContext.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.mnuSendContext.Size = new System.Drawing.Size(209, 22);
            this.mnuSendContext.Text = "Обновить контекст";
            this.mnuSendContext.Click += new System.EventHandler(this.mnuSendContext_Click);
            // 
            // gridViewBase1
            // 
            this.gridViewBase1.BoldUnsavedRows = false;
            this.gridViewBase1.ContextSendingAutoEnabled = false;
            this.gridViewBase1.CurrentCellBorderColor = System.Drawing.SystemColors.Control;
            this.gridViewBase1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridViewBase1.FilterVisible = true;
            this.gridViewBase1.Location = new System.Drawing.Point(0, 25);
            this.gridViewBase1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gridViewBase1.Name = "gridViewBase1";
            this.gridViewBase1.PackEditEnabled = false;
            this.gridViewBase1.Size = new System.Drawing.Size(818, 477);
            this.gridViewBase1.TabIndex = 1;
            this.gridViewBase1.TotalVisible = true;
            // 
            // TableBrowserDataView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridViewBase1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TableBrowserDataView";
            this.Size = new System.Drawing.Size(818, 502);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
