/*
 * Shows one configured menu item as a clickable row. Assigning MenuItem fills the caption,
 * description and picture, and shows the setup and help links only when the item has them. A click
 * on the picture or caption runs the item, and the setup link opens its setup component; both go
 * through the app manager reached from the item's config manager, and both do nothing when that
 * chain has a null link. The help link opens the item's HelpLink directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Welcome
{
    /// <summary>
    /// One menu item on the welcome screen: its big image, caption and description. A click on the
    /// caption or image runs the item; the links open its setup component and its help page when
    /// the item has them.
    /// </summary>
    public partial class WelcomeMenuItem : UserControl
    {
        /// <summary>
        /// The item last assigned through MenuItem, or null before any assignment; the click
        /// handlers read it.
        /// </summary>
        private ConfigMenuItem _menuItem;

        public WelcomeMenuItem()
        {
            InitializeComponent();
        }

        public ConfigMenuItem MenuItem
        {
            get { return _menuItem; }
            set
            {
                _menuItem = value;
                // Assigning null stores it but leaves the caption, description, picture and link
                // visibility of the previous item as they were.
                if (_menuItem == null)
                {
                    return;
                }
                Caption = _menuItem.DisplayName;
                Description = _menuItem.Description;
                pictureBox1.Image = LoadImage(_menuItem);
                // A SetupComponentID of 0 means the item has no setup component, so the link stays
                // hidden.
                lnkSetup.Visible = _menuItem.SetupComponentID != 0;
                lnkHelp.Visible = !string.IsNullOrWhiteSpace(_menuItem.HelpLink);
            }
        }

        public string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// Any exception while getting the image is swallowed and null is returned, so the picture
        /// box stays empty and the item is still shown.
        /// </summary>
        private static Image LoadImage(ConfigMenuItem item)
        {
            try
            {
                return VisualComponentManagerWinForms.GetImage(item, true);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when no item is assigned or the item has no config manager; both click
        /// handlers then do nothing.
        /// </summary>
        private GingerAppManager GetAppManager()
        {
            if (_menuItem == null || _menuItem.ConfigManager == null)
            {
                return null;
            }
            return _menuItem.ConfigManager.GetAppManager();
        }

        private void Run_Click(object sender, EventArgs e)
        {
            GingerAppManager appManager = GetAppManager();
            if (appManager != null)
            {
                // Runs the item with no context.
                appManager.ConfigMenuExec(_menuItem, (GingerContext)null);
            }
        }

        private void LnkSetup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GingerAppManager appManager = GetAppManager();
            if (appManager != null)
            {
                appManager.ShowVisualComponent(_menuItem.SetupComponentID, VisualElementLocation.Main);
            }
        }

        private void LnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This link becomes visible only when a MenuItem with a non-blank HelpLink is
            // assigned.
            ShellUtils.OpenFile(_menuItem.HelpLink);
        }
    }
}
