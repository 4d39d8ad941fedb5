/*
 * Sets up the data browser control from several kinds of sources: plain object collections, table
 * and list controllers, reference books, and tree or grouped collections. Each setup method
 * records the owner configuration ID, the category and the configuration item, takes AppManager
 * from the source when none is set, builds the grid and then turns on optional features such as
 * totals, keypress search, filters, helper suggestions and selection modes. When the source is a
 * child collection, a second browser of this same class is built for its parent collection and
 * docked on the left. That parent browser's SelectContext event feeds ParentBrowser_SelectContext
 * here, and it raises one selection at once so this browser starts from the parent's current row.
 * Suggestion lists and the check list are docked below the grid in a similar way, and Release
 * tears the state down in a fixed order that saves settings before clearing.
 */
#define TRACE_MODE

#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using LanbeVex;
using GingerCore;
using GingerCore.Config;
using GingerCore.Helpers;
using System.ComponentModel;
using System.Linq;
using ReflectionUtils = GingerCore.ReflectionUtils;

#endregion using

namespace WeldaRel
{
    /// <summary>
    /// Standart data objects collections browser
    /// </summary>
    public partial class GingerDataObjectsGridBroswer : System.Windows.Forms.UserControl, IVisualGingerTabElement, IVisualGingerDataBrowser, IHelperSuggestAcceptable, ILocatable
    {
        private System.Collections.Generic.Dictionary<int, System.Drawing.Image> _rowImageDict = new System.Collections.Generic.Dictionary<int, System.Drawing.Image>();

        private string _searchBuffer = string.Empty;

        public GingerDataObjectsGridBroswer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks this instance as a parent browser, which IsParentBrowser reports, and adds two
        /// context menu items wired to open and reload. Both items are inserted at index 1, so the
        /// reload item, inserted second, ends up at index 1 and the open item moves to index 2,
        /// after whatever item already sits at index 0. AddParentBrowser and AddTreeParentBrowser
        /// call this on the new instance before docking it.
        /// </summary>
        protected virtual void SetAsParentBrowser()
        {
            _isParentBrowser = true;
            ToolStripMenuItem open = new ToolStripMenuItem("Открыть");
            gridContextMenuStrip.Items.Insert(1, open);
            open.Click += MenuContextOpenSeparate_Click;

            ToolStripMenuItem reload = new ToolStripMenuItem("Перегрузить");
            gridContextMenuStrip.Items.Insert(1, reload);
            reload.Click += MenuContextReload_Click;
        }

        /// <summary>
        /// Opens the reference book behind the grid. If the data list is itself an IReferenceBook,
        /// its own ConfigID is used. Otherwise the list's owner configuration is used, and only
        /// when that configuration exists. If neither case applies, the click does nothing.
        /// </summary>
        private void MenuContextOpenSeparate_Click(object sender, EventArgs e)
        {
            if (ReflectionUtils.InterfaceImplemented(this.Grid.DataList.GetType(), typeof(IReferenceBook)))
            {
                AppManager.ViewReferenceBook(((IGingerComponent)(IReferenceBook)this.Grid.DataList).ConfigID);
            }
            else
            {
                GingerCore.Config.ConfigItem co = this.Grid.DataList.GetOwnerConfiguration();
                // The type test uses exact equality, so a configuration whose type derives from
                // ConfigReferenceBook does not match and nothing opens.
                if (co != null && co.GetType().Equals(typeof(ConfigReferenceBook)))
                {
                    AppManager.ViewReferenceBook(co.ID);
                }
            }
        }

        private void MenuContextReload_Click(object sender, EventArgs e)
        {
            ReloadList();
        }

        /// <summary>
        /// Central setup shared by most sources. It resolves the manager, resets the control,
        /// builds the grid, detects optional features, adds journal or period controls and, for
        /// child collections, the parent browser. It finishes by turning off editing and resetting
        /// the list, after all of that setup is done.
        /// </summary>
        protected void SetDataList(IGingerDataObjectsCollection list, WeldaRel.Grids.GingerDataObjectsGridView gridView = null)
        {
            // DataFields is checked only when no manager is set yet. A list with null DataFields
            // passes this step if AppManager was already assigned.
            if (this.AppManager == null)
            {
                if (list.DataFields == null)
                {
                    throw new Exception("В источнике не определены поля!");
                }
                else
                {
                    // A list whose fields are not managed leaves AppManager null, which the next
                    // check turns into an exception.
                    if (list.DataFields.IsManaged) AppManager = list.DataFields.AppManager;
                }
            }
            if (this.AppManager == null)
            {
                throw new Exception("Для контрола требуется менеджер приложения");
            }

            // The two exceptions above are thrown before ClearAll, so a rejected list leaves the
            // previously shown data untouched.
            ClearAll();
            // A caller-built grid view, as the tree and group setups pass, replaces the default
            // grid that InitGrid would otherwise create.
            if (gridView != null)
            {
                InitGrid(list, gridView);
            }
            else
            {
                InitGrid(list);
            }

            SetTotalIfRequied(list);
            CheckKeyPressFinding(list);
            DetectFilterAvailable(list);
            DetectHelperSuggestMethod(list.DataFields);

            // The journal test comes first, so a list that implements both IJournal and
            // IPeriodical gets only the journal setup and no period button.
            if (ReflectionUtils.InterfaceImplemented(list.GetType(), typeof(IJournal)))
            {
                SetAsJournal(list as IJournal);
            }
            else if (ReflectionUtils.InterfaceImplemented(list.GetType(), typeof(IPeriodical)))
            {
                // The period button goes to position 0, so it appears before every existing
                // toolbar item.
                ToolStripButton tsbPeriodSelection = new ToolStripButton(Properties.Resources.calendar);
                tsbPeriodSelection.Text = "Период";
                tsbPeriodSelection.ToolTipText = "Выбрать период (количество дней до начала завтрашнего дня).";
                ToolStrip.Items.Insert(0, tsbPeriodSelection);
                tsbPeriodSelection.Click += BtnPeriod_Click;
            }

            // AllowSelectAll decides how the parent browser appears. When it is true, the
            // show-groups toggle is shown and read from the saved settings under this browser's
            // configuration ID with a default of true, and the parent browser is added only if the
            // toggle is on. When it is false, the parent browser is always added and the toggle is
            // left as it was. The same flag is passed as allowClose, so the parent panel can be
            // closed only when select-all is allowed.
            if (ReflectionUtils.InterfaceImplemented(list.GetType(), typeof(IGingerChildDataObjectsCollection)))
            {
                IGingerDataObjectsCollection parentList = ((IGingerChildDataObjectsCollection)list).GetParentCollection();
                bool allowSelect = ((IGingerChildDataObjectsCollection)list).AllowSelectAll;
                if (ReflectionUtils.InterfaceImplemented(parentList.GetType(), typeof(IGingerTreeDataObjectsCollection)))
                {
                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = AppManager.Settings.ReadBooleanProperty(GetConfigID(), SHOW_TREE, true);
                        // As in the reference book path, the flat-parent branch below also
                        // wires this Click handler.
                        tsbShowGroups.Click += TsbShowGroups_Click;

                        if (tsbShowGroups.Checked)
                        {
                            AddTreeParentBrowser((IGingerTreeDataObjectsCollection)parentList, allowSelect);
                        }
                    }
                    else
                    {
                        AddTreeParentBrowser((IGingerTreeDataObjectsCollection)parentList, allowSelect);
                    }
                }
                else
                {
                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = AppManager.Settings.ReadBooleanProperty(GetConfigID(), SHOW_TREE, true);
                        
                        tsbShowGroups.Click += TsbShowGroups_Click;

                        if (tsbShowGroups.Checked)
                        {
                            // The child's ParentDisplayDataProperty chooses the field that the
                            // flat parent browser shows as its main column.
                            AddParentBrowser(parentList, allowSelect, ((IGingerChildDataObjectsCollection)list).ParentDisplayDataProperty);
                        }
                    }
                    else
                    {
                        AddParentBrowser(parentList, allowSelect, ((IGingerChildDataObjectsCollection)list).ParentDisplayDataProperty);
                    }
                }
                // Every child list, tree or flat, gets this key handler, whether or not a parent
                // browser was actually added.
                this.Grid.KeyDown += Grid_KeyDown_Back_To_Parent;
            }

            this.Grid.EditableMode = false;
            this.Grid.ResetList();
        }

        /// <summary>
        /// Returns the selected row's context from the browser docked on the left. The type test is
        /// exact, so a subclass of this browser docked there yields null, as do an empty left panel
        /// and any other control.
        /// </summary>
        private IGingerValuesContext GetParentBrowserContext()
        {
            Control ctrl = GetLeftPanelControl();

            if (ctrl == null)
            {
                return null;
            }

            if (ctrl.GetType().Equals(typeof(GingerDataObjectsGridBroswer)))
            {
                GingerDataObjectsGridBroswer gb_ctrl = ctrl as GingerDataObjectsGridBroswer;
                return ((IGingerObjectList)gb_ctrl.Grid.DataList).GetContext(gb_ctrl.Grid.CurrentCellRowIndex);
            }

            return null;
        }

        /// <summary>
        /// Builds a flat parent browser. It uses the owner configuration's display name as the
        /// caption, or a fixed prompt when the collection has no owner configuration. The new
        /// browser gets a folder icon, a hidden toolbar, selectable mode, parent status and search
        /// buffering before it is docked. Its events are subscribed before RaiseSelectEvent, so the
        /// initial selection of the parent's current row already reaches
        /// ParentBrowser_SelectContext. The browser is returned so that callers can adjust it
        /// further.
        /// </summary>
        protected GingerDataObjectsGridBroswer AddParentBrowser(IGingerDataObjectsCollection parentList, bool allowClose = false, string displayDataProperty = null)
        {

            string caption;
            GingerCore.Config.ConfigItem pco = parentList.GetOwnerConfiguration();
            if (pco == null)
            {
                caption = "Выберите раздел";
            }
            else
            {
                caption = pco.DisplayName;
            }
            GingerDataObjectsGridBroswer parentGB = new GingerDataObjectsGridBroswer();
            parentGB.SetGroupListDataObjectsCollection(parentList, Properties.Resources.folder_16, displayDataProperty);
            parentGB.ToolStrip.Visible = false;
            parentGB.SetSelectableMode(null);

            parentGB.SetAsParentBrowser();
            parentGB.EnableSearchBuffer = true;

            this.PlaceControlLeft(parentGB, caption, allowClose);

            parentGB.SelectContext += this.ParentBrowser_SelectContext;
            parentGB.Disposed += this.ParentBrowser_Disposed;

            parentGB.RaiseSelectEvent();
            return parentGB;
        }

        /// <summary>
        /// Same sequence as AddParentBrowser, but the parent is set up as a tree. The single folder
        /// icon serves as the leaf image and the multi-folder icon as the parent-node image.
        /// </summary>
        protected GingerDataObjectsGridBroswer AddTreeParentBrowser(IGingerTreeDataObjectsCollection parentList, bool allowClose = false)
        {
            string caption;
            GingerCore.Config.ConfigItem pco = parentList.GetOwnerConfiguration();
            if (pco == null)
            {
                caption = "Выберите раздел";
            }
            else
            {
                caption = pco.DisplayName;
            }
            GingerDataObjectsGridBroswer parentGB = new GingerDataObjectsGridBroswer();
            parentGB.SetTreeDataObjectsCollection(parentList, Properties.Resources.folder_16, Properties.Resources.folders_16);
            parentGB.ToolStrip.Visible = false;
            parentGB.SetSelectableMode(null);

            parentGB.SetAsParentBrowser();
            parentGB.EnableSearchBuffer = true;

            this.PlaceControlLeft(parentGB, caption, allowClose);

            parentGB.SelectContext += this.ParentBrowser_SelectContext;
            parentGB.Disposed += this.ParentBrowser_Disposed;

            parentGB.RaiseSelectEvent();
            return parentGB;
        }

        private GingerDataObjectsGridBroswer GetParentBrowser()
        {
            // The cast uses as, so a docked control of any other type gives null rather than an
            // exception.
            return GetParentControl() as GingerDataObjectsGridBroswer;
        }

        /// <summary>
        /// Builds a selectable browser for suggested items and docks it below the grid.
        /// SetDataCollection throws for a configuration type it does not handle, so item must be
        /// one of the supported configuration kinds. Unlike the parent browsers, this one raises no
        /// initial selection, so the handler fires only on a later user selection.
        /// </summary>
        protected GingerDataObjectsGridBroswer AddSuggestBrowser(IGingerDataObjectsCollection suggestCollection, GingerCore.Config.ConfigItem item)
        {
            GingerDataObjectsGridBroswer sgb = new GingerDataObjectsGridBroswer();
            sgb.SetDataCollection(suggestCollection, item, GingerCore.DataBrowserSelectionMode.Selectable);
            PlaceControlBottom(sgb, true, 0);
            sgb.SelectContext += this.SuggestBrowser_SelectContext;
            sgb.Disposed += this.SuggestBrowser_Disposed;
            return sgb;
        }

        private List<System.Windows.Forms.Control> _fronControlsList = new List<System.Windows.Forms.Control>();

        /// <summary>
        /// Opens a check list bound to this grid's DataList and fills it from the clipboard only
        /// when the clipboard holds text. It is docked at half the grid's height, for example 200
        /// pixels for a 400-pixel grid. The handlers are attached after the clipboard load, so
        /// events raised during that load reach no handler here.
        /// </summary>
        private void ShowCheckList()
        {
            CheckDataListControl ctrl = new CheckDataListControl();
            ctrl.SetCollection(this.Grid.DataList);
            if (System.Windows.Forms.Clipboard.ContainsText()) ctrl.LoadFromClipboard();
            PlaceControlBottom(ctrl, true, Grid.Height / 2);
            ctrl.OnCollectionRowFind += CheckListControl_OnCollectionRowFind;
            ctrl.OnError += CheckListControl_OnError;
            ctrl.OnCollectionRefreshRequied += CheckListControl_OnCollectionRefreshRequied;
            ctrl.OnCollectionReloadRequied += CheckListControl_OnCollectionReloadRequied;
            ctrl.Disposed += CheckListControl_Disposed;
        }

        private void CheckListControl_OnCollectionReloadRequied(object sender, EventArgs e)
        {
            ReloadList();
        }

        /// <summary>
        /// A refresh only repaints the grid from the data already held. A reload, in the handler
        /// above, goes through ReloadList instead.
        /// </summary>
        private void CheckListControl_OnCollectionRefreshRequied(object sender, EventArgs e)
        {
            Grid.Invalidate();
        }

        private void CheckListControl_OnError(object sender, GingerCore.StringEventArgs e)
        {
            // Check list errors are shown as error-level messages through AppManager, which must
            // already be set here.
            AppManager.SendMessage(e.Value, "Ошибка в списке", GingerCore.MessageLevel.Error, false, false);
        }

        /// <summary>
        /// Wraps the controller in a row view and feeds it to SetDataList, which performs the
        /// ClearAll for this path. The controller must implement IGingerComponent because of the
        /// casts below. Column reordering is enabled after the list is set up.
        /// </summary>
        protected void SetTableControllerAsRowsCollection(IDataTableController controller)
        {
            // The row view is built before the manager check; the controller's configuration gives
            // the caption and the configured menus.
            GingerCore.GingerDataRowsView v = new GingerCore.GingerDataRowsView(controller);
            if (this.AppManager == null)
            {
                AppManager = ((IGingerComponent)controller).AppManager;
            }
            // The owner ID, category and configuration item are assigned before SetDataList, so
            // they are in place while SetDataList runs its feature detection.
            _ownerConfigID = ((IGingerComponent)controller).ConfigID;
            _listCategory = GingerObjectCategory.DataTableController;
            _configList = AppManager.ConfigManager.DataTableControllers.Find(_ownerConfigID);
            this.SetDataList(v);
            this.Grid.AllowUserToOrderColumns = true;
        }

        /// <summary>
        /// Устанавливает контроллер таблицы как представление данных
        /// </summary>
        protected void SetTableControllerAsDataView(IDataTableController controller)
        {
            // Differs from the row-collection variant in wrapping the controller in
            // GingerDataView. It also calls ClearAll here, and SetDataList clears again after the
            // manager check.
            ClearAll();
            GingerCore.GingerDataView v = new GingerCore.GingerDataView(controller);
            if (this.AppManager == null)
            {
                this.AppManager=((IGingerComponent)controller).AppManager;
            }
            _listCategory = GingerObjectCategory.DataTableController;
            _ownerConfigID = ((IGingerComponent)controller).ConfigID;
            _configList = AppManager.ConfigManager.DataTableControllers.Find(_ownerConfigID);
            this.SetDataList(v);
            this.Grid.AllowUserToOrderColumns = true;
        }

        /// <summary>
        /// Sets up a reference book without SetDataList. It calls InitGrid directly and then runs
        /// its own set of detections, so no totals, journal or period setup is applied. It adds
        /// acceptable-reference-book detection and a main column. The manager is resolved after
        /// ClearAll, so a failure here still leaves the control cleared.
        /// </summary>
        protected void SetReferenceBook(IReferenceBook book, GingerCore.DataBrowserSelectionMode selectionMode)
        {
            ClearAll();
            if (this.AppManager == null)
            {
                this.AppManager = ((IGingerComponent)book).AppManager;
            }

            if (this.AppManager == null)
            {
                throw new Exception("Unable to set Application Manager");
            }

            _ownerConfigID = ((IGingerComponent)book).ConfigID;
            _listCategory = GingerObjectCategory.ReferenceBook;
            this.InitGrid(book);

            // Tree books indent or format rows by level using the book's display member.
            if (book.IsTree)
            {
                this.Grid.LevelFormatingDataProperty = book.DisplayMember;
            }

            // Normal mode falls into the last branch. There, selecting a row opens the book's card
            // document, but only when the book's configuration is found and its CardID is a
            // registered document. Otherwise Normal mode adds no selection behaviour at all.
            if (selectionMode == GingerCore.DataBrowserSelectionMode.Multiselectable)
            {
                this.SetMultiSelectableMode();
            }
            else if (selectionMode == GingerCore.DataBrowserSelectionMode.Selectable)
            {
                this.SetSelectableMode(null);
            }
            else
            {
                ConfigReferenceBook cardBook = AppManager.ConfigManager.ReferenceBooks.Find(((IGingerComponent)book).ConfigID);
                if (cardBook != null && AppManager.ConfigManager.Documents.Exists(cardBook.CardID))
                {
                    this.SetCardSelectMode();
                    this.SelectContext += this.GingerDataObjectsGridBroswer_SelectContext_As_OpenCard;
                }
            }

            CheckKeyPressFinding(book);
            DetectFilterAvailable(book);
            DetectAcceptableReferenceBooks(book);
            DetectHelperSuggestMethod(book.DataFields);
            // SetMainColumn looks the display member up in Grid.DataList.DataFields, so it has to
            // run after InitGrid.
            this.SetMainColumn(book.DisplayMember);

            this.Grid.EditableMode = false;

            // A child book must also implement IGingerChildDataObjectsCollection, because the cast
            // below fails with InvalidCastException otherwise. Its parent collection is built
            // through AppManager from the parent book and then handled exactly as in SetDataList.
            if (book is IReferenceBookChild)
            {
                bool allowSelect = ((IGingerChildDataObjectsCollection)(IReferenceBookChild)book).AllowSelectAll;

                IReferenceBook parentBook = ((IReferenceBookChild)book).GetParent();
                IGingerDataObjectsCollection parentColl = AppManager.CreateViewListFromReference(parentBook);
                
                if (ReflectionUtils.InterfaceImplemented(parentColl.GetType(), typeof(IGingerTreeDataObjectsCollection)))
                {
                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = AppManager.Settings.ReadBooleanProperty(GetConfigID(), SHOW_TREE, true);
                        tsbShowGroups.Click += TsbShowGroups_Click;

                        if (tsbShowGroups.Checked)
                        {
                            AddTreeParentBrowser((IGingerTreeDataObjectsCollection)parentColl, allowSelect);
                        }
                    }
                    else
                    {
                        AddTreeParentBrowser((IGingerTreeDataObjectsCollection)parentColl, allowSelect);
                    }
                }
                else
                {
                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = AppManager.Settings.ReadBooleanProperty(GetConfigID(), SHOW_TREE, true);
                        tsbShowGroups.Click += TsbShowGroups_Click;

                        if (tsbShowGroups.Checked)
                        {
                            AddParentBrowser(parentColl, allowSelect, ((IGingerChildDataObjectsCollection)book).ParentDisplayDataProperty);
                        }
                    }
                    else
                    {
                        AddParentBrowser(parentColl, allowSelect, ((IGingerChildDataObjectsCollection)book).ParentDisplayDataProperty);
                    }
                }
                this.Grid.KeyDown += Grid_KeyDown_Back_To_Parent;
            }
            this.Grid.ResetList();
        }

        /// <summary>
        /// Opens the card only for a reference book list whose selected context carries a
        /// ReferenceItem entry. The value is cast with as, so a value of another type is passed on
        /// as null.
        /// </summary>
        private void GingerDataObjectsGridBroswer_SelectContext_As_OpenCard(object sender, GingerContextEventArgs e)
        {
            if (this.Grid != null && this.Grid.DataList != null
                && ReflectionUtils.InterfaceImplemented(this.Grid.DataList.GetType(), typeof(IReferenceBook))
                && e.Context.Contains("ReferenceItem"))
            {
                AppManager.OpenCardDocument(e.Context["ReferenceItem"] as IReferenceItem);
            }
        }

        /// <summary>
        /// Builds a view from the controller, which must implement both IGingerComponent and
        /// IDataArrayController. This path skips SetDataList, so neither the manager check nor its
        /// exceptions apply here.
        /// </summary>
        protected void SetDataListController(IDataListController list)
        {
            ClearAll();
            if(this.AppManager==null)
            {
                this.AppManager=((IGingerComponent)list).AppManager;
            }
            _ownerConfigID = ((IGingerComponent)list).ConfigID;
            _listCategory = GingerObjectCategory.DataListController;
            IGingerDataObjectsCollection c = ((IDataArrayController)list).CreateView() as IGingerDataObjectsCollection;
            this.InitGrid(c);
            this.SetTotalIfRequied(c);
            CheckKeyPressFinding(c);
            DetectFilterAvailable(c);

            // Unlike the other setups, a parent browser is always added here with closing allowed.
            // When select-all is allowed, the toggle is shown and set on directly rather than read
            // from the saved settings.
            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IGingerChildDataObjectsCollection)))
            {
                IGingerDataObjectsCollection parentList = ((IGingerChildDataObjectsCollection)c).GetParentCollection();
                GingerDataObjectsGridBroswer parentGB = null;
                bool allowSelect = ((IGingerChildDataObjectsCollection)c).AllowSelectAll;

                if (ReflectionUtils.InterfaceImplemented(parentList.GetType(), typeof(IGingerTreeDataObjectsCollection)))
                {                    
                    parentGB = AddTreeParentBrowser(parentList as IGingerTreeDataObjectsCollection, true);

                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = true;
                        tsbShowGroups.Click += TsbShowGroups_Click;
                    }
                }
                else
                {
                    parentGB = AddParentBrowser(parentList, true, ((IGingerChildDataObjectsCollection)c).ParentDisplayDataProperty);

                    if (allowSelect)
                    {
                        tsbShowGroups.Visible = true;
                        tsbShowGroups.Checked = true;
                        tsbShowGroups.Click += TsbShowGroups_Click;
                    }
                }

                // Search buffering is already enabled inside the Add methods, so this line sets
                // the same value again.
                parentGB.EnableSearchBuffer = true;
                this.Grid.KeyDown += Grid_KeyDown_Back_To_Parent;
            }
            this.Grid.ResetList();
        }

        /// <summary>
        /// Promotes the given field to the first column and switches to row-style selection with
        /// sorting off on every column. It does nothing for a null or whitespace name, or for a
        /// name not among the list's data fields.
        /// </summary>
        protected void SetMainColumn(string displayMember)
        {
            if (String.IsNullOrWhiteSpace(displayMember))
            {
                return;
            }
            if (this.Grid.DataList.DataFields.Contains(displayMember))
            {
                this.Grid.SetFirstDataColumn(displayMember);
                this.Grid.RowHeadersVisible = false;
                this.Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.tsbEditableMode.Visible = false;
                foreach (DataGridViewColumn c in this.Grid.Columns)
                {
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
        }

        /// <summary>
        /// Takes the configuration and category from the collection itself. With no SingleField, it
        /// builds a standard grid that has an expand column and a row image column and indents rows
        /// by DisplayFieldName. With a SingleField, it builds a tree-list grid that shows that one
        /// field, uses the two images and applies a visual styler when one exists. Both kinds of
        /// grid get the expand, image, click and key handlers after SetDataList has built them.
        /// </summary>
        protected void SetTreeDataObjectsCollection(IGingerTreeDataObjectsCollection collection, System.Drawing.Image singleImage = null, System.Drawing.Image parentImage = null)
        {
            this._configList = collection.GetOwnerConfiguration();
            this._listCategory = ConfigurationManager.GetConfigCategory(this._configList);

            if (collection.SingleField == null)
            {
                Grids.GingerDataObjectsGridView gr = new WeldaRel.Grids.GingerDataObjectsGridView();
                gr.EditableMode = false;
                gr.ColumnExpandVisible = true;
                gr.ColumnImageRowVisible = true;
                gr.AllowUserToOrderColumns = false;
                gr.LevelFormatingDataProperty = collection.DisplayFieldName;
                gr.RowHeadersVisible = false;
                SetDataList(collection, gr);
                gr.ExpandValueNeed += GridView_ExpandValueNeed;
                gr.RowImageNeed += GridView_RowImageNeed;
                gr.ExpandRowClick += GridView_ExpandRowClick;
                gr.KeyDown += TreeGridView_KeyDown;
            }
            else
            {
                Grids.GingerDataObjectTreeListGridView gr = new WeldaRel.Grids.GingerDataObjectTreeListGridView();                
                gr.EditableMode = false;
                gr.UseSelectingRow = false;
                gr.SingleField = collection.SingleField;
                gr.ImageParent = parentImage;
                gr.ImageSingle = singleImage;
                SetDataList(collection, gr);

                VisualStyler vs = VisualStyler.TryGetVisualStyler(collection);
                if (vs != null)
                {
                    gr.ApplyVisualStyler(vs);
                }

                gr.ExpandValueNeed += GridView_ExpandValueNeed;
                gr.RowImageNeed += GridView_RowImageNeed;
                gr.ExpandRowClick += GridView_ExpandRowClick;
                gr.KeyDown += TreeGridView_KeyDown;
            }
        }

        /// <summary>
        /// The main field comes from GetMainField with the optional display field name. With no
        /// such field, the result is a plain grid with row images and no expand column. With a
        /// field, the result is a tree-list grid without a parent image. Neither branch wires the
        /// expand handlers that the tree setup uses, and the edit-cells menu item is hidden in
        /// both.
        /// </summary>
        protected void SetGroupListDataObjectsCollection(IGingerDataObjectsCollection collection, System.Drawing.Image singleImage = null, string displayField = null)
        {
            GingerCore.DataField field = collection.DataFields.GetMainField(displayField);
            this._configList = collection.GetOwnerConfiguration();
            this._listCategory = ConfigurationManager.GetConfigCategory(this._configList);
            editCellsToolStripMenuItem.Visible = false;

            if (field == null)
            {
                Grids.GingerDataObjectsGridView gr = new WeldaRel.Grids.GingerDataObjectsGridView();
                gr.EditableMode = false;
                gr.ColumnExpandVisible = false;
                gr.ColumnImageRowVisible = true;
                gr.AllowUserToOrderColumns = false;
                gr.RowHeadersVisible = false;
                SetDataList(collection, gr);
                gr.RowImageNeed += GridView_RowImageNeed;
            }
            else
            {
                Grids.GingerDataObjectTreeListGridView gr = new WeldaRel.Grids.GingerDataObjectTreeListGridView();
                gr.EditableMode = false;
                gr.UseSelectingRow = false;
                gr.SingleField = field;
                gr.ImageParent = null;
                gr.ImageSingle = singleImage;
                SetDataList(collection, gr);
                VisualStyler vs = VisualStyler.TryGetVisualStyler(collection);
                if (vs != null)
                {
                    gr.ApplyVisualStyler(vs);
                }
            }
        }

        #region Context

        /// <summary>
        /// Returns an empty context when the grid has no rows, or when the current index lies
        /// outside the list. For example, with Count 5, both -1 and 5 give an empty context, while
        /// 0 to 4 return that row's context.
        /// </summary>
        private IGingerValuesContext getCurrentContext()
        {
            if (Grid.RowCount == 0)
            {
                return GingerCore.GingerContext.Empty();
            }
            if (Grid.CurrentCellRowIndex < 0 || Grid.CurrentCellRowIndex >= ((IGingerObjectList)Grid.DataList).Count)
            {
                return GingerCore.GingerContext.Empty();
            }
            return ((IGingerObjectList)Grid.DataList).GetContext(this.Grid.CurrentCellRowIndex);
        }

        #endregion Context

        [System.ComponentModel.Browsable(false)]
        public GingerCore.GingerAppManager AppManager { get; protected set; }

        [System.ComponentModel.Browsable(false)]
        public WeldaRel.Grids.GingerDataObjectsGridView Grid { get; private set; }

        public IGingerDataObjectsCollection Collection {
            get { return this.GetCollection(); }
        }

        public GingerCore.Config.ConfigItem Configuration
        {
            // Holds the configuration item that the most recent setup method recorded.
            get { return this._configList; }
        }

        public bool IsParentBrowser { get { return this._isParentBrowser; } }

        public event EventHandler<GingerContextEventArgs> SelectContext;

        /// <summary>
        /// Does nothing when there is no current row. Otherwise it wraps that row's context in a
        /// new GingerContext and passes it to any subscribers. The parent browsers are sent one of
        /// these calls right after their events are wired.
        /// </summary>
        public void RaiseSelectEvent()
        {
            int rowI = Grid.CurrentCellRowIndex;
            if (rowI < 0)
            {
                return;
            }
            IGingerValuesContext conext = ((IGingerObjectList)this.Grid.DataList).GetContext(rowI);
            SelectContext?.Invoke(this, new GingerContextEventArgs(new GingerCore.GingerContext(conext)));
        }

        /// <summary>
        /// The toolbar button's checked state is the only storage for this value. The setter also
        /// swaps the bell icon and copies the value to the grid when a grid exists.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool AppContextSendingAuto
        {
            get { return tsbSendGlobalContext.Checked; }
            set
            {
                tsbSendGlobalContext.Checked = value;
                if (tsbSendGlobalContext.Checked)
                {
                    tsbSendGlobalContext.Image = Properties.Resources.bell_go_16;
                }
                else
                {
                    tsbSendGlobalContext.Image = Properties.Resources.bell_16;
                }

                if (Grid != null)
                {
                    Grid.ContextSendingEnabled = tsbSendGlobalContext.Checked;
                }
            }
        }

        public bool EmbedDialog { get; set; }

        public GingerCore.HelperSuggestListenMethod HelperSuggestListening
        {
            get { return GetHelperSuggestListenMethod(); }
            set { SetHelperSuggestListenMethod(value); }
        }

        /// <summary>
        /// Set by SetDataCollection: true for the Normal and Selectable modes and false for
        /// Multiselectable.
        /// </summary>
        public bool AllowSaveSelectedIndexRow { get; private set; }

        /// <summary>
        /// Raises _isReleasing for the length of the teardown. It stops the search timer, saves
        /// settings while the current state still exists, then clears, unmaps the filter events and
        /// releases the grid's list. There is no try/finally, so an exception in any step leaves
        /// _isReleasing true.
        /// </summary>
        public virtual void Release()
        {
            _isReleasing = true;

            if (timerSearchBuffer.Enabled)
            {
                timerSearchBuffer.Stop();
            }

            SaveSettings();
            ClearAll();
            dismapFilterEventsIfRequied();

            if (Grid != null)
            {
                Grid.ReleaseList();
            }

            _isReleasing = false;
        }

        /// <summary>
        /// The category picks which configuration registry is searched with _ownerConfigID. A
        /// missing item or any other category gives an empty string. The five named categories need
        /// AppManager to be set.
        /// </summary>
        public virtual string GetUserFriendlyCollectionName()
        {
            if (_listCategory == GingerObjectCategory.DataTableController)
            {
                ConfigItem ci = AppManager.ConfigManager.DataTableControllers.Find(_ownerConfigID);
                return ci == null ? string.Empty : ci.DisplayName;
            }
            else if (_listCategory == GingerObjectCategory.ReferenceBook)
            {
                ConfigItem ci = AppManager.ConfigManager.ReferenceBooks.Find(_ownerConfigID);
                return ci == null ? string.Empty : ci.DisplayName;
            }
            else if (_listCategory == GingerObjectCategory.DataPresentation)
            {
                ConfigItem ci = AppManager.ConfigManager.DataPresentations.Find(_ownerConfigID);
                return ci == null ? string.Empty : ci.DisplayName;
            }
            else if (_listCategory == GingerObjectCategory.DataListController)
            {
                ConfigItem ci = AppManager.ConfigManager.DataListControllers.Find(_ownerConfigID);
                return ci == null ? string.Empty : ci.DisplayName;
            }
            else if (_listCategory == GingerObjectCategory.Component)
            {
                ConfigItem ci = AppManager.ConfigManager.Components.Find(_ownerConfigID);
                return ci == null ? string.Empty : ci.DisplayName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Активирует поиск по строкам текущего поля при вводе символа с клавиатуры.
        /// </summary>
        [System.ComponentModel.Description("Активирует поиск по строкам текущего поля при вводе символа с клавиатуры.")]
        public bool EnableSearchBuffer { get; set; }

        public bool Closeable
        {
            get { return true; }
        }

        public string Caption
        {
            get { return GetCaption(); }
        }

        [System.ComponentModel.Browsable(false)]
        public int ConfigID {
            get { return GetConfigID(); }
        }

        /// <summary>
        /// Не использовать при создании контрола
        /// </summary>
        public IGingerValuesContext CurrentContext { get { return getCurrentContext(); } }

        /// <summary>
        /// Unlike ClearAll alone, this also detaches the data list from the grid when a grid
        /// exists.
        /// </summary>
        public void Clear()
        {
            ClearAll();
            if (Grid != null)
            {
                Grid.DataList = null;
            }
        }

        private LanbeVex.GradientColorSet _colorSet = new LanbeVex.GradientColorSet();

        /// <summary>
        /// Chooses the setup by the configuration's runtime type with is, so derived configuration
        /// types match too. A reference book configuration whose collection is itself an
        /// IReferenceBook is passed whole to SetReferenceBook, which applies the mode on its own
        /// and ignores selectCaption. Every other branch records the ID, configuration and
        /// category, sets the data list and column reordering, then applies the mode. Normal mode
        /// sets no selection mode.
        /// </summary>
        public void SetDataCollection(IGingerDataObjectsCollection collection, GingerCore.Config.ConfigItem config, GingerCore.DataBrowserSelectionMode mode = GingerCore.DataBrowserSelectionMode.Normal, string selectCaption = null)
        {
            AllowSaveSelectedIndexRow = (mode != GingerCore.DataBrowserSelectionMode.Multiselectable);

            if (config is ConfigDataTableController)
            {
                _ownerConfigID = config.ID;
                _configList = config;
                _listCategory = GingerObjectCategory.DataTableController;
                this.SetDataList(collection);
                this.Grid.AllowUserToOrderColumns = true;

                if (mode == GingerCore.DataBrowserSelectionMode.Selectable)
                {
                    this.SetSelectableMode(selectCaption);
                }
                else if (mode == GingerCore.DataBrowserSelectionMode.Multiselectable)
                {
                    this.SetMultiSelectableMode();
                }
            }
            else if (config is ConfigReferenceBook)
            {
                _configList = config;
                // When the collection is not a book, the reference book configuration is handled
                // like the other kinds, with column reordering disabled.
                if (ReflectionUtils.InterfaceImplemented(collection.GetType(), typeof(IReferenceBook)))
                {
                    this.SetReferenceBook((IReferenceBook)collection, mode);
                }
                else
                {
                    _ownerConfigID = config.ID;
                    _listCategory = GingerObjectCategory.ReferenceBook;
                    this.SetDataList(collection);
                    this.Grid.AllowUserToOrderColumns = false;

                    if (mode == GingerCore.DataBrowserSelectionMode.Selectable)
                    {
                        this.SetSelectableMode(selectCaption);
                    }
                    else if (mode == GingerCore.DataBrowserSelectionMode.Multiselectable)
                    {
                        this.SetMultiSelectableMode();
                    }
                }
            }
            else if (config is ConfigDataPresentation)
            {
                _ownerConfigID = config.ID;
                _configList = config;
                _listCategory = GingerObjectCategory.DataPresentation;
                this.SetDataList(collection);
                this.Grid.AllowUserToOrderColumns = false;

                if (mode == GingerCore.DataBrowserSelectionMode.Selectable)
                {
                    this.SetSelectableMode(selectCaption);
                }
                else if (mode == GingerCore.DataBrowserSelectionMode.Multiselectable)
                {
                    this.SetMultiSelectableMode();
                }
            }
            else if (config is ConfigDataListController)
            {
                _ownerConfigID = config.ID;
                _configList = config;
                _listCategory = GingerObjectCategory.DataListController;
                this.SetDataList(collection);
                this.Grid.AllowUserToOrderColumns = true;

                if (mode == GingerCore.DataBrowserSelectionMode.Selectable)
                {
                    this.SetSelectableMode(selectCaption);
                }
                else if (mode == GingerCore.DataBrowserSelectionMode.Multiselectable)
                {
                    this.SetMultiSelectableMode();
                }
            }
            else if (config is ConfigGingerComponent)
            {
                _ownerConfigID = config.ID;
                _configList = config;
                _listCategory = GingerObjectCategory.Component;
                this.SetDataList(collection);
                this.Grid.AllowUserToOrderColumns = false;

                if (mode == GingerCore.DataBrowserSelectionMode.Selectable)
                {
                    this.SetSelectableMode(selectCaption);
                }
                else if (mode == GingerCore.DataBrowserSelectionMode.Multiselectable)
                {
                    this.SetMultiSelectableMode();
                }
            }
            else
            {
                // An unsupported configuration type throws after AllowSaveSelectedIndexRow has
                // already been updated from mode.
                throw new Exception("Не поддерживаемый источник данных");
            }
        }
    }
}
