/*
 * Fills the right-hand scrolling list of the welcome screen with one full-width row per entry,
 * replacing all earlier rows each time. The three fill methods share the same steps. Each clears
 * controls and row styles, sets the row count, adds each control to column 0 at its row, then
 * sizes the table to its preferred height so the auto-scrolling control scrolls when rows
 * overflow. The owner must set appManager before SetStartupItems or the click handlers run,
 * because they look items up or act through it.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Windows.Forms;

namespace WeldaRel.Welcome
{

    public partial class WelcomeMenuLenta : UserControl
    {
        /// <summary>
        /// WelcomeMenuComponent assigns this field, and SetStartupItems and the click handlers
        /// dereference it.
        /// </summary>
        internal GingerAppManager appManager;

        public WelcomeMenuLenta()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wraps each menu item in a 50-pixel WelcomeMenuItem row. An empty array leaves the table
        /// with zero rows.
        /// </summary>
        public void SetMenuItems(ConfigMenuItem[] items)
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                WelcomeMenuItem item = new WelcomeMenuItem();
                item.MenuItem = items[i];
                item.Height = 50;
                item.Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(item, 0, i);
            }
            tableLayoutPanel1.Height = tableLayoutPanel1.PreferredSize.Height;
        }

        /// <summary>
        /// Places controls the caller has already built. Height is forced to 50 only when the
        /// control's minimum height is 50 or less. A control with a minimum of 80, for example,
        /// keeps its own height.
        /// </summary>
        public void SetMenuControls(Control[] controls)
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = controls.Length;
            for (int i = 0; i < controls.Length; i++)
            {
                if (controls[i].MinimumSize.Height <= 50)
                {
                    controls[i].Height = 50;
                }
                controls[i].Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(controls[i], 0, i);
            }
            tableLayoutPanel1.Height = tableLayoutPanel1.PreferredSize.Height;
        }

        /// <summary>
        /// Each startup item fills the row at its own index. A MENUITEM whose ConfigID exists
        /// becomes a menu row, and the startup item's non-blank Message and Title replace that
        /// row's description and caption. A MENUITEM with an unknown ID, or a CONFIG item, becomes
        /// a message row. An item with any other method adds nothing, so its row stays empty.
        /// </summary>
        public void SetStartupItems(StartupItem[] items)
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                if ((items[i].Method == StartupItemMethod.MENUITEM))
                {
                    if (appManager.ConfigManager.MenuItems.Exists(items[i].ConfigID))
                    {
                        WelcomeMenuItem item = new WelcomeMenuItem();
                        item.MenuItem = appManager.ConfigManager.MenuItems.Find(items[i].ConfigID);
                        if (!string.IsNullOrWhiteSpace(items[i].Message))
                        {
                            item.Description = items[i].Message;
                        }
                        if (!string.IsNullOrWhiteSpace(items[i].Title))
                        {
                            item.Caption = items[i].Title;
                        }
                        AddControl(item, i);
                    }
                    else
                    {
                        WelcomeMessageItem item = new WelcomeMessageItem();
                        item.SetStartupItem(items[i], null);
                        AddControl(item, i);
                    }
                }
                else if (items[i].Method == StartupItemMethod.CONFIG)
                {
                    WelcomeMessageItem item = new WelcomeMessageItem();
                    item.SetStartupItem(items[i], null);
                    AddControl(item, i);
                }
            }
            tableLayoutPanel1.Height = tableLayoutPanel1.PreferredSize.Height;
        }

        /// <summary>
        /// Shared row setup for startup items: a fixed 50-pixel height, docked to fill its cell in
        /// column 0.
        /// </summary>
        private void AddControl(Control c, int rowIndex)
        {
            c.Height = 50;
            c.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(c, 0, rowIndex);
        }

        /// <summary>
        /// The sender must be a WelcomeMenuItem. This opens the clicked item's setup component in
        /// the Operations area.
        /// </summary>
        void Item_SetupMenuItemClick(object sender, EventArgs e)
        {
            ConfigMenuItem menuItem = ((WelcomeMenuItem)(sender)).MenuItem;

            appManager.ShowVisualComponent(menuItem.SetupComponentID, VisualElementLocation.Operations);
        }

        /// <summary>
        /// Opens the help link only when it is not blank, and otherwise ignores the click.
        /// </summary>
        void Item_HelpMenuItemClick(object sender, EventArgs e)
        {
            ConfigMenuItem menuItem = ((WelcomeMenuItem)(sender)).MenuItem;

            if (!string.IsNullOrWhiteSpace(menuItem.HelpLink))
            {
                ShellUtils.OpenFile(menuItem.HelpLink);
            }
        }

        /// <summary>
        /// Runs the clicked item's menu action through the app manager, passing null as the second
        /// argument.
        /// </summary>
        private void Item_MenuItemClick(object sender, EventArgs e)
        {
            appManager.ConfigMenuExec(((WelcomeMenuItem)(sender)).MenuItem, null);
        }
    }
}
