/*
 * Hosts any number of controls as tabs: each control is docked to fill the inner TabPanel and
 * paired with a BitButtonTab in the header strip, and only the selected tab's control is kept
 * visible. Tabs can be closed from a context menu, or undocked into a floating DMForm through the
 * menu, the header's undock button, or by dragging a tab out of the header, which shows a
 * DockPreviewForm shadow that follows the pointer. A tab's control is disposed when the tab is
 * removed, unless HostedControl was cleared first, as the undock and remove paths do. Public
 * events let the owner replace undocking, answer tab closing and follow changes in selection and
 * count.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeldaRel.Properties;
using GingerCore;

#endregion

namespace LanbeVex
{
    public partial class BitButtonTabContainer : UserControl
    {
        /// <summary>
        /// Wires the header strip, header buttons and panel events to the handlers below, then
        /// builds the tab context menu with four items in this order: undock, close, close all
        /// others and save location.
        /// </summary>
        public BitButtonTabContainer()
        {
            InitializeComponent();
            bitButtonTabHeader1.bitButtonTabLenta1.TabSelectedChanged += bitButtonTabLenta1_TabSelectedChanged;
            bitButtonTabHeader1.bitButtonTabLenta1.TabRemoved += bitButtonTabLenta1_TabRemoved;
            bitButtonTabHeader1.OnSelectTabButtonClick += bitButtonTabHeader1_OnSelectTabButtonClick;
            bitButtonTabHeader1.OnUndockButtonClick += bitButtonTabHeader1_OnUndockButtonClick;
            panel1.ControlRemoved += panel1_ControlRemoved;
            panel1.ControlAdded += Panel1_ControlAdded;
            bitButtonTabHeader1.OnTabClosing += bitButtonTabHeader1_OnTabClosing;

            // Every menu handler reads its target tab from contextMenu.Tag and does nothing when
            // the Tag is not a BitButtonTab.
            contextMenu = new ContextMenuStrip();
            bitButtonTabHeader1.bitButtonTabLenta1.ContextTabMenuStrip = contextMenu;
            contextMenu.Opening += contextMenu_Opening;
            menuUndock = new ToolStripMenuItem
                             {
                                 Text = Resources.strTabSeparateWindow
                             };
            menuUndock.Click += menuUndock_Click;
            contextMenu.Items.Add(menuUndock);
            menuClose = new ToolStripMenuItem
                            {
                                Text = Resources.strTabClose
                            };
            menuClose.Click += menuClose_Click;
            contextMenu.Items.Add(menuClose);
            menuCloseAllButNotThis = new ToolStripMenuItem
                                         {
                                             Text =
                                                 Resources.strTabCloseAllExceptThis
                                         };
            menuCloseAllButNotThis.Click += menuCloseAllButNotThis_Click;
            contextMenu.Items.Add(menuCloseAllButNotThis);
            menuSaveLocation = new ToolStripMenuItem
            {
                Text = Resources.strTabSaveLocation
            };
            menuSaveLocation.Click += MenuSaveLocation_Click;
            contextMenu.Items.Add(menuSaveLocation);
        }

        /// <summary>
        /// Saves the window location only when the tab's hosted control implements
        /// IVisualToolWindow; a tab with no control is ignored.
        /// </summary>
        private void MenuSaveLocation_Click(object sender, EventArgs e)
        {
            BitButtonTab tab = contextMenu.Tag as BitButtonTab;
            if (tab == null)
                return;
            if (tab.HostedControl == null)
                return;
            if (tab.HostedControl is IVisualToolWindow)
                ((IVisualToolWindow)tab.HostedControl).SaveLocation();
        }

        /// <summary>
        /// Fires CountChanged for every control added to the panel, including the thumbnail panel
        /// that the select button opens as a tab.
        /// </summary>
        private void Panel1_ControlAdded(object sender, ControlEventArgs e)
        {
            if (CountChanged!=null)
            {
                CountChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Collects the targets first, because closing a tab can change the strip that the loop
        /// indexes; tabs without a close button and the clicked tab itself are never closed.
        /// </summary>
        private void menuCloseAllButNotThis_Click(object sender, EventArgs e)
        {
            var tab = contextMenu.Tag as BitButtonTab;
            if (tab == null)
                return;
            var l = new List<BitButtonTab>();
            for (int i = 0; i < bitButtonTabHeader1.bitButtonTabLenta1.Count; i++)
            {
                if (bitButtonTabHeader1.bitButtonTabLenta1[i].CloseButtonVisible &&
                    bitButtonTabHeader1.bitButtonTabLenta1[i] != tab)
                    l.Add(bitButtonTabHeader1.bitButtonTabLenta1[i]);
            }
            // Closes in reverse order of position; with tabs A, B, C, D and B clicked, the list is
            // A, C, D and is closed D, C, A.
            for (int i = l.Count - 1; i >= 0; i--)
            {
                l[i].RaiseCloseEvent();
            }
            l.Clear();
            // Reselects the kept tab after the others are gone.
            tab.Selected = true;
        }

        private void menuClose_Click(object sender, EventArgs e)
        {
            var tab = contextMenu.Tag as BitButtonTab;
            if (tab == null)
                return;
            tab.RaiseCloseEvent();
        }

        /// <summary>
        /// Undocks the clicked tab into a floating form that takes the screen bounds of the current
        /// body panel.
        /// </summary>
        private void menuUndock_Click(object sender, EventArgs e)
        {
            var tab = contextMenu.Tag as BitButtonTab;
            if (tab == null)
                return;
            raiseUndock(RectangleToScreen(panel1.Bounds), tab);
        }

        /// <summary>
        /// Undock and Close are enabled only for tabs that show a close button, so fixed tabs
        /// cannot be moved out or closed from the menu.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            var tab = contextMenu.Tag as BitButtonTab;
            if (tab == null)
                return;
            menuUndock.Enabled = tab.CloseButtonVisible;
            menuClose.Enabled = tab.CloseButtonVisible;
            // Save location starts disabled and is enabled only when the tab's HorizontalScroll is
            // not null and its hosted control implements IVisualToolWindow.
            menuSaveLocation.Enabled = false;
            if (tab.HorizontalScroll != null && tab.HostedControl is IVisualToolWindow)
                menuSaveLocation.Enabled = true;
        }

        /// <summary>
        /// Passes the closing request on to the owner; with no subscriber, Result is set to true.
        /// </summary>
        private void bitButtonTabHeader1_OnTabClosing(object sender, BitButtnTabAndBoolEventArgs e)
        {
            if (OnTabClosing != null)
                OnTabClosing(this, e);
            else
                e.Result = true;
        }

        #region Private Fields
        /// <summary>
        /// The context menu and its four items, created once in the constructor and shared by all
        /// tabs.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuUndock;
        private ToolStripMenuItem menuClose;
        private ToolStripMenuItem menuCloseAllButNotThis;
        private ToolStripMenuItem menuSaveLocation;

        #endregion Private Fields

        #region Private Methods
        /// <summary>
        /// Removing a control from the panel raises ControlRemovedFromMain with the original
        /// arguments and then CountChanged.
        /// </summary>
        private void panel1_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (ControlRemovedFromMain != null)
                ControlRemovedFromMain(this, e);
            if (CountChanged != null)
                CountChanged(this, new EventArgs());
        }

        /// <summary>
        /// Moves the given tab's control into a new floating DMForm placed at the given screen
        /// bounds, after the owner had a chance to take over through CustomUndocking.
        /// </summary>
        private void raiseUndock(Rectangle bounds, BitButtonTab tab)
        {
            if (CustomUndocking != null)
            {
                // Result starts false; a handler that sets it to true stops the built-in form from
                // being created.
                var e = new BitButtnTabAndBoolEventArgs(tab, false);
                e.Result = false;
                CustomUndocking(this, e);
                if (e.Result)
                    return;
            }

            // The form copies the tab's caption and icon and is owned by the form that contains
            // this container.
            var f = new DMForm
                        {
                            ColorSet = ColorSet,
                            MainForm = FindForm(),
                            StartPosition = FormStartPosition.Manual,
                            Bounds = bounds,
                            HostedControl = tab.HostedControl,
                            Image = tab.Image,
                            Text = tab.Caption
                        };
            // Clearing HostedControl before the tab is closed keeps bitButtonTabLenta1_TabRemoved,
            // which disposes any control still hosted, from disposing the control the form now
            // holds.
            tab.HostedControl = null;

            // The tab is closed before the form is shown, then the moved control is made visible
            // and brought to the front.
            tab.RaiseCloseEvent();
            f.Show();
            f.HostedControl.Visible = true;
            f.HostedControl.BringToFront();
            f.Activate();
        }

        /// <summary>
        /// Same undock path for the selected tab, used by the header's undock button; it does
        /// nothing when no tab is selected.
        /// </summary>
        private void raiseUndock(Rectangle bounds)
        {
            if (SelectedTab == null)
                return;

            if (CustomUndocking != null)
            {
                var e = new BitButtnTabAndBoolEventArgs(SelectedTab, false);
                e.Result = false;
                CustomUndocking(this, e);
                if (e.Result)
                    return;
            }

            // Caption and icon are read from SelectedTab before RaiseCloseEvent, while the tab is
            // still selected.
            var f = new DMForm
                        {
                            ColorSet = ColorSet,
                            MainForm = FindForm(),
                            StartPosition = FormStartPosition.Manual,
                            Bounds = bounds,
                            HostedControl = SelectedTab.HostedControl
                        };
            // Detached before closing for the same disposal reason as in the other overload.
            SelectedTab.HostedControl = null;
            f.Image = SelectedTab.Image;
            f.Text = SelectedTab.Caption;
            f.Show();

            // Here the form is shown first and the tab closed afterwards.
            SelectedTab.RaiseCloseEvent();
            f.Activate();
        }

        private void bitButtonTabHeader1_OnUndockButtonClick(object sender, EventArgs e)
        {
            raiseUndock(RectangleToScreen(panel1.Bounds));
        }

        private void f_DockWant(object sender, EventArgs e)
        {
            var c = sender as DMForm;
            if (c == null)
                return;
            AddControl(c.HostedControl, c.Text, c.Image, true);
            c.Dispose();
        }

        /// <summary>
        /// True from a mouse down on a closeable tab until the button is released or a move arrives
        /// without the left button held.
        /// </summary>
        private bool _isDragged;

        /// <summary>
        /// Either raises SelectButtonClick for a custom handler, or opens a new closeable tab with
        /// a thumbnail for every tab open at that moment.
        /// </summary>
        private void bitButtonTabHeader1_OnSelectTabButtonClick(object sender, EventArgs e)
        {
            // In custom mode no thumbnail panel is built, even when SelectButtonClick has no
            // subscriber.
            if (SelectButtonUseCustomEventHandlerForClick)
            {
                if (SelectButtonClick != null)
                {
                    SelectButtonClick(this, new EventArgs());
                }
                return;
            }

            // The thumbnails flow left to right and scroll when they do not fit.
            var previewPanel = new FlowLayoutPanel
                                   {
                                       AutoScroll = true,
                                       FlowDirection = FlowDirection.LeftToRight,
                                       Dock = DockStyle.Fill
                                   };
            for (int i = 0; i < bitButtonTabHeader1.bitButtonTabLenta1.Count; i++)
            {
                BitButtonTab tab = bitButtonTabHeader1.bitButtonTabLenta1[i];
                Image image = GraphicUtils.GetImageOfControl(tab.HostedControl);
                // Each thumbnail shows an image of the tab's control, its caption and icon, and a
                // 1-based number, so the third tab is labelled "3"; it can be closed only if its
                // tab can.
                var preview = new ImagePreviewCloseable
                                  {
                                      Closeable = tab.CloseButtonVisible,
                                      Image = image,
                                      ColorSet = ColorSet,
                                      Caption = tab.Caption,
                                      IconCaption = (i + 1).ToString(),
                                      IconImage = tab.Image
                                  };
                previewPanel.Controls.Add(preview);
                // The Tag links the thumbnail back to the hosted control, which the click and
                // close handlers use to find the tab.
                preview.Tag = tab.HostedControl;
                preview.Clicked += ctrl_Clicked;
                preview.Closing += ctrl_Closing;
            }
            // The thumbnail panel is added after the loop, so it never shows a thumbnail of
            // itself.
            AddControl(previewPanel, "Открытые вкладки", null, true);
        }

        private void f_Deactivate(object sender, EventArgs e)
        {
            ((Form)sender).Close();
        }

        /// <summary>
        /// Closing a thumbnail deletes and disposes its tab's control, then disposes the thumbnail,
        /// which also removes it from the panel.
        /// </summary>
        private void ctrl_Closing(object sender, EventArgs e)
        {
            var preview = sender as ImagePreviewCloseable;
            Control p = preview.Parent;
            DeleteControl(preview.Tag as Control);
            preview.Dispose();
            // When at most one thumbnail is left, the thumbnail panel's own tab is deleted; with
            // two thumbnails, closing one closes the panel.
            if (p.Controls.Count < 2)
                DeleteControl(p);
        }

        /// <summary>
        /// Selects the tab of the clicked thumbnail, then deletes the thumbnail panel's tab, which
        /// disposes the panel.
        /// </summary>
        private void ctrl_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowControl((sender as ImagePreviewCloseable).Tag as Control);
                DeleteControl((sender as Control).Parent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the removed tab's control if it still has one; paths that move a control
        /// elsewhere clear HostedControl first to avoid this.
        /// </summary>
        private void bitButtonTabLenta1_TabRemoved(object sender, BitButtonTabEventArgs e)
        {
            if (e.Tab.HostedControl != null)
                e.Tab.HostedControl.Dispose();
        }

        /// <summary>
        /// Keeps the body panel in step with the selected tab: the selected tab's control is shown
        /// and every other panel child is hidden.
        /// </summary>
        private void bitButtonTabLenta1_TabSelectedChanged(object sender, BitButtonTabEventArgs e)
        {
            // OnTabSelecting is raised before visibility changes, and its Result is not read
            // afterwards.
            if (OnTabSelecting != null)
                OnTabSelecting(this, new BitButtnTabAndBoolEventArgs(e.Tab));
            // Compares by reference with HostedControl, so a panel child that belongs to no tab is
            // always hidden.
            for (int i = 0; i < panel1.Controls.Count; i++)
            {
                if (panel1.Controls[i] == e.Tab.HostedControl)
                {
                    panel1.Controls[i].Visible = true;
                    // A control implementing IDMUserControl gets focus moved to its chosen first
                    // control, if it returns one.
                    if (ReflectionUtils.InterfaceImplemented(typeof(IDMUserControl), e.Tab.HostedControl))
                    {
                        Control c = ((IDMUserControl)e.Tab.HostedControl).GetFirstFocusControl();
                        if (c != null)
                            c.Focus();
                    }
                    continue;
                }
                panel1.Controls[i].Visible = false;
            }

            if (SelectedTabChanged != null)
                SelectedTabChanged(this, new EventArgs());
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Adds the control to the body panel first, which raises CountChanged, and then adds its
        /// tab to the header.
        /// </summary>
        public void AddControl(Control c, string caption, Image icon, bool allowClose)
        {
            var tab = new BitButtonTab();
            tab.Image = icon;
            tab.Caption = caption;
            tab.CloseButtonVisible = allowClose;
            tab.HostedControl = c;
            // Fill docking lets the control take the whole body panel; controls of tabs that are
            // not selected are hidden on the next selection change.
            c.Dock = DockStyle.Fill;
            panel1.Controls.Add(c);
            bitButtonTabHeader1.AddTab(tab, false);
            // These three handlers implement dragging a tab out of the header to undock it.
            tab.MouseDown += tab_MouseDown;
            tab.MouseMove += tab_MouseMove;
            tab.MouseUp += tab_MouseUp;

            // An IDMUserControl keeps its tab caption in step through DisplayNameChanged.
            if (ReflectionUtils.InterfaceImplemented(typeof(IDMUserControl), c))
                ((IDMUserControl)c).DisplayNameChanged += editor_DisplayNameChanged;
        }

        /// <summary>
        /// Copies the control's new DisplayName into its tab caption and resets the header tips; it
        /// is ignored if the control no longer has a tab.
        /// </summary>
        private void editor_DisplayNameChanged(object sender, EventArgs e)
        {
            BitButtonTab tab = findTabByControl(sender as Control);
            if (tab == null)
                return;
            tab.Caption = ((IDMUserControl)sender).DisplayName;
            bitButtonTabHeader1.ResetTips();
        }


        /// <summary>
        /// The drag shadow, which exists only while a tab is being dragged outside the header area.
        /// </summary>
        private DockPreviewForm _shadowForm;

        /// <summary>
        /// Creates the shadow once per drag, sized to the dragged tab's control converted to screen
        /// coordinates, and records that size as InitialSize.
        /// </summary>
        private void checkShadowForm(BitButtonTab tab)
        {
            if (tab == null)
                return;
            if (_shadowForm != null)
                return;
            _shadowForm = new DockPreviewForm();
            // The location set two lines below replaces the position taken from these bounds.
            _shadowForm.Bounds = RectangleToScreen(tab.HostedControl.Bounds);
            _shadowForm.InitialSize = _shadowForm.Bounds.Size;
            _shadowForm.Location = tab.HostedControl.PointToScreen(SelectedTab.HostedControl.Location);
            _shadowForm.LinkedCaption = tab.Caption;
            _shadowForm.LinkedControl = tab.HostedControl;
            _shadowForm.LinkedImage = tab.Image;
            _shadowForm.Show();
        }

        /// <summary>
        /// True docks the header at the bottom and draws its tabs as buttons; false restores the
        /// top header with normal tabs.
        /// </summary>
        internal void SetTabHeaderBottom(bool value)
        {
            if (value)
            {
                bitButtonTabHeader1.Dock = DockStyle.Bottom;
                bitButtonTabHeader1.TabAsButton = true;
            }
            else
            {
                bitButtonTabHeader1.Dock = DockStyle.Top;
                bitButtonTabHeader1.TabAsButton = false;
            }
        }

        /// <summary>
        /// Ends a drag: closes the shadow and, when the release point is outside the tab, undocks
        /// the tab into a form at the shadow's last bounds.
        /// </summary>
        private void tab_MouseUp(object sender, MouseEventArgs e)
        {
            // Without a shadow nothing happens beyond this point, so a press and release inside
            // the header never undocks.
            if (_shadowForm == null)
                return;
                Rectangle newBounds = RectangleToScreen(panel1.Bounds);
                if (_shadowForm != null)
                {
                    newBounds = _shadowForm.Bounds;
                    // When the shadow reports a dock direction and OnControlUndock has a
                    // subscriber, that event handles the drop instead.
                    if (_shadowForm.DockDirection != DMDockDirection.none)
                    {
                        var ev = OnControlUndock;
                        if (ev != null)
                        {
                            // Clearing the flag before raising stops the built-in undock below
                            // from running as well.
                            _isDragged = false;
                            ev(this, new DMDockPreviewEventArgs(_shadowForm, _shadowForm.Location));
                        }
                    }
                    _shadowForm.Close();
                    _shadowForm = null;
                }
                // The shadow is closed before the undock, so the new form takes its bounds.
                if (_isDragged)
                {
                    var tab = sender as BitButtonTab;
                    if (tab != null)
                    {
                        // The release point is converted from tab coordinates to the strip's
                        // coordinates so that it can be tested against tab.Bounds.
                        var pp = e.Location;
                        pp.X += tab.Left;
                        pp.Y += tab.Top;
                        if (!tab.Bounds.Contains(pp))
                        {
                            raiseUndock(newBounds, tab);
                        }
                    }
                }
            _isDragged = false;
        }

        /// <summary>
        /// While the left button is held during a drag, moves the shadow with the pointer and
        /// raises OnDockPreview; any other button state cancels the drag.
        /// </summary>
        private void tab_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_isDragged)
                {
                    var tab = sender as BitButtonTab;
                    if (tab == null)
                        return;
                    // The shadow appears only once the pointer leaves the header extended 25
                    // pixels downward; for a 30-pixel header at screen y 100, points with y from
                    // 100 to 154 still count as inside.
                    if (_shadowForm == null)
                    {
                        Rectangle headerBounds = RectangleToScreen(bitButtonTabHeader1.Bounds);
                        // The extra height keeps small vertical movements inside the tab row from
                        // starting an undock.
                        headerBounds.Height += 25;
                        if (headerBounds.Contains(tab.PointToScreen(e.Location)))
                            return;
                        checkShadowForm(tab);
                    }
                    // Moves the shadow by the change since the last event; from (10, 5) to (18, 2)
                    // it moves 8 pixels right and 3 pixels up.
                    _shadowForm.Left += e.X - _initDragPosition.X;
                    _shadowForm.Top += e.Y - _initDragPosition.Y;
                    _initDragPosition = e.Location;

                    // The preview event gets the shadow and the pointer position in screen
                    // coordinates.
                    var ev = OnDockPreview;
                    if (ev != null)
                        ev(this,
                            new DMDockPreviewEventArgs(_shadowForm, tab.PointToScreen(e.Location)));
                }
            }
            else
            {
                // A move without the left button ends any drag and closes the shadow.
                _isDragged = false;
                if (_shadowForm != null)
                {
                    _shadowForm.Close();
                    _shadowForm = null;
                }
            }
        }

        /// <summary>
        /// The last pointer position, in the coordinates of the dragged tab, used to work out each
        /// move of the shadow.
        /// </summary>
        private Point _initDragPosition;

        /// <summary>
        /// Starts a drag only on tabs with a close button, remembering where the press happened.
        /// </summary>
        private void tab_MouseDown(object sender, MouseEventArgs e)
        {
            var tab = sender as BitButtonTab;
            if (tab == null)
            {
                _isDragged = false;
                return;
            }
            if (!tab.CloseButtonVisible)
                return;
            _isDragged = true;
            _initDragPosition = e.Location;
        }
        /// <summary>
        /// Detaches the control from its tab and the panel without disposing it; returns false when
        /// no tab hosts the control.
        /// </summary>
        public bool RemoveControl(Control c)
        {
            BitButtonTab t = findTabByControl(c);
            if (t == null)
                return false;
            // Clearing HostedControl first keeps the tab removal handler from disposing the
            // control, so the caller keeps a live control.
            t.HostedControl = null;
            bitButtonTabHeader1.DeleteTab(t);
            panel1.Controls.Remove(c);
            return true;
        }

        /// <summary>
        /// Removes the control's tab and disposes the control; a control with no tab is not
        /// disposed.
        /// </summary>
        public void DeleteControl(Control c)
        {
            if (RemoveControl(c) == true)
                c.Dispose();
        }

        /// <summary>
        /// Selects the tab that hosts the control and returns whether such a tab exists.
        /// </summary>
        public bool ShowControl(Control c)
        {
            BitButtonTab t = findTabByControl(c);
            if (t == null)
                return false;
            bitButtonTabHeader1.bitButtonTabLenta1.SelectedTab = t;
            return true;
        }

        /// <summary>
        /// Для целей когда нужно, имея одно приложение корректно удалить его и закинуть новое.
        /// </summary>
        public void ReplaceControl(Control existControl, Control newControl, string caption, Image icon,
                                   bool allowClose)
        {
            // When the old control has no tab, the new control is simply added as a new tab.
            BitButtonTab t = findTabByControl(existControl);
            if (t == null)
            {
                AddControl(newControl, caption, icon, allowClose);
                return;
            }
            // The existing tab keeps its position and selection and only receives the new control,
            // caption, icon and close setting.
            t.HostedControl = newControl;
            t.Caption = caption;
            t.Image = icon;
            t.AllowClose = allowClose;
            // The new control is visible only if its tab is the selected one, matching what the
            // selection handler does.
            newControl.Visible = t.Selected;
            // Removing the old control raises ControlRemovedFromMain and CountChanged, and adding
            // the new one raises CountChanged again.
            panel1.Controls.Remove(existControl);
            newControl.Dock = DockStyle.Fill;
            panel1.Controls.Add(newControl);

            // The old control is disposed directly, since its tab is kept and no tab removal
            // handler runs.
            existControl.Dispose();
            bitButtonTabHeader1.bitButtonTabLenta1.CheckTabWidth(t);
            bitButtonTabHeader1.ResetTips();
            if (ReflectionUtils.InterfaceImplemented(typeof(IDMUserControl), newControl))
                ((IDMUserControl)newControl).DisplayNameChanged += editor_DisplayNameChanged;
        }

        /// <summary>
        /// Returns a new array of the body panel's current children, which can include the
        /// thumbnail panel; changing the array does not change the container.
        /// </summary>
        public Control[] GetOwnedControls()
        {
            var c = new Control[panel1.Controls.Count];
            if (c.Length == 0)
                return c;
            panel1.Controls.CopyTo(c, 0);
            return c;
        }

        public void SelectOwnedControl(Control c)
        {
        }

        /// <summary>
        /// Linear search returning the first tab whose HostedControl is the same reference; a null
        /// argument matches the first tab with no control.
        /// </summary>
        internal BitButtonTab findTabByControl(Control c)
        {
            for (int i = 0; i < bitButtonTabHeader1.bitButtonTabLenta1.Count; i++)
            {
                if (bitButtonTabHeader1.bitButtonTabLenta1[i].HostedControl == c)
                    return bitButtonTabHeader1.bitButtonTabLenta1[i];
            }
            return null;
        }

        #endregion Public Methods

        #region Public Properties
        /// <summary>
        /// Counts panel children, kept apart from Count, which counts tabs in the header strip.
        /// </summary>
        public int HostedControlsCount
        {
            get { return panel1.Controls.Count; }
        }

        /// <summary>
        /// Number of tabs in the header strip.
        /// </summary>
        public int Count
        {
            get { return bitButtonTabHeader1.bitButtonTabLenta1.Count; }
        }

        public void SelectTab(int index)
        {
            bitButtonTabHeader1.bitButtonTabLenta1[index].Selected = true;
        }

        public void AddLinkedForm(Form f, Control c)
        {
            BitButtonTab tab = findTabByControl(c);
            if (tab == null)
                return;
            tab.AddLinkedForm(f);
        }

        /// <summary>
        /// Moves selection one tab to the right, without wrapping; with four tabs and the last
        /// selected, nothing happens.
        /// </summary>
        public void SelectNext()
        {
            if (SelectedTab == null)
                return;
            int i = bitButtonTabHeader1.bitButtonTabLenta1.Controls.IndexOf(SelectedTab);
            // The index comes from the strip's Controls collection and is used with the strip
            // indexer, so both must list tabs in the same order.
            if (i < 0 || i >= Count - 1)
                return;
            SelectTab(i + 1);
        }

        /// <summary>
        /// Moves selection one tab to the left; at the first tab, or when the selected tab is not
        /// found, nothing happens.
        /// </summary>
        public void SelectPrev()
        {
            if (SelectedTab == null)
                return;
            int i = bitButtonTabHeader1.bitButtonTabLenta1.Controls.IndexOf(SelectedTab);
            if (i < 1)
                return;
            SelectTab(i - 1);
        }

        /// <summary>
        /// Passes through to the header's AllowSelectThumbs.
        /// </summary>
        public bool AllowThumbsSelect
        {
            get { return bitButtonTabHeader1.AllowSelectThumbs; }
            set { bitButtonTabHeader1.AllowSelectThumbs = value; }
        }

        public bool AllowUndock
        {
            get { return bitButtonTabHeader1.AllowUndock; }
            set { bitButtonTabHeader1.AllowUndock = value; }
        }

        public BitButtonTab this[int index]
        {
            get { return bitButtonTabHeader1.bitButtonTabLenta1[index]; }
        }

        public GradientColorSet ColorSet
        {
            get { return bitButtonTabHeader1.ColorSet; }
            set { bitButtonTabHeader1.ColorSet = value; }
        }

        public BitButtonTab SelectedTab
        {
            get { return bitButtonTabHeader1.bitButtonTabLenta1.SelectedTab; }
            set { bitButtonTabHeader1.bitButtonTabLenta1.SelectedTab = value; }
        }

        /// <summary>
        /// Another name for AllowSelectThumbs; setting either property changes both.
        /// </summary>
        public bool SelectButtonVisible
        {
            get { return bitButtonTabHeader1.AllowSelectThumbs; }
            set { bitButtonTabHeader1.AllowSelectThumbs = value; }
        }

        /// <summary>
        /// When true, the select button raises SelectButtonClick instead of opening the thumbnail
        /// panel.
        /// </summary>
        public bool SelectButtonUseCustomEventHandlerForClick { get; set; }
        #endregion Public Properties

        #region Public Events
        /// <summary>
        /// Raised after the body panel has been updated for a new selected tab.
        /// </summary>
        public event EventHandler SelectedTabChanged;
        #pragma warning disable 067
        /// <summary>
        /// A handler that sets Result to true replaces the built-in undock into a DMForm.
        /// </summary>
        public event EventHandler<BitButtnTabAndBoolEventArgs> CustomUndocking;

        public event EventHandler<ControlEventArgs> ControlRemovedFromMain;

        /// <summary>
        /// Receives each closing request from the header, where the handler decides Result.
        /// </summary>
        public event EventHandler<BitButtnTabAndBoolEventArgs> OnTabClosing;
        public event EventHandler<BitButtnTabAndBoolEventArgs> OnTabSelecting;
        /// <summary>
        /// Raised on every drag move once the shadow form exists.
        /// </summary>
        public event EventHandler<DMDockPreviewEventArgs> OnDockPreview;
        /// <summary>
        /// Raised when a drag ends while the shadow reports a dock direction; it then replaces the
        /// built-in undock.
        /// </summary>
        public event EventHandler<DMDockPreviewEventArgs> OnControlUndock;
#pragma warning restore 067
        /// <summary>
        /// Raised whenever a control is added to or removed from the body panel.
        /// </summary>
        public event EventHandler CountChanged;

        public event EventHandler SelectButtonClick;
        #endregion Public Events

        #region Public Methods
        /// <summary>
        /// Returns the header's rectangle in screen coordinates; only its location is converted,
        /// its size is kept.
        /// </summary>
        public Rectangle GetRectangleTitel()
        {
            var rr = bitButtonTabHeader1.Bounds;
            rr.Location = PointToScreen(bitButtonTabHeader1.Location);
            return rr;
        }

        public Rectangle GetRectangleBody()
        {
            var rr = panel1.Bounds;
            rr.Location = PointToScreen(panel1.Location);
            return rr;
        }

        /// <summary>
        /// Shows the given control in a new floating form without adding a tab; the form takes this
        /// container's size, and CenterScreen chooses its position when it is shown.
        /// </summary>
        public DMForm ProduceDockableForm(Control c, string caption, Image image)
        {
            var f = new DMForm
                        {
                            ColorSet = ColorSet,
                            MainForm = FindForm(),
                            StartPosition = FormStartPosition.CenterScreen,
                            Bounds = Bounds,
                            HostedControl = c,
                            Image = image,
                            Text = caption
                        };
            f.Show();
            f.HostedControl.Visible = true;
            f.HostedControl.BringToFront();
            f.Activate();
            return f;
        }

        /// <summary>
        /// Passes the maximum tab width to the header strip.
        /// </summary>
        public void SetTabMaxWidth(int value)
        {
            bitButtonTabHeader1.bitButtonTabLenta1.SetTabMaxWidth(value);
        }

        public int GetTabMaxWidth()
        {
            return bitButtonTabHeader1.bitButtonTabLenta1.GetTabMaxWidth();
        }
        #endregion Public Methods

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
