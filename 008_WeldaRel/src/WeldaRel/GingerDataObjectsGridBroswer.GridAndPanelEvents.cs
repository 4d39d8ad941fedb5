/*
 * Drives a data grid browser through its tab life, side panels, filters, search and record
 * editing. AllowCloseNow and RefreshView look at the list's table controller to ask before closing
 * or to reload and keep the current record. Suggested values become new records through an
 * embedded panel, a modal add dialog or a direct append. Typed characters collect in _searchBuffer
 * from _searchStartIndex until timerSearchBuffer clears them, and Grid_KeyDown,
 * Grid_KeyDown_Back_To_Parent and Grid_KeyPress split Enter, Escape and Backspace between search,
 * selection and navigation. Add and edit panels are tracked in _fronControlsList until
 * CloseFrontPanel removes them and disposes them after the click.
 */
using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : UserControl, IVisualGingerTabElement, IVisualGingerDataBrowser, IHelperSuggestAcceptable, ILocatable
    {
        /// <summary>
        /// Setting keys passed to TryToSaveSettingInt when the user moves a splitter; SHOW_TREE is
        /// saved under GetConfigID() when the group list is closed.
        /// </summary>
        private const string PANEL_TOP_HEIGHT = "PanelTopHeight";
        private const string PANEL_BOTTOM_TOP_POSITION = "PanelBottomTopPosition";
        private const string PANEL_LEFT_WIDTH = "PanelLeftWidth";
        private const string PANEL_RIGHT_LEFT_POSITION = "PanelRightLeftPosition";
        private const string SHOW_TREE = "ShowTree";

        /// <summary>
        /// Raised on every change of the current row.
        /// </summary>
        public event EventHandler<IntegerEventArgs> PositionChanged;

        /// <summary>
        /// Raised once the current row has stayed put for a second.
        /// </summary>
        public event EventHandler<IntegerEventArgs> PositionChangedAwait;

        #region IVisualGingerTabElement

        /// <summary>
        /// Asks before closing when the table under the list holds unsaved changes or an embedded
        /// add or edit panel is still open.
        /// </summary>
        public bool AllowCloseNow()
        {
            // With no bound list there is nothing to lose, so the tab may close at once.
            if (Grid == null || Grid.DataList == null)
            {
                return true;
            }
            // Only lists backed by a table controller can report pending changes; for any other
            // list the controller is null and this check is skipped.
            DataTableController controller = GetListTableController();
            if (controller != null && controller.ChangesCount() > 0)
            {
                // The user's answer is returned directly, so with pending changes the open-panel
                // question is never asked as well.
                return AppManager.Confirm(Properties.Resources.strHasChanges, MessageLevel.Warning);
            }
            if (HasOpenEditPanel())
            {
                return AppManager.Confirm("Добавление или изменение записи не завершено. Закрыть?", MessageLevel.Warning);
            }
            return true;
        }

        /// <summary>
        /// Called when the tab comes to the front. A list over an on-demand table without pending
        /// changes is loaded again and keeps its current record; any other list is redrawn.
        /// </summary>
        public void RefreshView()
        {
            if (Grid == null || Grid.DataList == null)
            {
                return;
            }
            DataTableController controller = GetListTableController();
            // Only an on-demand table with no pending changes is reloaded; a table holding changes
            // is only redrawn below, so its edits stay in place.
            if (controller != null && controller.LoadModel == DataLoadModel.OnDemand && controller.ChangesCount() == 0)
            {
                // The current record is remembered by key, not by row, because reloading can move
                // it: a record at row 5 that has a new record loaded before it comes back at row
                // 6, and IndexOf(key) finds it there.
                object key = null;
                if (Grid.CurrentCellRowIndex >= 0)
                {
                    key = Grid.DataList.GetKey(Grid.CurrentCellRowIndex);
                }
                ReloadList();
                if (key != null)
                {
                    Grid.GoTo(Grid.DataList.IndexOf(key));
                }
            }
            // The filter button image is recomputed from the list's present filter state on every
            // refresh.
            if (Grid.DataList is IFilterable)
            {
                tsbFilter.Image = getFilterButtonImage();
            }
            // Every list is redrawn, whether or not it was reloaded above.
            Grid.Invalidate();
        }

        private DataTableController GetListTableController()
        {
            // Returns null both for lists without a table controller and when the list's
            // controller is itself null.
            ITableControllerBased tableBased = Grid.DataList as ITableControllerBased;
            if (tableBased == null)
            {
                return null;
            }
            return tableBased.TableController;
        }

        private bool HasOpenEditPanel()
        {
            // Only a WinPanel that is not yet disposed and hosts a ValueControllerSetEditor counts
            // as an open add or edit panel; other front controls are ignored.
            foreach (Control c in _fronControlsList)
            {
                LanbeVex.WinPanel panel = c as LanbeVex.WinPanel;
                if (panel != null && !panel.IsDisposed && panel.HostedControl is ValueControllerSetEditor)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IHelperSuggestAcceptable

        /// <summary>
        /// True when a field of the list takes values suggested under the key.
        /// </summary>
        public bool CanAcceptHelperSuggest(string key)
        {
            // With listening switched off, every key is refused before any field is looked up.
            if (HelperSuggestListening == HelperSuggestListenMethod.none)
            {
                return false;
            }
            return GetHelperSuggestField(key) != null;
        }

        /// <summary>
        /// Adds a record holding the suggested value: after the add dialog when listening asks to
        /// confirm, at once when it accepts values without asking.
        /// </summary>
        public bool AcceptSuggest(string key, object value, out string response, out MessageLevel responseLevel)
        {
            // The field is looked up first, so an unknown key gets its own message even when
            // listening is set to ignore.
            DataField field = GetHelperSuggestField(key);
            if (field == null)
            {
                response = "Список не принимает значение '" + key + "'";
                responseLevel = MessageLevel.Warning;
                return false;
            }
            if (HelperSuggestListening == HelperSuggestListenMethod.ignore)
            {
                response = "Прием подсказок в списке отключен";
                responseLevel = MessageLevel.Warning;
                return false;
            }
            IGingerDataObjectsCollection list = Grid.DataList;
            // Adding needs a list that is both editable and open to new records; otherwise nothing
            // is built or shown.
            if (!list.IsEditable || !list.AllowAdd)
            {
                response = "В список нельзя добавлять записи";
                responseLevel = MessageLevel.Warning;
                return false;
            }

            // The context gathers the parent browser's context, then the new-values context, and
            // then the suggested value under the field's name, which is added after both joins.
            GingerContext context = new GingerContext();
            context.Join(GetParentBrowserContext(), true);
            context.Join(_newValuesContext, true);
            context.Add(field.FieldName, value);

            // With confirm and an embedded dialog, true is returned as soon as the add panel is
            // shown, before any record exists; the response text says the value was handed to the
            // dialog.
            if (HelperSuggestListening == HelperSuggestListenMethod.confirm && EmbedDialog)
            {
                ShowAddDialog(list, context);
                response = "Значение передано в диалог добавления";
                responseLevel = MessageLevel.Information;
                return true;
            }

            int index;
            // Confirm without embedding uses the modal add dialog; any other listening mode
            // appends at once. Both paths give the new row index, or a negative one when no record
            // was added.
            if (HelperSuggestListening == HelperSuggestListenMethod.confirm)
            {
                index = AppManager.ExecuteDialogAdd(list, context, "Добавление", string.Empty);
            }
            else
            {
                index = list.ExecuteAppend(context);
            }
            if (index < 0)
            {
                response = "Запись не добавлена";
                responseLevel = MessageLevel.Warning;
                return false;
            }
            // The grid moves to the new record only after a successful add.
            Grid.GoTo(index);
            response = "Запись добавлена";
            responseLevel = MessageLevel.Information;
            return true;
        }

        private DataField GetHelperSuggestField(string key)
        {
            // A blank key, a missing grid or list, or a list without fields never matches a field.
            if (string.IsNullOrWhiteSpace(key) || Grid == null || Grid.DataList == null || Grid.DataList.DataFields == null)
            {
                return null;
            }
            foreach (DataField f in Grid.DataList.DataFields)
            {
                // Only fields flagged as accepting suggestions match, and names are compared
                // ordinally without case, so key "city" finds field "City".
                if (f.IsHelperSuggestAcceptable && string.Equals(f.FieldName, key, StringComparison.OrdinalIgnoreCase))
                {
                    return f;
                }
            }
            return null;
        }

        #endregion

        #region Browser helpers

        /// <summary>
        /// Shows a helper of the given control type beside the grid, or brings an open one to the
        /// front. A helper that is not a configured browser helper follows the current row through
        /// PositionChanged.
        /// </summary>
        public void ShowBrowserHelper(Type helperType)
        {
            if (helperType == null)
            {
                return;
            }
            // When HelperCheckExistance returns true, no second helper of that type is created.
            if (HelperCheckExistance(helperType))
            {
                return;
            }
            // The type must be a Control, since it is shown and disposed as one, and must
            // implement IVisualDataBrowserHelper; otherwise a configuration error is sent and
            // nothing is shown.
            if (!typeof(Control).IsAssignableFrom(helperType) || !typeof(IVisualDataBrowserHelper).IsAssignableFrom(helperType))
            {
                AppManager.SendConfigurationError("Тип '" + helperType.FullName + "' не является помощником списка");
                return;
            }

            IVisualDataBrowserHelper helper;
            try
            {
                // Needs a parameterless constructor; any exception thrown while creating the
                // helper is reported and the helper is not shown.
                helper = (IVisualDataBrowserHelper)Activator.CreateInstance(helperType);
            }
            catch (Exception ex)
            {
                AppManager.SendMessage(ex, "Помощник списка");
                return;
            }

            IVisualGingerDataBrowserHelper browserHelper = helper as IVisualGingerDataBrowserHelper;
            if (browserHelper != null)
            {
                // A configured browser helper links itself to this browser; if it refuses, the new
                // control is disposed without ever being shown.
                if (!browserHelper.SetDataBrowser(this))
                {
                    ((Control)helper).Dispose();
                    return;
                }
            }
            else
            {
                // Any other helper follows the current row through PositionChanged, and it
                // unsubscribes when disposed so the browser stops calling a disposed control.
                EventHandler<IntegerEventArgs> follow = (s, e) => helper.BrowserPositionChanged(e.Value);
                PositionChanged += follow;
                ((Control)helper).Disposed += (s, e) => PositionChanged -= follow;
            }
            ShowHelperControl(helper);
        }

        #endregion

        #region Panels

        private void PanelTop_ControlAdded(object sender, ControlEventArgs e)
        {
            // The top area unfolds as soon as any control is placed in it.
            splitContainerTop.Panel1Collapsed = false;
        }

        private void PanelTop_ControlRemoved(object sender, ControlEventArgs e)
        {
            // The area folds, and its caption is cleared, only when the last control has left it.
            if (PanelTop.Controls.Count == 0)
            {
                splitContainerTop.Panel1Collapsed = true;
                lblTopCaption.Text = string.Empty;
            }
        }

        private void PanelBottom_ControlAdded(object sender, ControlEventArgs e)
        {
            // The bottom panel is Panel2 of its container, so it is Panel2Collapsed that unfolds
            // it.
            splitContainerBottom.Panel2Collapsed = false;
        }

        private void PanelBottom_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (PanelBottom.Controls.Count == 0)
            {
                // Unlike the top and left areas, the bottom one has no caption to clear.
                splitContainerBottom.Panel2Collapsed = true;
            }
        }

        private void PanelLeft_ControlAdded(object sender, ControlEventArgs e)
        {
            // The left area holds the group list and unfolds when a control is added.
            splitContainerLeft.Panel1Collapsed = false;
        }

        private void PanelLeft_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (PanelLeft.Controls.Count == 0)
            {
                // The left caption is cleared together with the fold, as for the top area.
                splitContainerLeft.Panel1Collapsed = true;
                lblLeftCaption.Text = string.Empty;
            }
        }

        // A splitter position is stored only when the user moves it: the Place* methods keep the
        // splitter fixed while they set it, and a collapsed panel has no size to keep.

        private void SplitContainerTop_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // No position is stored while _isReleasing is set. For the top container the distance
            // is the height of Panel1, hence PANEL_TOP_HEIGHT.
            if (!_isReleasing && !splitContainerTop.Panel1Collapsed && !splitContainerTop.IsSplitterFixed)
            {
                TryToSaveSettingInt(PANEL_TOP_HEIGHT, splitContainerTop.SplitterDistance);
            }
        }

        private void splitContainerBottom_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Here the bottom panel is Panel2, so the distance stored is where the bottom panel's
            // top edge begins.
            if (!_isReleasing && !splitContainerBottom.Panel2Collapsed && !splitContainerBottom.IsSplitterFixed)
            {
                TryToSaveSettingInt(PANEL_BOTTOM_TOP_POSITION, splitContainerBottom.SplitterDistance);
            }
        }

        private void splitContainerLeft_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!_isReleasing && !splitContainerLeft.Panel1Collapsed && !splitContainerLeft.IsSplitterFixed)
            {
                // The distance is the width of the left Panel1 holding the group list.
                TryToSaveSettingInt(PANEL_LEFT_WIDTH, splitContainerLeft.SplitterDistance);
            }
        }

        private void splitContainerRight_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!_isReleasing && !splitContainerRight.Panel2Collapsed && !splitContainerRight.IsSplitterFixed)
            {
                // The right pages live in Panel2, so the distance is where the right panel's left
                // edge begins.
                TryToSaveSettingInt(PANEL_RIGHT_LEFT_POSITION, splitContainerRight.SplitterDistance);
            }
        }

        private void btnCloseTopPanel_Click(object sender, EventArgs e)
        {
            // Emptying the panel lets PanelTop_ControlRemoved fold it once no controls are left.
            ControlUtils.DisposeChilds(PanelTop);
        }

        private void btnCloseBottomPanel_Click(object sender, EventArgs e)
        {
            ControlUtils.DisposeChilds(PanelBottom);
        }

        /// <summary>
        /// Closing the group list counts as hiding the groups, which is remembered like the
        /// show-groups button.
        /// </summary>
        private void btnCloseLeft_Click(object sender, EventArgs e)
        {
            // Whether a parent browser exists is read before PanelLeft is emptied; the
            // hidden-groups state is saved only when there was one and the show-groups button is
            // visible.
            bool parentClosed = GetParentBrowser() != null;
            ControlUtils.DisposeChilds(PanelLeft);
            if (parentClosed && tsbShowGroups.Visible)
            {
                tsbShowGroups.Checked = false;
                AppManager.Settings.SaveBooleanProperety(GetConfigID(), SHOW_TREE, false);
            }
        }

        /// <summary>
        /// Closes the page in front; the panel folds away with its last page.
        /// </summary>
        private void btnCloseRightPanel_Click(object sender, EventArgs e)
        {
            // With no page selected, a null page is passed on.
            RightPanelClosePage(tabControlRight.SelectedTab);
            if (tabControlRight.TabPages.Count == 0)
            {
                // The right area folds only once its last page is gone; closing a page that is not
                // the last leaves it open.
                splitContainerRight.Panel2Collapsed = true;
            }
        }

        private void tabControlRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabPage page = tabControlRight.SelectedTab;
            // The caption follows the page in front and is emptied when no page is selected.
            lblRightCaption.Text = page == null ? string.Empty : page.Text;
        }

        #endregion

        #region Filter and sort

        private void tsbFilter_DropDownOpening(object sender, EventArgs e)
        {
            // Before the menu opens, its items are set from the list's filter: enabling needs a
            // defined filter, and the clear item is shown only when one exists.
            IFilterable filterable = Grid == null ? null : Grid.DataList as IFilterable;
            bool filterExists = filterable != null && filterable.Filter != null && filterable.Filter.FilterExists;
            tsbEnableFilter.Enabled = filterExists;
            tsbEnableFilter.Checked = filterable != null && filterable.Filtered;
            clearFilterToolStripMenuItem.Visible = filterExists;
        }

        private void tsbEnableFilter_Click(object sender, EventArgs e)
        {
            IFilterable filterable = Grid.DataList as IFilterable;
            if (filterable == null)
            {
                return;
            }
            // Toggles filtering without changing the filter's conditions, then updates the check
            // mark and the button image.
            filterable.Filtered = !filterable.Filtered;
            tsbEnableFilter.Checked = filterable.Filtered;
            tsbFilter.Image = getFilterButtonImage();
        }

        private void tsmExtendedFilterTop_Click(object sender, EventArgs e)
        {
            FilterShowTop();
        }

        /// <summary>
        /// Drops the filter and closes whichever filter editor is open.
        /// </summary>
        private void clearFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IFilterable filterable = Grid.DataList as IFilterable;
            if (filterable == null || filterable.Filter == null)
            {
                return;
            }
            // A null type closes every open filter editor before the filter is cleared.
            closeOtherFilterPanels(null);
            filterable.Filter.Clear(false);
            filterable.Filtered = false;
            tsbFilter.Image = getFilterButtonImage();
        }

        /// <summary>
        /// Shows only the records whose current field holds the words of the current cell.
        /// </summary>
        private void filterByValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IFilterable filterable = Grid.DataList as IFilterable;
            if (filterable == null || filterable.Filter == null)
            {
                return;
            }
            // Without a current field or with blank cell text there is nothing to filter by, so
            // nothing changes.
            DataField field = Grid.CurrentDataField;
            if (field == null)
            {
                return;
            }
            string text = Grid.CurrentCellText;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Every filter editor except the quick filter line is closed; the quick line is then
            // created again below.
            closeOtherFilterPanels(typeof(QuickFilterLineControl));
            // The line is placed before filtering is switched on: placing it releases the line
            // shown before, and that release switches filtering off.
            FilterQuickControlCreate(filterable, field.IsQuickFiltering ? field : null, text);
            filterable.Filtered = true;
            // The cell text is split into words on spaces with empty entries dropped, so "  red
            // apple" gives the words "red" and "apple".
            filterable.Filter.QuickFilter(field, text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            tsbFilter.Image = getFilterButtonImage();
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataField field = Grid.CurrentDataField;
            // The finder opens on the current field's name, or with no field when none is current.
            FinderShow(field == null ? null : field.FieldName, null);
        }

        /// <summary>
        /// Sorts by the current field (again to reverse the order) and stays on the same record.
        /// </summary>
        private void menuQuickSort_Click(object sender, EventArgs e)
        {
            DataField field = Grid.CurrentDataField;
            // Fields that lock sorting and lists that are not ISortable are left as they are.
            if (field == null || field.LockSorting || !(Grid.DataList is ISortable))
            {
                return;
            }
            // The key and the column are read before sorting, since sorting reorders rows and
            // moves the current cell.
            object key = null;
            if (Grid.CurrentCellRowIndex >= 0)
            {
                key = Grid.DataList.GetKey(Grid.CurrentCellRowIndex);
            }
            int column = Grid.CurrentCell.ColumnIndex;
            Grid.SortByField(field);
            // The grid rebuilds its rows on the list change and the current cell goes to the
            // first column; it comes back to the sorted one, so sorting again reverses it.
            int row = key == null ? -1 : Grid.DataList.IndexOf(key);
            // When the record is not found again, the first row is used as long as the grid has
            // rows.
            if (row < 0 && Grid.RowCount > 0)
            {
                row = 0;
            }
            // DataGridView refuses a current cell in a hidden column, so the remembered column
            // must still exist and be visible.
            if (row >= 0 && column < Grid.ColumnCount && Grid.Columns[column].Visible)
            {
                Grid.CurrentCell = Grid[column, row];
            }
        }

        #endregion

        #region Type-ahead search

        /// <summary>
        /// Typed characters gather in the search buffer and move the grid to the first record,
        /// from the row where typing began, whose search field starts with them. The buffer is
        /// dropped when the timer runs out.
        /// </summary>
        private void Grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Type-ahead is off when disabled, in editable mode or while a cell is being edited,
            // so keys go to the grid as usual.
            if (!EnableSearchBuffer || Grid.EditableMode || Grid.IsCurrentCellInEditMode)
            {
                return;
            }
            // Backspace removes the last typed character; with an empty buffer the key is left
            // unhandled for other uses.
            if (e.KeyChar == (char)Keys.Back)
            {
                if (_searchBuffer.Length == 0)
                {
                    return;
                }
                _searchBuffer = _searchBuffer.Substring(0, _searchBuffer.Length - 1);
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                if (_searchBuffer.Length == 0)
                {
                    return;
                }
                ClearSearchBuffer();
                e.Handled = true;
                return;
            }
            else if (char.IsControl(e.KeyChar))
            {
                // Any other control character is not part of the search and stays unhandled.
                return;
            }
            else
            {
                if (_searchBuffer.Length == 0)
                {
                    // The start row is fixed at the first character only, so "ab" is sought from
                    // the same row as "a"; with no current row the search starts at row 0.
                    _searchStartIndex = Math.Max(Grid.CurrentCellRowIndex, 0);
                }
                _searchBuffer += e.KeyChar;
            }
            e.Handled = true;

            // The timer restarts on every handled key, so the buffer lives for one timer interval
            // after the last key.
            timerSearchBuffer.Stop();
            if (_searchBuffer.Length == 0)
            {
                // A buffer emptied by Backspace is cleared fully, which also removes its on-screen
                // text.
                ClearSearchBuffer();
                return;
            }
            timerSearchBuffer.Start();

            int row = FindSearchBufferRow();
            // The grid moves only when a match exists and is not already the current row.
            if (row >= 0 && row != Grid.CurrentCellRowIndex)
            {
                Grid.GoTo(row);
            }
            ShowBufferText();
        }

        private void timerSearchBuffer_Tick(object sender, EventArgs e)
        {
            ClearSearchBuffer();
        }

        private void ClearSearchBuffer()
        {
            timerSearchBuffer.Stop();
            _searchBuffer = string.Empty;
            DisposeSearchBufferText();
        }

        /// <summary>
        /// The current field when it is a finder field, otherwise the first finder field, otherwise
        /// the current field (group lists search their only column).
        /// </summary>
        private DataField GetSearchField()
        {
            // A current field that is a finder field wins over the first finder field in field
            // order.
            DataField current = Grid.CurrentDataField;
            if (current != null && current.IsFinderInList)
            {
                return current;
            }
            foreach (DataField f in Grid.DataList.DataFields)
            {
                if (f.IsFinderInList)
                {
                    return f;
                }
            }
            return current;
        }

        private int FindSearchBufferRow()
        {
            if (Grid.DataList == null)
            {
                return -1;
            }
            DataField field = GetSearchField();
            if (field == null)
            {
                return -1;
            }
            // An empty list skips the loop and returns -1.
            int count = Grid.DataList.Count;
            for (int n = 0; n < count; n++)
            {
                // Rows are checked from the start row and wrap around: with 10 rows and start 7,
                // n=5 checks row 2.
                int i = (_searchStartIndex + n) % count;
                // Fields that need a context are computed from the row's context; other values are
                // read straight from the list.
                object value = field.IsContextRequied ? field.GetValue(Grid.DataList.GetContext(i)) : Grid.DataList.GetValue(field, i);
                string text = field.GetDisplayValue(value);
                // Leading spaces of the shown value are skipped and case is ignored under the
                // current culture; a null display value never matches.
                if (text != null && text.TrimStart().StartsWith(_searchBuffer, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Grid

        /// <summary>
        /// Select modes: Enter chooses the current record; Esc drops the search text or, in a
        /// dialog, cancels the choice.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
            {
                // While a cell is edited, or with no current row, Enter is left to the grid.
                if (Grid.IsCurrentCellInEditMode || Grid.CurrentCellRowIndex < 0)
                {
                    return;
                }
                e.Handled = true;
                // Suppressing the key press keeps Enter out of Grid_KeyPress and the grid's own
                // row move.
                e.SuppressKeyPress = true;
                ClearSearchBuffer();
                RaiseSelectEvent();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // With search text present, Escape only clears it; a dialog is cancelled only by a
                // later Escape.
                if (_searchBuffer.Length > 0)
                {
                    ClearSearchBuffer();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
                Form form = FindForm();
                if (form != null && form.Modal)
                {
                    e.Handled = true;
                    // Setting DialogResult on a modal form closes it with Cancel.
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double clicks on the header row (index -1) or inside an editing cell do not select.
            if (e.RowIndex < 0 || Grid.IsCurrentCellInEditMode)
            {
                return;
            }
            ClearSearchBuffer();
            RaiseSelectEvent();
        }

        /// <summary>
        /// Backspace in a child list moves to the group list on the left.
        /// </summary>
        private void Grid_KeyDown_Back_To_Parent(object sender, KeyEventArgs e)
        {
            // Backspace belongs to type-ahead while the buffer holds text, and to the cell while
            // editing.
            if (e.KeyCode != Keys.Back || _searchBuffer.Length > 0 || Grid.IsCurrentCellInEditMode)
            {
                return;
            }
            GingerDataObjectsGridBroswer parentBrowser = GetParentBrowser();
            // Nothing happens without a parent browser shown in an unfolded left panel.
            if (parentBrowser == null || splitContainerLeft.Panel1Collapsed || parentBrowser.Grid == null)
            {
                return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
            parentBrowser.Grid.Focus();
        }

        private void Grid_CheckValueNeed(object sender, BoolIntegerEventArgs e)
        {
            IGingerDataArraySelector selector = Grid.DataList as IGingerDataArraySelector;
            // Lists that are not array selectors show every check box unticked.
            e.ValueBoolean = selector != null && selector.IsSelected(e.ValueInteger);
        }

        private void Grid_CheckRowClick(object sender, IntegerEventArgs e)
        {
            IGingerDataArraySelector selector = Grid.DataList as IGingerDataArraySelector;
            if (selector == null || e.Value < 0)
            {
                return;
            }
            // A click flips the row's selection, and only that row is redrawn.
            if (selector.IsSelected(e.Value))
            {
                selector.RemoveSelection(e.Value);
            }
            else
            {
                selector.AddSelection(e.Value);
            }
            Grid.InvalidateRow(e.Value);
        }

        /// <summary>
        /// Yes for an expanded row, No for a collapsed one, Cancel for a row without children.
        /// </summary>
        private void GridView_ExpandValueNeed(object sender, YesNoCancelIntegerEventArgs e)
        {
            // The list is taken from the grid view that raised the event, not from Grid.
            IGingerTreeList tree = ((Grids.GingerDataObjectsGridView)sender).DataList as IGingerTreeList;
            if (tree == null || !tree.HasChilds(e.ValueInteger))
            {
                // Cancel marks a row with nothing to expand.
                e.ValueTri = YesNoCancel.Cancel;
                return;
            }
            e.ValueTri = tree.IsExpanded(e.ValueInteger) ? YesNoCancel.Yes : YesNoCancel.No;
        }

        /// <summary>
        /// The click comes while the grid handles the mouse; the rows are rebuilt once it is done.
        /// </summary>
        private void GridView_ExpandRowClick(object sender, IntegerEventArgs e)
        {
            IGingerTreeList tree = ((Grids.GingerDataObjectsGridView)sender).DataList as IGingerTreeList;
            if (tree == null || !tree.HasChilds(e.Value))
            {
                return;
            }
            int row = e.Value;
            Action toggle = () =>
            {
                if (tree.IsExpanded(row))
                {
                    tree.SetCollapsed(row);
                }
                else
                {
                    tree.SetExpanded(row);
                }
            };
            // BeginInvoke defers the toggle until the grid has finished with the mouse; without a
            // window handle it runs at once.
            if (IsHandleCreated)
            {
                BeginInvoke(toggle);
            }
            else
            {
                toggle();
            }
        }

        /// <summary>
        /// Group lists show a folder per record, folders for a record with children; a list with
        /// a row-image field keeps the image that field gives.
        /// </summary>
        private void GridView_RowImageNeed(object sender, ObjectIntegerEventArgs e)
        {
            // With a row-image field, the image that field supplies is left unchanged.
            if (_fieldRowImage != null)
            {
                return;
            }
            IGingerTreeList tree = ((Grids.GingerDataObjectsGridView)sender).DataList as IGingerTreeList;
            if (tree != null && tree.HasChilds(e.ValueInteger))
            {
                // Records with children get the folders icon, every other record the single
                // folder.
                e.ValueObject = Properties.Resources.folders_16;
            }
            else
            {
                e.ValueObject = Properties.Resources.folder_16;
            }
        }

        #endregion

        #region Embedded add and edit panel

        private void WinPanelAdd_OnApply(object sender, EventArgs e)
        {
            LanbeVex.WinPanel winPanel = sender as LanbeVex.WinPanel;
            // A panel without an editor or values controller is just closed.
            ValueControllerSetEditor editor = winPanel == null ? null : winPanel.HostedControl as ValueControllerSetEditor;
            if (editor == null || editor.ValuesController == null)
            {
                CloseFrontPanel(winPanel);
                return;
            }
            // The editor's values go to the list as a new record; a negative index means it was
            // not added.
            int index = Grid.DataList.ExecuteAppend(editor.ValuesController.GetContext());
            // A refused record leaves the panel open, so the values can be corrected.
            if (index < 0)
            {
                return;
            }
            CloseFrontPanel(winPanel);
            // The grid moves to the new record after the panel is closed.
            Grid.GoTo(index);
        }

        private void WinPanelAdd_OnApplyUpdate(object sender, EventArgs e)
        {
            LanbeVex.WinPanel winPanel = sender as LanbeVex.WinPanel;
            ValueControllerSetEditor editor = winPanel == null ? null : winPanel.HostedControl as ValueControllerSetEditor;
            // The current row is the record being edited; without one the panel is closed
            // unchanged.
            int rowIndex = Grid.CurrentCellRowIndex;
            if (editor == null || editor.ValuesController == null || rowIndex < 0)
            {
                CloseFrontPanel(winPanel);
                return;
            }
            // A failed update leaves the panel open with its values, as a refused add does.
            if (!Grid.DataList.ExecuteUpdate(rowIndex, editor.ValuesController.GetContext()))
            {
                return;
            }
            CloseFrontPanel(winPanel);
            // Only the edited row is redrawn.
            Grid.InvalidateRow(rowIndex);
        }

        private void WinPanelAdd_OnCancel(object sender, EventArgs e)
        {
            // Cancel and the close button both close the panel without saving anything.
            CloseFrontPanel(sender as Control);
        }

        private void WinPanelAdd_OnCloseButtonClick(object sender, EventArgs e)
        {
            CloseFrontPanel(sender as Control);
        }

        private void CloseFrontPanel(Control panel)
        {
            if (panel == null)
            {
                return;
            }
            // Leaving _fronControlsList stops HasOpenEditPanel from counting this panel.
            _fronControlsList.Remove(panel);
            if (panel.Parent != null)
            {
                panel.Parent.Controls.Remove(panel);
            }
            // The panel is closed from its own button's click: it leaves the grid at once and is
            // disposed once that click has been handled.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(panel.Dispose));
            }
            else
            {
                panel.Dispose();
            }
            // Focus goes back to the grid unless it is already disposed.
            if (Grid != null && !Grid.IsDisposed)
            {
                Grid.Focus();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Filter events are unmapped only on an explicit dispose, before the designer
                // components are disposed.
                dismapFilterEventsIfRequied();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
