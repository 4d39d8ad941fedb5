/*
 * Hosts a browsable grid over a data-object collection, with its toolbar, context menu, side
 * panels, row images, filtering and selection modes. InitGrid picks a tree or flat grid view for
 * the list, binds it, fills the row image cache and sets the toolbar from the list's permissions.
 * It then copies the toolbar state into the context menu, adds configured menu items and wires
 * grid events, in that order. The toolbar buttons are the source of truth for the context menu:
 * menu items copy a button's state when synced and do not follow later changes. Grid, the row
 * image cache and the helper suggestion mode are shared by the methods here, so anything touching
 * Grid needs InitGrid to have run first. The selection modes add their menu items and handlers on
 * top of an already built grid.
 */
using GingerCore;
using GingerCore.Grids;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GingerCore.Helpers;
using GingerCore.Data;
using System.Data.OleDb;
using GingerCore.Config;
using GingerCore.Environments;
using WeldaRel.Grids;
using WeldaRel.Helpers;

using Ginger.UserControls;

namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : System.Windows.Forms.UserControl, GingerCore.IVisualGingerTabElement, IVisualGingerElement, GingerCore.IVisualGingerDataBrowser, GingerCore.IHelperSuggestAcceptable, GingerCore.ILocatable
    {
        private int _ownerConfigID = 0;

        private bool _isReleasing = false;

        private bool _isParentBrowser = false;

        /// <summary>
        /// Configuration item of the list; when null, GetCaption falls back to a fixed default
        /// caption and AppendConfiguratedMenu adds nothing.
        /// </summary>
        private GingerCore.Config.ConfigItem _configList;

        /// <summary>
        /// Field whose row value chooses the row header image; set by either SetRowImageField
        /// overload and read by Grid_RowImageNeed for each row it is asked about.
        /// </summary>
        GingerCore.IDataFieldRowImage _fieldRowImage;

        int _searchStartIndex = 0;
        /// <summary>
        /// Floating label showing the typed search buffer over the current cell; created lazily by
        /// ShowBufferText and removed by DisposeSearchBufferText.
        /// </summary>
        Label _searchBufferLabel;
        GingerCore.IGingerValuesContext _newValuesContext = null;

        bool _selectableMode = false;
        /// <summary>
        /// Bold select item that SetSelectableMode inserts at the top of the context menu; once
        /// set, later calls to SetSelectableMode skip building the menu again.
        /// </summary>
        ToolStripMenuItem _mnuSelect = null;

        bool _filterListMapped = false;

        GingerCore.GingerObjectCategory _listCategory;

        /// <summary>
        /// Backing value for the helper suggestion mode; SetHelperSuggestListenMethod writes it and
        /// updates the toolbar button at the same time.
        /// </summary>
        GingerCore.HelperSuggestListenMethod _helperSuggestMethod;
        bool _waitPositionChanged;


        /// <summary>
        /// Uses the configured display name, or a fixed default caption when no configuration item
        /// is set.
        /// </summary>
        private string GetCaption()
        {
            if (_configList == null)
            {
                return "Записи данных";
            }
            return _configList.DisplayName;
        }

        /// <summary>
        /// Treats the first control in the left panel as the parent; returns null while the left
        /// panel is empty.
        /// </summary>
        private Control GetParentControl()
        {
            if (PanelLeft.Controls.Count == 0)
            {
                return null;
            }
            return PanelLeft.Controls[0];
        }

        /// <summary>
        /// Returns null until a grid has been created, otherwise the list bound to it.
        /// </summary>
        private IGingerDataObjectsCollection GetCollection()
        {
            if (Grid == null)
            {
                return null;
            }
            return Grid.DataList;
        }

        /// <summary>
        /// Stores the mode and updates the toolbar drop-down: hidden for none, and a distinct image
        /// and tooltip for ignore, confirm and auto. A value outside these four leaves the button
        /// as it was.
        /// </summary>
        private void SetHelperSuggestListenMethod(GingerCore.HelperSuggestListenMethod method)
        {
            _helperSuggestMethod = method;

            //update visual button
            if (method == GingerCore.HelperSuggestListenMethod.none)
            {
                tsbListenHelperSuggestion.Visible = false;
            }
            else if (method == GingerCore.HelperSuggestListenMethod.ignore)
            {
                tsbListenHelperSuggestion.Visible = true;
                tsbListenHelperSuggestion.Image = Properties.Resources.bell_delete_16;
                tsbListenHelperSuggestion.ToolTipText = "Игнорировать подсказки";
            }
            else if (method == GingerCore.HelperSuggestListenMethod.confirm)
            {
                tsbListenHelperSuggestion.Visible = true;
                tsbListenHelperSuggestion.Image = Properties.Resources.bell_error_16;
                tsbListenHelperSuggestion.ToolTipText = "Подтверждать выбор из подсказок";
            }
            else if (method == GingerCore.HelperSuggestListenMethod.auto)
            {
                tsbListenHelperSuggestion.Visible = true;
                tsbListenHelperSuggestion.Image = Properties.Resources.bell_add_16;
                tsbListenHelperSuggestion.ToolTipText = "Выбор из подсказок без подтверждения";
            }
        }

        private GingerCore.HelperSuggestListenMethod GetHelperSuggestListenMethod()
        {
            return _helperSuggestMethod;
        }


        /// <summary>
        /// Detect how the list acceptit Helper Suggestion
        /// </summary>
        /// <param name="dfs"></param>
        private void DetectHelperSuggestMethod(DataFieldSet dfs)
        {
            // The first field marked as accepting helper suggestions decides. The mode is then
            // read from the settings under this control's config ID, with confirm as the default,
            // and parsed case-insensitively. The mode becomes none when no field accepts
            // suggestions.
            foreach (GingerCore.DataField f in dfs)
            {
                if (f.IsHelperSuggestAcceptable)
                {
                    try
                    {
                        this.HelperSuggestListening = (GingerCore.HelperSuggestListenMethod)Enum.Parse(typeof(GingerCore.HelperSuggestListenMethod), AppManager.Settings.ReadStringProperty(GetConfigID(), "HelperSuggestListening", "confirm"), true);
                    }
                    catch
                    {
                        // A stored value that does not parse as a mode name falls back to confirm
                        // instead of failing.
                        this.HelperSuggestListening = GingerCore.HelperSuggestListenMethod.confirm;
                    }
                    // Remaining fields are not examined; one accepting field is enough to read the
                    // setting.
                    return;
                }
            }
            this.HelperSuggestListening = GingerCore.HelperSuggestListenMethod.none;
        }

        /// <summary>
        /// Shows the search buffer in upper case, right-aligned inside the current cell and centred
        /// on the row template height. For example, with a cell box at X 100 and width 80 and a
        /// label 30 wide, the label sits at X 150. Does nothing when there is no current cell.
        /// </summary>
        private void ShowBufferText()
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }
            if (_searchBufferLabel == null)
            {
                _searchBufferLabel = new Label();
                _searchBufferLabel.AutoSize = true;
                _searchBufferLabel.BackColor = Color.White;
                _searchBufferLabel.ForeColor = Color.DarkRed;
                // Added to panelGrid rather than the grid, and brought to front so it floats above
                // the grid.
                panelGrid.Controls.Add(_searchBufferLabel);
                _searchBufferLabel.BringToFront();
            }
            try
            {
                Rectangle cellDisplayBox = Grid.GetCellDisplayRectangle(Grid.CurrentCellAddress.X, Grid.CurrentCellAddress.Y, false);
                _searchBufferLabel.Text = "<< " + _searchBuffer.ToUpper();
                _searchBufferLabel.Location = new Point(cellDisplayBox.Location.X + cellDisplayBox.Width - _searchBufferLabel.Width, cellDisplayBox.Location.Y + Grid.RowTemplate.Height / 2 - _searchBufferLabel.Height / 2);
            }
            catch
            {
                // If measuring the cell or placing the label fails, the label is removed instead
                // of being left at a stale position.
                DisposeSearchBufferText();
            }
        }

        private void DisposeSearchBufferText()
        {
            if (_searchBufferLabel != null)
            {
                // The field is nulled after disposing so the next ShowBufferText creates a fresh
                // label.
                _searchBufferLabel.Dispose();
                _searchBufferLabel = null;
            }
        }

        /// <summary>
        /// Clear all conteined elements
        /// </summary>
        private void ClearAll()
        {
            // Collapses the four panels around the grid, then disposes the children of the top
            // panel, each right tab page, the bottom panel and the left panel.
            splitContainerRight.Panel2Collapsed = true;
            splitContainerLeft.Panel1Collapsed = true;
            splitContainerTop.Panel1Collapsed = true;
            splitContainerBottom.Panel2Collapsed = true;

            ControlUtils.DisposeChilds(PanelTop);
            foreach (TabPage tabPage in tabControlRight.TabPages)
            {
                ControlUtils.DisposeChilds(tabPage);
            }
            try
            {
                // An ObjectDisposedException from clearing the tab pages is swallowed so the
                // bottom and left panels are still cleared.
                tabControlRight.TabPages.Clear();
            }
            catch (ObjectDisposedException)
            {

            }
            ControlUtils.DisposeChilds(PanelBottom);
            ControlUtils.DisposeChilds(PanelLeft);
            // Processes pending window messages so the disposals take effect before the caller
            // continues.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Init grid and bind it to data list
        /// </summary>
        private void InitGrid(IGingerDataObjectsCollection list)
        {

            // The previous grid is removed from the panel first; with a null list the panel stays
            // empty and no new grid events are wired.
            panelGrid.Controls.Clear();

            if (list == null)
            {
                return;
            }

            // Lists implementing IGingerTreeList get the tree grid view and all others the flat
            // one; both go through the same setup overload.
            if (ReflectionUtils.InterfaceImplemented(list.GetType(), typeof(IGingerTreeList)))
            {
                InitGrid(list, new WeldaRel.Grids.GingerDataObjectsTreeGridView());
            }
            else
            {
                InitGrid(list, new WeldaRel.Grids.GingerDataObjectsGridView());
            }
        }

        private void InitGrid(IGingerDataObjectsCollection list, WeldaRel.Grids.GingerDataObjectsGridView grid)
        {
            // VirtualMode makes the DataGridView ask for cell values through events instead of
            // storing them. The steps that follow run in order: style, visual styler, user
            // permissions, binding, row images, docking, collapsed panels, tool buttons, context
            // menu, configured menu, settings and finally events.
            Grid = grid;

            Grid.VirtualMode = true;
            Grid.DoubleBuffered = true;

            GridUtils.StyleGingerGridDefault(Grid);


            // Apply VisualStyler
            VisualStyler vs = VisualStyler.TryGetVisualStyler(list);
            if (vs != null)
            {
                // A visual styler is applied only when one is found for the list.
                Grid.ApplyVisualStyler(vs);
            }


            Grid.AllowUserToOrderColumns = list.DataFields.IsReOrdable;
            Grid.AllowUserToResizeRows = false;
            Grid.AllowUserToResizeColumns = true;

            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;

            // Row headers are as wide as a row is tall, giving square header cells.
            Grid.RowHeadersWidth = Grid.RowTemplate.Height;
            Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // Binding has to come before DetectRowImageField, which reads the row image field from
            // Grid.DataList.
            Grid.DataList = list;

            DetectRowImageField();

            Grid.Dock = DockStyle.Fill;

            panelGrid.Controls.Add(Grid);

            // Each new grid starts with all four side panels collapsed.
            splitContainerRight.Panel2Collapsed = true;
            splitContainerLeft.Panel1Collapsed = true;
            splitContainerTop.Panel1Collapsed = true;
            splitContainerBottom.Panel2Collapsed = true;


            // If list allowed to edit colors - show formatting button
            if (list is IColorFormatEditable)
            {
                ((IColorFormatEditable)list).ColorFormatBuilder = new GingerCore.Data.DataFieldsColorFormatBuilder(list.DataFields);
                // The color format builder is set on the list before the brush button is shown;
                // ResetToolButtons below sets the brush button's visibility again from the list's
                // ConditionManager, and that later value is the one that remains.
                tsbBrush.Visible = true;
            }
            else
            {
                tsbBrush.Visible = false;
            }

            // Tool buttons are set before the context menu because InitContextMenu copies their
            // state.
            ResetToolButtons(list);

            Grid.SelectedCellEnable = true;

            // configuration for menu strip
            Grid.ContextMenuStrip = gridContextMenuStrip;
            // Configured menu items are added after the standard context menu is assigned to the
            // grid.
            AppendConfiguratedMenu();
            LoadSettings();

            // Events are wired last; each InitGrid call subscribes handlers on the new grid
            // instance.
            MapGridEvents();
        }

        void Grid_CellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            // The bound list is cast to IDataListErrorProducer, so it must implement that
            // interface. Error text is looked up by row index and the column's data property name,
            // and only for rows the list reports as having an error.
            if (((IDataListErrorProducer)Grid.DataList).HasError(e.RowIndex))
            {
                e.ErrorText = ((IDataListErrorProducer)Grid.DataList).GetErrorText(e.RowIndex, Grid.Columns[e.ColumnIndex].DataPropertyName);
            }
        }

        private void SetRowImageField(GingerCore.DataFieldRowImageBool field)
        {
            // The cache is cleared first; with a null field no images remain, and the column and
            // handler are left as they were.
            _rowImageDict.Clear();
            if (field == null)
            {
                return;
            }
            // An image ID of 0 means that state has no image. States that use the same ID share
            // one cached image.
            if (field.NotSetImage != 0)
            {
                // For example, NotSetImage 0, FalseImage 5 and TrueImage 5 leave a single cache
                // entry under key 5, used by both the false and true states.
                _rowImageDict[field.NotSetImage] = VisualComponentManagerWinForms.GetImage(field.NotSetImage, AppManager.ConfigManager);
            }
            if (field.FalseImage != 0)
            {
                _rowImageDict[field.FalseImage] = VisualComponentManagerWinForms.GetImage(field.FalseImage, AppManager.ConfigManager);
            }
            if (field.TrueImage != 0)
            {
                _rowImageDict[field.TrueImage] = VisualComponentManagerWinForms.GetImage(field.TrueImage, AppManager.ConfigManager);
            }
            // After filling the cache, the row image column is shown, the field is remembered and
            // RowImageNeed is subscribed.
            Grid.ColumnImageRowVisible = true;
            _fieldRowImage = field;
            Grid.RowImageNeed += new EventHandler<GingerCore.ObjectIntegerEventArgs>(Grid_RowImageNeed);
        }

        private void SetRowImageField(GingerCore.DataFieldRowImageDict field)
        {
            _rowImageDict.Clear();
            if (field == null)
            {
                return;
            }
            GingerCore.Config.ConfigItemsDictionary<ConfigImageResource> d = field.GetDictionary();
            foreach (int key in d.Keys)
            {
                // Images are keyed by the resource's own ID rather than the dictionary key,
                // matching the resource IDs that Grid_RowImageNeed looks up.
                _rowImageDict[d[key].ID] = VisualComponentManagerWinForms.GetImage(d[key]);
            }
            Grid.ColumnImageRowVisible = true;
            _fieldRowImage = field;
            Grid.RowImageNeed += new EventHandler<GingerCore.ObjectIntegerEventArgs>(Grid_RowImageNeed);
        }

        private void Grid_RowImageNeed(object sender, GingerCore.ObjectIntegerEventArgs e)
        {
            // Reads the image field's value for the row given by e.ValueInteger, maps it to a
            // resource ID and returns the cached image. With no image field, or an ID missing from
            // the cache, no image is returned.
            if (_fieldRowImage == null)
            {
                e.ValueObject = null;
                return;
            }
            int imgResourceID = _fieldRowImage.GetConfigImageResourceID(Grid.DataList.GetValue(_fieldRowImage.FieldName, e.ValueInteger));
            if (_rowImageDict.ContainsKey(imgResourceID))
            {
                e.ValueObject = _rowImageDict[imgResourceID];
            }
            else
            {
                e.ValueObject = null;
            }
        }

        private void SetAvailableContextMenuItem(ToolStripItem menu, ToolStripItem btn, bool notCopyText = false)
        {
            // Mirrors a toolbar item onto its context menu item: visibility and enabled state
            // always, and image, text and tooltip unless notCopyText is true. It copies the
            // current values and does not follow later changes to the button.
            menu.Visible = btn.Visible;
            menu.Enabled = btn.Enabled;
            if (notCopyText)
            {
                return;
            }
            menu.Image = btn.Image;
            menu.Text = btn.Text;
            menu.ToolTipText = btn.ToolTipText;
        }

        private void SetVisibleContextMenuItem(ToolStripMenuItem menu, ToolStripButton btn)
        {
            // Copies visibility only; the menu item keeps its own text, image and enabled state.
            menu.Visible = btn.Visible;
        }

        private void SetVisibleEditCommands(bool visible)
        {
            // Shows or hides the four edit buttons, then syncs their context menu items. The
            // add-with-current item follows tsmPasteFromExchange and the paste item follows
            // tsbPaste.
            tsbAdd.Visible = visible;
            tsbEdit.Visible = visible;
            tsbDelete.Visible = visible;
            tsbPaste.Visible = visible;

            SetAvailableContextMenuItem(addToolStripMenuItem, tsbAdd);
            SetAvailableContextMenuItem(addWithCurrentToolStripMenuItem, this.tsmPasteFromExchange);
            SetAvailableContextMenuItem(updateToolStripMenuItem, tsbEdit);
            SetAvailableContextMenuItem(deleteToolStripMenuItem, tsbDelete);
            SetAvailableContextMenuItem(pasteFromExchangeToolStripMenuItem, this.tsbPaste);
        }

        private void ResetToolButtons(IGingerDataObjectsCollection list)
        {
            // Starts with every edit button disabled and save and reload hidden. A list with
            // IsEditable false hides the edit buttons. An editable list shows them and enables
            // each one from AllowAdd, AllowUpdate or AllowRemove, with paste following AllowAdd.
            this.tsbAdd.Enabled = false;
            tsbEdit.Enabled = false;
            tsbDelete.Enabled = false;
            tsbPaste.Enabled = false;
            tsbSave.Visible = false;
            tsbReload.Visible = false;

            bool editable = false;
            if (list != null)
            {
                editable = list.IsEditable;
                tsbReload.Visible = list.IsRefreshable;
            }
            if (editable == false)
            {
                tsbAdd.Visible = false;
                tsbEdit.Visible = false;
                tsbDelete.Visible = false;
                tsbPaste.Visible = false;
            }
            else
            {
                tsbAdd.Visible = true;
                tsbEdit.Visible = true;
                tsbDelete.Visible = true;
                tsbPaste.Visible = true;

                tsbAdd.Enabled = list.AllowAdd;
                tsbEdit.Enabled = list.AllowUpdate;
                tsbDelete.Enabled = list.AllowRemove;
                tsbPaste.Enabled = list.AllowAdd;

                // Paste from exchange is shown when either import or adding is allowed; clipboard
                // and file paste need import alone.
                if (AllowImport() || list.AllowAdd)
                {
                    tsmPasteFromExchange.Visible = true;
                }
                else
                {
                    tsmPasteFromExchange.Visible = false;
                }

                tsnPasteFromClipboard.Visible = AllowImport();
                tsbPasteFromFile.Visible = AllowImport();
            }
            // The send-context button shows only when at least one field sends application
            // context.
            this.tsbSendGlobalContext.Visible = (list.DataFields.GetAppContextSenderFields().Count > 0);

            // Color Formatting Control
            tsbBrush.Visible = (list.ConditionManager != null);

            // Filtering Control
            if (ReflectionUtils.InterfaceImplemented(list.GetType(), typeof(IFilterable)))
            {
                // For IFilterable lists the filter button follows AllowFilter; for other lists it
                // is hidden.
                tsbFilter.Visible = ((IFilterable)list).AllowFilter;
            }
            else
            {
                tsbFilter.Visible = false;
            }

            DetectAcceptableReferenceBooks(list);

            InitContextMenu(); // must be after list data was set

            // Table Helper needs
            GingerCore.Config.ConfigGingerComponent[] cscs = DetectTableHelpers();
            foreach (GingerCore.Config.ConfigGingerComponent c in cscs)
            {
                // Because the insert index is the current item count, each helper button is
                // appended at the end of the toolbar in detection order.
                InsertHelperToolButton(ToolStrip.Items.Count, c);
            }
        }


        protected void SetTotalIfRequied(IGingerDataObjectsCollection list)
        {
            // A single-style totals control is added under the grid only when the list has a
            // calculator holding at least one entry.
            if (list.TotalCalculator != null && list.TotalCalculator.Count > 0)
            {
                TotalViewControl c = new TotalViewControl();
                c.TotalCalculator = list.TotalCalculator;
                c.TotalStyle = TotalViewControl.TotalViewControlStyle.single;

                PlaceControlBottom(c);
            }
        }

        private void CheckKeyPressFinding(GingerCore.IGingerDataObjectsCollection list)
        {
            // Type-to-search is enabled when any data field is marked IsFinderInList and stays off
            // otherwise.
            EnableSearchBuffer = false;
            foreach (GingerCore.DataField f in list.DataFields)
            {
                if (f.IsFinderInList)
                {
                    EnableSearchBuffer = true;
                    break;
                }
            }
        }

        private void MapGridEvents()
        {
            // Subscribes the grid's cell, focus, column width, context and key events. Every call
            // adds another subscription, so it is called once for each grid instance.
            Grid.CurrentCellChanged += new EventHandler(Grid_CurrentCellChanged);
            Grid.CellWithEditButtonClick += new EventHandler<DataGridViewCellEventArgs>(Grid_CellWithEditButtonClick);
            Grid.CellWithDismissButtonClick += new EventHandler<DataGridViewCellEventArgs>(Grid_CellWithDismissButtonClick);
            Grid.CellWithMenuClick += new EventHandler<ConfigMenuGridViewEventArgs>(Grid_CellWithMenuClick);
            Grid.CellActionClick += new EventHandler<DataGridViewCellEventArgs>(Grid_CellActionClick);
            Grid.CellLinkClick += new EventHandler<DataGridViewCellEventArgs>(Grid_CellLinkClick);
            Grid.CellCheckBoxProtectedClick += new EventHandler<DataGridViewCellEventArgs>(Grid_CellCheckBoxProtectedClick);

            Grid.GotFocus += new EventHandler(Grid_GotFocus);

            Grid.ColumnWidthChanged += new DataGridViewColumnEventHandler(Grid_ColumnWidthChanged);

            Grid.ContextSending += new EventHandler<GingerCore.GingerEntityContextEventArgs>(Grid_ContextSending);

            Grid.KeyPress += new KeyPressEventHandler(Grid_KeyPress);
        }


        private void MapCheckEvents()
        {
            // Subscribes the check-box value request and row check click events, used by
            // SetMultiSelectableMode.
            Grid.CheckValueNeed += new EventHandler<BoolIntegerEventArgs>(Grid_CheckValueNeed);
            Grid.CheckRowClick += new EventHandler<IntegerEventArgs>(Grid_CheckRowClick);            
        }


        protected void SetSelectableMode(string selectCaption = null)
        {
            // Turns the browser into a picker: row headers are hidden, and a bold select item and
            // a separator go to the top of the context menu. Selection also happens on
            // double-click and on keys handled by Grid_KeyDown. A blank caption falls back to the
            // default select text. A repeat call only sets the flag again, so the first caption
            // stays and no handlers are added twice.
            if (string.IsNullOrWhiteSpace(selectCaption))
            {
                selectCaption = "Выбрать";
            }

            if (_mnuSelect != null)
            {
                _selectableMode = true;
                return;
            }

            Grid.RowHeadersVisible = false;

            ToolStripSeparator sep = new ToolStripSeparator();
            gridContextMenuStrip.Items.Insert(0, sep);

            // Prepare context menu
            ToolStripMenuItem mnuSelect = new ToolStripMenuItem(selectCaption);
            mnuSelect.Font = new Font(mnuSelect.Font, FontStyle.Bold);
            // Both inserts use index 0, so the separator ends up directly below the select item.
            gridContextMenuStrip.Items.Insert(0, mnuSelect);
            mnuSelect.Click += new EventHandler(MnuSelect_Click);

            //Double Click Select
            Grid.CellDoubleClick += new DataGridViewCellEventHandler(Grid_CellDoubleClick);

            //On Enter/Esc clicks
            Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);

            _selectableMode = true;
            _mnuSelect = mnuSelect;
        }


        protected void SetEditButtonsVisible(bool value)
        {
            // Shows or hides the four edit buttons and then syncs the matching context menu items
            // from them.
            tsbAdd.Visible = value;
            tsbEdit.Visible = value;
            tsbDelete.Visible = value;
            tsbPaste.Visible = value;

            SetAvailableContextMenuItem(addToolStripMenuItem, tsbAdd);
            SetAvailableContextMenuItem(addWithCurrentToolStripMenuItem, this.tsmPasteFromExchange);
            SetAvailableContextMenuItem(updateToolStripMenuItem, tsbEdit);
            SetAvailableContextMenuItem(deleteToolStripMenuItem, tsbDelete);
            SetAvailableContextMenuItem(pasteFromExchangeToolStripMenuItem, this.tsbPaste);
        }

        protected void SetCardSelectMode()
        {
            // Like SetSelectableMode, but the top item opens details and has a book icon, row
            // headers stay visible and _mnuSelect is not recorded.
            ToolStripSeparator sep = new ToolStripSeparator();
            gridContextMenuStrip.Items.Insert(0, sep);

            // Prepare context menu
            ToolStripMenuItem mnuSelect = new ToolStripMenuItem("Посмотреть детали", Properties.Resources.book_open_16);
            mnuSelect.Font = new Font(mnuSelect.Font, FontStyle.Bold);
            gridContextMenuStrip.Items.Insert(0, mnuSelect);
            mnuSelect.Click += new EventHandler(MnuSelect_Click);

            //Double Click Select
            Grid.CellDoubleClick += new DataGridViewCellEventHandler(Grid_CellDoubleClick);

            //On Enter/Esc clicks
            Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);

            _selectableMode = true;
        }


        protected void SetMultiSelectableMode()
        {
            // Adds a check-box column, resets the state columns and wires the check events. A
            // selection summary control is then placed under the grid. The list is passed to it
            // through an as-cast to IGingerDataArraySelector, which gives null when the list does
            // not implement that interface.
            Grid.ColumnCheckBoxVisible = true;
            Grid.ResetStateColumns();

            MapCheckEvents();

            // Sample section under grid
            SelectedItemsGridControl selectionViewControl = new SelectedItemsGridControl();
            selectionViewControl.SetSelector(Grid.DataList as GingerCore.IGingerDataArraySelector);
            selectionViewControl.SelectionEdited += SelectionView_SelectionEdited;
            PlaceControlBottom(selectionViewControl);
        }

        private void SelectionView_SelectionEdited(object sender, EventArgs e)
        {
            // Repaints the grid after the selection is edited in the summary control, so the check
            // boxes show the new state.
            Grid.Invalidate();
        }

        protected virtual void InitContextMenu()
        {
            // Syncs the context menu from the toolbar, so it must run after ResetToolButtons has
            // set the buttons. The separator before the refresh item follows the refresh item's
            // visibility.
            SetAvailableContextMenuItem(addToolStripMenuItem, tsbAdd);
            SetAvailableContextMenuItem(addWithCurrentToolStripMenuItem, this.tsmPasteFromExchange);
            SetAvailableContextMenuItem(updateToolStripMenuItem, tsbEdit);
            SetAvailableContextMenuItem(deleteToolStripMenuItem, tsbDelete);
            SetAvailableContextMenuItem(pasteFromExchangeToolStripMenuItem, this.tsbPaste);


            SetAvailableContextMenuItem(copyToolStripMenuItem, tsbCopy);

            SetVisibleContextMenuItem(sendContextToolStripMenuItem, tsbSendGlobalContext);

            SetVisibleContextMenuItem(refreshToolStripMenuItem, tsbReload);
            this.toolStripMenuItemSplitRefreshBlock.Visible = refreshToolStripMenuItem.Visible;
        }

        protected virtual void AppendConfiguratedMenu()
        {
            if (_configList == null)
            {
                return;
            }

            // Items are walked from last to first, and grid and toolbar items are inserted at
            // position 0, so they keep their configured order. For example, C, then B, then A
            // inserted at 0 give A, B, C. Form items that need no context become toolbar buttons;
            // form items that need context and all other actions go to the context menu.
            ConfigMenuItem[] cmis = _configList.ConfigManager.GetMenuItems(GetListCategory(), _configList.ID, true);
            for (int i = cmis.Length - 1; i >= 0; i--)
            {
                ConfigMenuItem cmi = cmis[i];
                if (cmi.Action == GingerCore.MenuActionType.Grid)
                {
                    AddTopMenu(cmi, 0);
                }
                else if (cmi.Action == GingerCore.MenuActionType.Form)
                {
                    if (cmi.IsContextRequied() == false)
                    {
                        AddTopMenuButton(cmi, 0);
                    }
                    else
                    {
                        AddContextMenuConfigurated(cmi);
                    }
                }
                else
                {
                    AddContextMenuConfigurated(cmi);
                }
            }
        }

        protected void DetectRowImageField()
        {
            // Reads the row image field from the bound list and picks the overload by its type.
            // With no grid, no field or any other field type, row images stay unset.
            if (Grid == null)
            {
                return;
            }

            GingerCore.DataField df1 = Grid.DataList.DataFields.GetRowImageField();
            if (df1 == null)
            {
                return;
            }
            if (df1 is GingerCore.DataFieldRowImageBool)
            {
                SetRowImageField((GingerCore.DataFieldRowImageBool)df1);
            }
            else if (df1 is GingerCore.DataFieldRowImageDict)
            {
                SetRowImageField((GingerCore.DataFieldRowImageDict)df1);
            }
        }

        protected virtual void DetectFilterAvailable(IGingerDataObjectsCollection list)
        {
            // Resets all filter controls to hidden or disabled. They are enabled again only for an
            // IFilterable list that has a Filter object and AllowFilter set. Quick filter is
            // offered when any field allows quick filtering.
            this.tsmQuickFilter.Enabled = false;
            this.tsmExtendedFilter.Enabled = false;
            this.tsbFilter.Visible = false;
            this.quickFilterToolStripMenuItem.Visible = false;
            this.filterByValueToolStripMenuItem.Visible = false;

            IFilterable filterable = list as IFilterable;
            if (filterable == null)
            {
                return;
            }
            if (filterable.Filter == null)
            {
                return;
            }
            if (filterable.AllowFilter == false)
            {
                return;
            }

            this.tsbFilter.Visible = true;
            this.filterByValueToolStripMenuItem.Visible = true;
            this.tsmExtendedFilter.Enabled = true;
            foreach (DataField df in list.DataFields)
            {
                if (df.IsQuickFiltering == true)
                {
                    this.tsmQuickFilter.Enabled = true;
                    this.quickFilterToolStripMenuItem.Visible = true;
                    break;
                }
            }

            // An active filter is shown again in the UI. A non-blank quick filter reopens the
            // quick control, tied to its field when exactly one field is filtered. An extended
            // filter shows an info control for one field and the full filter panel for more than
            // one. With zero filtered fields neither is shown.
            if (filterable.Filtered == true)
            {
                if (filterable.Filter.FilterIsQuick == true)
                {
                    string filterString = filterable.Filter.FilterQuickString;
                    if (string.IsNullOrWhiteSpace(filterString) == false)
                    {
                        DataField[] dfs = filterable.Filter.GetFilteredFields();
                        if (dfs.Length == 1)
                        {
                            FilterQuickControlCreate(filterable, dfs[0], filterString);
                        }
                        else
                        {
                            FilterQuickControlCreate(filterable, null, filterString);
                        }
                    }
                }
                else
                {
                    int count = filterable.Filter.GetFilteredFields().Length;
                    if (count == 1)
                    {
                        FilterInfoControlCreate(filterable);
                    }
                    else if (count > 1)
                    {
                        FilterShow();
                    }
                }
            }

            // The button image is set after the filter state has been shown again, so it matches
            // the restored filter.
            this.tsbFilter.Image = this.getFilterButtonImage();

            this.mapFilterEvents(filterable);
        }


        private Image getFilterButtonImage()
        {
            // Picks one of three images: filtered with an existing filter, filtered without one,
            // or not filtered. Returns null when the list is not IFilterable.
            if (this.Grid.DataList is IFilterable)
            {
                IFilterable list = (IFilterable)this.Grid.DataList;
                if (list.Filtered)
                {
                    if (list.Filter.FilterExists == true)
                    {
                        return Properties.Resources.funnel_up;
                    }
                    else
                    {
                        return Properties.Resources.funnel_new;
                    }
                }
                else
                {
                    return Properties.Resources.funnel;
                }
            }
            else
            {
                return null;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// ResetToolButtons appends helper component buttons to the end of this strip.
        /// </summary>
        public System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbEdit;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbFirst;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripButton tsbLast;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbReload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbEditableMode;
        private System.Windows.Forms.ToolStripButton tsbFastPrev;
        private System.Windows.Forms.ToolStripButton tsbFastNext;
        private System.Windows.Forms.SplitContainer splitContainerLeft;
        SplitContainer splitContainerTop;
        SplitContainer splitContainerBottom;
        private Panel panelGrid;
        /// <summary>
        /// The four public side panels sit inside split containers that ClearAll and InitGrid
        /// collapse.
        /// </summary>
        public Panel PanelTop;
        private Panel panelHeaderTop;
        private Button btnCloseTopPanel;
        private ToolStripButton tsbBrush;
        public Panel PanelRight;
        private Panel panelHeaderRight;
        private Button btnCloseRightPanel;
        public Panel PanelBottom;
        private Panel panelBottomHeader;
        private Button btnCloseBottomPanel;
        public Panel PanelLeft;
        private Panel panelheaderLeft;
        private Button btnCloseLeft;
        private ToolStripButton tsbFind;
        private Label lblLeftCaption;
        private Label lblRightCaption;
        protected ContextMenuStrip gridContextMenuStrip;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem addWithCurrentToolStripMenuItem;
        private ToolStripMenuItem updateToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItemSplitEditBlock;
        private ToolStripMenuItem goToToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItemSplitCopyPasteBlock;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripDropDownButton tsbExport;
        private System.Windows.Forms.ToolStripMenuItem excelDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excelViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xMLToolStripMenuItem;
        private Label lblTopCaption;
        private ToolStripMenuItem editCellsToolStripMenuItem;
        private ToolStripButton tsbSendGlobalContext;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem sendContextToolStripMenuItem;

        private System.Windows.Forms.ToolStripButton tsbColumnsSetup;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemSplitRefreshBlock;
        private System.Windows.Forms.ToolStripMenuItem copyValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.Timer timerSearchBuffer;
        private System.Windows.Forms.ToolStripButton tsbShowGroups;
        private System.Windows.Forms.ToolStripDropDownButton tsbShowAcceptSender;
        private System.Windows.Forms.ToolStripDropDownButton tsbPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmPasteFromExchange;
        private System.Windows.Forms.ToolStripMenuItem tsnPasteFromClipboard;
        private System.Windows.Forms.ToolStripMenuItem tsbPasteFromFile;
        private System.Windows.Forms.ToolStripMenuItem pasteFromExchangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton tsbListenHelperSuggestion;
        private System.Windows.Forms.ToolStripMenuItem notListenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem confirmToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acceptToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbCheckList;
        private System.Windows.Forms.ToolStripMenuItem filterByValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuQuickSort;
        private ToolStripDropDownButton tsbFilter;
        private ToolStripMenuItem tsmQuickFilter;
        private ToolStripMenuItem tsmExtendedFilter;
        private ToolStripMenuItem clearFilterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsbEnableFilter;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem tsmExtendedFilterTop;
        /// <summary>
        /// Holds the right panel's tab pages; ClearAll disposes their children and then removes all
        /// pages.
        /// </summary>
        private TabControl tabControlRight;
        private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
        #endregion
    }
}
