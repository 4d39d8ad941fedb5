/*
 * Hosts one document in a tool-strip-topped panel whose upper half edits the document's own head
 * values and whose lower half is a tab strip of child links. SetDocument rebuilds all of this from
 * the document's configuration: delete, register and unregister buttons, the head editor chosen
 * from a saved setting, child tabs, executable child buttons and configured menu items. Selecting
 * a tab routes through ShowLink to one ShowChild overload, each of which first calls ReleaseChild
 * on the previous child and then hosts a new control. Release saves the splitter position, runs
 * the close or delete script and detaches the document. Title compactness, splitter distance and
 * head view mode are persisted per document type in the application settings.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using GingerCore;
using GingerCore.Config;
using LanbeVex;

namespace WeldaRel
{
    public class DocumentContainer : System.Windows.Forms.UserControl, IVisualDocumentElement
    {
        /// <summary>
        /// Set only after a successful delete; Release reads it to run the delete script instead of
        /// the close script.
        /// </summary>
        private bool _documentDeleted = false;
        /// <summary>
        /// Settings key for the head view mode; the grid and form view handlers save under the same
        /// literal key, so both stay in sync.
        /// </summary>
        private static string SK_HEAD_IN_LIST = "HeadInList";
        /// <summary>
        /// Format for titles of registered documents; {0} receives the display name or the title
        /// string.
        /// </summary>
        private static string READ_ONLY_FORMAT = "{0} (только чтение).";


        #region Designer members
        /// <summary>
        /// Designer-created controls; their layout and initial state are set in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Panel pnlHead;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnExpand;
        private System.Windows.Forms.Panel pnlTopHeaderRightMargin;
        private System.Windows.Forms.Panel pnlTopHeaderLeftMargin;
        private System.Windows.Forms.ToolStripButton tsbRefreshTitle;
        private System.Windows.Forms.Button btnDeleteDocument;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pnlTopValuesControllerHolder;
        private Panel panel1;
        private Button btnGridView;
        private Button btnFormView;
        private BitButtonTabLinkContainer bitButtonTabLinkContainer1;


        private System.Windows.Forms.ToolStripButton tsbFormView;
        private System.Windows.Forms.ToolStripButton tsbListView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbRegister;
        private System.Windows.Forms.ToolStripButton tsbUnregister;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorRegister;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorDelete;
        /// <summary>
        /// Must remain the last designer item in toolStrip1: SetDocument strips every item after it
        /// to remove buttons added for a previous document.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbDeleteDocument;
        private Label lblTitleText;


        private System.ComponentModel.IContainer components;
        #endregion

        #region Properties
        /// <summary>
        /// Null until SetDocument is given a document and again after Release; most handlers below
        /// dereference it without a check.
        /// </summary>
        public IGingerDocument Document { get; private set; }

        /// <summary>
        /// Returns 0 while no document is bound.
        /// </summary>
        public int DocumentTypeID => (GetDocumentTypeID());

        /// <summary>
        /// Returns a boxed 0 while no document is bound, otherwise the document's own identifier
        /// object.
        /// </summary>
        public object DocumentID => (GetDocumentID());

        /// <summary>
        /// True means the head panel (splitContainer1.Panel1) is collapsed and only the title line
        /// shows; the setter is ignored while there are no child tabs.
        /// </summary>
        public bool TitleCompact
        {
            get { return GetTitleCompact(); }
            set { SetTitleCompact(value); }
        }
        #endregion

        /// <summary>
        /// The editor currently hosted in the head panel, replaced by SetHeadEditor; refreshed when
        /// the document's data source changes.
        /// </summary>
        private IValuesControllerEditor _headEditor;

        /// <summary>
        /// Title shown while the head panel is expanded: the configured document display name,
        /// wrapped in the read-only format when the document is registrable and registered.
        /// </summary>
        private string GetShortTitle()
        {
            // For an unregistered document the name is looked up through the config manager by
            // ConfigID, while a registered one uses Document.Configuration directly.
            if (Document == null)
                return "<empty document>";
            else if (Document is IRegisterable && ((IRegisterable)Document).IsRegistered())
                return String.Format(READ_ONLY_FORMAT, Document.Configuration.DisplayName);
            else
                return Document.AppManager.ConfigManager.Documents.Find(Document.ConfigID).DisplayName;
        }

        /// <summary>
        /// Title shown while collapsed: the document's full title string, since the head values are
        /// hidden and the title must carry the details.
        /// </summary>
        private string GetLongTitle()
        {
            if (Document == null)
                return "<empty document>";
            else if (Document is IRegisterable && ((IRegisterable)Document).IsRegistered())
                return String.Format(READ_ONLY_FORMAT, Document.GetTitleString());
            else
                return Document.GetTitleString();
        }

        /// <summary>
        /// Assumes Document is bound; unlike the title helpers it has no null check.
        /// </summary>
        private string GetCaption() => (Document.GetTitleString());

        /// <summary>
        /// Expanded mode re-enables the form and list view buttons because the head editor is
        /// visible again.
        /// </summary>
        private void SetExpanded()
        {
            lblTitleText.Text = GetShortTitle();
            btnExpand.Image = WeldaRel.Properties.Resources.Collapse_16;
            tsbFormView.Enabled = true;
            tsbListView.Enabled = true;
            splitContainer1.Panel1Collapsed = false;
        }

        /// <summary>
        /// Collapsed mode disables the view switches since there is no visible head editor to
        /// switch.
        /// </summary>
        private void SetCollapsed()
        {
            lblTitleText.Text = GetLongTitle();
            btnExpand.Image = WeldaRel.Properties.Resources.Expand_16;
            tsbFormView.Enabled = false;
            tsbListView.Enabled = false;
            splitContainer1.Panel1Collapsed = true;
        }

        /// <summary>
        /// Panel2Collapsed means the document has no child tabs; in that case the head must stay
        /// visible, so the request is dropped.
        /// </summary>
        private void SetTitleCompact(bool value)
        {
            if (this.splitContainer1.Panel2Collapsed)
                return;

            if (value)
                SetCollapsed();
            else
                SetExpanded();
        }
        private bool GetTitleCompact() => (this.splitContainer1.Panel1Collapsed);


        /// <summary>
        /// Null-safe accessor behind DocumentTypeID.
        /// </summary>
        private int GetDocumentTypeID()
        {
            if (Document == null)
                return 0;
            else
                return Document.DocumentTypeID;
        }

        /// <summary>
        /// Null-safe accessor behind DocumentID.
        /// </summary>
        private object GetDocumentID()
        {
            if (Document == null)
                return 0;
            else
                return Document.DocumentID;
        }

        /// <summary>
        /// Every container may be closed by the visual element manager.
        /// </summary>
        public bool Closeable => true;

        /// <summary>
        /// Caption for the hosting tab or window, taken from the document's title string.
        /// </summary>
        public string Caption => GetCaption();

        public DocumentContainer()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Reasserts tab drawing after InitializeComponent.
            bitButtonTabLinkContainer1.DrawAsTab = true;

            toolTip1.SetToolTip(btnExpand, "Скрыть / отбразить детали");
            toolTip1.SetToolTip(btnDeleteDocument, "Уничтожить документ");
            toolTip1.SetToolTip(btnFormView, "Форма");
            toolTip1.SetToolTip(btnGridView, "Список");

            // Every tab change, whether by the user or by SelectTab/SelectedTab in code, goes
            // through ShowLink to build the child view.
            bitButtonTabLinkContainer1.SelectedTabChanged += BitButtonTabLinkContainer1_SelectedTabChanged;

            // Title font is the control font made bold and two points larger; for example a base
            // size of 9 gives an 11-point title.
            Font titleFont = new Font(this.Font.FontFamily, this.Font.Size + 2f, FontStyle.Bold);
            lblTitleText.Font = titleFont;
        }

        private void BitButtonTabLinkContainer1_SelectedTabChanged(object sender, EventArgs e)
        {
            ShowLink(bitButtonTabLinkContainer1.CurrentLink);
        }

        /// <summary>
        /// Lets the currently hosted child release its resources before it is replaced or the
        /// container closes; non-Ginger controls are left alone.
        /// </summary>
        private void ReleaseChild()
        {
            Control c = bitButtonTabLinkContainer1.CurrentControl;
            if (c == null)
                return;
            if (c.GetType().InterfaceImplemented(typeof(IGingerElement)))
                ((IGingerElement)c).Release();
        }

        /// <summary>
        /// Finds the first tab whose Tag is a component or presentation config with the given ID
        /// and selects it, which in turn shows that child; controller-tagged tabs are never
        /// matched.
        /// </summary>
        private bool SelectTabWithConfigID(int configID)
        {
            // Copied to an array before iterating.
            BitButtonTab[] tabs = bitButtonTabLinkContainer1.GetTabs().ToArray();
            foreach (BitButtonTab tab in tabs)
            {
                if (tab.Tag == null)
                    continue;
                Object obj = tab.Tag;
                // Exact type comparison, so subclasses of these config types are skipped.
                if (obj.GetType().Equals(typeof(ConfigGingerComponent)))
                {
                    if (((ConfigGingerComponent)obj).ID != configID)
                        continue;
                    bitButtonTabLinkContainer1.SelectedTab = tab;
                    return (true);
                }
                else if (obj.GetType().Equals(typeof(ConfigDataPresentation)))
                {
                    if (((ConfigDataPresentation)obj).ID == configID)
                    {
                        bitButtonTabLinkContainer1.SelectedTab = tab;
                        return (true);
                    }
                }
            }
            return (false);
        }

        private bool ShowChildWithID(int configID)
        {
            object[] links = bitButtonTabLinkContainer1.GetLinks();
            foreach (Object obj in links)
            {
                if (obj == null)
                    return (false);
                else if (obj.GetType().Equals(typeof(ConfigGingerComponent)))
                {
                    if (((ConfigGingerComponent)obj).ID == configID)
                    {
                        ShowChild((ConfigGingerComponent)obj);
                        return (true);
                    }
                }
                else if (obj.GetType().Equals(typeof(ConfigDataPresentation)))
                {
                    if (((ConfigDataPresentation)obj).ID == configID)
                    {
                        ShowChild((ConfigDataPresentation)obj);
                        return (true);
                    }
                }
            }
            return (false);
        }



        /// <summary>
        /// Dispatches a tab link to the matching ShowChild overload; the link object is whatever
        /// AddLink stored, so only these four kinds are displayable and any other link is ignored.
        /// </summary>
        protected void ShowLink(object link)
        {
            if (link == null)
                return;

            // Config types are matched by exact type, controllers by implemented interface.
            if (link.GetType().Equals(typeof(ConfigGingerComponent)))
            {
                ShowChild((ConfigGingerComponent)link);
                return;
            }
            else if (link.GetType().Equals(typeof(ConfigDataPresentation)))
            {
                ShowChild((ConfigDataPresentation)link);
                return;
            }
            else if (link.GetType().InterfaceImplemented(typeof(IChildTableController)))
            {
                ShowChild((IChildTableController)link);
                return;
            }
            else if (link.GetType().InterfaceImplemented(typeof(IChildDataListController)))
            {
                ShowChild((IChildDataListController)link);
                return;
            }
        }

        /// <summary>
        /// Creates a fresh component instance each time the tab is shown; it receives the document
        /// only if it is a document visual component and is hosted only if it is a Control.
        /// </summary>
        protected void ShowChild(ConfigGingerComponent cfg)
        {
            // Release the previous child first so its cleanup runs before the new control takes
            // its place.
            ReleaseChild();

            IGingerComponent obj = Document.AppManager.CreateComponent(cfg.ID);
            if (obj is IGingerDocumentVisualComponent)
                ((IGingerDocumentVisualComponent)obj).SetDocument(Document);
            if (obj is Control)
            {
                Control c = obj as Control;
                c.Dock = DockStyle.Fill;
                bitButtonTabLinkContainer1.ShowControl(c);
            }
        }

        /// <summary>
        /// Shows a configured data presentation in a single-selection grid browser.
        /// </summary>
        protected void ShowChild(ConfigDataPresentation cfg)
        {
            ReleaseChild();

            IDataPresentation cp = Document.AppManager.CreateDataPresentation(cfg.ID);

            // A presentation that can take the whole document gets it; any other is given the
            // selection context of the document's head values, which assumes the document is an
            // IDataSingleController.
            if (cp.GetType().InterfaceImplemented(typeof(IGingerDocumentComponent)))
                ((IGingerDocumentComponent)cp).SetDocument(Document);
            else
                cp.SetSelectContext((IGingerValuesContext)((IDataSingleController)Document).ValuesController.GetContext());

            GingerDataObjectsGridBroswer g = new GingerDataObjectsGridBroswer();
            g.SetDataCollection(cp, cfg, DataBrowserSelectionMode.Single, null);
            g.Dock = DockStyle.Fill;
            bitButtonTabLinkContainer1.ShowControl(g);
        }


        /// <summary>
        /// Shows a child table as a grid over a view created by the controller; the controller is
        /// cast to array and table controller interfaces, which it must implement.
        /// </summary>
        protected void ShowChild(IChildTableController controller)
        {
            ReleaseChild();

            IGingerDataObjectsCollection c = ((IDataArrayController)controller).CreateView();
            GingerDataObjectsGridBroswer g = new GingerDataObjectsGridBroswer();
            g.SetDataCollection(c, ((IDataTableController)controller).Configuration, DataBrowserSelectionMode.Single, null);
            g.Dock = DockStyle.Fill;
            bitButtonTabLinkContainer1.ShowControl(g);
        }

        /// <summary>
        /// Same as the table overload, but the grid configuration comes from the list controller.
        /// </summary>
        protected void ShowChild(IChildDataListController controller)
        {
            ReleaseChild();

            IGingerDataObjectsCollection c = ((IDataArrayController)controller).CreateView();
            GingerDataObjectsGridBroswer g = new GingerDataObjectsGridBroswer();
            g.SetDataCollection(c, ((IDataListController)controller).Configuration, DataBrowserSelectionMode.Single, null);
            g.Dock = DockStyle.Fill;
            bitButtonTabLinkContainer1.ShowControl(g);
        }





        /// <summary>
        /// Runs an executable child component against this document; a component that is not a
        /// document executable is created and then ignored.
        /// </summary>
        protected void ExecuteChild(ConfigGingerComponent cfg)
        {
            IGingerComponent obj = Document.AppManager.CreateComponent(cfg.ID);
            if (obj is IGingerDocumentExecutableComponent)
            {
                // Components flagged LockOnRegistered refuse to run on a registered document; the
                // error is reported through the app manager and nothing executes.
                if (((IGingerDocumentExecutableComponent)obj).LockOnRegistered
                    && (Document is IRegisterable)
                    && ((IRegisterable)Document).IsRegistered())
                {
                    Document.AppManager.SendConfigurationError("Выполнение не допускается для проведенного документа", obj);
                    return;
                }

                ((IGingerDocumentExecutableComponent)obj).SetDocument(Document);
                ((IGingerExecutableComponent)obj).Execute();
            }
        }

        /// <summary>
        /// The control the tab container currently hosts, or null if none.
        /// </summary>
        public Control GetActiveChildControl()
        {
            return (bitButtonTabLinkContainer1.HostedControl);
        }


        /// <summary>
        /// Grid-style head editor, used when the HeadInList setting is true.
        /// </summary>
        private IValuesControllerEditor ProduceGridEditor(ValueControllerSet vset)
        {
            ValueControllerSetGridEditor e = new ValueControllerSetGridEditor();
            e.SeparateFieldsIgnore = true;
            e.ValuesController = vset;
            e.Dock = DockStyle.Fill;

            return (e);
        }
        /// <summary>
        /// Form-style head editor with fixed-width field elements, used when HeadInList is false.
        /// </summary>
        private IValuesControllerEditor ProduceBrowserEditor(ValueControllerSet vset)
        {
            ValuesControllerBrowser e = new ValuesControllerBrowser();
            e.SeparateFieldsIgnore = true;
            e.Dock = DockStyle.Fill;
            e.ElementWidth = 450;
            e.SetValuesController(vset);

            return (e);
        }

        /// <summary>
        /// Replaces whatever occupies the head panel; the editor must also be a Control or the cast
        /// throws.
        /// </summary>
        protected void SetHeadEditor(IValuesControllerEditor editor)
        {
            pnlTopValuesControllerHolder.Controls.Clear();
            pnlTopValuesControllerHolder.Controls.Add((Control)editor);

            _headEditor = editor;
        }

        /// <summary>
        /// Adds a tab link only for visible controllers; the controller object itself is the link,
        /// so ShowLink later dispatches on its interfaces.
        /// </summary>
        private void AddChildTableControllerLinks(IChildDataController[] controllers)
        {
            for (int i = 0; i < controllers.Length; i++)
                if (controllers[i].Visible)
                {
                    Image image = VisualComponentManagerWinForms.GetImageSmall(controllers[i].GetConfiguration());
                    bitButtonTabLinkContainer1.AddLink(controllers[i], controllers[i].GetDisplayName(), image, false, controllers[i].GetDescription());
                }
        }

        /// <summary>
        /// Every presentation config gets a tab link with its small image.
        /// </summary>
        private void AddChildDataPresentationLinks(ConfigDataPresentation[] presentationConfigs)
        {
            for (int i = 0; i < presentationConfigs.Length; i++)
            {
                var img = VisualComponentManagerWinForms.GetImageSmall(presentationConfigs[i]);
                bitButtonTabLinkContainer1.AddLink(presentationConfigs[i], presentationConfigs[i].DisplayName, img, false, presentationConfigs[i].Description);
            }
        }


        /// <summary>
        /// A component type may be both visual and executable; the two checks are independent, so
        /// such a component gets both a tab and a toolbar entry.
        /// </summary>
        private void AddChildComponentLinks(ConfigGingerComponent[] childs)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                Type componentType = childs[i].GetComponentType();

                if (componentType.InterfaceImplemented(typeof(IGingerDocumentVisualComponent)))
                {
                    var img = VisualComponentManagerWinForms.GetImage(childs[i].GetImageResource());
                    bitButtonTabLinkContainer1.AddLink(childs[i], childs[i].DisplayName, img, false, childs[i].Description);
                }

                if (componentType.InterfaceImplemented(typeof(IGingerDocumentExecutableComponent)))
                {
                    var buttonImage = VisualComponentManagerWinForms.GetImage(childs[i].GetImageResource());

                    // Components with editable user properties get a drop-down with separate run
                    // and settings items instead of a single button.
                    if (childs[i].HaveUserPropertiesEditable())
                    {
                        ToolStripDropDownButton tsdd = new ToolStripDropDownButton(childs[i].DisplayName, buttonImage);
                        tsdd.Tag = childs[i];
                        // The tooltip falls back to the display name when no description is
                        // configured.
                        if (string.IsNullOrEmpty(childs[i].Description))
                            tsdd.ToolTipText = childs[i].DisplayName;
                        else
                            tsdd.ToolTipText = childs[i].Description;

                        // Added after tsbDeleteDocument, so the next SetDocument removes it again.
                        toolStrip1.Items.Add(tsdd);

                        ToolStripItem tsi = tsdd.DropDownItems.Add("Выполнить", WeldaRel.Properties.Resources.flash);
                        tsi.Tag = childs[i];
                        tsi.Click += new EventHandler(Btn_Click);

                        ToolStripItem tsis = tsdd.DropDownItems.Add("Настройки", WeldaRel.Properties.Resources.gear);
                        tsis.Tag = childs[i];
                        tsis.Click += new EventHandler(SettingsMenu_Click);
                    }
                    else
                    {
                        ToolStripButton tsb = new ToolStripButton(childs[i].DisplayName, buttonImage);
                        tsb.Tag = childs[i];
                        if (string.IsNullOrEmpty(childs[i].Description))
                            tsb.ToolTipText = childs[i].DisplayName;
                        else
                            tsb.ToolTipText = childs[i].Description;

                        toolStrip1.Items.Add(tsb);
                        tsb.Click += new EventHandler(Btn_Click);
                    }

                }
            }
        }

        /// <summary>
        /// Rebinds the container to a document, or with null just clears it; safe to call
        /// repeatedly because it first removes everything the previous call added.
        /// </summary>
        public virtual void SetDocument(IGingerDocument doc)
        {
            tsbRegister.Visible = false;
            tsbUnregister.Visible = false;
            toolStripSeparatorRegister.Visible = false;
            pnlTopValuesControllerHolder.Controls.Clear();
            // With the nine designer items, tsbDeleteDocument sits at index 8, so items are
            // removed from the end while Count exceeds 9.
            while (toolStrip1.Items.Count > toolStrip1.Items.IndexOf(tsbDeleteDocument) + 1)
                toolStrip1.Items.RemoveAt(toolStrip1.Items.Count - 1);

            bitButtonTabLinkContainer1.Clear();
            splitContainer1.Panel1Collapsed = false;
            // Start with no tab area; it is reopened below only if at least one child link was
            // added.
            splitContainer1.Panel2Collapsed = true;


            Document = doc;
            // With a null document the container is left empty and nothing below runs.
            if (doc == null)
                return;

            btnDeleteDocument.Visible = Document.AllowDelete;
            tsbDeleteDocument.Visible = Document.AllowDelete;
            toolStripSeparatorDelete.Visible = Document.AllowDelete;

            //we need duplicate buttons in common toolbar when Combined UI in in use 
            if (tsbDeleteDocument.Visible)
            {
                if (Document.AppManager.VisualComponentsManager is VisualComponentManagerWinForms)
                {
                    var visualStyler = ((VisualComponentManagerWinForms)Document.AppManager.VisualComponentsManager).GetVisualStyler();
                    if (visualStyler != null)
                    {
                        tsbDeleteDocument.Visible = visualStyler.DocumentDeleteButtonInCommonToolbar;                        
                    }
                }
            }

            // Register and unregister buttons appear only for registrable documents; their enabled
            // state and captions come from the document at bind time.
            if (Document.GetType().InterfaceImplemented(typeof(IRegisterable)))
            {
                tsbRegister.Visible = true;
                tsbUnregister.Visible = true;
                toolStripSeparatorRegister.Visible = true;

                tsbRegister.Enabled = ((IRegisterable)Document).CanRegister();
                tsbUnregister.Enabled = ((IRegisterable)Document).CanUnregister();

                tsbRegister.Text = ((IRegisterable)Document).RegisterCaption();

                tsbUnregister.Text = ((IRegisterable)Document).UnregisterCaption();
            }

            // Head editor mode comes from the per-type setting, defaulting to the grid; the
            // document must be an IDataSingleController here.
            if (Document.AppManager.Settings.ReadBooleanProperty(Document.DocumentTypeID, SK_HEAD_IN_LIST, true))
                SetHeadEditor(ProduceGridEditor(((IDataSingleController)doc).ValuesController));
            else
                SetHeadEditor(ProduceBrowserEditor(((IDataSingleController)doc).ValuesController));

            // Keeps the head editor current when the document reloads; Release detaches this
            // handler.
            Document.DataSourceChanged += new System.EventHandler<DataControllerEventArgs>(Document_DataSourceChanged);

            // Tab layout is suspended while links are added in bulk and resumed afterwards.
            bitButtonTabLinkContainer1.SuspendLayoutTabs();

            // ChildComponentPriority only decides whether component links come before or after the
            // data tabs.
            if (Document.Configuration.ChildComponentPriority)
            {
                AddChildComponentLinks(Document.Configuration.GetChildComponentsConfig());
                AddChildTableControllerLinks(Document.GetChildDataControllers());
                AddChildDataPresentationLinks(Document.GetChildTablePresentations());
            }
            else
            {
                AddChildTableControllerLinks(Document.GetChildDataControllers());
                AddChildDataPresentationLinks(Document.GetChildTablePresentations());
                AddChildComponentLinks(Document.Configuration.GetChildComponentsConfig());
            }

            bitButtonTabLinkContainer1.ResumeLayoutTabs();

            // Panel2 is uncollapsed before TitleCompact is assigned, because the setter ignores
            // changes while Panel2 is collapsed.
            if (bitButtonTabLinkContainer1.Count > 0)
            {
                splitContainer1.Panel2Collapsed = false;
                int sp = Document.AppManager.Settings.ReadIntegerProperty(Document.DocumentTypeID, "SplitDistance", 150);
                TitleCompact = Document.AppManager.Settings.ReadBooleanProperty(Document.DocumentTypeID, "TitleCompact", false);
                // Saved distances of 30 or less are ignored and the designer value stays; the
                // default read is 150.
                if (sp > 30)
                    this.splitContainer1.SplitterDistance = sp;
                // Selecting the first tab raises SelectedTabChanged, which shows that child.
                bitButtonTabLinkContainer1.SelectTab(0);
            }
            else
            {
                // Without child tabs the head stays expanded permanently, so the expand button is
                // hidden and the short title is used.
                lblTitleText.Text = GetShortTitle();
                btnExpand.Visible = false;
            }

            // Configured document menu items for this document type become extra toolbar entries
            // after the component buttons.
            ConfigMenuItem[] mi = doc.AppManager.ConfigManager.GetMenuItems(GingerObjectCategory.Document, doc.DocumentTypeID, true, false, false);

            for (int i = 0; i < mi.Length; i++)
            {
                // A ShowChilds item becomes a drop-down of its child items; if it has none,
                // nothing at all is added for it.
                if (mi[i].Action == MenuActionType.ShowChilds)
                {

                    ConfigMenuItem[] cmi = doc.AppManager.ConfigManager.GetChildMenuItems(mi[i], false, false);
                    if (cmi.Length > 0)
                    {
                        ToolStripDropDownButton tsite = new ToolStripDropDownButton(mi[i].DisplayName);
                        // Images are looked up only for positive image IDs, and a missing resource
                        // just leaves the item without an image.
                        if (mi[i].ConfigImageID > 0)
                        {
                            var imageResources = mi[i].ConfigManager.ImageResources.Find(mi[i].ConfigImageID);
                            if (imageResources != null)
                                tsite.Image = VisualComponentManagerWinForms.GetImage(imageResources);
                        }

                        // Each menu entry is preceded by its own separator.
                        toolStrip1.Items.Add(new ToolStripSeparator());
                        toolStrip1.Items.Add(tsite);

                        for (int j = 0; j < cmi.Length; j++)
                        {
                            ToolStripItem tsi = tsite.DropDownItems.Add(cmi[j].DisplayName);
                            tsi.ToolTipText = cmi[j].Description;

                            if (cmi[j].ConfigImageID > 0)
                            {
                                var imageResources = cmi[j].ConfigManager.ImageResources.Find(cmi[j].ConfigImageID);
                                if (imageResources != null)
                                {
                                    Image image = VisualComponentManagerWinForms.GetImage(imageResources);
                                    tsi.Image = image;
                                }
                            }

                            // The config item is kept in Tag so the click handler can execute it.
                            tsi.Tag = cmi[j];
                            tsi.Click += new EventHandler(DdItem_Click);
                        }
                    }
                }
                else
                {
                    ToolStripButton tsi = new ToolStripButton(mi[i].DisplayName);
                    tsi.Tag = mi[i];
                    if (mi[i].ConfigImageID > 0)
                    {
                        var imageResources = mi[i].ConfigManager.ImageResources.Find(mi[i].ConfigImageID);
                        if (imageResources != null)
                            tsi.Image = VisualComponentManagerWinForms.GetImage(imageResources);
                    }

                    toolStrip1.Items.Add(new ToolStripSeparator());
                    toolStrip1.Items.Add(tsi);
                    tsi.Click += new EventHandler(MnBtn_Click);
                }
            }
        }

        /// <summary>
        /// Opens the user-property editor for the component stored in the clicked item's Tag.
        /// </summary>
        void SettingsMenu_Click(object sender, EventArgs e)
        {
            ToolStripItem tsib = (ToolStripItem)sender;
            ConfigGingerComponent gc = (ConfigGingerComponent)tsib.Tag;
            Document.AppManager.EditUserProperties(gc.ID);
        }

        /// <summary>
        /// Re-reads head values into the current editor; does nothing before a head editor exists.
        /// </summary>
        void Document_DataSourceChanged(object sender, DataControllerEventArgs e)
        {
            if (_headEditor != null)
                _headEditor.RefreshView();
        }

        /// <summary>
        /// Executes a top-level configured menu item against this document.
        /// </summary>
        void MnBtn_Click(object sender, EventArgs e)
        {
            ToolStripItem tsi = (ToolStripItem)sender;
            ConfigMenuItem cmi = (ConfigMenuItem)tsi.Tag;

            Document.AppManager.ConfigMenuExec(cmi, Document);
        }

        /// <summary>
        /// Executes a child item from a ShowChilds drop-down; identical in effect to MnBtn_Click.
        /// </summary>
        void DdItem_Click(object sender, EventArgs e)
        {
            ToolStripItem tsi = (ToolStripItem)sender;
            ConfigMenuItem cmi = (ConfigMenuItem)tsi.Tag;

            Document.AppManager.ConfigMenuExec(cmi, Document);
        }

        /// <summary>
        /// Shared by plain component buttons and the run item of component drop-downs; both keep
        /// the component config in Tag.
        /// </summary>
        void Btn_Click(object sender, EventArgs e)
        {
            ToolStripItem tsi = sender as ToolStripItem;

            ConfigGingerComponent cgc = (ConfigGingerComponent)tsi.Tag;
            ExecuteChild(cgc);
        }

        void Tab_SelectedStateChanged(object sender, EventArgs e)
        {
            BitButtonTab bt = sender as BitButtonTab;

            if (bt == null)
                return;

            if (bt.Selected == false)
                return;

            if (bt.Tag == null)
                return;


            if (bt.Tag.GetType().InterfaceImplemented(typeof(IChildTableController)))
                ShowChild((IChildTableController)bt.Tag);
            else
                ShowChild((ConfigGingerComponent)bt.Tag);
        }


        /// <summary>
        /// Teardown for the container: persists the splitter position, releases the active child,
        /// clears tabs, runs the close or delete script and detaches the document. Safe to call
        /// with no document bound.
        /// </summary>
        public void Release()
        {
            if (Document != null)
                Document.AppManager.Settings.SaveIntegerProperty(Document.DocumentTypeID, "SplitDistance", splitContainer1.SplitterDistance);

            ReleaseChild();

            bitButtonTabLinkContainer1.Clear();

            if (Document != null)
            {
                // The delete script runs only when this container performed a successful delete.
                if (_documentDeleted)
                    Document.AppManager.ScriptDeleteDocumentExecute(Document);
                else
                    Document.AppManager.ScriptCloseDocumentExecute(Document);

                // Document is cleared in finally so the container ends detached even if
                // unsubscribing throws.
                try
                {
                    Document.DataSourceChanged -= Document_DataSourceChanged;
                }
                finally
                {
                    Document = null;
                }
            }
        }

        /// <summary>
        /// Toggles the head panel and stores the new state per document type for the next
        /// SetDocument.
        /// </summary>
        private void btnExpand_Click(object sender, EventArgs e)
        {
            TitleCompact = !TitleCompact;
            Document.AppManager.Settings.SaveBooleanProperety(Document.DocumentTypeID, "TitleCompact", TitleCompact);
        }

        /// <summary>
        /// Refuses deletion of read-only documents with a warning; otherwise asks the app manager
        /// to delete and closes this container only on success.
        /// </summary>
        private void btnDeleteDocument_Click(object sender, EventArgs e)
        {
            if (Document.IsReadOnly())
            {
                Document.AppManager.SendMessage(
                    "Документ проведен. Удаление не допускается.",
                    "Запрет",
                    MessageLevel.Warning,
                    false,false);
                return;
            }

            // The manager reference is taken before deleting so closing does not depend on the
            // document afterwards.
            IVisualElementManager vem = Document.AppManager.VisualComponentsManager;

            if (Document.AppManager.DeleteDocument(Document))
            {
                // The flag must be set before Close so Release chooses the delete script.
                _documentDeleted = true;
                vem.Close(this);
            }
        }

        /// <summary>
        /// Reloads the document and head, then rebuilds the current child view from its link.
        /// </summary>
        private void tsbRefreshTitle_Click(object sender, EventArgs e)
        {
            ResetTitle();
            ResetChild();
        }

        /// <summary>
        /// Switches to the form editor and stores false under the head view key.
        /// </summary>
        private void btnFormView_Click(object sender, EventArgs e)
        {
            this.SetHeadEditor(this.ProduceBrowserEditor(((IDataSingleController)Document).ValuesController));
            Document.AppManager.Settings.SaveBooleanProperety(Document.DocumentTypeID, "HeadInList", false);
        }

        /// <summary>
        /// Switches to the grid editor and stores true under the head view key.
        /// </summary>
        private void btnGridView_Click(object sender, EventArgs e)
        {
            this.SetHeadEditor(this.ProduceGridEditor(((IDataSingleController)Document).ValuesController));
            Document.AppManager.Settings.SaveBooleanProperety(Document.DocumentTypeID, "HeadInList", true);
        }

        #region IReferenceItemAcceptor Members

        /// <summary>
        /// Forwards a reference item to the hosted child when it accepts references; returns false
        /// when there is no child or it does not accept.
        /// </summary>
        public bool SetReferenceItem(IReferenceItem item)
        {
            Control c = bitButtonTabLinkContainer1.CurrentControl;
            if (c == null)
                return (false);
            else
                return (c.GetType().InterfaceImplemented(typeof(IReferenceItemAcceptor)) && ((IReferenceItemAcceptor)c).SetReferenceItem(item));
        }


        /// <summary>
        /// Requires a bound document; _headEditor is only set once SetDocument has bound a
        /// document.
        /// </summary>
        public void ResetTitle()
        {
            Document.Reload();
            _headEditor.RefreshView();
        }

        /// <summary>
        /// Re-showing the current link creates a new child control, so the child reflects the
        /// reloaded document.
        /// </summary>
        public void ResetChild()
        {
            if (bitButtonTabLinkContainer1.Count == 0)
                return;

            ShowLink(bitButtonTabLinkContainer1.CurrentLink);
        }

        /// <summary>
        /// Applies one background colour to the head panels, the margins and the tab header.
        /// </summary>
        public void SetContainerBackColor(Color value)
        {
            pnlHead.BackColor = value;
            this.pnlTopHeaderLeftMargin.BackColor = value;
            this.pnlTopHeaderRightMargin.BackColor = value;
            this.panel1.BackColor = value;
            this.bitButtonTabLinkContainer1.HeaderBackColor = value;
            this.pnlTopValuesControllerHolder.BackColor = value;
        }

        #endregion

        /// <summary>
        /// After a successful register the document is closed and, only if its access controller
        /// requests it, reopened by type and ID.
        /// </summary>
        private void tsbRegister_Click(object sender, EventArgs e)
        {
            if (((IRegisterable)Document).Register())
            {
                // The child is released and tabs cleared before closing.
                ReleaseChild();
                bitButtonTabLinkContainer1.Clear();
                // Manager, type and ID are captured before CloseDocument so the reopen does not
                // depend on Document afterwards.
                GingerAppManager am = Document.AppManager;
                int typeID = Document.DocumentTypeID;
                Object id = Document.DocumentID;
                bool reopenDocument = false;
                if (Document is DocumentControllerWithAccess)
                {
                    reopenDocument = ((DocumentControllerWithAccess)Document).ReOpenDocument;
                }

                Document.AppManager.CloseDocument(Document);

                if (reopenDocument)
                {
                    am.OpenDocument(typeID, id);
                }
            }
        }

        /// <summary>
        /// A successful unregister always closes and reopens the document, so the container is
        /// rebuilt with the unregistered state.
        /// </summary>
        private void tsbUnregister_Click(object sender, EventArgs e)
        {
            if (((IRegisterable)Document).Unregister())
            {
                GingerAppManager am = Document.AppManager;
                int typeID = Document.DocumentTypeID;
                Object id = Document.DocumentID;
                am.CloseDocument(Document);
                am.OpenDocument(typeID, id);
            }
        }

        /// <summary>
        /// Toolbar twin of btnDeleteDocument_Click with the same read-only check and
        /// close-on-success order.
        /// </summary>
        private void tsbDeleteDocument_Click(object sender, EventArgs e)
        {
            if (Document.IsReadOnly())
            {
                Document.AppManager.SendMessage(
                    "Документ проведен. Удаление не допускается.",
                    "Запрет",
                    MessageLevel.Warning,
                    false, false);
                return;
            }

            IVisualElementManager vem = Document.AppManager.VisualComponentsManager;
            if (Document.AppManager.DeleteDocument(Document))
            {
                _documentDeleted = true;
                vem.Close(this);
            }
        }

        /// <summary>
        /// Selects the child tab with the given configuration and locates the row with the key value
        /// </summary>
        /// <param name="childConfigID">child configuration ID</param>
        /// <param name="keyValue"></param>
        public void LocateChildRow(int childConfigID, object keyValue)
        {
            // Does nothing if no tab carries that config ID; the active control is read right
            // after selection and the key is located only if that control is ILocatable.
            if (SelectTabWithConfigID(childConfigID))
            {
                Control c = this.GetActiveChildControl();
                if (c != null)
                {
                    if (c is ILocatable)
                        ((ILocatable)c).LocateKeyValue(keyValue);
                }
            }
        }

        /// <summary>
        /// Standard designer dispose; the document itself is detached in Release, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support -
        /// do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbListView = new System.Windows.Forms.ToolStripButton();
            this.tsbFormView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRefreshTitle = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorRegister = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRegister = new System.Windows.Forms.ToolStripButton();
            this.tsbUnregister = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorDelete = new System.Windows.Forms.ToolStripSeparator();
            this.tsbDeleteDocument = new System.Windows.Forms.ToolStripButton();
            this.pnlHead = new System.Windows.Forms.Panel();
            this.btnDeleteDocument = new System.Windows.Forms.Button();
            this.btnExpand = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlTopValuesControllerHolder = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlTopHeaderRightMargin = new System.Windows.Forms.Panel();
            this.pnlTopHeaderLeftMargin = new System.Windows.Forms.Panel();
            this.btnGridView = new System.Windows.Forms.Button();
            this.btnFormView = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bitButtonTabLinkContainer1 = new LanbeVex.BitButtonTabLinkContainer();
            this.lblTitleText = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.pnlHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlTopHeaderLeftMargin.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbListView,
            this.tsbFormView,
            this.toolStripSeparator1,
            this.tsbRefreshTitle,
                this.toolStripSeparatorRegister,
                this.tsbRegister,
                this.tsbUnregister,
            this.toolStripSeparatorDelete,
            this.tsbDeleteDocument});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(604, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbListView
            // 
            this.tsbListView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbListView.Image = WeldaRel.Properties.Resources.list_16;
            this.tsbListView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbListView.Name = "tsbListView";
            this.tsbListView.Size = new System.Drawing.Size(23, 22);
            this.tsbListView.Text = "Список";
            this.tsbListView.Click += new System.EventHandler(this.btnGridView_Click);
            // 
            // tsbFormView
            // 
            this.tsbFormView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFormView.Image = WeldaRel.Properties.Resources.form_16;
            this.tsbFormView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFormView.Name = "tsbFormView";
            this.tsbFormView.Size = new System.Drawing.Size(23, 22);
            this.tsbFormView.Text = "Форма";
            this.tsbFormView.Click += new System.EventHandler(this.btnFormView_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRefreshTitle
            // 
            this.tsbRefreshTitle.Image = WeldaRel.Properties.Resources.page_refresh_16;
            this.tsbRefreshTitle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRefreshTitle.Name = "tsbRefreshTitle";
            this.tsbRefreshTitle.Size = new System.Drawing.Size(81, 22);
            this.tsbRefreshTitle.Text = "Обновить";
            this.tsbRefreshTitle.Click += new System.EventHandler(this.tsbRefreshTitle_Click);
            // 
            // toolStripSeparatorRegister
            // 
            this.toolStripSeparatorRegister.Name = "toolStripSeparatorRegister";
            this.toolStripSeparatorRegister.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRegister
            // 
            this.tsbRegister.Image = WeldaRel.Properties.Resources.document_mark_as_final_16;
            this.tsbRegister.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRegister.Name = "tsbRegister";
            this.tsbRegister.Size = new System.Drawing.Size(80, 22);
            this.tsbRegister.Text = "Провести";
            this.tsbRegister.Click += new System.EventHandler(this.tsbRegister_Click);
            // 
            // tsbUnregister
            // 
            this.tsbUnregister.Image = WeldaRel.Properties.Resources.document_prepare_16;
            this.tsbUnregister.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnregister.Name = "tsbUnregister";
            this.tsbUnregister.Size = new System.Drawing.Size(124, 22);
            this.tsbUnregister.Text = "Снять с проводки";
            this.tsbUnregister.Click += new System.EventHandler(this.tsbUnregister_Click);
            // 
            // toolStripSeparatorDelete
            // 
            this.toolStripSeparatorDelete.Name = "toolStripSeparatorDelete";
            this.toolStripSeparatorDelete.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbDeleteDocument
            // 
            this.tsbDeleteDocument.Image = WeldaRel.Properties.Resources.page_delete_16;
            this.tsbDeleteDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteDocument.Name = "tsbDeleteDocument";
            this.tsbDeleteDocument.Size = new System.Drawing.Size(94, 22);
            this.tsbDeleteDocument.Text = "Уничтожить";
            this.tsbDeleteDocument.Click += new System.EventHandler(this.tsbDeleteDocument_Click);
            // 
            // pnlHead
            // 
            this.pnlHead.BackColor = System.Drawing.Color.AliceBlue;
            this.pnlHead.Controls.Add(this.lblTitleText);
            this.pnlHead.Controls.Add(this.btnDeleteDocument);
            this.pnlHead.Controls.Add(this.btnExpand);
            this.pnlHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHead.Location = new System.Drawing.Point(0, 25);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(604, 30);
            this.pnlHead.TabIndex = 1;
            // 
            // btnDeleteDocument
            // 
            this.btnDeleteDocument.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteDocument.Image = WeldaRel.Properties.Resources.document_delete;
            this.btnDeleteDocument.Location = new System.Drawing.Point(577, 3);
            this.btnDeleteDocument.Name = "btnDeleteDocument";
            this.btnDeleteDocument.Size = new System.Drawing.Size(24, 24);
            this.btnDeleteDocument.TabIndex = 2;
            this.btnDeleteDocument.UseVisualStyleBackColor = true;
            this.btnDeleteDocument.Click += new System.EventHandler(this.btnDeleteDocument_Click);
            // 
            // btnExpand
            // 
            this.btnExpand.FlatAppearance.BorderSize = 0;
            this.btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExpand.Image = WeldaRel.Properties.Resources.Collapse_16;
            this.btnExpand.Location = new System.Drawing.Point(3, 3);
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Size = new System.Drawing.Size(24, 24);
            this.btnExpand.TabIndex = 0;
            this.btnExpand.UseVisualStyleBackColor = true;
            this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 495);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(604, 26);
            this.pnlBottom.TabIndex = 2;
            this.pnlBottom.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 55);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.AliceBlue;
            this.splitContainer1.Panel1.Controls.Add(this.pnlTopValuesControllerHolder);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1.Controls.Add(this.pnlTopHeaderRightMargin);
            this.splitContainer1.Panel1.Controls.Add(this.pnlTopHeaderLeftMargin);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.bitButtonTabLinkContainer1);
            this.splitContainer1.Size = new System.Drawing.Size(604, 440);
            this.splitContainer1.SplitterDistance = 174;
            this.splitContainer1.TabIndex = 3;
            // 
            // pnlTopValuesControllerHolder
            // 
            this.pnlTopValuesControllerHolder.BackColor = System.Drawing.Color.AliceBlue;
            this.pnlTopValuesControllerHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTopValuesControllerHolder.Location = new System.Drawing.Point(30, 0);
            this.pnlTopValuesControllerHolder.Name = "pnlTopValuesControllerHolder";
            this.pnlTopValuesControllerHolder.Padding = new System.Windows.Forms.Padding(5);
            this.pnlTopValuesControllerHolder.Size = new System.Drawing.Size(544, 164);
            this.pnlTopValuesControllerHolder.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(30, 164);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(544, 10);
            this.panel1.TabIndex = 2;
            // 
            // pnlTopHeaderRightMargin
            // 
            this.pnlTopHeaderRightMargin.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlTopHeaderRightMargin.Location = new System.Drawing.Point(574, 0);
            this.pnlTopHeaderRightMargin.Name = "pnlTopHeaderRightMargin";
            this.pnlTopHeaderRightMargin.Size = new System.Drawing.Size(30, 174);
            this.pnlTopHeaderRightMargin.TabIndex = 1;
            // 
            // pnlTopHeaderLeftMargin
            // 
            this.pnlTopHeaderLeftMargin.Controls.Add(this.btnGridView);
            this.pnlTopHeaderLeftMargin.Controls.Add(this.btnFormView);
            this.pnlTopHeaderLeftMargin.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlTopHeaderLeftMargin.Location = new System.Drawing.Point(0, 0);
            this.pnlTopHeaderLeftMargin.Name = "pnlTopHeaderLeftMargin";
            this.pnlTopHeaderLeftMargin.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.pnlTopHeaderLeftMargin.Size = new System.Drawing.Size(30, 174);
            this.pnlTopHeaderLeftMargin.TabIndex = 0;
            // 
            // btnGridView
            // 
            this.btnGridView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnGridView.FlatAppearance.BorderSize = 0;
            this.btnGridView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGridView.Image = WeldaRel.Properties.Resources.table;
            this.btnGridView.Location = new System.Drawing.Point(3, 24);
            this.btnGridView.Name = "btnGridView";
            this.btnGridView.Size = new System.Drawing.Size(24, 24);
            this.btnGridView.TabIndex = 1;
            this.btnGridView.UseVisualStyleBackColor = true;
            this.btnGridView.Visible = false;
            this.btnGridView.Click += new System.EventHandler(this.btnGridView_Click);
            // 
            // btnFormView
            // 
            this.btnFormView.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnFormView.FlatAppearance.BorderSize = 0;
            this.btnFormView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFormView.Image = WeldaRel.Properties.Resources.form_blue;
            this.btnFormView.Location = new System.Drawing.Point(3, 0);
            this.btnFormView.Name = "btnFormView";
            this.btnFormView.Size = new System.Drawing.Size(24, 24);
            this.btnFormView.TabIndex = 0;
            this.btnFormView.UseVisualStyleBackColor = true;
            this.btnFormView.Visible = false;
            this.btnFormView.Click += new System.EventHandler(this.btnFormView_Click);
            // 
            // bitButtonTabLinkContainer1
            // 
            this.bitButtonTabLinkContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bitButtonTabLinkContainer1.DrawAsTab = true;
            this.bitButtonTabLinkContainer1.HeaderBackColor = System.Drawing.Color.AliceBlue;
            this.bitButtonTabLinkContainer1.Location = new System.Drawing.Point(0, 0);
            this.bitButtonTabLinkContainer1.Name = "bitButtonTabLinkContainer1";
            this.bitButtonTabLinkContainer1.SelectedTab = null;
            this.bitButtonTabLinkContainer1.Size = new System.Drawing.Size(604, 262);
            this.bitButtonTabLinkContainer1.TabIndex = 0;
            // 
            // lblTitleText
            // 
            this.lblTitleText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.lblTitleText.Location = new System.Drawing.Point(32, 3);
            this.lblTitleText.Name = "lblTitleText";
            this.lblTitleText.Size = new System.Drawing.Size(541, 24);
            this.lblTitleText.TabIndex = 4;
            this.lblTitleText.Text = "label1";
            this.lblTitleText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DocumentContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlHead);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DocumentContainer";
            this.Size = new System.Drawing.Size(604, 521);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlHead.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlTopHeaderLeftMargin.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
