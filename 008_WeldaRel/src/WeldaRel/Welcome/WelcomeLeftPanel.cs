/*
 * Builds the left-hand navigation column of the welcome screen. SetApp shows the configuration
 * name and fills a one-column table with one flat button per top-level menu item, and each button
 * keeps its ConfigMenuItem in Tag. The field _selectedButton records which button is highlighted.
 * Btn_Click, SetSelectedConfigMenu and the name label's click each change it and repaint every
 * button through InvalidateButtons. They then raise OnMenuClick for a menu item, or
 * OnConfigNameClick when nothing is selected. SetSelectedConfigMenu searches only the buttons now
 * in the table, so SetApp must run before a selection can be restored.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel.Welcome
{

    public partial class WelcomeLeftPanel : UserControl
    {
        /// <summary>
        /// SetColorButtons reads ColorLabel, ColorHover and ColorBorder. Changing one of them does
        /// not repaint existing buttons until the next InvalidateButtons call.
        /// </summary>
        public Color ColorLabel { get; set; } = System.Drawing.SystemColors.ControlText;
        public Color ColorButton { get; set; } = System.Drawing.SystemColors.ButtonFace;
        public Color ColorHover { get; set; } = System.Drawing.SystemColors.ButtonHighlight;
        public Color ColorBorder { get; set; } = System.Drawing.SystemColors.ButtonShadow;

        public WelcomeLeftPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Paints one button by whether it is the current selection. The selected button keeps the
        /// hover colour as its background in every mouse state, so it stays highlighted. The others
        /// use the panel's own BackColor and show the border colour only while pressed.
        /// </summary>
        void SetColorButtons(Button btn)
        {
            btn.FlatAppearance.BorderColor = ColorBorder;

            // When _selectedButton is null, Equals returns false, so with nothing selected every
            // button takes the unselected style.
            if (btn.Equals(_selectedButton))
            {
                btn.ForeColor = ColorLabel;
                btn.BackColor = ColorHover;
                btn.FlatAppearance.MouseOverBackColor = ColorHover;
                btn.FlatAppearance.MouseDownBackColor = ColorHover;
            }
            else
            {
                btn.ForeColor = ColorLabel;
                btn.BackColor = this.BackColor;
                btn.FlatAppearance.MouseOverBackColor = ColorHover;
                btn.FlatAppearance.MouseDownBackColor = ColorBorder;
            }
        }

        void InvalidateButtons()
        {
            // Every child of the table is cast to Button. The table must therefore hold only
            // buttons, or this loop throws InvalidCastException.
            foreach (Button btn in tableLayoutPanel1.Controls)
            {
                SetColorButtons(btn);
            }
        }

        /// <summary>
        /// Rebuilds the buttons from scratch and clears the selection first. A caller that wants to
        /// keep the selection must read it before this call and restore it afterwards, as
        /// ResetItems in WelcomeMenuComponent does.
        /// </summary>
        void SetMenuItems(ConfigMenuItem[] items)
        {
            _selectedButton = null;
            // New buttons get a font two points larger than the panel's font, the same rule the
            // FontChanged handler applies later.
            Font fontForCaption = new Font(this.Font.FontFamily, this.Font.Size + 2);

            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowCount = items.Length;
            for (int i = 0; i < items.Length; i++)
            {
                Button itemButton = new Button();
                itemButton.Font = fontForCaption;
                itemButton.Text = items[i].DisplayName;
                // The image is looked up by the item's big-image ID in its own ConfigManager's
                // resources. When no image is found, the button shows text only.
                ConfigImageResource image = items[i].ConfigManager.ImageResources.Find(items[i].ConfigBigImageID);
                if (image != null)
                {
                    itemButton.Image = VisualComponentManagerWinForms.GetImage(image);
                }
                itemButton.TextAlign = ContentAlignment.MiddleLeft;
                itemButton.ImageAlign = ContentAlignment.MiddleLeft;
                itemButton.TextImageRelation = TextImageRelation.ImageBeforeText;

                itemButton.FlatStyle = FlatStyle.Flat;
                itemButton.FlatAppearance.BorderSize = 1;
                itemButton.Height = 50;
                // GetSelectedConfigMenu, SetSelectedConfigMenu and Btn_Click all read the menu
                // item back from Tag.
                itemButton.Tag = items[i];
                SetColorButtons(itemButton);
                itemButton.Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(itemButton, 0, i);
                itemButton.Click += new EventHandler(Btn_Click);
            }
            // Shrinks the table to the combined preferred height of its rows, so the
            // auto-scrolling parent scrolls only when the buttons overflow it. For example, eight
            // 50-pixel buttons need roughly 400 pixels, which is more than the designer's
            // 333-pixel area.
            tableLayoutPanel1.Height = tableLayoutPanel1.PreferredSize.Height;
        }

        /// <summary>
        /// Returns null when no button is selected, when its Tag is null, or when the Tag is not a
        /// ConfigMenuItem.
        /// </summary>
        ConfigMenuItem GetSelectedConfigMenu()
        {
            if (_selectedButton == null)
            {
                return null;
            }
            if (_selectedButton.Tag == null)
            {
                return null;
            }
            return _selectedButton.Tag as ConfigMenuItem;
        }

        /// <summary>
        /// Restores a selection by matching each button's Tag with Equals. If the item is null or
        /// matches nothing, the selection is cleared and the configuration-name path runs instead.
        /// Either way, the same event as a user click is raised.
        /// </summary>
        internal void SetSelectedConfigMenu(ConfigMenuItem item)
        {
            foreach (Control c in tableLayoutPanel1.Controls)
            {
                if ((c is Button) && (c.Tag.Equals(item)))
                {
                    _selectedButton = c as Button;
                    InvalidateButtons();
                    OnMenuClick?.Invoke(this, new GingerConfigEventArgs(item));
                    return;
                }
            }
            _selectedButton = null;
            InvalidateButtons();
            OnConfigNameClick?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Fills the table with thirteen placeholder buttons, Form1 to Form13, that share one image
        /// and have no Tag. Clicking one raises OnMenuClick with a null item.
        /// </summary>
        public void TestRootMenu(Image img)
        {
            tableLayoutPanel1.RowStyles.Clear();
            tableLayoutPanel1.RowCount = 10;
            for (int i = 1; i < 14; i++)
            {
                Button button = new Button();
                button.Text = "Form" + i;
                button.Image = img;
                button.TextAlign = ContentAlignment.MiddleLeft;
                button.ImageAlign = ContentAlignment.MiddleLeft;
                button.TextImageRelation = TextImageRelation.ImageBeforeText;

                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderSize = 1;
                button.Height = 50;
                SetColorButtons(button);
                button.Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(button, 0, i);//0 is the ColumnIndex, i is the RowIndex
                button.Click += new EventHandler(Btn_Click);
            }
            tableLayoutPanel1.Height = tableLayoutPanel1.PreferredSize.Height;
        }

        /// <summary>
        /// Shows the configuration name and rebuilds the buttons from the Ginger-category menu
        /// query, passing the app's DevelopeMode flag into the query.
        /// </summary>
        public void SetApp(GingerAppManager appManager)
        {
            lblConfigName.Text = appManager.ConfigManager.ConfigurationName;
            SetMenuItems(appManager.ConfigManager.GetMenuItems(GingerCore.GingerObjectCategory.Ginger, 0, true, appManager.DevelopeMode, false));
        }

        public ConfigMenuItem SelectedConfigMenuItem
        {
            get
            {
                return GetSelectedConfigMenu();
            }
        }

        /// <summary>
        /// The highlighted button, or null while the configuration name is the active view. Every
        /// colour choice in SetColorButtons depends on this field.
        /// </summary>
        Button _selectedButton;
        private void Btn_Click(object sender, EventArgs e)
        {
            // The sender's Tag is cast to ConfigItem for the event, so a button without a Tag
            // raises OnMenuClick with a null item.
            _selectedButton = (Button)sender;
            InvalidateButtons();
            OnMenuClick?.Invoke(this, new GingerConfigEventArgs((ConfigItem)_selectedButton.Tag));
        }

        public event EventHandler<GingerConfigEventArgs> OnMenuClick;
        public event EventHandler OnConfigNameClick;

        private void lblConfigName_Click(object sender, EventArgs e)
        {
            _selectedButton = null;
            InvalidateButtons();

            OnConfigNameClick?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Keeps menu buttons two points and the name label four points above the panel font. For
        /// example, a 9-point font gives 11-point buttons and a 13-point label.
        /// </summary>
        private void WelcomeLeftPanel_FontChanged(object sender, EventArgs e)
        {
            foreach (Control c in this.tableLayoutPanel1.Controls)
            {
                c.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size + 2);
            }
            lblConfigName.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size + 4);
        }
    }
}
