/*
 * Hosts the welcome screen as a visual component: a left panel of top-level menu items, and on the
 * right a header above a scrollable WelcomeMenuLenta list. SetAppManager must be called first. It
 * stores the app manager and the ConfigGingerComponent, applies the extended config properties to
 * this control, fills the left panel, gives the list the app manager and shows startup items.
 * After that, left-panel events drive the right side. A menu click lists that item's children, and
 * a click on the configuration name runs the start script and returns to the startup items.
 */
using System;
using GingerCore;
using GingerCore.Config;
using WeldaRel.Properties;
using System.Windows.Forms;

namespace WeldaRel.Welcome
{

    public partial class WelcomeMenuComponent : UserControl, IVisualGingerComponent
    {
        /// <summary>
        /// Only SetAppManager sets this field. Caption, ConfigID, GetDescription and GetDisplayName
        /// dereference it.
        /// </summary>
        ConfigGingerComponent _config;

        public WelcomeMenuComponent()
        {
            InitializeComponent();
        }

        bool _closeable;
        /// <summary>
        /// In developer mode the component is always closeable, whatever value was configured.
        /// Otherwise the stored flag decides.
        /// </summary>
        bool GetCloseable()
        {
            if (AppManager.DevelopeMode == true)
            {
                return true;
            }
            else
            {
                return _closeable;
            }
        }

        /// <summary>
        /// The setter stores the raw value, but the getter applies the developer-mode override, so
        /// reading the property back can differ from what was set.
        /// </summary>
        [ConfigurableAttribute]
        public bool Closeable
        {
            get
            {
                return GetCloseable();
            }
            set
            {
                _closeable = value;
            }
        }

        public string Caption
        {
            get
            {
                return _config.DisplayName;
            }
        }

        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }

        public GingerAppManager AppManager { get; private set; }

        public bool AllowCloseNow()
        {
            return Closeable;
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        /// <summary>
        /// Reloads startup items only while no left menu item is selected, so a refresh does not
        /// replace a child-item list the user is viewing.
        /// </summary>
        public void RefreshView()
        {
            if (welcomeLeftPanel1.SelectedConfigMenuItem == null)
            {
                welcomeMenuLenta1.SetStartupItems(AppManager.GetStartupItems());
            }
        }

        public void Release()
        {
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        /// <summary>
        /// Reads the selection before SetApp clears it, rebuilds the left panel, then restores the
        /// selection. Restoring raises a left-panel event, which refills the right side with that
        /// item's children or, when nothing matched, goes through the configuration-name handler.
        /// </summary>
        public void ResetItems()
        {
            ConfigMenuItem selected = welcomeLeftPanel1.SelectedConfigMenuItem;
            welcomeLeftPanel1.SetApp(AppManager);
            welcomeMenuLenta1.appManager = AppManager;
            welcomeLeftPanel1.SetSelectedConfigMenu(selected);
        }

        /// <summary>
        /// Returns false, with the panels unchanged, when the app manager is null or config is not
        /// a ConfigGingerComponent. AppManager is assigned before these checks, so it holds the new
        /// value even when the call fails.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null) return false;

            if (config is ConfigGingerComponent)
            {
                _config = config as ConfigGingerComponent;
            }
            else
            {
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            welcomeLeftPanel1.SetApp(AppManager);

            welcomeMenuLenta1.appManager = AppManager;

            // SetApp has just cleared the left selection, so this check passes and startup items
            // are shown on every successful call.
            if (welcomeLeftPanel1.SelectedConfigMenuItem == null)
            {
                welcomeMenuLenta1.SetStartupItems(AppManager.GetStartupItems());
            }

            return true;
        }

        private void welcomeLeftPanel1_OnMenuClick(object sender, GingerConfigEventArgs e)
        {
            // Fetches the clicked item's children using the developer-mode flag, then copies the
            // item's name, description and image into the header.
            welcomeMenuLenta1.SetMenuItems(AppManager.ConfigManager.GetChildMenuItems((ConfigMenuItem)e.Item, AppManager.DevelopeMode, false));
            lblHead.Text = e.Item.DisplayName;
            lblHeadDescription.Text = e.Item.Description;
            pictureBox1.Image = VisualComponentManagerWinForms.GetImage((ConfigMenuItem)e.Item, true);
        }

        private void welcomeLeftPanel1_OnConfigNameClick(object sender, EventArgs e)
        {
            // When StartScriptID is 0 the handler returns at once. The header and list then keep
            // their current content, although the left panel has already cleared its selection.
            if (AppManager.ConfigManager.StartScriptID == 0) return;
            AppManager.ExecuteScript(AppManager.ConfigManager.StartScriptID, null);
            lblHead.Text = "Рекомендации";
            lblHeadDescription.Text = "Текущая информация от подключенных сервисов и компонентов проверки.";
            pictureBox1.Image = Resources.access__32;
            welcomeMenuLenta1.SetStartupItems(AppManager.GetStartupItems());
        }

        private void WelcomeMenuComponent_VisibleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the header title four points larger than the control's font.
        /// </summary>
        private void WelcomeMenuComponent_FontChanged(object sender, EventArgs e)
        {
            lblHead.Font = new System.Drawing.Font(Font.FontFamily, Font.Size + 4);
        }
    }
}
