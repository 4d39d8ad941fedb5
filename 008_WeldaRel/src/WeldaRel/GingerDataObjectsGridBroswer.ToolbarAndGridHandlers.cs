/*
 * Event handlers for a data-grid browser control. They connect its toolbar, context menu, grid
 * cells, tree navigation keys, import panel, parent and helper browsers, and check-list and total
 * panels to the list behind Grid (Grid.DataList) and to AppManager services. Most handlers check
 * which optional interface Grid.DataList implements before acting, so a feature does nothing on
 * lists that lack that interface. Changes to a row are usually followed by ExecuteRefresh on the
 * list and InvalidateRow on the grid, so the cached row is reloaded before it is repainted.
 * Parent-browser handlers and LocateKeyValue keep this grid in step with a master browser, and
 * position changes are published both at once and through a one-second debounce.
 */
using GingerCore;
using WeldaRel.Grids;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : System.Windows.Forms.UserControl, IVisualGingerTabElement, IVisualGingerDataBrowser, IHelperSuggestAcceptable, ILocatable
    {
        /// <summary>
        /// Moves the grid to the row whose key is keyValue. A null or DBNull key does nothing. With
        /// no parent browser the key is looked up in this list only. With a parent browser the
        /// key's parent is located first, recursively up the chain.
        /// </summary>
        public void LocateKeyValue(object keyValue)
        {
            if (ValueUtils.IsNullOrDBNull(keyValue)) { return; }
            GingerDataObjectsGridBroswer parentBrowser = GetParentBrowser();

            if (parentBrowser == null)
            {
                // Tree collections use InsureChildKey, and only a true result with a non-negative
                // index moves the grid. Flat lists use IndexOf, where a negative index means the
                // key was not found.
                if (Grid.DataList is IGingerTreeDataObjectsCollection)
                {
                    int index;
                    if (((IGingerTreeDataObjectsCollection)Grid.DataList).InsureChildKey(keyValue, out index))
                    {
                        if (index >= 0)
                        { Grid.GoTo(index); }
                    }
                }
                else
                {
                    int index = Grid.DataList.IndexOf(keyValue);
                    if (index >= 0) { Grid.GoTo(index); }
                }
                return;
            }

            // Without a parent browser, lists that cannot report a parent key are left as they
            // are, so nothing is located.
            if (Grid.DataList is IGingerParentKeyFinder)
            {
                object parentKey = ((IGingerParentKeyFinder)Grid.DataList).GetParentKey(keyValue);
                if (ValueUtils.IsNullOrDBNull(parentKey)) { return; }
                // The parent is located and its select event is raised before this list is
                // searched, so IndexOf runs against whatever the list holds after that event.
                parentBrowser.LocateKeyValue(parentKey);
                parentBrowser.RaiseSelectEvent();
                int index = Grid.DataList.IndexOf(keyValue);
                if (index >= 0) { Grid.GoTo(index); }
            }

        }

        /// <summary>
        /// A negative value means the locator found nothing, so the position stays where it was.
        /// </summary>
        private void Locator_LocatingOccured(object sender, IntegerEventArgs e)
        {
            if (e.Value >= 0)
            { Grid.GoTo(e.Value); }
        }

        /// <summary>
        /// Both filter panels clear the list's Filtered flag when released. The cast assumes the
        /// list implements IFilterable.
        /// </summary>
        private void FilterBuilder_Release(object sender, EventArgs e)
        {
            ((IFilterable)Grid.DataList).Filtered = false;
        }

        private void FilterBuilderQuick_ControlRelease(object sender, EventArgs e)
        {
            ((IFilterable)Grid.DataList).Filtered = false;
        }

        /// <summary>
        /// Keyboard navigation for a tree grid. Left goes to the parent and collapses it. Minus
        /// collapses and plus expands. Right expands a collapsed node that has children, or moves
        /// focus to Grid. Afterwards the scroll position is restored.
        /// </summary>
        private void TreeGridView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            GingerDataObjectsGridView grid = sender as GingerDataObjectsGridView;
            int posCurrentRow = grid.CurrentCellRowIndex;
            if (posCurrentRow < 0) { return; }
            // The row's offset from the top of the visible area is captured before any collapse or
            // expand. For example, current row 25 with first displayed row 20 gives 5, and later
            // 25 - 5 restores row 20 at the top.
            int posDisplayedRow = posCurrentRow - grid.FirstDisplayedScrollingRowIndex;
            IGingerTreeList dataList = grid.DataList as IGingerTreeList;
            if (e.KeyCode == System.Windows.Forms.Keys.Left)
            {
                // left arrow
                int posParentRow = dataList.GetParentIndex(posCurrentRow);
                if (posParentRow >= 0)
                {
                    grid.GoTo(posParentRow);
                    dataList.SetCollapsed(posParentRow);
                }
                else
                {
                    // A top-level row has no parent (negative index), so the row itself is
                    // collapsed.
                    dataList.SetCollapsed(posCurrentRow);
                }
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.OemMinus || e.KeyCode == System.Windows.Forms.Keys.Subtract)
            {
                // minus
                if (EnableSearchBuffer) { e.SuppressKeyPress = true; }
                // With the search buffer enabled the key press is suppressed, so the minus
                // character does not also reach the search text.
                dataList.SetCollapsed(posCurrentRow);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Oemplus || e.KeyCode == System.Windows.Forms.Keys.Add)
            {
                // plus
                if (dataList.HasChilds(posCurrentRow))
                {
                    if (EnableSearchBuffer) { e.SuppressKeyPress = true; }
                    dataList.SetExpanded(posCurrentRow);
                }
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                // right arrow
                if (dataList.HasChilds(posCurrentRow))
                {
                    if (dataList.IsExpanded(posCurrentRow))
                    { Grid.Focus(); }
                    else
                    { dataList.SetExpanded(posCurrentRow); }
                }
                else
                { Grid.Focus(); }
            }
            // Collapsing can change the row count. Any exception from setting the scroll index is
            // ignored, and the grid keeps its scroll position.
            if (posCurrentRow - posDisplayedRow >= 0)
            {
                try
                {
                    grid.FirstDisplayedScrollingRowIndex = posCurrentRow - posDisplayedRow;
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs an import from the mapping editor. It builds a target table from editor.Source and
        /// the editor's field set, hands the table to the command or importer held in editor.Tag,
        /// then keeps only the source rows that had errors. The bottom panel closes only when
        /// nothing is left.
        /// </summary>
        private void ImportMapper_RunButtonClick(object sender, EventArgs e)
        {
            MappingEditor editor = sender as MappingEditor;
            if (editor == null) { return; }
            if (editor.Tag == null) { return; }


            // WaitEnd is called on every path before a message is shown, so the wait indicator
            // never stays up behind a dialog.
            AppManager.WaitBegin("Подготовка");

            SourceTargetRowsLogItemsList logItems = new SourceTargetRowsLogItemsList();
            DataTable table = SourceMappersCollection.CreateTargetTable(
                editor.Source, editor.TargetFieldSet, GetNewValuesContext(), logItems);

            if (table == null)
            {
                AppManager.WaitEnd();
                AppManager.SendMessage("Не удалось создать таблицу импорта", "Ошибка", MessageLevel.Error, false);
                return;
            }

            if (table.Rows.Count == 0)
            {
                AppManager.WaitEnd();
                AppManager.SendMessage("В таблице импорта нет записей", "Ошибка", MessageLevel.Warning);
                return;
            }

            AppManager.WaitEnd();

            string popupCaption = "Импорт данных";

            // This compares exact types, so a subtype of ConfigCommand falls through to the
            // ISourceTableImportable check instead.
            if (editor.Tag.GetType().Equals(typeof(GingerCore.Config.ConfigCommand)))
            {
                GingerCore.Config.ConfigCommand cmd = editor.Tag as GingerCore.Config.ConfigCommand;
                popupCaption = cmd.DisplayName;
                AppManager.ExecuteCommand(cmd.ID, table);
                ReloadList();
            }
            else if (editor.Tag is ISourceTableImportable)
            {
                ((ISourceTableImportable)editor.Tag).Import(table);
            }

            // Errors logged during table creation are copied back onto the source rows before the
            // log is cleared. LeaveOnlyErrors then relies on those marks to decide which source
            // rows remain.
            logItems.CopyErrorsToSource();
            logItems.Clear();

            DataUtils.EmptyDataTable(table);
            table.Dispose();
            DataUtils.LeaveOnlyErrors(editor.Source);

            // Any source table that still has rows means some records failed. The method warns and
            // returns with the import panel still open, so the user can see what is left.
            foreach (DataTable sourceTable in editor.Source.Tables)
            {
                if (sourceTable.Rows.Count > 0)
                {
                    AppManager.SendPopupMessage("Не все данные были импортированы", popupCaption, MessageLevel.Warning);
                    return;
                }
            }

            AppManager.SendPopupMessage("Все данные успешно импортированы", popupCaption, MessageLevel.Info);

            ReloadList();
            // The splitter position is saved only when the user can move the splitter, and it is
            // saved before the panel collapses.
            if (!splitContainerBottom.IsSplitterFixed) { TryToSaveSettingInt(PANEL_BOTTOM_TOP_POSITION, splitContainerBottom.SplitterDistance); }
            splitContainerBottom.Panel2Collapsed = true;
            // Application.DoEvents processes pending messages, so the collapse is handled before
            // the bottom panel's children are disposed.
            Application.DoEvents();
            ControlUtils.DisposeChilds(PanelBottom);
        }

        private void TotalControl_TotalStyleChanged(object sender, EventArgs e)
        {
            // The bottom panel's height follows the height the total control reports after its
            // style changes.
            PanelBottom.Height = ((TotalViewControl)sender).GetRequiedHeigt();
        }

        private void ColorFormatEditor_ConditionSetChanged(object sender, EventArgs e)
        {
            // The grid is repainted so the new colour conditions show at once, and the condition
            // set is then saved.
            Grid.Invalidate();
            ColorFormatSave();
        }

        private void SettingColumnsEditor_Apply(object sender, EventArgs e)
        {
            // The field set is stored in the settings first, so ColumnsLayoutRestore runs after
            // the new set is in place.
            SettingFieldsSet fieldSet = (sender as SettingFieldSetEditor).GetFieldSet();
            AppManager.Settings.SettingFieldsStore(fieldSet);
          
                ColumnsLayoutRestore();
          
        }

        /// <summary>
        /// When the parent browser closes, a child list that allows it is switched to show all
        /// rows, and the groups button is unchecked to match. This is skipped while this control is
        /// releasing or the application is exiting.
        /// </summary>
        private void ParentBrowser_Disposed(object sender, EventArgs e)
        {
            if (_isReleasing) { return; }
            if (AppManager != null && AppManager.IsExiting) { return; }

            if (ReflectionUtils.InterfaceImplemented(Grid.DataList.GetType(), typeof(IGingerChildDataObjectsCollection)))
            {
                if (((IGingerChildDataObjectsCollection)Grid.DataList).AllowSelectAll)
                {
                    Cursor = Cursors.WaitCursor;
                    ((IGingerChildDataObjectsCollection)Grid.DataList).SelectAll();
                    Cursor = Cursors.Default;
                    tsbShowGroups.Checked = false;
                }
            }
        }

        /// <summary>
        /// Applies the selection from the parent browser to this list. Related collections get the
        /// whole context as their parent. Reference-book child lists need a ReferenceItem entry in
        /// the context, and without it a configuration error is reported.
        /// </summary>
        private void ParentBrowser_SelectContext(object sender, GingerContextEventArgs e)
        {
            if (e.Context == null) { return; }
            if (e.Context.IsEmpty) { return; }
            if (Grid == null) { return; }
            if (Grid.DataList == null) { return; }

            if (ReflectionUtils.InterfaceImplemented(Grid.DataList.GetType(), typeof(IGingerRelatedDataObjectsCollection)))
            {
                ((IGingerRelatedDataObjectsCollection)Grid.DataList).SetParent((IGingerValuesContext)e.Context);
            }
            else if (ReflectionUtils.InterfaceImplemented(Grid.DataList.GetType(), typeof(IReferenceBookChild)))
            {
                if (e.Context.Contains("ReferenceItem"))
                {
                    IReferenceItem refItem = e.Context["ReferenceItem"] as IReferenceItem;
                    // An entry that is not an IReferenceItem ends the handler, so focus is not
                    // moved either.
                    if (refItem == null) { return; }
                    ((IReferenceBookChild)Grid.DataList).Select(refItem);
                }
                else
                {
                    AppManager.SendConfigurationError(
                        "Для списка вида IReferenceBookChild необходим параметр - родитель ReferenceItem в контексте обновления.");
                }
            }

            // Focus moves to the grid only when the refreshed list has rows.
            if (((IGingerObjectList)Grid.DataList).Count > 0)
            { Grid.Focus(); }
        }

        /// <summary>
        /// Closing the check list recalculates totals, unless this control is releasing or the
        /// application is exiting.
        /// </summary>
        private void CheckListControl_Disposed(object sender, EventArgs e)
        {
            if (_isReleasing) { return; }
            if (AppManager != null && AppManager.IsExiting) { return; }
            SetTotalIfRequied(Grid.DataList);
        }

        private void CheckListControl_OnCollectionRowFind(object sender, IntegerEventArgs e)
        {
            if (e.Value >= 0) { Grid.GoTo(e.Value); }
        }

        /// <summary>
        /// Closing the suggest browser also recalculates totals, with the same guards as the
        /// check-list handler.
        /// </summary>
        private void SuggestBrowser_Disposed(object sender, EventArgs e)
        {
            if (_isReleasing) { return; }
            if (AppManager != null && AppManager.IsExiting) { return; }
            SetTotalIfRequied(Grid.DataList);
        }

        private void SuggestBrowser_SelectContext(object sender, GingerContextEventArgs e)
        {
            // A value picked in the suggest browser opens the add dialog with the picked context.
            ShowAddDialog(Grid.DataList, e.Context);
        }

        private void tsbFirst_Click(object sender, EventArgs e)
        {
            if (Grid.RowCount > 0) { Grid.GoTo(0); }
        }

        private void tsbLast_Click(object sender, EventArgs e)
        {
            if (Grid.RowCount > 0) { Grid.GoTo(Grid.RowCount - 1); }
        }

        /// <summary>
        /// Pages back one screen. With 20 visible rows and the current row at 50, the first
        /// displayed row becomes 30 and the cursor moves there. A current row of 20 or less jumps
        /// to row 0.
        /// </summary>
        private void tsbFastPrev_Click(object sender, EventArgs e)
        {
            int rowCount = Grid.DisplayedRowCount(false);
            if (rowCount < 1) { return; }
            if (Grid.CurrentCell == null) { return; }

            if (Grid.CurrentCell.RowIndex <= rowCount)
            { Grid.GoTo(0); }
            else
            {
                Grid.FirstDisplayedScrollingRowIndex = Grid.CurrentCell.RowIndex - rowCount;
                Grid.GoTo(Grid.FirstDisplayedScrollingRowIndex);
            }
        }

        /// <summary>
        /// Pages forward one screen. With 20 visible rows in 100 and the current row at 50, the
        /// first displayed row becomes 70 and the cursor moves there. A current row of 80 or more
        /// jumps to the last row, 99.
        /// </summary>
        private void tsbFastNext_Click(object sender, EventArgs e)
        {
            int rowCount = Grid.DisplayedRowCount(false);
            if (rowCount < 1) { return; }
            if (Grid.CurrentCell == null) { return; }

            if (Grid.CurrentCell.RowIndex >= Grid.RowCount - rowCount)
            { Grid.GoTo(Grid.RowCount - 1); }
            else
            {
                Grid.FirstDisplayedScrollingRowIndex = Grid.CurrentCell.RowIndex + rowCount;
                Grid.GoTo(Grid.FirstDisplayedScrollingRowIndex);
            }
        }

        /// <summary>
        /// A new record is given a new GingerContext built on the parent browser's context when
        /// there is one. Otherwise the add dialog gets null.
        /// </summary>
        private void tsbAdd_Click(object sender, EventArgs e)
        {
            IGingerValuesContext parentContext = GetParentBrowserContext();
            if (parentContext == null)
            { ShowAddDialog(Grid.DataList, null); return; }
            GingerContext context = new GingerContext(parentContext);
            ShowAddDialog(Grid.DataList, context);
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            ShowEditDialog(Grid.DataList);
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            ShowDeleteDialog(Grid.DataList);
        }

        /// <summary>
        /// Toggles editable mode and swaps the button icon to match. Because columns and list are
        /// rebuilt, the layout is first saved into a local field set and restored afterwards, so
        /// widths and order survive the rebuild.
        /// </summary>
        private void tsbEditableMode_Click(object sender, EventArgs e)
        {
            Grid.EditableMode = tsbEditableMode.Checked;
            if (tsbEditableMode.Checked)
            {
                tsbEditableMode.Image = Properties.Resources.table_edit_16;
            }
            else
            {
                tsbEditableMode.Image = Properties.Resources.table_select_row_16;
            }

            SettingFieldsSet fs = new SettingFieldsSet(GetConfigID());
            GridUtils.ColumnsLayoutSave(Grid, fs);
            Grid.ResetColumns();
            Grid.ResetList();
            GridUtils.ColumnsLayoutRestore(Grid, fs);
        }

        private void tsbReload_Click(object sender, EventArgs e)
        {
            ReloadList();
        }

        private void tsbFilter_Click(object sender, EventArgs e)
        {
            FilterShow();
        }

        private void tsbQuickFilter_Click(object sender, EventArgs e)
        {
            QuickFilterShow(null, null);
        }

        private void quickFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QuickFilterShow(Grid.CurrentDataField, null);
        }

        private void tsbBrush_Click(object sender, EventArgs e)
        {
            ColorFormatShow();
        }

        private void tsbFind_Click(object sender, EventArgs e)
        {
            FinderShow(null, null);
        }

        /// <summary>
        /// With more than one selected row, the contexts of all selected rows go to the exchange
        /// area as an array. Otherwise only the current row's context is sent.
        /// </summary>
        private void tsbCopy_Click(object sender, EventArgs e)
        {
            if (Grid.SelectedRows.Count > 1)
            {
                IGingerValuesContext[] copy = new IGingerValuesContext[Grid.SelectedRows.Count];
                for (int i = 0; i < Grid.SelectedRows.Count; i++)
                {
                    copy[i] = (Grid.DataList).GetContext(Grid.SelectedRows[i].Index);
                }
                AppManager.SetExchangeContext(copy);
            }
            else
                AppManager.SetExchangeContext((this.Grid.DataList).GetContext(Grid.CurrentCell.RowIndex));
        }

        /// <summary>
        /// With one exchanged record the add dialog opens prefilled. With several, an import dialog
        /// is used when import is allowed. Otherwise the user is warned and only the single-record
        /// add dialog opens.
        /// </summary>
        private void tsbPaste_Click(object sender, EventArgs e)
        {
            if (AppManager.ExchangeContextCount == 0) { return; }
            if (AppManager.ExchangeContextCount == 1)
            {
                ShowAddDialog((Grid.DataList), AppManager.GetExchangeContext());
                return;
            }

            if (!AllowImport())
            {
                AppManager.SendMessage("Только первая из нескольких записей", "Импорт не разрешен", MessageLevel.Warning);
                ShowAddDialog((Grid.DataList), AppManager.GetExchangeContext());
                return;
            }

            ISourceTableImportable importable = GetSourceTableImporter();
            if (importable == null) { return; }
            // The exchanged records are wrapped in a one-table DataSet, because the import dialog
            // takes a DataSet as its source.
            DataSet ds = new DataSet("Импорт");
            DataTable table = AppManager.GetExchangeContextTable();
            table.TableName = "Записи";
            ds.Tables.Add(table);
            ShowImportDialog(importable, ds);
        }


        /// <summary>
        /// Copies the raw cell value as text. Null and empty strings are skipped, because
        /// Clipboard.SetText throws on null or empty text.
        /// </summary>
        private void copyValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid == null) { return; }
            if (Grid.CurrentCellValue == null) { return; }
            string text = Grid.CurrentCellValue.ToString();
            if (text.Length == 0) { return; }
            Clipboard.SetText(text);
        }

        /// <summary>
        /// Copies the cell's displayed text rather than its raw value, with the same empty-text
        /// guard.
        /// </summary>
        private void copyTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid == null) { return; }
            if (Grid.CurrentCellValue == null) { return; }
            if (string.IsNullOrEmpty(Grid.CurrentCellText)) { return; }
            Clipboard.SetText(Grid.CurrentCellText);
        }

        /// <summary>
        /// Clipboard import needs a list importer, and a dataset that loads. Either failing ends
        /// the action silently.
        /// </summary>
        private void fromClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISourceTableImportable importable = GetSourceTableImporter();
            if (importable == null) { return; }
            DataSet ds;
            if (!AppManager.LoadDatasetFromClipboard(out ds)) { return; }
            ShowImportDialog(importable, ds);
        }

        private void fromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISourceTableImportable importable = GetSourceTableImporter();
            if (importable == null) { return; }
            DataSet ds;
            if (!AppManager.LoadDatasetFromFile(out ds))
            { return; }

            ShowImportDialog(importable, ds);
        }

        /// <summary>
        /// The three items below set how this browser listens to the helper suggest source: not at
        /// all, on confirmed values, or on accepted values.
        /// </summary>
        private void notListenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelperSuggestListening = HelperSuggestListenMethod.NotListen;
        }

        private void confirmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelperSuggestListening = HelperSuggestListenMethod.OnConfirmValue;
        }

        private void acceptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelperSuggestListening = HelperSuggestListenMethod.OnAcceptValue;
        }

        private void editCellsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowPackEditDialog();
        }

        /// <summary>
        /// Sets up the grid menu before it opens. The edit-cells and quick-filter items are visible
        /// only when the toolbar is. Quick sort starts disabled and is enabled only for sortable
        /// lists whose current field does not lock sorting.
        /// </summary>
        private void gridContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (Grid == null) { return; }
            editCellsToolStripMenuItem.Visible = ToolStrip.Visible;
            quickFilterToolStripMenuItem.Visible = ToolStrip.Visible;
            menuQuickSort.Enabled = false;

            if (Grid.CurrentCell == null)
            {
                editCellsToolStripMenuItem.Enabled = false;
                goToToolStripMenuItem.Enabled = false;
                return;
            }

            if (Grid.CurrentDataField == null)
            {
                editCellsToolStripMenuItem.Enabled = false;
                goToToolStripMenuItem.Enabled = false;
                quickFilterToolStripMenuItem.Enabled = false;
                return;
            }

            // Editing cells is allowed only when the column is not read-only. Go-to and quick
            // filter follow the current field's own flags.
            editCellsToolStripMenuItem.Enabled = !Grid.Columns[Grid.CurrentCell.ColumnIndex].ReadOnly;
            goToToolStripMenuItem.Enabled = Grid.CurrentDataField.CanJump;
            quickFilterToolStripMenuItem.Enabled = Grid.CurrentDataField.IsQuickFiltering;

            if (Grid.DataList is ISortable)
            { menuQuickSort.Enabled = !Grid.CurrentDataField.LockSorting; }
        }

        private void sendContextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Grid.PerfomCurrentRowToContextSending();
        }

        /// <summary>
        /// Both Excel exports write the same list to the chosen .xlsx file and then open it. They
        /// differ only in the last argument: false here, true in the view export.
        /// </summary>
        private void excelDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string saveFileName;
            if (AppManager.SelectFileNameToSave("Excel file|*.xlsx", out saveFileName, ".xlsx", null))
            {
                DataServices.ExcelExportUtils.WriteObjectList((IGingerObjectList)Grid.DataList, AppManager, saveFileName, false);
                ShellUtils.OpenFile(saveFileName);
            }
        }
        private void excelViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string saveFileName;
            if (AppManager.SelectFileNameToSave("Excel file|*.xlsx", out saveFileName, ".xlsx", null))
            {
                DataServices.ExcelExportUtils.WriteObjectList((IGingerObjectList)Grid.DataList, AppManager, saveFileName, true);
                ShellUtils.OpenFile(saveFileName);
            }
        }

        /// <summary>
        /// Toggles automatic context sending. Turning it on sends the current row at once, without
        /// waiting for the next row change.
        /// </summary>
        private void tsbSendGlobalContext_Click(object sender, EventArgs e)
        {
            AppContextSendingAuto = !AppContextSendingAuto;
            if (AppContextSendingAuto) { Grid.PerfomCurrentRowToContextSending(); }
        }

        /// <summary>
        /// Jumps from the current cell's field, passing the cell value and the whole row context to
        /// ExecuteJump.
        /// </summary>
        private void goToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null) { return; }
            if (Grid.CurrentCellRowIndex < 0) { return; }
            if (!Grid.CurrentDataField.CanJump) { return; }
            Grid.CurrentDataField.ExecuteJump(
                AppManager,
                Grid.DataList.GetValue(
                    Grid.CurrentDataField.FieldName,
                    Grid.CurrentCellRowIndex),
                Grid.DataList.GetContext(Grid.CurrentCellRowIndex));
        }

        private void tsbColumnsSetup_Click(object sender, EventArgs e)
        {
            ColumnsSetup();
        }

        private void MnuSelect_Click(object sender, EventArgs e)
        {
            RaiseSelectEvent();
        }

       
        /// <summary>
        /// Registers the current row's document through AppManager. The document type comes from a
        /// per-row field when the journal names one, and otherwise from the journal-wide
        /// DocumentTypeID.
        /// </summary>
        private void RegisterMenuItem_Click(object sender, EventArgs e)
        {
            IJournal journal = Grid.DataList as IJournal;
            if (journal != null)
            {
                int posCurrentRow = Grid.CurrentCellRowIndex;
                if (posCurrentRow < 0) { return; }
                IGingerValuesContext context = Grid.DataList.GetContext(posCurrentRow);
                int docType;
                if (!string.IsNullOrWhiteSpace(journal.FieldDocumentTypeID))
                {
                    // A missing or non-numeric type value becomes 0.
                    docType = ValueUtils.ValueAsInteger(
                        context[journal.FieldDocumentTypeID], 0);
                }
                else
                { docType = journal.DocumentTypeID; }
                
                if (AppManager.DocumentRegister(docType, context[journal.FieldDocumentID], false))
                {
                    // The row is repainted only when the list reports that it refreshed it.
                    if (Grid.DataList.ExecuteRefresh(posCurrentRow))
                    {
                        Grid.InvalidateRow(posCurrentRow);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the current row's document, finding the type the same way as
        /// RegisterMenuItem_Click. After a successful delete, ExecuteRefresh is called with -1
        /// instead of a row index.
        /// </summary>
        private void DeleteDocumentMenuItem_Click(object sender, EventArgs e)
        {
            IJournal journal = Grid.DataList as IJournal;
            if (journal != null)
            {
                int posCurrentRow = Grid.CurrentCellRowIndex;
                if (posCurrentRow < 0) { return; }
                IGingerValuesContext context = Grid.DataList.GetContext(posCurrentRow);
                int docType;
                if (!string.IsNullOrWhiteSpace(journal.FieldDocumentTypeID))
                {
                    docType = ValueUtils.ValueAsInteger(
                        context[journal.FieldDocumentTypeID], 0);
                }
                else
                { docType = journal.DocumentTypeID; }

                if (AppManager.DeleteDocument(docType, context[journal.FieldDocumentID]))
                { Grid.DataList.ExecuteRefresh(-1); }
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
            {
                if (Grid.CurrentCell == null) { return; }
                // Only refreshable lists reload the row, but the row is repainted in either case.
                if (Grid.DataList.IsRefreshable)
                { Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex); }
                Grid.InvalidateRow(Grid.CurrentCellRowIndex);
            }
        }

        /// <summary>
        /// Each menu item carries its reference-book configuration in Tag. Unknown or unloadable
        /// books are ignored, and a found one opens a suggest browser.
        /// </summary>
        private void SelectableReferenceBookItem_Click(object sender, EventArgs e)
        {
            GingerCore.Config.ConfigReferenceBook cr = (((ToolStripItem)sender).Tag as GingerCore.Config.ConfigReferenceBook);
            if (cr == null) { return; }
            IReferenceBook rb = AppManager.GetReferenceBook(cr.ID);
            if (rb == null) { return; }
            AddSuggestBrowser(rb, cr);
        }

        private void tsbCheckList_Click(object sender, EventArgs e)
        {
            ShowCheckList();
        }

        /// <summary>
        /// The button's checked state records whether the group panel is shown. Clicking a checked
        /// button closes and disposes the left panel. Clicking an unchecked one opens a tree or
        /// flat parent browser for the list's parent collection.
        /// </summary>
        private void TsbShowGroups_Click(object sender, EventArgs e)
        {
            if (tsbShowGroups.Checked)
            {
                if (!splitContainerLeft.Panel1Collapsed)
                {
                    splitContainerLeft.Panel1Collapsed = true;
                    // DoEvents lets the collapse be processed before the panel's children are
                    // disposed.
                    Application.DoEvents();
                    ControlUtils.DisposeChilds(PanelLeft);
                }
                tsbShowGroups.Checked = false;
            }
            else
            {
                IGingerDataObjectsCollection parentList
                    = ((IGingerChildDataObjectsCollection)Grid.DataList).GetParentCollection();
                GingerDataObjectsGridBroswer parentBrowser = null;
                
                if (ReflectionUtils.InterfaceImplemented(parentList.GetType(), typeof(IGingerTreeDataObjectsCollection)))
                {
                    parentBrowser = AddTreeParentBrowser((IGingerTreeDataObjectsCollection)parentList, true);
                }
                else
                {
                    parentBrowser = AddParentBrowser(
                        parentList, true,
                        ((IGingerChildDataObjectsCollection)Grid.DataList).ParentDisplayDataProperty);
                }
                // The button stays unchecked if no parent browser was created.
                tsbShowGroups.Checked = parentBrowser != null;
            }

            // The final state is saved under SHOW_TREE, whichever branch ran.
            AppManager.Settings.SaveBooleanProperety(GetConfigID(), SHOW_TREE, tsbShowGroups.Checked);
         
        }

        /// <summary>
        /// Asks for a period in days, starting from the list's current period. The list is changed
        /// only if the dialog is confirmed.
        /// </summary>
        private void BtnPeriod_Click(object sender, EventArgs e)
        {
            int numDays;
            if (AppManager.ExecuteDialogInput(
                ((IPeriodical)Grid.DataList).GetCurrentPeriod(),
                "Период в днях", "Выбрать период (количество дней до начала завтрашнего дня).",
                out numDays))
            {
                ((IPeriodical)Grid.DataList).SetPeriod(numDays);
            }
        }

        /// <summary>
        /// Creates a document of the type held in the button's Tag, then refreshes the whole list
        /// with -1 so the new document can appear.
        /// </summary>
        private void BtnNewDoc_Click(object sender, EventArgs e)
        {
            GingerCore.Config.ConfigDocument cc = ((ToolStripButton)sender).Tag as GingerCore.Config.ConfigDocument;
            AppManager.DocumentCreate(cc.ID.ToString());
            Grid.DataList.ExecuteRefresh(-1);
        }

        /// <summary>
        /// One-second debounce shared through _waitPositionChanged. The first call sets the flag
        /// and waits. Calls made during that second return at once with the flag still set, and the
        /// flag clears when the first wait ends.
        /// </summary>
        async Task Wait()
        {
            if (_waitPositionChanged) return;
            _waitPositionChanged = true;
            await System.Threading.Tasks.Task.Delay(1_000);
            _waitPositionChanged = false;
        }

        /// <summary>
        /// Only the caller whose Wait actually slept sees the flag cleared, so PositionChangedAwait
        /// fires once per burst of changes. For example, changes at 0 s and 0.3 s raise a single
        /// event at about 1 s, carrying the row current at that moment.
        /// </summary>
        async void PositionChangedAwaitInvoke()
        {
            await Wait();

            if (_waitPositionChanged == false)
            {
                PositionChangedAwait?.Invoke(this, new IntegerEventArgs(Grid.CurrentCellRowIndex));
            }
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                toolStripTextBox1.Text = string.Empty;
                return;
            }

            // Shows a one-based position and the row count. For example, row index 4 of 10 rows
            // displays 5 and 10.
            toolStripTextBox1.Text = string.Format("{0} из {1}", Grid.CurrentCell.RowIndex + 1, Grid.RowCount);
            // PositionChanged fires on every change, while the delayed event is started afterwards
            // through the debounce.
            PositionChanged?.Invoke(this, new IntegerEventArgs(Grid.CurrentCellRowIndex));
            PositionChangedAwaitInvoke();
            
        }

        /// <summary>
        /// Runs the action bound to a button column, always on the current row rather than
        /// e.RowIndex. Validate runs a component on the row's DataRow, Command executes a command,
        /// and Execute calls the component method named by MethodName. Each of these then refreshes
        /// and repaints the row.
        /// </summary>
        private void Grid_CellActionClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            GingerCore.DataFieldAction dfa = Grid.GetDataField(e.ColumnIndex) as GingerCore.DataFieldAction;
            if (dfa == null) { return; }

            if (dfa.Action == DataActionType.Validate)
            {
                DataRow[] rows = new DataRow[] { ((IGingerDataRowsCollection)Grid.DataList).GetRow(Grid.CurrentCellRowIndex) };
                AppManager.ExecuteComponentOnDataRows(dfa.ActionComponentID, ((ITableControllerBased)Grid.DataList).TableController, rows);
                Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex);
                Grid.InvalidateRow(Grid.CurrentCellRowIndex);
                return;
            }

            if (dfa.Action == DataActionType.Command)
            {
                AppManager.ExecuteCommand(dfa.ActionComponentID,
                    new GingerContext(((IGingerDataRowsCollection)Grid.DataList).GetRow(Grid.CurrentCellRowIndex)),
                    null);
                Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex);
                Grid.InvalidateRow(Grid.CurrentCellRowIndex);
                return;
            }

            if (dfa.Action == DataActionType.Execute)
            {
                AppManager.ExecuteComponentOnContect(dfa.ActionComponentID,
                    new GingerContext(((IGingerDataRowsCollection)Grid.DataList).GetRow(Grid.CurrentCellRowIndex)),
                    dfa.MethodName);
                Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex);
                Grid.InvalidateRow(Grid.CurrentCellRowIndex);
                return;
            }

            if (dfa.Action == DataActionType.Link)
            {
                // A link comes either from the row's field value or from the fixed text in
                // MethodName.
                if (dfa.UseDataProperty)
                { AppManager.OpenLink(Grid.DataList.GetValue(dfa, Grid.CurrentCellRowIndex)); }
                else
                { AppManager.OpenLink(dfa.MethodName); }
            }
        }

        /// <summary>
        /// Opens the clicked cell's value as a link, using the clicked row.
        /// </summary>
        private void Grid_CellLinkClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            AppManager.OpenLink(Grid.DataList.GetValue(Grid.GetDataField(e.ColumnIndex), e.RowIndex));
        }

        /// <summary>
        /// Toggles a protected boolean cell. The row-check column is skipped, and fields not
        /// editable in the list are ignored. A null or non-boolean value counts as false, so it
        /// becomes true.
        /// </summary>
        private void Grid_CellCheckBoxProtectedClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex.Equals(Grid.GetCheckRowColumnIndex()))
                return;

            GingerCore.DataField field = Grid.GetDataField(e.ColumnIndex);
            if (field == null) { return; }
            if (!field.EditableInList) { return; }
            bool oldValue = ValueUtils.ValueAsBool(Grid.DataList.GetValue(field, e.RowIndex), false);
            Grid.DataList.SetValue(!oldValue, e.RowIndex, field.FieldName);
            Grid.InvalidateRow(e.RowIndex);
        }

        private void Grid_CellWithMenuClick(object sender, ConfigMenuGridViewEventArgs e)
        {
            ExecuteContextMenuConfigurated(e.ConfigMenu);
        }

        /// <summary>
        /// Opens the value editor for one field, with controllers built from the field set and the
        /// row context. The new value is written only when the editor is accepted. Afterwards the
        /// current cell and focus go back to the clicked cell either way.
        /// </summary>
        private void Grid_CellWithEditButtonClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            GingerCore.DataField field = Grid.GetDataField(e.ColumnIndex);
            if (field == null) { return; }
            IGingerValuesContext context = Grid.DataList.GetContext(e.RowIndex);
            ValueControllerSet controllers = new ValueControllerSet(field.FieldSet, context);

            if (AppManager.EditValueController(controllers[field], context))
            {
                Grid.DataList.SetValue(controllers[field].Value, e.RowIndex, field.FieldName);
                Grid.InvalidateRow(e.RowIndex);
            }
            Grid.CurrentCell = Grid[e.ColumnIndex, e.RowIndex];
            Grid.Focus();
        }

        /// <summary>
        /// Resets a field to its DismissValue. In editable mode this happens at once; otherwise
        /// only after AppManager confirms the dismissal.
        /// </summary>
        private void Grid_CellWithDismissButtonClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            GingerCore.DataField field = Grid.GetDataField(e.ColumnIndex);
            if (field == null) { return; }
            object dismissValue = field.DismissValue;

            if (Grid.EditableMode)
            {
                Grid.DataList.SetValue(field.DismissValue, e.RowIndex, field.FieldName);
                Grid.InvalidateRow(e.RowIndex);
                return;
            }

            if (AppManager.ConfirmDismiss(field))
            {
                Grid.DataList.SetValue(field.DismissValue, e.RowIndex, field.FieldName);
                Grid.InvalidateRow(e.RowIndex);
            }
        }

        /// <summary>
        /// When the grid gets focus, every control in _fronControlsList is disposed.
        /// </summary>
        private void Grid_GotFocus(object sender, EventArgs e)
        {
            foreach (Control control in _fronControlsList)
            { control.Dispose(); }
        }

        /// <summary>
        /// Each column width change saves the layout immediately.
        /// </summary>
        private void Grid_ColumnWidthChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            ColumnsLayoutSave();
        }

        /// <summary>
        /// Contexts sent from the grid are joined into AppManager's global context.
        /// </summary>
        private void Grid_ContextSending(object sender, GingerCore.GingerEntityContextEventArgs e)
        {
            AppManager.GlobalContextJoin(e.Context);
        }

    }
}
