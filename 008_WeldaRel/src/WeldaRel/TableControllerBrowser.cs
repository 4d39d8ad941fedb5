/*
 * Shows the DataTable held by an IDataTableController in a WinForms grid and lets the user edit
 * it. Assigning TableController runs SetTableController, which copies the controller's
 * permissions, binds the grid to a DataView over the controller's table, and wires cell events,
 * totals, the filter builder, saved settings and configured menus. Most other members read
 * _controller and assume it has been set. Commands inherited from the base browser (add, edit,
 * delete, import, paste, refresh, post) delegate to the controller, then reset or repaint the grid
 * and try to restore the current position. Configured menu items become context-menu entries,
 * toolbar drop-downs or grid button columns, and all of them run through ExecuteMenu.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using WeldaRel.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace WeldaRel
{
    public class TableControllerBrowser : TableBrowserDataView, ITableBrowserViewer
    {
        #region Load / Save   

        /// <summary>
        /// The controller that owns the table, field definitions, settings and app manager. It is
        /// null until TableController is assigned and again after FreeLinks. A few members check
        /// for null, but most assume it is set.
        /// </summary>
        IDataTableController _controller;
        private IContainer components;

        /// <summary>
        /// Imports rows from a table already in memory; multi-row paste uses it. It returns without
        /// prompting when the controller offers no fields to add, and it goes on only if the user
        /// confirms the mapping dialog.
        /// </summary>
        void LoadTable(DataTable tblSource)
        {
            var df = TableController.GetDataFieldsForAdd();
            if (df.Count == 0) return;

            DataSet ds = new DataSet("ImportData");
            // The mapping dialog and CreateTargetTable both take a DataSet, so the source table is
            // placed into a new one named ImportData.
            ds.Tables.Add(tblSource);

            if (GetAppManager().VisualComponentsManager.ExecuteMappingDialog(ds, df))
            {
                GetAppManager().WaitBegin("Подготовка");
                // CreateTargetTable converts the mapped source columns into rows shaped by the
                // controller's fields. Each row then passes through GetImportContext, so
                // subclasses can adjust it before the controller adds it.
                var dt = SourceMappersCollection.CreateTargetTable(ds, df, default, default);

                GetAppManager().SendProgressStart("Импорт", dt.Rows.Count, true);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TableController.Add(GetImportContext(dt.Rows[i]));
                    // Progress is reported after every row here, unlike the file import, which
                    // reports less often.
                    GetAppManager().SendProgressStep(i);
                }
                GetAppManager().SendProgressEnd();

                // ResetView rebuilds the grid once, after the bulk add, so the new rows appear.
                // WaitEnd closes the wait display opened by WaitBegin above.
                GridView.ResetView();
                GetAppManager().WaitEnd();

            }
        }

        /// <summary>
        /// This is the view built over the controller's table in SetTableController. Row indices
        /// used with DataUtils.GetRowIndex, Grid.GoTo and the cell event handlers refer to this
        /// view's current sort and filter order.
        /// </summary>
        protected override DataView GetDataView()
        {
            return GridView.GetDataView();
        }

        #endregion

        #region Bind

        protected override string GetCaption()
        {
            if (_controller == null) return "Controller not defined";
            return _controller.GetDisplayName();
        }

        /// <summary>
        /// Closing is allowed when there is no controller or the controller reports zero pending
        /// changes. Any unsaved change returns false without asking, unlike AllowCloseNow, which
        /// lets the user confirm.
        /// </summary>
        protected override bool GetCloseble()
        {

            if (_controller == null) return true;

            if (_controller.ChangesCount() > 0)
                return false;

            return true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The add dialog returns the new row, or null on cancel. After ResetView, the row's
        /// position in the view is looked up. A negative index, for example when the current filter
        /// hides the row, leaves the current cell where it was.
        /// </summary>
        protected override void ExecuteAddDialog()
        {
            DataRow row = TableController.ExecuteDialogAdd();
            if (row == null) return;

            GridView.ResetView();

            int index = DataUtils.GetRowIndex(this.GetDataView(), row);
            if (index < 0) return;

            Grid.GoTo(index);
        }

        /// <summary>
        /// Imports rows from a user-chosen file, using the same mapping flow as LoadTable. It
        /// returns early when the controller has no fields to add, when there is no app manager, or
        /// when the file load or mapping dialog is cancelled.
        /// </summary>
        protected override void ExecuteImportFileDialog()
        {
            var df = TableController.GetDataFieldsForAdd();
            if (df.Count == 0) return;

            GingerAppManager appManager = GetAppManager();
            if (appManager == null) return;

            if (appManager.LoadDatasetFromFile(out var ds, default))
            {
                if (appManager.VisualComponentsManager.ExecuteMappingDialog(ds, df))
                {
                    appManager.WaitBegin("Подготовка");
                    var dt = SourceMappersCollection.CreateTargetTable(ds, df, default, default);

                    appManager.WaitUpdate("Импорт " + dt.Rows.Count.ToString() + " строк");
                    appManager.SendProgressStart("Импорт", dt.Rows.Count, true);
                    // n counts rows since the last UI update, so the progress bar, wait text and
                    // message pump are refreshed every 101 rows rather than every row. For 250
                    // rows, updates happen at i = 100 and i = 201 and report 101 and 202 imported.
                    int n = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        this.TableController.Add(GetImportContext(dt.Rows[i]));

                        if (n >= 100)
                        {
                            int progress = i + 1;
                            appManager.SendProgressStep(i);
                            appManager.WaitUpdate("Импортировано " + progress.ToString() + " из " + dt.Rows.Count.ToString() + " строк");
                            // Processes pending window messages, so the wait text and progress
                            // repaint while this long loop is still running inside the command
                            // handler.
                            Application.DoEvents();
                            n = 0;
                        }
                        else
                            n++;
                    }
                    appManager.SendProgressEnd();

                    this.GridView.ResetView();
                    appManager.WaitEnd();

                }
            }
        }

        /// <summary>
        /// Stores the selected rows in the app manager's exchange context, which
        /// ExecuteExchangePaste reads back.
        /// </summary>
        protected override void ExecuteExchangeCopy()
        {
            TableController.AppManager.SetExchangeContext(this.GetSelectedRows());
        }

        /// <summary>
        /// The number of stored contexts picks the path. Zero does nothing. One opens the add
        /// dialog prefilled from that context, after GetInsertValuesContext. More than one is
        /// fetched as a table and imported through LoadTable's mapping dialog.
        /// </summary>
        protected override void ExecuteExchangePaste()
        {
            if (TableController.AppManager.ExchangeContextCount == 0) return;

            if (TableController.AppManager.ExchangeContextCount == 1)
            {
                TableController.AppManager.GetExchangeContext();
                DataRow row = TableController.ExecuteDialogAdd(GetInsertValuesContext(TableController.AppManager.GetExchangeContext()));
                if (row == null) return;

                GridView.ResetView();

                int index = DataUtils.GetRowIndex(this.GetDataView(), row);
                if (index < 0) return;

                Grid.GoTo(index);
            }
            else if (TableController.AppManager.ExchangeContextCount > 1)
            {
                LoadTable(TableController.AppManager.GetExchangeContextTable());
                GridView.ResetView();
            }
        }

        /// <summary>
        /// Subclass hook for shaping each imported row. The default just wraps the row in a
        /// context.
        /// </summary>
        protected virtual GingerContext GetImportContext(DataRow row)
        {
            return new GingerContext(row);
        }

        /// <summary>
        /// Subclass hook for changing the pasted values before the add dialog opens. The default
        /// passes them through unchanged.
        /// </summary>
        protected virtual GingerContext GetInsertValuesContext(GingerContext valuesContext)
        {
            return valuesContext;
        }

        /// <summary>
        /// Called at the end of the constructor, before any controller can be assigned, so
        /// overrides cannot rely on _controller or TableController.
        /// </summary>
        protected virtual void ExtraInit()
        {

        }

        /// <summary>
        /// Edits the current row through the controller's dialog. Afterwards only that row is
        /// repainted, if it is still in the view, instead of the whole view being reset.
        /// </summary>
        protected override void ExecuteEditDialog()
        {
            DataRow row = GetCurrentRow();
            if (row == null) return;


            this.TableController.ExecuteDialogEdit(row);

            int index = DataUtils.GetRowIndex(this.GetDataView(), row);
            if (index < 0) return;

            Grid.InvalidateRow(index);
        }

        /// <summary>
        /// Applies one value to a single field across all selected rows. The field comes from the
        /// current cell's column, and the dialog is prefilled from the current row when that row is
        /// among the selected ones.
        /// </summary>
        protected override void ExecutePackEditDialog()
        {
            string fldName = this.Grid.Columns[this.Grid.CurrentCell.ColumnIndex].DataPropertyName;
            int rowIdx = this.Grid.CurrentCell.RowIndex;
            var df = DataUtils.GetMappedDataField(_controller.Table.Columns[fldName]);

            // Grid row indices map straight into the DataView, because the grid is bound to that
            // view.
            DataRow[] rows = new DataRow[this.Grid.SelectedRows.Count];

            var dv = this.GetDataView();
            object value = null;
            for (int i = 0; i < this.Grid.SelectedRows.Count; i++)
            {
                int j = this.Grid.SelectedRows[i].Index;
                rows[i] = dv[j].Row;
                // value is captured only from the selected row that is also the current row. If
                // the current row is not selected, value stays null and the form opens without a
                // preset value.
                if (j == rowIdx) value = rows[i][df.FieldName];
            }

            using (PackEditForm form = new PackEditForm())
            {
                form.Initialize(df, rows.Length);
                if (value != null) form.SetValue(value);
                form.StartPosition = FormStartPosition.CenterScreen;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (DataRow row in rows)
                    {
                        // Each row the controller refuses to change produces a warning that names
                        // the row's position in the controller's table, not its position in the
                        // view.
                        if (!this._controller.SetValue(row, df, form.GetValue()))
                            _controller.AppManager.SendPopupMessage(string.Format("Запись {0} - данные не были изменены!", _controller.Table.Rows.IndexOf(row)), _controller.GetDisplayName(), MessageLevel.Warn);
                    }
                    this.GridView.ResetView();
                    // The old row index is restored only if it still exists after the view is
                    // reset.
                    if (rowIdx < this.Grid.RowCount) this.Grid.GoTo(rowIdx);
                }
            }
        }

        /// <summary>
        /// Same mapping and import flow as LoadTable, with the source parsed from the clipboard. It
        /// returns early when the clipboard holds no text or LoadDatasetFromClipboard fails.
        /// </summary>
        protected override void ExecuteImportClipboardDialog()
        {
            var df = TableController.GetDataFieldsForAdd();
            if (df.Count == 0) return;

            if (Clipboard.ContainsText() == false) return;

            if (GetAppManager().LoadDatasetFromClipboard(out var ds) == false) return;

            if (GetAppManager().VisualComponentsManager.ExecuteMappingDialog(ds, df))
            {
                GetAppManager().WaitBegin("Подготовка");
                var dt = SourceMappersCollection.CreateTargetTable(ds, df, default, default);

                GetAppManager().SendProgressStart("Импорт", dt.Rows.Count, true);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TableController.Add(GetImportContext(dt.Rows[i]));
                    GetAppManager().SendProgressStep(i);
                }
                GetAppManager().SendProgressEnd();

                GridView.ResetView();
                GetAppManager().WaitEnd();

            }
        }

        /// <summary>
        /// The current cell is remembered before the controller deletes the selected rows.
        /// Afterwards the same row index and column are selected again if that index still exists;
        /// after a deletion it usually holds a following row.
        /// </summary>
        protected override void ExecuteDeleteDialog()
        {
            int curColumn = Grid.CurrentCell.ColumnIndex;
            int curRow = Grid.CurrentCell.RowIndex;
            TableController.ExecuteDialogDelete(this.GetSelectedRows());
            ResetGrid();
            if (curRow < this.Grid.RowCount)
            {
                // A column index of -1 is moved to the first column so the cell lookup stays in
                // range.
                if (curColumn < 0) curColumn = 0;
                Grid.CurrentCell = Grid[curColumn, curRow];
            }
        }

        /// <summary>
        /// Reloads from the controller. With unsaved changes the user must first agree to lose
        /// them, and answering No leaves both the data and the grid untouched.
        /// </summary>
        protected override void ExecuteRefresh()
        {

            if (TableController.ChangesCount() > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(Resources.strHasChanges, Resources.strConfirmRequied,
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    TableController.LoadData();
                    ResetGrid();
                }
            }
            else
            {
                TableController.LoadData();
                ResetGrid();
            }


        }

        /// <summary>
        /// Only drops the controller reference. Columns and event handlers stay, unlike assigning
        /// null to TableController, which also clears the grid columns.
        /// </summary>
        protected override void FreeLinks()
        {
            _controller = null;
        }

        /// <summary>
        /// With no pending changes this reloads the data instead of saving. Otherwise SaveData runs
        /// only if the user answers Yes. The grid is not reset here in either case.
        /// </summary>
        protected override void ExecutePost()
        {
            if (TableController.ChangesCount() == 0)
            {
                TableController.LoadData();
                return;
            }

            if (System.Windows.Forms.MessageBox.Show(Resources.strSaveChanges, Resources.strConfirmRequied,
                                 System.Windows.Forms.MessageBoxButtons.YesNo,
                                 System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                TableController.SaveData();
            }
        }

        #endregion

        #region Configurations
        /// <summary>
        /// Assumes a controller is set. This ID keys the saved column layout, saved filters and
        /// configured menus.
        /// </summary>
        protected override int GetOwnerConfigID()
        {
            return _controller.ConfigID;
        }

        /// <summary>
        /// The null-conditional returns null when no controller is set. ExecuteImportFileDialog
        /// checks for that; the other import paths do not.
        /// </summary>
        protected override GingerAppManager GetAppManager()
        {
            return _controller?.AppManager;
        }

        #region Grid Columns Layout
        /// <summary>
        /// Captures the grid's current column layout into a settings set keyed by the controller's
        /// config ID.
        /// </summary>
        protected override SettingFieldsSet GetSettingFields()
        {
            SettingFieldsSet fields = new SettingFieldsSet(GetOwnerConfigID());
            GridUtils.ColumnsLayoutSave(this.Grid, fields);
            return fields;
        }
        /// <summary>
        /// Implementing method for extra columns determination, like selectors...
        /// </summary>
        protected virtual void SetColumnsEx()
        {

        }
        #endregion

        #region Jumps
        protected override DataFieldSet GetFieldSet()
        {
            return this.TableController.DataFields;
        }

        /// <summary>
        /// A jump is offered only for a field that is found in the controller's field set and
        /// marked CanJump.
        /// </summary>
        protected override bool CanJump(string dataPropertyName)
        {
            DataField df = this.GetFieldSet().Find(dataPropertyName);
            if (df == null) return false;
            return df.CanJump;
        }

        /// <summary>
        /// The jump receives the clicked value plus a context built from the current row.
        /// </summary>
        protected override void ExecuteJump(string dataPropertyName, object value)
        {
            DataField df = this.GetFieldSet().Find(dataPropertyName);
            if (df == null) return;
            df.ExecuteJump(this.TableController.AppManager, value, new GingerContext(GetCurrentRow()));

        }
        #endregion

        #endregion

        #region Constructor / Init

        /// <summary>
        /// The filter-save handler is wired before ExtraInit runs, and no controller exists yet at
        /// this point.
        /// </summary>
        public TableControllerBrowser()
        {
            InitializeComponent();
            this.GridView.filterBuilderCtrl1.SaveFilter += FilterBuilderCtrl1_SaveFilter;
            ExtraInit();
        }

        /// <summary>
        /// Each saved filter is stored as a string property named "Filter_" plus the user's name,
        /// under the controller's config ID. FilterBuilderCtrl1_LoadFilterSettings finds saved
        /// filters by this same prefix.
        /// </summary>
        private void FilterBuilderCtrl1_SaveFilter(object sender, StringEventArgs e)
        {
            string entryName = "Filter_" + e.Value;
            _controller.AppManager.Settings.SaveStringProperty(_controller.ConfigID, entryName, GridView.filterBuilderCtrl1.Builder.GetSerializeString());
        }

        /// <summary>
        /// Drops the config menu entries and toolbar drop-down buttons added earlier, which are
        /// recognised by a ConfigMenuItem tag, before rebuilding. Repeated calls therefore do not
        /// duplicate them.
        /// They are collected first because removing items while enumerating the collection would
        /// throw.
        /// </summary>
        protected override void BuildContextMenu()
        {
            List<ToolStripItem> itemsForRemove = new List<ToolStripItem>();
            foreach (var item in contextMenuStrip1.Items)
            {
                if (item is ToolStripItem toolStripItem)
                {
                    if (toolStripItem.Tag != null && toolStripItem.Tag is ConfigMenuItem) itemsForRemove.Add(toolStripItem);
                }
            }
            foreach (var item in itemsForRemove) contextMenuStrip1.Items.Remove(item);
            itemsForRemove.Clear();
            foreach (ToolStripItem item in toolStrip1.Items)
                if (item is ToolStripDropDownButton && item.Tag is ConfigMenuItem) itemsForRemove.Add(item);
            foreach (var item in itemsForRemove) toolStrip1.Items.Remove(item);

            // Child-type items become toolbar drop-down buttons. All other items become
            // context-menu entries.
            ConfigMenuItem[] items = this.TableController.AppManager.ConfigManager.GetMenuItems(GingerObjectCategory.GingerTable, this.TableController.ConfigID, true, false, false);
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Action == MenuActionType.Child)
                {
                    ToolStripDropDownButton ddb = new ToolStripDropDownButton(items[i].DisplayName, VisualComponentManagerWinForms.GetImage(items[i], false));
                    if (items[i].QuickButton == QuickButtonStyle.Text)
                        ddb.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    else if (items[i].QuickButton == QuickButtonStyle.Icon)
                        ddb.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    else
                        ddb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

                    ddb.Tag = items[i];
                    // Each drop-down is inserted at index 0, so buttons appear in reverse array
                    // order. Items A then B end up on the toolbar as B, A.
                    this.toolStrip1.Items.Insert(0, ddb);
                    ConfigMenuItem[] ci = this.TableController.AppManager.ConfigManager.GetChildMenuItems(items[i], false, false);
                    for (int j = 0; j < ci.Length; j++)
                    {
                        ToolStripItem mi = ddb.DropDownItems.Add(ci[j].DisplayName, VisualComponentManagerWinForms.GetImage(ci[j], false));
                        mi.Tag = ci[j];
                        // Sub-items share the same click handler, which reads the ConfigMenuItem
                        // back from Tag.
                        mi.Click += ContextMenuItem_Click;
                    }
                }
                else
                {
                    var item = this.contextMenuStrip1.Items.Add(items[i].DisplayName, VisualComponentManagerWinForms.GetImage(items[i], false));
                    item.Tag = items[i];
                    if (!string.IsNullOrWhiteSpace(items[i].Description))
                        item.ToolTipText = items[i].Description;

                    item.Click += ContextMenuItem_Click;

                    // Icon and IconGrid items also get a button column in the grid, through
                    // InsertMenuColumn.
                    if (items[i].QuickButton == QuickButtonStyle.Icon || items[i].QuickButton == QuickButtonStyle.IconGrid)
                        InsertMenuColumn(items[i]);
                }

            }

        }

        /// <summary>
        /// Inserts the menu column at index 0, so it sits left of the data columns and later menu
        /// items end up further left. Icon style gets a fixed, non-resizable width equal to the row
        /// height; IconGrid keeps the default width.
        /// </summary>
        private void InsertMenuColumn(ConfigMenuItem menu)
        {
            DataGridViewConfigMenuColumn column = new DataGridViewConfigMenuColumn();
            column.MenuItem = menu;

            Grid.Columns.Insert(0, column);

            if (column.MenuItem.QuickButton == QuickButtonStyle.Icon)
            {
                column.Width = Grid.RowTemplate.Height;
                column.Resizable = DataGridViewTriState.False;
            }

        }

        /// <summary>
        /// Finds the menu item from the Tag set when the item was built in BuildContextMenu.
        /// </summary>
        private void ContextMenuItem_Click(object sender, EventArgs e)
        {
            ConfigMenuItem menu = ((ToolStripItem)sender).Tag as ConfigMenuItem;
            ExecuteMenu(menu);
        }

        private void ExecuteMenu(ConfigMenuItem menu)
        {
            // A Command item with a parent runs at once, without any row context, even when no
            // rows are selected.
            if ((menu.Action == MenuActionType.Command) && (menu.ParentMenuItemID != 0))
            {
                this.TableController.AppManager.ConfigMenuExec(menu);
                return;
            }

            DataRow[] rows = this.GetSelectedRows();
            if (rows.Length == 0) return;
            if (menu == null) return;

            // RequestComplex passes the controller and every selected row in one call. Afterwards
            // a single row is refreshed in place, while several rows cause a full reload.
            if (menu.Action == MenuActionType.RequestComplex)
            {
                this.TableController.AppManager.ConfigMenuExec(menu, this.TableController, rows);
                if (rows.Length == 1)
                    this.TableController.RefreshRow(rows[0]);
                else
                    this.TableController.LoadData();

                Grid.Invalidate();
                return;
            }

            // With one row, the item runs against that row. Items that have a parent reload the
            // whole table afterwards; top-level items refresh just that row.
            if (rows.Length == 1)
            {
                this.TableController.AppManager.ConfigMenuExec(menu, new GingerContext(rows[0]));
                if (menu.ParentMenuItemID != 0)
                    this.TableController.LoadData();
                else
                    this.TableController.RefreshRow(rows[0]);

                Grid.Invalidate();
                return;
            }

            // Only Batch items accept several rows. One context per row goes into a single call,
            // followed by a full reload.
            if (menu.Action == MenuActionType.Batch)
            {
                List<GingerContext> ctxList = new List<GingerContext>();
                foreach (DataRow row in rows)
                    ctxList.Add(new GingerContext(row));
                this.TableController.AppManager.ConfigMenuExec(menu, ctxList.ToArray());
                this.TableController.LoadData();
                Grid.Invalidate();
                return;
            }

            // Any other item type with several rows selected is refused with a warning and not
            // run.
            this.TableController.AppManager.SendMessage("Неприменимо к нескольким записям", menu.DisplayName, MessageLevel.Warn);
        }

        /// <summary>
        /// Binds the browser to a controller. Fields are set first, then subclass columns, then the
        /// data view. The totals calculator is pointed at the view returned after SetDataView, so
        /// it must come after that call.
        /// </summary>
        void SetTableController(IDataTableController controller)
        {
            _controller = controller;
            // Null clears the grid columns and returns. The permissions and handlers set for the
            // previous controller remain.
            if (_controller == null)
            {
                this.Grid.Columns.Clear();
                return;
            }

            this.AllowAdd = this._controller.AllowAdd;
            this.AllowEdit = this._controller.AllowUpdate;
            this.AllowDelete = this._controller.AllowDelete;
            // When the controller does not save automatically, the browser switches to delayed
            // saving.
            this.DelayedSave = !_controller.AutoSave;

            GridView.SetDataFields(this._controller.DataFields);
            SetColumnsEx();
            GridView.SetDataView(new DataView(this._controller.Table));

            this.AllowAppContextSending = GridView.CanSendAppContext;

            GridView.TotalVisible = false;
            this.Grid.AllowUserToOrderColumns = true;

            // Detaching before attaching keeps exactly one subscription each, even when
            // controllers are assigned repeatedly.
            Grid.CellValuePushed -= Grid_CellValuePushed;
            Grid.CellValuePushed += Grid_CellValuePushed;
            Grid.CellContentClick -= Grid_CellContentClick;
            Grid.CellContentClick += Grid_CellContentClick;

            // Adding totals
            DataViewTotalCalculator c = _controller.ProduceTotalCalculator();
            c.CalculatedView = GridView.GetDataView();
            GridView.SetTotalCalculator(c);

            // Adding filter bilder
            DataFieldsFilterBuilder builder = new DataFieldsFilterBuilder(null);
            builder.SetDataFields(this._controller);
            SetFilterBuilder(builder, true);

            // Same detach-then-attach pattern, so repeated assignments do not stack handlers.
            GridView.filterBuilderCtrl1.LoadFilterSettings -= FilterBuilderCtrl1_LoadFilterSettings;
            GridView.filterBuilderCtrl1.LoadFilterSettings += FilterBuilderCtrl1_LoadFilterSettings;

            RestoreSettings();
            AdditionInitialize();

            // Menus are built after the data columns are bound, so menu button columns are
            // inserted ahead of them.
            BuildContextMenu();
            ApplyAppVisualStyles(this._controller.AppManager);

        }

        /// <summary>
        /// Subclass hook that runs after settings are restored and before menus and visual styles
        /// are applied.
        /// </summary>
        protected virtual void AdditionInitialize()
        {

        }

        /// <summary>
        /// Lists saved filters by the "Filter_" prefix and strips its 7 characters, so
        /// "Filter_Open" is shown as "Open". With none saved, the user gets an info message. The
        /// chosen name is prefixed again to read the stored filter string.
        /// </summary>
        private void FilterBuilderCtrl1_LoadFilterSettings(object sender, EventArgs e)
        {
            string[] names = this._controller.AppManager.Settings.GetPropertyNames(SettingsManager.SettingPropertyType.String, this._controller.ConfigID);
            List<string> fltList = new List<string>();
            foreach (string name in names)
            {
                if (name.StartsWith("Filter_")) fltList.Add(name.Substring(7));
            }

            if (fltList.Count == 0)
            {
                _controller.AppManager.SendMessage("Нет сохраненных фильтров", _controller.GetDisplayName(), MessageLevel.Info);
                return;
            }

            string flt;
            if (InputUtils.SelectString(fltList.ToArray(), "Выберите фильтр", string.Empty, out flt, null, VisualStyler.TryGetVisualStyler(_controller.AppManager)))
            {
                string entryName = "Filter_" + flt;
                string sf = this._controller.AppManager.Settings.ReadStringProperty(_controller.ConfigID, entryName, string.Empty);
                GridView.filterBuilderCtrl1.LoadFilter(sf);
            }
        }

        /// <summary>
        /// Turns the cell value into an object through the field, edits it in a dialog, and on OK
        /// writes its serialized string back through the controller. The row is then repainted and
        /// the totals recalculated.
        /// </summary>
        private void ExecuteInEditSerialField(DataField df, DataGridViewCellEventArgs e)
        {
            DataRow row = GetDataView()[e.RowIndex].Row;
            object value = row[df.FieldName];

            IGingerSerialObject serialObject = df.GetObject(value) as IGingerSerialObject;
            if (_controller.AppManager.EditSerialDialog(serialObject, df.Caption, df.Description))
            {
                _controller.SetValue(row, df, serialObject.GetSerializeString());
                Grid.InvalidateRow(e.RowIndex);
                GridView.CalculateTotalsIfRequied();
            }
        }

        /// <summary>
        /// The app manager's custom editor works on the whole row. Only a successful edit repaints
        /// the row and recalculates totals.
        /// </summary>
        private void ExecuteInEditFieldWithCustomEditor(DataField df, DataGridViewCellEventArgs e)
        {
            DataRow row = GetDataView()[e.RowIndex].Row;

            if (_controller.AppManager.EditDataRow(_controller, df, row))
            {
                Grid.InvalidateRow(e.RowIndex);
                GridView.CalculateTotalsIfRequied();
            }
        }

        /// <summary>
        /// The checks run in a fixed order: a Custom edit rule first, then the Serial value type,
        /// then the compound selector type. NotDefined does nothing.
        /// </summary>
        private void ExecuteInEditEntityField(DataField df, DataGridViewCellEventArgs e)
        {
            if (df.EditRule == DataFieldEditRule.Custom)
            {
                ExecuteInEditFieldWithCustomEditor(df, e);
                return;
            }

            if (df.ValueType == GingerValueType.Serial)
            {
                ExecuteInEditSerialField(df, e);
                return;
            }

            CompaundSelectType st = df.GetCompaundSelectorType();
            if (st == CompaundSelectType.NotDefined)
                return;

            // An empty cell, or one equal to the dismiss value when both are compared as strings,
            // starts the selector at the field's default value instead.
            if (st == CompaundSelectType.ComboReference)
            {
                DataRow rowRef = GetDataView()[e.RowIndex].Row;
                object refID = rowRef[df.FieldName];
                if (refID.IsNullOrDBNull())
                    refID = df.GetDefaultValue(_controller.AppManager);
                else if (refID.ToString().Equals(df.DismissValue.ToString()))
                    refID = df.GetDefaultValue(_controller.AppManager);

                if (_controller.AppManager.SelectCompaundItem(df.GetSelectorReferenceID(), out CompaundItem item, refID, new GingerContext(rowRef)))
                {
                    _controller.SetValue(rowRef, df, item);
                    Grid.InvalidateRow(e.RowIndex);
                    GridView.CalculateTotalsIfRequied();
                }
            }
            else if (st == CompaundSelectType.EntitySelect)
            {
                DataRow row = GetDataView()[e.RowIndex].Row;
                // Entity selection starts from the raw cell value, without the default-value
                // substitution used for ComboReference.
                if (_controller.AppManager.SelectEntity(df.GetSelectorEntityID(), out CompaundItem item, row[df.FieldName]))
                {
                    _controller.SetValue(row, df, item);
                    Grid.InvalidateRow(e.RowIndex);
                    GridView.CalculateTotalsIfRequied();
                }
            }

        }

        /// <summary>
        /// Writes the field's dismiss value, which the ComboReference path treats the same as an
        /// empty cell.
        /// </summary>
        private void ExecuteInEditDismissValue(DataField df, DataGridViewCellEventArgs e)
        {
            DataRow row = GetDataView()[e.RowIndex].Row;
            _controller.SetValue(row, df, df.DismissValue);
            Grid.InvalidateRow(e.RowIndex);
            GridView.CalculateTotalsIfRequied();
            return;
        }

        /// <summary>
        /// Creates a new compound item for the field's entity, with the row as context, and assigns
        /// it on success.
        /// </summary>
        private void ExecuteInEditCreate(DataField df, DataGridViewCellEventArgs e)
        {
            DataRow row = GetDataView()[e.RowIndex].Row;
            if (_controller.AppManager.CreateCompaundItem(df.GetSelectorEntityID(), out CompaundItem item, new GingerContext(row)))
            {
                _controller.SetValue(row, df, item);
                Grid.InvalidateRow(e.RowIndex);
                GridView.CalculateTotalsIfRequied();
            }
        }

        /// <summary>
        /// Handles clicks by the column's exact type, since GetType().Equals does not match
        /// subclasses. Header clicks, where RowIndex is -1, and out-of-range rows are ignored.
        /// </summary>
        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.Grid.RowCount) return;
            DataGridViewColumn col = Grid.Columns[e.ColumnIndex];
            if (col.GetType().Equals(typeof(DataGridViewLabelButtonColumn)))
            {
                if (_controller.Table.Columns.IndexOf(col.DataPropertyName) >= 0)
                {
                    DataField df = DataUtils.GetMappedDataField(_controller.Table.Columns[col.DataPropertyName]);
                    if (df == null) return;

                    ExecuteInEditEntityField(df, e);

                }
            }
            else if (col.GetType().Equals(typeof(DataGridViewLableEntityActionButtonsColumn)))
            {
                if (_controller.Table.Columns.IndexOf(col.DataPropertyName) >= 0)
                {
                    DataField df = DataUtils.GetMappedDataField(_controller.Table.Columns[col.DataPropertyName]);
                    if (df == null) return;

                    // The cell's Action picks edit, create or dismiss. Any other action does
                    // nothing.
                    DataGridViewLableEntityActionButtonCell btn = this.Grid[e.ColumnIndex, e.RowIndex] as DataGridViewLableEntityActionButtonCell;
                    if (btn.Action == EntityAction.Edit)
                    {
                        ExecuteInEditEntityField(df, e);
                        return;
                    }

                    if (btn.Action == EntityAction.Create)
                    {
                        ExecuteInEditCreate(df, e);
                        return;
                    }

                    if (btn.Action == EntityAction.DismissValue)
                    {
                        ExecuteInEditDismissValue(df, e);
                        return;
                    }
                }
            }
            else if (col.GetType().Equals(typeof(DataGridViewConfigMenuColumn)))
            {
                // A menu column runs its item through ExecuteMenu, which uses the selected rows,
                // not necessarily the row that was clicked.
                ConfigMenuItem menu = ((DataGridViewConfigMenuColumn)col).MenuItem;
                ExecuteMenu(menu);
            }
        }

        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // The pushed value goes through the controller's SetValue, with the field found from
            // the column's DataPropertyName. The row is then repainted and the totals
            // recalculated.
            _controller.SetValue(GetDataView()[e.RowIndex].Row, DataUtils.GetMappedDataField(_controller.Table.Columns[Grid.Columns[e.ColumnIndex].DataPropertyName]), e.Value);
            Grid.InvalidateRow(e.RowIndex);
            GridView.CalculateTotalsIfRequied();
        }
        #endregion

        #region ITableBrowserViewer Implementation

        public IDataTableController TableController
        {
            get { return _controller; }
            // Every assignment reruns the full binding in SetTableController.
            set { SetTableController(value); }
        }

        /// <summary>
        /// Table Controller Configuration ID
        /// </summary>
        public int TableControllerID { get { return TableController.ConfigID; } }

        /// <summary>
        /// Reloads immediately, without the unsaved-changes prompt used by ExecuteRefresh.
        /// </summary>
        public virtual void Reload()
        {
            this.TableController.LoadData();
            ResetGrid();
        }

        /// <summary>
        /// Unlike GetCloseble, this asks the user when changes are pending. Closing is allowed only
        /// on Yes.
        /// </summary>
        public bool AllowCloseNow()
        {
            if (TableController == null) return true;

            if (TableController.ChangesCount() > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(Resources.strHasChanges, Resources.strConfirmRequied,
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Only controllers loaded on demand are refreshed, and ExecuteRefresh still asks before
        /// discarding changes.
        /// </summary>
        public void RefreshView()
        {
            if (TableController == null) return;
            if (TableController.LoadModel == DataLoadModel.OnDemand)
            {
                ExecuteRefresh();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container that Dispose releases, and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
