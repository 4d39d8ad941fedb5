/*
 * Main window of the application. Assigning a GingerAppManager through the AppManager property
 * runs all the setup: it restores the font (when allowed), panel distances and window placement
 * from settings, builds the menu bar and quick-button strip from configured menu items, routes the
 * manager's message, progress and controller-load events to popups, boxes and the status strip,
 * and lists helpers in a status drop-down. A tab container with four docking areas (left, right,
 * bottom, main) hosts controls, and the public interface members let the rest of the program add,
 * find, activate and close them by area, type and property values. In develop mode an extra menu
 * drives configuration tools through a visual manager created in BuildMenu. Closing the form asks
 * about unsaved configuration and about exiting, then runs end logic and writes Settings.xml to
 * the home path.
 */
namespace WeldaRel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing;

    using Ginger;
    using GingerCore;
    using GingerCore.Config;
    using WeldaRel.Config;
    using Ginger.LegacyImports;
    using LanbeVex;
    using ShellUtils = GingerCore.ShellUtils;

    using WeldaRel.Welcome;
    using System.IO;
    using WeldaRel.Welcome.AnimatedElements;

    public partial class GingerMainForm : Form, IVisualMainObject, IGingerMainForm
    {
        /// <summary>
        /// Filled by the AppManager setter. A null value leaves the form uninitialised, because
        /// SetAppManager returns before building anything.
        /// </summary>
        private GingerAppManager _appManager;
        /// <summary>
        /// Created only by BuildMenu in develop mode. The handlers that call it are attached only
        /// by BuildConfigMenu, and FormClosing saves through it only in develop mode, so each use
        /// comes after its creation.
        /// </summary>
        private ConfigVisualComponentsManagerWinForms _configVisualManager;

        public GingerMainForm()
        {
            InitializeComponent();

            // Puts the bottom docking area's tab headers below its content. All other setup waits
            // until an app manager is assigned.
            tabsContainer1.ContainerBottom.SetTabHeaderBottom(true);
        }

        /// <summary>
        /// Settings keys for the chosen font. They are stored under the current ConfigurationID, so
        /// each configuration keeps its own font.
        /// </summary>
        static string FONT_NAME_KEY = "FontName";
        static string FONT_SIZE_KEY = "FontSize";


        #region Base Object Events

        /// <summary>
        /// Writes the current user and the configuration source into the right-hand status label.
        /// The label text comes from the strCurrentUserAndMode resource format.
        /// </summary>
        private void SetInfoLabel()
        {
            string source = string.Empty;
            // Without a source item, the label falls back to the raw source address. If no address
            // is set either, it shows the word for unknown.
            if (_appManager.ConfigManager.ConfigSourceItem == null)
            {
                if (string.IsNullOrWhiteSpace(_appManager.ConfigSourceAdress))
                {
                    source = "неизвестно";
                }
                else
                {
                    // Returns early because this case uses the manager's UserName rather than the
                    // ConfigManager.GetCurrentUserName call below.
                    toolStripStatusLabel1.Text = string.Format(WeldaRel.Properties.Resources.strCurrentUserAndMode, _appManager.UserName, _appManager.ConfigSourceAdress);
                    return;
                }
            }
            else
            {
                // Maps the source type to a Russian label. A type not listed here leaves source
                // empty, so only a leading space and the display name remain.
                if (_appManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.file)
                {
                    source = "файл проекта";
                }
                else if (_appManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.ext_file)
                {
                    source = "файл";
                }
                else if (_appManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.database)
                {
                    source = "база данных";
                }
                else if (_appManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.network)
                {
                    source = "сеть";
                }
                else if (_appManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.dp_online_project)
                {
                    source = "pm online";
                }
                
                // Example: source type file with DisplayName "Main" gives "файл проекта Main".
                source = source + " " + _appManager.ConfigManager.ConfigSourceItem.DisplayName;
            }

            toolStripStatusLabel1.Text = string.Format(WeldaRel.Properties.Resources.strCurrentUserAndMode, _appManager.ConfigManager.GetCurrentUserName(), source);
        }

        /// <summary>
        /// Fills the helper drop-down from the configured helpers.
        /// </summary>
        private void DetectHelpers()
        {
            ConfigGingerComponent[] helpers = AppManager.Helpers.GetAvailableConfigs();

            // With no helpers, the whole drop-down is hidden, including the fixed close, open,
            // connect and disconnect items made by the designer.
            if (helpers.Length == 0)
            {
                toolStripDropDownButtonHelpers.Visible = false;
                return;
            }
            else
            {
                toolStripDropDownButtonHelpers.Visible = true;
                // Each helper is appended after the designer items and their separator, with its
                // small image. The ID kept in Tag lets HelperItem_Click look the helper up again.
                for (int i = 0; i < helpers.Length; i++)
                {
                    ToolStripItem item = toolStripDropDownButtonHelpers.DropDownItems.Add(helpers[i].DisplayName, VisualComponentManagerWinForms.GetImageSmall(helpers[i]));
                    item.Tag = helpers[i].ID;
                    item.Click += HelperItem_Click;
                }
            }
        }

        private void HelperItem_Click(Object sender, EventArgs e)
        {
            // Unboxes the helper ID stored by DetectHelpers. A helper that no longer resolves is
            // ignored; a found one opens in the info location.
            int id = (int)((ToolStripItem)sender).Tag;
            IHelper helper = AppManager.Helpers.GetHelper(id);

            if (helper == null)
            {
                return;
            }

            AppManager.VisualComponentsManager.ShowHelper(helper, VisualElementLocation.info);
        }

        /// <summary>
        /// Initialises the form for a manager. The order matters: font and distances first, then
        /// menu settings and BuildMenu, then the visual manager, event hooks, window placement,
        /// service start, helpers, status text and welcome screen.
        /// </summary>
        private void SetAppManager(GingerAppManager value)
        {
            _appManager = value;
            if (_appManager == null)
            {
                return;
            }
            // Font and splitter distances are read from settings keyed by ConfigurationID.
            // LoadUserMenuSettings runs before BuildMenu, which reads the menu items.
            if (_appManager.ConfigManager.AllowChangeFont)
            {
                LoadFontSettings();
            }
            LoadDistances();
            _appManager.LoadUserMenuSettings();
            BuildMenu();

            // Registers a WinForms visual manager that points back at this form. Later calls from
            // this form's handlers, such as ShowHelper, ShowEditorSQL and ShowScriptEditor, go
            // through it.
            VisualComponentManagerWinForms visualManager = new VisualComponentManagerWinForms();
            visualManager.MainForm = this;
            visualManager.AppManager = _appManager;
            _appManager.VisualComponentsManager = visualManager;

            // Message and controller-load events are hooked before window placement is restored
            // and service start methods run, so messages raised by those start methods reach the
            // handlers. Progress events are hooked only afterwards.
            _appManager.MessageOccured += AppManager_MessageOccured;
            _appManager.MessagePopupOccured += AppManager_MessagePopupOccured;

            _appManager.StartLoadController += AppManager_StartLoadController;
            _appManager.EndLoadController += AppManager_EndLoadController;

            // Restores the saved window bounds, checked against the primary screen, from the
            // settings that FormClosing writes back.
            AppUtils.FormSettingRestore(this, _appManager.Settings, Screen.PrimaryScreen);

            _appManager.ExecuteServicesStartMethods();

            _appManager.RuntimeProgressStart += AppManager_RuntimeProgressStart;
            _appManager.RuntimeProgress += AppManager_RuntimeProgress;
            _appManager.RuntimeProgressEnd += AppManager_RuntimeProgressEnd;

            // Checked after BuildMenu has filled the quick buttons, so the strip is hidden only
            // when no configured or develop-mode button was added.
            if (toolStrip1.Items.Count == 0)
            {
                toolStrip1.Visible = false;
            }

            DetectHelpers();
            SetInfoLabel();

            // When the welcome screen is in use, the main container's select button is shown and
            // the welcome view opens right away.
            if (_appManager.UseWelcome == true)
            {
                tabsContainer1.ContainerMain.SelectButtonVisible = true;

                _appManager.ShowWelcome();
            }
        }

        private void ContainerMain_SelectButtonClick(object sender, EventArgs e)
        {
            // Reopens the welcome view. It pairs with the select button made visible in
            // SetAppManager.
            _appManager.ShowWelcome();
        }

        void AppManager_RuntimeProgressEnd(object sender, EventArgs e)
        {
            // Clears and hides the progress label and bar. DoEvents processes pending messages so
            // the status strip repaints at once.
            tslProcess.Text = String.Empty;
            tsProgressBar.Value = 0;
            tslProcess.Visible = false;
            tsProgressBar.Visible = false;
            Application.DoEvents();
        }

        void AppManager_RuntimeProgress(object sender, IntegerEventArgs e)
        {
            // Values are applied only between RuntimeProgressStart and RuntimeProgressEnd, while
            // the bar is visible. A value outside Minimum..Maximum throws, as the ProgressBar
            // range check does.
            if (tsProgressBar.Visible == true)
            {
                tsProgressBar.Value = e.Value;
            }
        }

        void AppManager_RuntimeProgressStart(object sender, StringIntegerEventArgs e)
        {
            tslProcess.Text = e.ValueString;
            tsProgressBar.Value = 0;
            tsProgressBar.Minimum = 0;
            // Maximum is one more than the announced count. With ValueInteger 10 the range is
            // 0..11, so reporting 10 or 11 still fits.
            tsProgressBar.Maximum = e.ValueInteger + 1;
            tslProcess.Visible = true;
            tsProgressBar.Visible = true;
            Application.DoEvents();
        }

        void AppManager_EndLoadController(object sender, DataControllerEventArgs e)
        {
            // Hides the label set in AppManager_StartLoadController and restores the default
            // cursor.
            tslProcess.Text = String.Empty;
            tslProcess.Visible = false;
            this.Cursor = Cursors.Default;
        }

        void AppManager_StartLoadController(object sender, DataControllerEventArgs e)
        {
            // Only data-table controllers with a matching config item get a label that names the
            // controller. Every controller start sets the wait cursor, which
            // AppManager_EndLoadController resets.
            if (GingerCore.ReflectionUtils.InterfaceImplemented(e.DataController.GetType(), typeof(IDataTableController)) == true)
            {
                ConfigItem config = _appManager.ConfigManager.DataTableControllers.Find(e.DataController.ConfigID);
                if (config != null)
                {
                    tslProcess.Text = String.Format(WeldaRel.Properties.Resources.strLoadControllerInfo, config.DisplayName);
                    tslProcess.Visible = true;
                    Application.DoEvents();
                }
            }
            this.Cursor = Cursors.WaitCursor;
        }

        void showPopupMessage(string msg, string caption, MessageLevel level)
        {
            // Reuses the first open FormPopupInfo, so repeated messages update one window instead
            // of stacking new ones.
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                if (Application.OpenForms[i] is FormPopupInfo)
                {
                    ((FormPopupInfo)Application.OpenForms[i]).SetMessage(caption, msg, level);
                    Application.DoEvents();
                    return;
                }
            }
            FormPopupInfo form = new FormPopupInfo();
            form.Font = this.Font;
            // Places a new popup in the main form's bottom-right corner. Example: a form at (100,
            // 50) sized 800x450 with a 300x120 popup gives (600, 380).
            form.Location = new Point(this.Location.X + this.Width - form.Width, this.Location.Y + this.Height - form.Height);
            form.SetMessage(caption, msg, level);
            form.Show();
            Application.DoEvents();
        }

        void showBoxMessage(string msg, string caption, MessageLevel level)
        {
            // Error is the default icon. Only the warning and normal levels map to Warning and
            // Information, so any other level shows as an error.
            MessageBoxIcon ico = MessageBoxIcon.Error;
            if (level == MessageLevel.warning)
                ico = MessageBoxIcon.Warning;
            else if (level == MessageLevel.normal)
                ico = MessageBoxIcon.Information;

            MessageBox.Show(msg, caption, MessageBoxButtons.OK, ico);
        }

        void AppManager_MessagePopupOccured(object sender, MessageEventArgs e)
        {
            // Popup requests always use the popup window, whatever the busy or develop state.
            showPopupMessage(e.Message, e.Caption, e.Level);
        }

        void AppManager_MessageOccured(object sender, MessageEventArgs e)
        {
            // MessageInBox always gives a modal box. Otherwise, when the manager is idle, develop
            // mode gives a box and normal mode a popup. When it is busy, develop mode gives a
            // popup and normal mode drops the message.
            if (e.MessageInBox == true)
                showBoxMessage(e.Message, e.Caption, e.Level);
            else
            {
                if (!AppManager.IsBusy)
                {
                    if (AppManager.DevelopeMode)
                        showBoxMessage(e.Message, e.Caption, e.Level);
                    else
                        showPopupMessage(e.Message, e.Caption, e.Level);
                }
                else
                {
                    if (AppManager.DevelopeMode)
                        showPopupMessage(e.Message, e.Caption, e.Level);
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu bar and quick-button strip from scratch, so it can run again after the
        /// user changes menu access. The menu bar stays hidden unless a top-level item or the
        /// develop menu is added.
        /// </summary>
        void BuildMenu()
        {
            menuStrip1.Items.Clear();
            toolStrip1.Items.Clear();
            menuStrip1.Visible = false;

            // Only entries with ParentMenuItemID 0 become top-level items here. BuildChildMenu
            // then adds their descendants recursively.
            ConfigMenuItem[] items = _appManager.ConfigManager.GetMenuItems(GingerObjectCategory.runtime, 0, true, _appManager.DevelopeMode, false);
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].ParentMenuItemID == 0)
                {
                    menuStrip1.Visible = true;
                    ToolStripItem item = menuStrip1.Items.Add(items[i].DisplayName);
                    item.Tag = items[i];
                    BuildChildMenu((ToolStripMenuItem)item);
                }
            }

            // Develop mode adds the develop menu and a new configuration visual manager bound to
            // ConfigDeveloper. A rebuild replaces the earlier manager.
            if (_appManager.DevelopeMode == true)
            {
                menuStrip1.Visible = true;
                BuildConfigMenu();

                _configVisualManager = new ConfigVisualComponentsManagerWinForms(this._appManager.ConfigDeveloper);
                _configVisualManager.MainForm = this;

                this.Text = "Разработка " + _appManager.ConfigManager.ConfigurationName;
            }
            else
            {
                // Outside develop mode the title is the name plus version, for example "Orders,
                // версия - 2.1", keeping the two spaces after the comma.
                this.Text = _appManager.ConfigManager.ConfigurationName + ",  версия - " + _appManager.ConfigManager.ConfigurationVersion;
            }

            // The default help menu is appended after the configured menus, so it is always the
            // last menu.
            if (_appManager.ConfigManager.BuildDefaultHelpMenu == true)
            {
                BuildDefaultHelpMenu();
            }

            // Mono's ToolStripPanel keeps the height of one row, which hides the quick buttons'
            // row under the menu.
            toolStripContainer1.TopToolStripPanel.AutoSize = false;
            // The height ends at the quick-button strip's bottom when it has items and at the menu
            // bar's bottom otherwise. With the designer sizes that is 49 instead of 24.
            toolStripContainer1.TopToolStripPanel.Height = toolStrip1.Items.Count > 0 ? toolStrip1.Bottom : menuStrip1.Bottom;
        }

        /// <summary>
        /// Fills a menu item's drop-down with the children of its ConfigMenuItem, taken from Tag,
        /// and recurses into each child. The whole tree is built depth-first, and every item, leaf
        /// or parent, runs ChildItemm_Click.
        /// </summary>
        void BuildChildMenu(ToolStripMenuItem item)
        {
            // Clearing first keeps repeated calls from duplicating entries.
            item.DropDownItems.Clear();
            ConfigMenuItem menuitem = item.Tag as ConfigMenuItem;
            ConfigMenuItem[] items = _appManager.ConfigManager.GetChildMenuItems(menuitem, AppManager.DevelopeMode, false);
            for (int i = 0; i < items.Length; i++)
            {
                ToolStripItem childitem = item.DropDownItems.Add(items[i].DisplayName);
                childitem.Tag = items[i];
                childitem.Click += new EventHandler(ChildItemm_Click);
                // A child with an image ID and a quick-button style other than none also gets a
                // toolbar button bound to the same ConfigMenuItem. Toolbar and menu therefore run
                // the same action.
                if (items[i].ConfigImageID > 0 && items[i].QuickButton != QuickButtonStyle.none)
                {
                    ConfigImageResource imageconfig = items[i].ConfigManager.ImageResources.Find(items[i].ConfigImageID);
                    if (imageconfig != null)
                    {
                        Image image = VisualComponentManagerWinForms.GetImage(imageconfig);

                        ToolStripButton button = new ToolStripButton(childitem.Text, image);
                        // imageNoText shows only the image. Any other style except none shows
                        // image and text.
                        if (items[i].QuickButton == QuickButtonStyle.imageNoText)
                        {
                            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
                        }
                        else
                        {
                            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        }

                        toolStrip1.Items.Add(button);
                        button.Tag = items[i];
                        button.Click += new EventHandler(ChildItemm_Click);

                        // The item's description, when present, becomes the button tooltip.
                        if (items[i].Description != null && string.IsNullOrEmpty(items[i].Description) == false)
                        {
                            button.ToolTipText = items[i].Description;
                        }
                    }
                    else
                    {
                        // When the image ID does not resolve, a text-only button is still added,
                        // so the quick action stays available.
                        ToolStripButton button = new ToolStripButton(childitem.Text);
                        button.DisplayStyle = ToolStripItemDisplayStyle.Text;
                        toolStrip1.Items.Add(button);
                        button.Tag = items[i];
                        button.Click += new EventHandler(ChildItemm_Click);
                        if (items[i].Description != null && string.IsNullOrEmpty(items[i].Description) == false)
                        {
                            button.ToolTipText = items[i].Description;
                        }
                    }
                }
                // The cast holds because items added by text to a menu item's drop-down are
                // ToolStripMenuItem instances.
                BuildChildMenu((ToolStripMenuItem)childitem);
            }
        }

        void ChildItemm_Click(object sender, EventArgs e)
        {
            // Hands the clicked item's ConfigMenuItem to ConfigMenuExec. Menu items and quick
            // buttons share this handler through their Tag.
            ConfigMenuItem item = (sender as ToolStripItem).Tag as ConfigMenuItem;
            _appManager.ConfigMenuExec(item, null);
        }

        /// <summary>
        /// Builds the develop menu. The save entry also gets an image-only quick button on the
        /// toolbar.
        /// </summary>
        void BuildConfigMenu()
        {
            ToolStripMenuItem developemenu = new ToolStripMenuItem(WeldaRel.Properties.Resources.strDevelope);
            menuStrip1.Items.Add(developemenu);

            ToolStripItem item_config_browser = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigObjectsView);
            item_config_browser.Click += new EventHandler(MenuBrowseConfiguration_Click);

            ToolStripItem item_data_browser = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigDataset);
            item_data_browser.Click += new EventHandler(MenuBrowseConfigDataset_Click);

            ToolStripItem item_save = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strSaveDevelopePproject);
            item_save.Click += new EventHandler(MenuSaveConfigDataset_Click);

            ToolStripButton button = new ToolStripButton(WeldaRel.Properties.Resources.strSaveDevelopePproject, Properties.Resources.disk_yellow);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStrip1.Items.Add(button);
            button.Click += new EventHandler(MenuSaveConfigDataset_Click);

            ToolStripItem item_config_props = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationProperties);
            item_config_props.Click += new EventHandler(MenuEditConfigProperties_Click);

            ToolStripItem item_createDbCheckers = developemenu.DropDownItems.Add("Сформировать тестеры БД");
            item_createDbCheckers.Click += new EventHandler(MenuFillDatabaseCheckers_Click);
            item_createDbCheckers.Enabled = false;

            bool informationSchemaSupported = false;
            // Scans every open data connector. The database-tester entry is enabled when any
            // connector's config names an existing tester component. The schema entries are
            // enabled when any connector reports information-schema support.
            foreach (IDataConnector connector in AppManager.DataConnectors.Values)
            {
                ConfigDataConnector config = AppManager.ConfigManager.DataConnectors.Find(connector.ConfigID);
                if (AppManager.ConfigManager.Components.Exists(config.DatabaseTesterComponentID) == true)
                {
                    item_createDbCheckers.Enabled = true;
                }

                if (connector.IsInformationSchemaSupported() == true)
                {
                    informationSchemaSupported = true;
                }
            }

            ToolStripItem item_createDataBaseSchema = developemenu.DropDownItems.Add("Сформировать схему БД");
            item_createDataBaseSchema.Click += new EventHandler(MenuCreateDataSchema_Click);
            item_createDataBaseSchema.Enabled = informationSchemaSupported;

            ToolStripItem item_checkDataBaseSchema = developemenu.DropDownItems.Add("Проверить схему БД");
            item_checkDataBaseSchema.Click += new EventHandler(MenuCheckDataSchema_Click);
            item_checkDataBaseSchema.Enabled = informationSchemaSupported;

            // The configuration check is offered only when the developer project comes from a
            // database, because MenuCheckConfig_Click reads scripts through its data adapter.
            if (AppManager.ConfigDeveloper.ProjectSourceType == ConfigSourceType.database)
            {
                ToolStripItem item_config_check = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationCheck);
                item_config_check.Click += new EventHandler(MenuCheckConfig_Click);
            }

            ToolStripItem item_config_account = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationAccount);
            item_config_account.Click += new EventHandler(MenuSetConfigAccount_Click);

            ToolStripItem item_export_runtime = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationExportRuntime);
            item_export_runtime.Click += new EventHandler(MenuExportConfigRuntime_Click);

            ToolStripItem item_export_source = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationExportProject);
            item_export_source.Click += new EventHandler(MenuExportConfigSource_Click);

            ToolStripItem item_export_table = developemenu.DropDownItems.Add("Выгрузить таблицу конфигурации");
            item_export_table.Click += new EventHandler(MenuExportConfigTable_Click);

            ToolStripItem item_import_table = developemenu.DropDownItems.Add("Загрузить таблицу конфигурации");
            item_import_table.Click += new EventHandler(MenuImportConfigTable_Click);

            ToolStripItem item_import_child_object = developemenu.DropDownItems.Add("Загрузить объект конфигурации");
            item_import_child_object.Click += new EventHandler(MenuImportConfigObject_Click);

            ToolStripItem item_gc = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationRunGC);
            item_gc.Click += new EventHandler(MenuGC_Click);

            ToolStripItem item_loadexternal = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationLoadExternal);
            item_loadexternal.Click += new EventHandler(MenuLoadExtConfig_Click);

            ToolStripItem item_createReport = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationNewReport);
            item_createReport.Click += new EventHandler(MenuCreateReport_Click);

            ToolStripItem item_select_image = developemenu.DropDownItems.Add(WeldaRel.Properties.Resources.strConfigurationAddImage);
            item_select_image.Click += new EventHandler(MenuSelectResourceName_Click);

            ToolStripItem item_test_http = developemenu.DropDownItems.Add("Тест http");
            item_test_http.Click += new EventHandler(MenuTestHttpResponse_Click);

            ToolStripItem item_show_sql = developemenu.DropDownItems.Add("Показать строку подключения");
            item_show_sql.Click += new EventHandler(MenuShowConnectionString_Click);

            ToolStripItem item_load_table = developemenu.DropDownItems.Add("Загрузить данные в таблицу");
            item_load_table.Click += new EventHandler(MenuImportBuilkLoadTable_Click);


            ToolStripItem item_config_test = developemenu.DropDownItems.Add("Проверка текущей конфигурации");
            item_config_test.Click += new EventHandler(MenuConfigManagerTest_Click);

            ToolStripItem item_monitor = developemenu.DropDownItems.Add("Монитор контекста");
            item_monitor.Click += new EventHandler(MenuGlobalContextMonitor_Click);
        }

        /// <summary>
        /// Compares a live database with a schema file written by MenuCreateDataSchema_Click. The
        /// user picks a schema-capable connector and an XML file. Differences open the SQL editor
        /// with the returned message, and a full match shows a popup.
        /// </summary>
        void MenuCheckDataSchema_Click(object sender, EventArgs e)
        {
            List<IDataSchemaInvoker> invokers = new List<IDataSchemaInvoker>();
            foreach (IDataConnector item in AppManager.DataConnectors.Values)
            {
                if (GingerCore.ReflectionUtils.InterfaceImplemented(item.GetType(), typeof(IDataSchemaInvoker)))
                {
                    invokers.Add(item as IDataSchemaInvoker);
                }
            }
            // Only connectors implementing IDataSchemaInvoker are offered. If there are none, a
            // warning popup is the only result.
            if (invokers.Count == 0)
            {
                AppManager.SendPopupMessage("Ни один из коннекторов не позволяет проверить схему данных", Application.ProductName, MessageLevel.warning);
                return;
            }
            object result;
            object[] Ids = invokers.ToArray();
            if (InputUtils.SelectItem( Ids, "Выберите коннектор", string.Empty, out result, "DataBase") == true)
            {
                IDataSchemaInvoker connector = result as IDataSchemaInvoker;
                // A failed connection test stops silently here. If the pick is not an
                // IDataConnector, the null-conditional yields null, which is not false, so the
                // flow continues.
                if ((connector as IDataConnector)?.TestConnection() == false)
                {
                    return;
                }
                string fileName;
                if (connector != null && AppManager.SelectFile("XML files|*.xml", out fileName) == true)
                {
                    DataSet previousSet = new DataSet();
                    // ReadSchema restores the table structure that WriteSchema stored, and
                    // CheckDatabase compares against it.
                    previousSet.ReadXml(fileName, XmlReadMode.ReadSchema);
                    string msg;
                    if (connector.CheckDatabase(previousSet, out msg) == false)
                    {
                        AppManager.VisualComponentsManager.ShowEditorSQL(connector as IDataConnector, msg);
                        return;
                    }
                    else
                    {
                        AppManager.SendPopupMessage("Структура полностью соответствует", connector.DataBase, MessageLevel.normal);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the information schema from a chosen connector and writes it, with its XML schema,
        /// to a file the user names. The default name is the DataSet name plus ".xml", for example
        /// "Sales.xml".
        /// </summary>
        void MenuCreateDataSchema_Click(object sender, EventArgs e)
        {
            List<IDataSchemaInvoker> invokers = new List<IDataSchemaInvoker>();
            foreach (IDataConnector item in AppManager.DataConnectors.Values)
            {
                if (GingerCore.ReflectionUtils.InterfaceImplemented(item.GetType(), typeof(IDataSchemaInvoker)))
                {
                    invokers.Add(item as IDataSchemaInvoker);
                }
            }
            if (invokers.Count == 0)
            {
                AppManager.SendPopupMessage("Ни один из коннекторов не позволяет создать схему данных", Application.ProductName, MessageLevel.warning);
                return;
            }
            object result;
            object[] Ids = invokers.ToArray();
            if ( InputUtils.SelectItem(Ids, "Выберите коннектор", string.Empty, out result, "DataBase") == true)
            {
                IDataSchemaInvoker connector = result as IDataSchemaInvoker;
                if ((connector as IDataConnector)?.TestConnection() == false)
                {
                    return;
                }
                if (connector != null)
                {
                    DataSet set = connector.CreateInformationSchema();
                    string name = set.DataSetName + ".xml";
                    string fileName;
                    if (AppManager.SelectFileNameToSave("XML files|*.xml", out fileName, ".xml", name) == true)
                    {
                        set.WriteXml(fileName, XmlWriteMode.WriteSchema);
                        AppManager.SendPopupMessage("Файл записан", Application.ProductName, MessageLevel.normal);
                        return;
                    }
                }
                // Reached when the save dialog is cancelled or the pick is not a schema invoker.
                // The success path has already returned.
                AppManager.SendPopupMessage("Файл не бал записан", Application.ProductName, MessageLevel.warning);
            }
        }

        void MenuGlobalContextMonitor_Click(object sender, EventArgs e)
        {
            GlobalContextMonitorList control = new GlobalContextMonitorList();

            // Docks the context monitor on the right, and only then hands it the app manager.
            ShowControlRight(control, "Монитор контекста", null, true);
            control.SetAppManager(_appManager);
        }

        void MenuConfigManagerTest_Click(object sender, EventArgs e)
        {
            WeldaRel.Config.ConfigTesterControl control = new WeldaRel.Config.ConfigTesterControl();
            // The configuration test runs before the control is shown in the bottom area.
            control.RunTest(_appManager);

            ShowControlBottom(control, "Тестирование", null, true);
        }

        void MenuImportBuilkLoadTable_Click(object sender, EventArgs e)
        {
            // Opens the bulk table import in the main area, wired to the current app manager.
            var importer = new TableDirectImportControl();
            importer.AppManager = this.AppManager;
            this.ShowControlMain(importer, "Импорт данных", WeldaRel.Properties.Resources.import1, true);
        }

        void MenuShowConnectionString_Click(object sender, EventArgs e)
        {
            AppManager.ShowConnectionString();
        }

        /// <summary>
        /// Imports many configuration objects of one chosen type from XML. The type's exported
        /// table supplies the columns, its rows are cleared, the file's rows are loaded, and each
        /// row goes to that type's collection wrapper as a GingerContext.
        /// </summary>
        void MenuImportConfigTable_Click(object sender, EventArgs e)
        {
            object typeInput;
            if (InputUtils.SelectItem(_appManager.ConfigManager.CollectionWrappersDict.Keys.ToArray(), "Выберите тип", "", out typeInput) == true)
            {
                using (OpenFileDialog file = new OpenFileDialog())
                {
                    file.Filter = "XML Files|*.xml";
                    if (file.ShowDialog() == DialogResult.OK)
                    {
                        DataTable table = _appManager.ConfigManager.ExportConfigTable((Type)typeInput);
                        // Only the structure of the exported table is kept. Its current rows are
                        // discarded before the file's rows are read in.
                        table.Rows.Clear();
                        table.AcceptChanges();
                        table.ReadXml(file.FileName);
                        foreach (DataRow row in table.Rows)
                        {
                            _appManager.ConfigManager.CollectionWrappersDict[(Type)typeInput].ImportItem(new GingerContext(row));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one configuration object of the chosen type from a text file of tab-separated
        /// name/value lines.
        /// </summary>
        void MenuImportConfigObject_Click(object sender, EventArgs e)
        {
            object typeInput;
            if (InputUtils.SelectItem(_appManager.ConfigManager.CollectionWrappersDict.Keys.ToArray(), "Выберите тип", "", out typeInput) == true)
            {
                using (OpenFileDialog file = new OpenFileDialog())
                {
                    file.Filter = "Text file|*.txt";
                    if (file.ShowDialog() == DialogResult.OK)
                    {
                        string[] items = File.ReadAllLines(file.FileName);
                        GingerContext context = new GingerContext();
                        foreach (string line in items)
                        {
                            // Because of RemoveEmptyEntries, "Name\t\tOrders" still counts as two
                            // fields. Lines with one field, or with three or more, are skipped.
                            string[] lines = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            if (lines.Length == 2)
                            {
                                context.Add(lines[0], lines[1]);
                            }
                        }
                        // All kept pairs form one context, so the file yields exactly one imported
                        // item.
                        _appManager.ConfigManager.CollectionWrappersDict[(Type)typeInput].ImportItem(context);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the chosen type's configuration table as XML without a schema section, the form
        /// that MenuImportConfigTable_Click reads back. It then opens the folder that holds the
        /// file.
        /// </summary>
        void MenuExportConfigTable_Click(object sender, EventArgs e)
        {
            object typeInput;
            if (InputUtils.SelectItem(_appManager.ConfigManager.CollectionWrappersDict.Keys.ToArray(), "Выберите тип", "", out typeInput) == true)
            {
                using (SaveFileDialog file = new SaveFileDialog())
                {
                    file.Filter = "XML Files|*.xml";
                    file.DefaultExt = ".xml";

                    if (file.ShowDialog() == DialogResult.OK)
                    {
                        DataTable table = _appManager.ConfigManager.ExportConfigTable((Type)typeInput);
                        table.WriteXml(file.FileName);
                        ShellUtils.OpenFile(Path.GetDirectoryName(file.FileName));
                    }
                }
            }
        }

        void MenuFillDatabaseCheckers_Click(object sender, EventArgs e)
        {
            // Enabled only when some connector has a tester component; see BuildConfigMenu.
            _appManager.FillTableCheckers();
        }

        /// <summary>
        /// Fetches the entered address as UTF-8 text and shows the raw response in a multiline text
        /// box in the main area.
        /// </summary>
        void MenuTestHttpResponse_Click(object sender, EventArgs e)
        {
            string linkStr;
            if (InputUtils.EditStringShort("", "Адрес", "Введите адрес для Http запроса", out linkStr) == true)
            {
                string content = DataServices.HttpUtils.GetLinkContent(linkStr, "utf-8", null);
                TextBox box = new TextBox();
                box.Multiline = true;
                box.Text = content;
                ShowControlMain(box, "Ответ", null, true);
            }
        }

        void MenuBrowseConfiguration_Click(object sender, EventArgs e)
        {
            // Fills the configuration tree from the app manager before docking it on the left.
            WeldaRel.ConfigurationTreeViewControl menu = new ConfigurationTreeViewControl();
            menu.ResetTreeView(AppManager);
            ShowControlLeft(menu, "Конфигурация", null, true);
        }

        /// <summary>
        /// Opens a modal 640x480 window that hosts an encoding preview. The using block disposes
        /// the window after ShowDialog returns.
        /// </summary>
        void MenuSelectEncoding_Click(object sender, EventArgs e)
        {
            using (Form frm = new Form())
            {
                frm.Text = "Encoding tester";
                frm.Size = new Size(640, 480);
                EncodingPreviewControl previewControl = new EncodingPreviewControl();
                previewControl.Dock = DockStyle.Fill;

                frm.Controls.Add(previewControl);
                frm.ShowDialog();
            }
        }

        void MenuCreateReport_Click(object sender, EventArgs e)
        {
            // Uses the develop-mode visual manager. Like the other develop handlers, it exists
            // only after BuildMenu has run in develop mode.
            _configVisualManager.NewReportFR();
        }

        /// <summary>
        /// Adds an image resource picked from an assembly as a new configuration image.
        /// </summary>
        void MenuSelectResourceName_Click(object sender, EventArgs e)
        {
            ConfigImageResource resource;
            if (ConfigControlUtils.SelectImageResource(out resource) == true)
            {
                // Rejects a pick whose assembly, resource and key names all match an existing
                // resource-sourced image.
                foreach (ConfigImageResource item in AppManager.ConfigManager.ImageResources.GetItems())
                {
                    if (item.Source == ImageSource.resource && resource.AssemblyName.Equals(item.AssemblyName) && resource.ResourceName.Equals(item.ResourceName) && resource.KeyName.Equals(item.KeyName))
                    {
                        MessageBox.Show("This resource already exists");
                        return;
                    }
                }
                GingerContext context = new GingerContext();
                context.Add("AssemblyName", resource.AssemblyName);
                context.Add("ResourceName", resource.ResourceName);
                context.Add("KeyName", resource.KeyName);
                // The display name joins key and assembly. For example, key "save" in assembly
                // "Icons" gives "save Icons".
                context.Add("DisplayName", resource.KeyName + " "+ resource.AssemblyName);

                // NewItem yields null when creation fails. The new resource's name is shown only
                // if Save succeeds.
                ConfigImageResource Cresource = AppManager.ConfigManager.NewItem(typeof(ConfigImageResource), context) as ConfigImageResource;
                if (Cresource == null)
                {
                    return;
                }
                if (Cresource.Save() == true)
                {
                    MessageBox.Show(Cresource.DisplayName);
                }
            }
        }

        void MenuCreateDeployPackage_Click(object sender, EventArgs e)
        {
        }

        void MenuBuildTestConnectionSQL_Click(object sender, EventArgs e)
        {
            // The file is optional. If the dialog is cancelled, the text stays empty and the
            // build-and-test still runs with it.
            string text = string.Empty;

            using (OpenFileDialog file = new OpenFileDialog())
            {
                if (file.ShowDialog() == DialogResult.OK)
                {
                    text = File.ReadAllText(file.FileName);
                }
            }
            string msg;
            _configVisualManager.BuildAndTestSQLConnectString(out msg, text);
        }

        void MenuUpdateRepository_Click(object sender, EventArgs e)
        {
            _configVisualManager.ShowRepositoryUpdater();
        }

        void MenuLoadExtConfig_Click(object sender, EventArgs e)
        {
            _configVisualManager.LoadExternalConfiguration();
        }
        
        void MenuCheckConfig_Click(object sender, EventArgs e)
        {
            // Collects configuration scripts from the developer data set. If there are none it
            // shows "OK"; otherwise each address opens in its own script editor.
            string[] adress = AppManager.ConfigDeveloper.ConfigDataAdapter.GetConfigScripts(AppManager.ConfigDeveloper.ConfigDataSet);
            if (adress.Length == 0)
            {
                MessageBox.Show("OK");
                return;
            }
            for (int i = 0; i < adress.Length; i++)
            {
                AppManager.VisualComponentsManager.ShowScriptEditor(adress[i]);
            }
        }

        void MenuSetConfigAccount_Click(object sender, EventArgs e)
        {
            _configVisualManager.EditConfigAccount();
        }

        void MenuExportConfigRuntime_Click(object sender, EventArgs e)
        {
            _configVisualManager.ExportConfigRuntime();
        }

        void MenuExportConfigSource_Click(object sender, EventArgs e)
        {
            _configVisualManager.ExportConfigXML();
        }

        void MenuEditConfigProperties_Click(object sender, EventArgs e)
        {
            _configVisualManager.EditConfigProperties();
        }

        void MenuGC_Click(object sender, EventArgs e)
        {
            // Forces an immediate, blocking collection across all generations.
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
        }

        void MenuOpenEditor_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lets the user open a file with any registered dataset reader and browse the result in
        /// the main area.
        /// </summary>
        void MenuBrowseData_Click(object sender, EventArgs e)
        {
            IDataSetReader[] readers = _appManager.GetFileReaders();
            if (readers.Length == 0)
            {
                return;
            }

            OpenFileDialog file = new OpenFileDialog();
            file.Filter = string.Empty;
            // Joins each reader's SourceFilter with "|". For example, "CSV|*.csv" and "XML|*.xml"
            // give "CSV|*.csv|XML|*.xml".
            for (int i = 0; i < readers.Length; i++)
            {
                if (i > 0)
                {
                    file.Filter = file.Filter + "|" + readers[i].SourceFilter;
                }
                else
                {
                    file.Filter = readers[i].SourceFilter;
                }
            }

            IDataSetReader reader = null;

            if (file.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is 1-based, so index 2 picks readers[1]. The mapping holds only when
                // each SourceFilter is a single description|pattern pair.
                reader = readers[file.FilterIndex - 1];
                reader.SourceString = file.FileName;
            }
            // The dialog is disposed explicitly. The chosen reader and path were copied out before
            // this.
            file.Dispose();

            if (reader == null)
            {
                return;
            }

            DataSet set = reader.Read();

            // A reader returning null ends quietly, with no browser tab.
            if (set == null)
            {
                return;
            }

            DataSourceBrowser browser = new DataSourceBrowser();
            browser.DataSet = set;
            ShowControlMain(browser, "Dataset", null, true);
        }

        void MenuSaveConfigDataset_Click(object sender, EventArgs e)
        {
            _configVisualManager.SaveConfigDataSet();
        }

        void MenuBrowseConfigDataset_Click(object sender, EventArgs e)
        {
            _configVisualManager.ShowConfigDataSetBrowser();
        }

        #endregion
        #region Default Menus
        /// <summary>
        /// Builds the help menu in groups split by "-" entries. The font, SQL query, update check
        /// and local-copy items appear only when their conditions hold; the rest are always
        /// present.
        /// </summary>
        void BuildDefaultHelpMenu()
        {
            ToolStripMenuItem HelpMenu = new ToolStripMenuItem(WeldaRel.Properties.Resources.strHelp);
            menuStrip1.Items.Add(HelpMenu);

            ToolStripMenuItem item_home = new ToolStripMenuItem(WeldaRel.Properties.Resources.strOpenHomePath);
            HelpMenu.DropDownItems.Add(item_home);
            item_home.Click += new EventHandler(MenuOpenHomePath_Click);

            ToolStripMenuItem item_log = new ToolStripMenuItem("Журнал ошибок");
            HelpMenu.DropDownItems.Add(item_log);
            item_log.Click += new EventHandler(MenuShowErrorLog_Click);

            ToolStripMenuItem item_setup_menu = new ToolStripMenuItem("Настроить меню");
            HelpMenu.DropDownItems.Add(item_setup_menu);
            item_setup_menu.Click += new EventHandler(MenuSetupApplicationMenu_Click);

            HelpMenu.DropDownItems.Add("-");

            if (_appManager.ConfigManager.AllowChangeFont)
            {
                ToolStripMenuItem item_font = new ToolStripMenuItem(WeldaRel.Properties.Resources.strFont);
                HelpMenu.DropDownItems.Add(item_font);
                item_font.Click += new EventHandler(MenuFont_Click);
            }

            ToolStripMenuItem item_view = new ToolStripMenuItem("Внешний вид");
            HelpMenu.DropDownItems.Add(item_view);
            item_view.Click += new EventHandler(MenuChangeColors_Click);

            HelpMenu.DropDownItems.Add("-");

            if (AppManager.HaveDatabaseConnectors() == true)
            {
                ToolStripMenuItem item_sql = new ToolStripMenuItem(WeldaRel.Properties.Resources.strQueryDB);
                HelpMenu.DropDownItems.Add(item_sql);
                item_sql.Click += new EventHandler(MenuExecuteSQL_Click);
            }
            ToolStripMenuItem item_sconnectors = new ToolStripMenuItem("Настройка соединений");
            HelpMenu.DropDownItems.Add(item_sconnectors);
            item_sconnectors.Click += new EventHandler(MenuDataConnectorsSetup_Click);
            ToolStripMenuItem item_sservices = new ToolStripMenuItem("Настройка сервисов");
            HelpMenu.DropDownItems.Add(item_sservices);
            item_sservices.Click += new EventHandler(MenuServiceSetup_Click);

            HelpMenu.DropDownItems.Add("-");

            if (!string.IsNullOrEmpty(_appManager.ConfigManager.UpdaterAdress))
            {
                ToolStripMenuItem item_check_update = new ToolStripMenuItem(WeldaRel.Properties.Resources.strCheckUpdates);
                HelpMenu.DropDownItems.Add(item_check_update);
                item_check_update.Click += new EventHandler(MenuCheckUpdate_Click);
            }
            ToolStripItem item_update_file = HelpMenu.DropDownItems.Add(WeldaRel.Properties.Resources.strUpdatesFromFile);
            item_update_file.Click += new EventHandler(MenuUpdateFromFile_Click);

            // Saving a local copy is offered only for database-sourced configurations that are not
            // locked against it.
            if (AppManager.ConfigManager.ConfigSourceItem != null && AppManager.ConfigManager.ConfigSourceItem.SourceType == ConfigSourceType.database)
            {
                if (_appManager.ConfigManager.LockToSaveLocalCopy == false)
                {
                    ToolStripMenuItem item_save_local = new ToolStripMenuItem(WeldaRel.Properties.Resources.strSaveConfigLocalCopy);
                    HelpMenu.DropDownItems.Add(item_save_local);
                    item_save_local.Click += new EventHandler(MenuSaveConfigLocalCopy_Click);
                }
            }

            ToolStripMenuItem item_about = new ToolStripMenuItem(WeldaRel.Properties.Resources.strAboutProgram);
            HelpMenu.DropDownItems.Add(item_about);
            item_about.Click += new EventHandler(MenuAbout_Click);
        }

        #region Default Actions

        void MenuSetupApplicationMenu_Click(object sender, EventArgs e)
        {
            // Shows the menu access editor on the right. Apply and cancel both close it, and apply
            // also rebuilds the menus.
            MenuSetupControl control = new MenuSetupControl();
            control.FillApplicationMenu(AppManager);

            ShowControlRight(control, "Доступ к меню", null, true);
            control.OnApply += MenuSetupControl_OnApply;
            control.OnCancel += MenuSetupControl_OnCancel;
        }

        void MenuSetupControl_OnCancel(object sender, EventArgs e)
        {
            CloseControl(sender as Control);
        }

        void MenuSetupControl_OnApply(object sender, EventArgs e)
        {
            CloseControl(sender as Control);
            // BuildMenu clears and refills the menus and quick buttons. Then any open welcome menu
            // resets its items, so both views reflect the new access settings.
            BuildMenu();

            Control welcomeMenu = FindControlMain(typeof(WelcomeMenuComponent), new GingerContext());
            if (welcomeMenu != null)
            {
                ((WelcomeMenuComponent)welcomeMenu).ResetItems();
            }
        }

        void MenuShowErrorLog_Click(object sender, EventArgs e)
        {
            AppManager.ShowLog(false, VisualElementLocation.main);
        }

        void MenuDataConnectorsSetup_Click(object sender, EventArgs e)
        {
            AppManager.EditUserProprtiesOfDataConnectors();
        }

        void MenuChangeColors_Click(object sender, EventArgs e)
        {
            // Only the WinForms visual manager offers style editing. Other implementations do
            // nothing here.
            VisualComponentManagerWinForms manager = AppManager.VisualComponentsManager as VisualComponentManagerWinForms;
            if (manager != null)
            {
                manager.EditVisualStyle();
            }
        }

        void MenuServiceSetup_Click(object sender, EventArgs e)
        {
            AppManager.EditUserPropertiesOfServices();
        }

        void MenuExecuteSQL_Click(object sender, EventArgs e)
        {
            IDataConnector connection;
            // Opens the SQL editor with empty text for a connector the user picks. Cancelling the
            // pick does nothing.
            if (AppManager.SelectDatabaseConnector(out connection) == true)
            {
                AppManager.VisualComponentsManager.ShowEditorSQL(connection, string.Empty);
            }
        }

        void MenuSaveConfigLocalCopy_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog file = new SaveFileDialog())
            {
                file.Filter = "Файл конфигурации|*.gcfg";
                file.DefaultExt = ".gcfg";

                if (file.ShowDialog() == DialogResult.OK)
                {
                    // Exports the current configuration data set, copies it, serializes the copy
                    // to bytes and writes them to the chosen .gcfg file.
                    byte[] data = GingerCore.DataUtils.GetDataSetBinary(
                        GingerCore.DataUtils.CopyDataSet(AppManager.ConfigManager.ExportConfigDataSet()));

                    System.IO.File.WriteAllBytes(file.FileName, data);
                }
            }
        }

        void MenuUpdateFromFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog file = new OpenFileDialog())
            {
                file.Filter = "ZIP Archive|*.zip";
                if (file.ShowDialog() == DialogResult.OK)
                {
                    // Applies an update from the chosen ZIP through an UpdateZipManager bound to
                    // the app manager.
                    UpdateZipManager manager = new UpdateZipManager();
                    manager.SetAppManager(_appManager, null);
                    manager.UpdateFromFile(file.FileName);
                }
            }
        }

        /// <summary>
        /// Applies the picked font to the form and its three strips, keeps the window within the
        /// primary screen, and stores the font for this configuration.
        /// </summary>
        void MenuFont_Click(object sender, EventArgs e)
        {
            using (FontDialog font = new FontDialog())
            {
                font.Font = this.Font;
                if (font.ShowDialog() == DialogResult.OK)
                {
                    this.Font = font.Font;
                    this.toolStrip1.Font = this.Font;
                    this.menuStrip1.Font = this.Font;
                    this.statusStrip1.Font = this.Font;

                    SetSizeAllVisible();
                    SaveFontSettings();
                }
            }
        }

        /// <summary>
        /// Clamps the form to the primary screen. On a 1920-wide screen, a 2100-wide form becomes
        /// 1920 wide and moves to the screen's left edge; height works the same way with the top
        /// edge.
        /// </summary>
        void SetSizeAllVisible()
        {
            if (this.Width > Screen.PrimaryScreen.Bounds.Width)
            {
                this.Width = Screen.PrimaryScreen.Bounds.Width;
                this.Left = Screen.PrimaryScreen.Bounds.Left;
            }
            if (this.Height > Screen.PrimaryScreen.Bounds.Height)
            {
                this.Height = Screen.PrimaryScreen.Bounds.Height;
                this.Top = Screen.PrimaryScreen.Bounds.Top;
            }
        }

        void SaveFontSettings()
        {
            AppManager.Settings.SaveStringProperty(AppManager.ConfigManager.ConfigurationID, FONT_NAME_KEY, this.Font.Name);
            AppManager.Settings.SaveFloatProperty(AppManager.ConfigManager.ConfigurationID, FONT_SIZE_KEY, this.Font.Size);
        }

        void LoadFontSettings()
        {
            // Reads the stored font, defaulting to the current one.
            string family = AppManager.Settings.ReadStringProperty(AppManager.ConfigManager.ConfigurationID, FONT_NAME_KEY, this.Font.Name);
            float size = AppManager.Settings.ReadFloatProperty(AppManager.ConfigManager.ConfigurationID, FONT_SIZE_KEY, this.Font.Size);
            // The finally block copies the form font to the strips even if creating the font
            // throws, but that exception still propagates.
            try
            {
                this.Font = new Font(family, size);
            }
            finally
            {
                this.toolStrip1.Font = this.Font;
                this.menuStrip1.Font = this.Font;
                this.statusStrip1.Font = this.Font;
            }
        }

        /// <summary>
        /// Settings keys for the docking splitter distances, stored per configuration.
        /// </summary>
        static string DISTANCE_LEFT_KEY = "DistanceLeft";
        static string DISTANCE_RIGHT_KEY = "DistanceRight";
        static string DISTANCE_BOTTOM_KEY = "DistanceBottom";

        /// <summary>
        /// Saved on close and read back in SetAppManager, with 0 as the default for missing values.
        /// </summary>
        void SaveDistances()
        {
            AppManager.Settings.SaveIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_LEFT_KEY, tabsContainer1.GetDistanceLeft());
            AppManager.Settings.SaveIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_RIGHT_KEY, tabsContainer1.GetDistanceRight());
            AppManager.Settings.SaveIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_BOTTOM_KEY, tabsContainer1.GetDistanceBottom());
        }

        void LoadDistances()
        {
            tabsContainer1.SetDistanceLeft(AppManager.Settings.ReadIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_LEFT_KEY, 0));
            tabsContainer1.SetDistanceRight(AppManager.Settings.ReadIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_RIGHT_KEY, 0));
            tabsContainer1.SetDistanceBottom(AppManager.Settings.ReadIntegerProperty(AppManager.ConfigManager.ConfigurationID, DISTANCE_BOTTOM_KEY, 0));
        }

        void MenuCheckUpdate_Click(object sender, EventArgs e)
        {
            // Only an updater address starting with "FTP", in any case, triggers download and
            // update. Other addresses do nothing here.
            if (_appManager.ConfigManager.UpdaterAdress.StartsWith("FTP", StringComparison.CurrentCultureIgnoreCase))
            {
                UpdateZipManager manager = new UpdateZipManager();
                manager.SetAppManager(_appManager, null);
                manager.CheckDownloadAndUpdate();
            }
        }

        void MenuOpenHomePath_Click(object sender, EventArgs e)
        {
            ShellUtils.OpenFile(_appManager.HomePath);
        }

        void MenuAbout_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Application.ProductName + " " + Application.ProductVersion, WeldaRel.Properties.Resources.strAboutProgram, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion
        #endregion

        #region IVisualMainObject

        /// <summary>
        /// The getter returns the field. The setter runs the full SetAppManager setup, so assigning
        /// this property is what initialises the form.
        /// </summary>
        public GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
            set
            {
                SetAppManager(value);
            }
        }

        /// <summary>
        /// Returns the controls owned by one docking area.
        /// </summary>
        public Control[] GetControls(MainFormPanels location)
        {
            if (location == MainFormPanels.left)
            {
                return tabsContainer1.ContainerLeft.GetOwnedControls();
            }
            else if (location == MainFormPanels.right)
            {
                return tabsContainer1.ContainerRight.GetOwnedControls();
            }
            else if (location == MainFormPanels.bottom)
            {
                return tabsContainer1.ContainerBottom.GetOwnedControls();
            }
            else if (location == MainFormPanels.main)
            {
                return tabsContainer1.ContainerMain.GetOwnedControls();
            }
            else
            {
                List<Control> controls = new List<Control>();
                controls.AddRange(tabsContainer1.ContainerLeft.GetOwnedControls());
                controls.AddRange(tabsContainer1.ContainerRight.GetOwnedControls());
                controls.AddRange(tabsContainer1.ContainerBottom.GetOwnedControls());
                controls.AddRange(tabsContainer1.ContainerMain.GetOwnedControls());
                return controls.ToArray();
            }

        }

        /// <summary>
        /// Exact-type search in the main area. Returns the first match, or null.
        /// </summary>
        public Control FindControlMain(Type controlType, GingerContext propertiesContext)
        {
            return FindControl(tabsContainer1.ContainerMain, controlType, propertiesContext);
        }

        /// <summary>
        /// Unlike FindControlMain, subclasses and implementers count as matches here.
        /// </summary>
        public Control[] GetControlsOfType(VisualElementLocation location, Type controlType, GingerContext propertiesContext)
        {
            return SelectControls(GetContainerByLocation(location), controlType, propertiesContext, true);
        }

        /// <summary>
        /// Filters a container's owned controls by type and, when a context is given, by property
        /// values through PropertiesMatch. Interfaces always match by inheritance; a class type
        /// matches exactly unless subClassAlso is true. A null context accepts every type match.
        /// </summary>
        Control[] SelectControls(BitButtonTabContainer container, Type controlType, GingerContext propertiesContext, bool subClassAlso = false)
        {
            Control[] controls = container.GetOwnedControls();

            List<Control> toReturn = new List<Control>();

            for (int i = 0; i < controls.Length; i++)
            {
                if (subClassAlso == true || controlType.IsInterface == true) //for interfaces always try subclass!
                {
                    if (GingerCore.ReflectionUtils.IsTypeOrSubClass(controls[i].GetType(), controlType))
                    {
                        if (propertiesContext == null)
                        {
                            toReturn.Add(controls[i]);
                        }
                        else if (GingerCore.ReflectionUtils.PropertiesMatch(controls[i], propertiesContext))
                        {
                            toReturn.Add(controls[i]);
                        }

                    }
                }
                else
                {
                    if (controls[i].GetType().Equals(controlType))
                    {
                        if (propertiesContext == null)
                        {
                            toReturn.Add(controls[i]);
                        }
                        else if (GingerCore.ReflectionUtils.PropertiesMatch(controls[i], propertiesContext))
                        {
                            toReturn.Add(controls[i]);
                        }
                    }
                }
            }
            return toReturn.ToArray();
        }

        public Control[] SelectControls(VisualElementLocation location, Type controlType, GingerContext propertiesContext, bool subClassAlso = false)
        {
            return SelectControls(GetContainerByLocation(location), controlType, propertiesContext, subClassAlso);
        }

        /// <summary>
        /// Returns the first match in the container's owned order, or null when none match.
        /// </summary>
        Control FindControl(BitButtonTabContainer container, Type controlType, GingerContext propertiesContext, bool subClassAlso = false)
        {
            Control[] all = SelectControls(container, controlType, propertiesContext, subClassAlso);
            if (all.Length == 0)
            {
                return null;
            }
            return all[0];
        }

        public Control FindControl(VisualElementLocation location, Type controlType, GingerContext propertiesContext, bool subClassAlso = false)
        {
            BitButtonTabContainer container = GetContainerByLocation(location);
            // Returns null for locations with no docking area, before any search.
            if (container == null)
            {
                return null;
            }

            return FindControl(container, controlType, propertiesContext, subClassAlso);
        }

        /// <summary>
        /// Gives the hosted control of the selected tab. Returns null when the location has no area
        /// or no tab is selected.
        /// </summary>
        public Control GetActiveControl(VisualElementLocation location)
        {
            BitButtonTabContainer container = GetContainerByLocation(location);
            if (container == null || container.SelectedTab == null)
            {
                return null;
            }

            return container.SelectedTab.HostedControl;
        }

        private void GingerMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In develop mode with unsaved configuration changes, Cancel keeps the form open, Yes
            // saves first, and No closes without saving.
            if (_appManager.DevelopeMode && _appManager.ConfigDeveloper.ConfigDataSet.HasChanges())
            {
                DialogResult result = MessageBox.Show("Сохранить конфигурацию?", WeldaRel.Properties.Resources.strConfirmRequied, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    if (result == DialogResult.Yes)
                    {
                        _configVisualManager.SaveConfigDataSet();
                    }
                }
            }

            // SilenceExit skips the exit confirmation. Otherwise any answer but Yes keeps the form
            // open.
            if (!_appManager.SilenceExit && MessageBox.Show("Завершить работу?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            // Runs end logic, then stores splitter distances and window placement in the settings
            // data set before writing it to Settings.xml in the home path. A write error is shown
            // but does not stop the form from closing.
            if (_appManager != null)
            {
                _appManager.ExecuteEnd();
                SaveDistances();
                string path = System.IO.Path.Combine(_appManager.HomePath, "Settings.xml");
                AppUtils.FormSettingSave(this, _appManager.Settings);
                try
                {
                    _appManager.Settings.DataSet.WriteXml(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        #endregion

        #region IGingerMainForm

        /// <summary>
        /// Maps the four docking locations to their tab containers. Any other location, such as the
        /// info location used for helpers, yields null.
        /// </summary>
        BitButtonTabContainer GetContainerByLocation(VisualElementLocation location)
        {
            BitButtonTabContainer container;

            if (location == VisualElementLocation.left)
            {
                container = tabsContainer1.ContainerLeft;
            }
            else if (location == VisualElementLocation.right)
            {
                container = tabsContainer1.ContainerRight;
            }
            else if (location == VisualElementLocation.bottom)
            {
                container = tabsContainer1.ContainerBottom;
            }
            else if (location == VisualElementLocation.main)
            {
                container = tabsContainer1.ContainerMain;
            }
            else
            {
                return null;
            }

            return container;
        }

        /// <summary>
        /// With MainFormPanels.all, the search order is main, left, bottom, right. The first
        /// container holding a match shows it, and its ShowControl result is returned; no match
        /// anywhere returns false.
        /// </summary>
        public bool ActivateControl(MainFormPanels location, Type controlType, GingerContext propertiesContext)
        {
            Control c = null;

            BitButtonTabContainer container = null;

            if (location == MainFormPanels.main)
            {
                c = FindControl(tabsContainer1.ContainerMain, controlType, propertiesContext);
                container = tabsContainer1.ContainerMain;
            }
            else
            {
                if (location == MainFormPanels.left)
                {
                    c = FindControl(tabsContainer1.ContainerLeft, controlType, propertiesContext);
                    container = tabsContainer1.ContainerLeft;
                }
                else
                    if (location == MainFormPanels.right)
                    {
                        c = FindControl(tabsContainer1.ContainerRight, controlType, propertiesContext);
                        container = tabsContainer1.ContainerRight;
                    }
                    else
                        if (location == MainFormPanels.bottom)
                        {
                            c = FindControl(tabsContainer1.ContainerBottom, controlType, propertiesContext);
                            container = tabsContainer1.ContainerBottom;
                        }
                        else
                            if (location == MainFormPanels.all)
                            {
                                c = FindControl(tabsContainer1.ContainerMain, controlType, propertiesContext);
                                container = tabsContainer1.ContainerMain;

                                if (c == null)
                                {
                                    c = FindControl(tabsContainer1.ContainerLeft, controlType, propertiesContext);
                                    container = tabsContainer1.ContainerLeft;
                                }
                                if (c == null)
                                {
                                    c = FindControl(tabsContainer1.ContainerBottom, controlType, propertiesContext);
                                    container = tabsContainer1.ContainerBottom;
                                }
                                if (c == null)
                                {
                                    c = FindControl(tabsContainer1.ContainerRight, controlType, propertiesContext);
                                    container = tabsContainer1.ContainerRight;
                                }

                            }
            }
            if (c == null)
            {
                return false;
            }
            return container.ShowControl(c);
        }

        public bool ActivateControlMain(Type controlType, GingerContext propertiesContext)
        {
            Control c = FindControlMain(controlType, propertiesContext);
            if (c == null)
            {
                return false;
            }
            // Returns the main container's own ShowControl result.
            return tabsContainer1.ContainerMain.ShowControl(c);
        }

        public bool ActivateControl(GingerCore.VisualElementLocation location, Type controlType, GingerContext propertiesContext, bool subClassesAlsoSearch = false)
        {
            Control c = null;
            BitButtonTabContainer container = GetContainerByLocation(location);
            if (container == null)
            {
                return false;
            }
            c = FindControl(container, controlType, propertiesContext, subClassesAlsoSearch);
            if (c == null)
            {
                return false;
            }
            // Reports true once a match is found and shown, without checking ShowControl's result.
            container.ShowControl(c);
            return true;
        }

        public bool ActivateControl(GingerCore.IVisualGingerElement element)
        {
            if (element is Control)
            {
                ActivateControl((Control)element);
            }

            return false;
        }

        #region Activate

        /// <summary>
        /// Tries main, right, left and bottom in turn and stops at the first area whose ShowControl
        /// accepts the control. Returns false if none does.
        /// </summary>
        public bool ActivateControl(Control c)
        {
            if (tabsContainer1.ContainerMain.ShowControl(c))
            {
                return true;
            }
            if (tabsContainer1.ContainerRight.ShowControl(c))
            {
                return true;
            }
            if (tabsContainer1.ContainerLeft.ShowControl(c))
            {
                return true;
            }
            if (tabsContainer1.ContainerBottom.ShowControl(c))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// These area-specific variants ignore whether ShowControl found the control.
        /// </summary>
        public void ActivateControlMain(Control c)
        {
            tabsContainer1.ContainerMain.ShowControl(c);
        }
        
        public void ActivateControlRight(Control c)
        {
            tabsContainer1.ContainerRight.ShowControl(c);
        }

        public void ActivateControlLeft(Control c)
        {
            tabsContainer1.ContainerLeft.ShowControl(c);
        }

        public void ActivateControlBottom(Control c)
        {
            tabsContainer1.ContainerBottom.ShowControl(c);
        }
        #endregion

        #region Add
        /// <summary>
        /// Put control on Main Container
        /// </summary>
        /// <param name="control">Control to put on the form</param>
        /// <param name="caption">Label for the new tab</param>
        /// <param name="img">Image for the new tab</param>
        /// <param name="allowClose">Switch that defines if the new tab can be closed</param>
        public void ShowControlMain(Control control, string caption, Image img, bool allowClose)
        {
            tabsContainer1.AddControl(control, DMDockDirection.main, caption, img, allowClose);
        }

        /// <summary>
        /// Put control on Left Container
        /// </summary>
        /// <param name="control">Control to put on the form</param>
        /// <param name="caption">Label for the new tab</param>
        /// <param name="img">Image for the new tab</param>
        /// <param name="allowClose">Switch that defines if the new tab can be closed</param>
        public void ShowControlLeft(Control control, string caption, Image img, bool allowClose)
        {
            tabsContainer1.AddControl(control, DMDockDirection.left, caption, img, allowClose);
        }
        /// <summary>
        /// Put control on Bottom Container
        /// </summary>
        /// <param name="control">Control to put on the form</param>
        /// <param name="caption">Label for the new tab</param>
        /// <param name="img">Image for the new tab</param>
        /// <param name="allowClose">Switch that defines if the new tab can be closed</param>
        public void ShowControlBottom(Control control, string caption, Image img, bool allowClose)
        {
            tabsContainer1.AddControl(control, DMDockDirection.bottom, caption, img, allowClose);
        }
        /// <summary>
        /// Put control on Right Container
        /// </summary>
        /// <param name="control">Control to put on the form</param>
        /// <param name="caption">Label for the new tab</param>
        /// <param name="img">Image for the new tab</param>
        /// <param name="allowClose">Switch that defines if the new tab can be closed</param>
        public void ShowControlRight(Control control, string caption, Image img, bool allowClose)
        {
            tabsContainer1.AddControl(control, DMDockDirection.right, caption, img, allowClose);
        }
        #endregion

        public void CloseControl(Control c)
        {
            // Removes the control's tab. The menu access editor's apply and cancel handlers use
            // it.
            tabsContainer1.DeleteControl(c);
        }

        /// <summary>
        /// Exposes the strip that holds the configured quick buttons and the develop save button,
        /// so other code can add to it.
        /// </summary>
        public ToolStrip QuickButtonsToolStrip
        {
            get
            {
                return toolStrip1;
            }
        }
        #endregion
        #region Events Containers
        /// <summary>
        /// Refreshes the hosted control when its tab is selected, if it implements
        /// IVisualGingerTabElement.
        /// </summary>
        private void virtualTabsContainerMain_TabSelected(object sender, VirtualButtonTabEventArgs e)
        {
            VirtualTabsContainer container = sender as VirtualTabsContainer;
            Control hostedControl = container.GetOwnedControl(e.Tab);
            if (GingerCore.ReflectionUtils.InterfaceImplemented(hostedControl.GetType(), typeof(IVisualGingerTabElement)))
            {
                ((IVisualGingerTabElement)hostedControl).RefreshView();
            }
        }

        private void tabsContainer1_TabClosing(object sender, ControlResultEventArgs e)
        {
            // Tab elements can veto closing through AllowCloseNow, and other controls always
            // close. Release runs only after closing is allowed.
            if (GingerCore.ReflectionUtils.InterfaceImplemented(e.Control.GetType(), typeof(IVisualGingerTabElement)))
            {
                e.Result = ((IVisualGingerTabElement)e.Control).AllowCloseNow();
            }
            else
            {
                e.Result = true;
            }
            if (e.Result != true)
            {
                return;
            }

            if (GingerCore.ReflectionUtils.InterfaceImplemented(e.Control.GetType(), typeof(IVisualGingerElement)))
            {
                ((IGingerElement)e.Control).Release();
            }
        }

        private void tabsContainer1_TabActivating(object sender, ControlResultEventArgs e)
        {
            Control hostedControl = e.Control;
            // Refreshes tab elements each time their tab is activated, so they show current data.
            if (GingerCore.ReflectionUtils.InterfaceImplemented(hostedControl.GetType(), typeof(IVisualGingerTabElement)))
            {
                ((IVisualGingerTabElement)hostedControl).RefreshView();
            }
        }
        #endregion

        private void openLastSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reopens the helpers from the last-used ID list, skipping IDs that no longer resolve.
            int[] lastIds = AppManager.Helpers.GetLastIDs();
            foreach (int id in lastIds)
            {
                IHelper helper = AppManager.Helpers.GetHelper(id);
                if (helper != null)
                {
                    AppManager.VisualComponentsManager.ShowHelper(helper, VisualElementLocation.info);
                }
            }
        }

        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AppManager.Helpers.CloseAllHelpers();
        }

        private void connextAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enables every helper. The disconnect handler below passes false instead.
            AppManager.Helpers.SetAllHelpersEnableValue(true);
        }

        private void disconnectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AppManager.Helpers.SetAllHelpersEnableValue(false);
        }
    }
}
