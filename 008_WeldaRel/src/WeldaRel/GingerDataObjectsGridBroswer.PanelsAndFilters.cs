/*
 * Arranges helper controls around the data grid in four docked areas and builds the filter,
 * colour-format, search and configured-menu tools on that layout. The top, left and bottom split
 * panels each hold one control, and the right area holds a stack of tabs. A control that
 * implements IFixedHeightControl or IFixedWidthControl gets a fixed splitter that follows the
 * control's size-change event. Any other control gets a splitter position read from this browser's
 * settings and clamped to its size limits. Filter state comes from Grid.DataList cast to
 * IFilterable, whose change event refreshes the filter button image, and configured menu items are
 * stored in toolbar and context-menu item tags and read back on click to run through
 * AppManager.ConfigMenuExec.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using GingerCore;
using GingerCore.Config;
using System.Drawing;

namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : UserControl, IVisualGingerTabElement, IVisualGingerElement, IGingerElement, IVisualGingerDataBrowser, IHelperSuggestAcceptable, ILocatable
    {
        /// <summary>
        /// Subscribes to the list's filter change once per mapping; the _filterListMapped flag
        /// stops a second subscription, which would run the handler twice per change and need two
        /// unsubscriptions to undo.
        /// </summary>
        private void mapFilterEvents(IFilterable filterList)
        {
            if (_filterListMapped) return;
            filterList.FilteredChange += FilterList_FilteredChange;
            _filterListMapped = true;
        }

        /// <summary>
        /// Unsubscribes from the list that Grid.DataList holds at the moment of the call, so it has
        /// to run before the grid's list is replaced, while the old list is still reachable. The
        /// flag is reset only when the grid and a list exist.
        /// </summary>
        private void dismapFilterEventsIfRequied()
        {
            if (Grid != null && Grid.DataList != null && _filterListMapped)
            {
                // The flag is cleared even when the list is not IFilterable, so a later
                // mapFilterEvents call can subscribe again.
                if (Grid.DataList is IFilterable)
                    ((IFilterable)Grid.DataList).FilteredChange -= FilterList_FilteredChange;
                _filterListMapped = false;
            }
        }

        /// <summary>
        /// This handler and FilterList_FilteredChange both just recompute the filter button image,
        /// so the button shows the current filter state whichever object raised the change.
        /// </summary>
        private void Filter_FilterChanged(object sender, EventArgs e)
        {
            tsbFilter.Image = getFilterButtonImage();
        }

        private void FilterList_FilteredChange(object sender, EventArgs e)
        {
            tsbFilter.Image = getFilterButtonImage();
        }
        /// <summary>
        /// Puts the grid into single-field mode for the collection's main field; when GetMainField
        /// returns null the grid is left unchanged.
        /// </summary>
        protected virtual void DetectSingleField(IGingerDataObjectsCollection list)
        {
            DataField single = list.DataFields.GetMainField();
            if (single == null) return;
            Grid.SetSingleField(single);
        }

        /// <summary>
        /// Rebuilds the drop-down of reference books offered for the collection. The button stays
        /// hidden when the collection does not allow adding, or when no returned ID resolves
        /// through ConfigManager; IDs that do not resolve are skipped. Each item keeps its
        /// ConfigReferenceBook in Tag for SelectableReferenceBookItem_Click.
        /// </summary>
        protected virtual void DetectAcceptableReferenceBooks(IGingerDataObjectsCollection list)
        {
            // Clearing first stops items from an earlier collection from piling up when this runs
            // again for a new list.
            tsbShowAcceptSender.DropDownItems.Clear();
            tsbShowAcceptSender.Visible = false;
            if (!list.AllowAdd) return;

            foreach (int i in list.GetAcceptableReferenceBooksID())
            {
                ConfigReferenceBook confref = AppManager.ConfigManager.ReferenceBooks.Find(i);
                if (confref != null)
                {
                    var btn = tsbShowAcceptSender.DropDownItems.Add(confref.DisplayName);
                    btn.ToolTipText = confref.Description;
                    btn.Tag = confref;
                    btn.Click += SelectableReferenceBookItem_Click;
                }
            }

            tsbShowAcceptSender.Visible = (tsbShowAcceptSender.DropDownItems.Count > 0);
        }

        /// <summary>
        /// Replaces the top panel's content with c. Panel1 is the fixed panel, so resizing the
        /// browser changes only the grid area. A fixed-height control pins the splitter to its
        /// height plus the caption header. Any other control gets the saved height, raised to fit
        /// its minimum, and the user can drag the splitter.
        /// </summary>
        protected void PlaceControlTop(Control c, string caption = null)
        {
            splitContainerTop.IsSplitterFixed = true;
            splitContainerTop.FixedPanel = FixedPanel.Panel1;
            PanelTop.Controls.Clear();

            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IFixedHeightControl)))
            {
                PanelTop.BorderStyle = BorderStyle.Fixed3D;

                c.Dock = DockStyle.Fill;
                PanelTop.Controls.Add(c);

                // Example: FixedHeight 60 and a header of 24 put the splitter at 84, leaving room
                // for the whole control under its caption header. TopControl_FixedHeightChanged
                // reapplies the same formula.
                splitContainerTop.SplitterDistance = ((IFixedHeightControl)c).FixedHeight + panelHeaderTop.Height;

                ((IFixedHeightControl)c).FixedHeightChanged += TopControl_FixedHeightChanged;
            }
            else
            {
                PanelTop.BorderStyle = BorderStyle.None;
                // Falls back to the current splitter distance when no PANEL_TOP_HEIGHT setting
                // exists under this browser's config ID.
                int dist = AppManager.Settings.ReadIntegerProperty(GetConfigID(), PANEL_TOP_HEIGHT, splitContainerTop.SplitterDistance);

                // Example: saved 100, header 24, minimum height 120; 120 > 76, so dist becomes
                // 144.
                if (c.MinimumSize.Height > dist - panelHeaderTop.Height)
                    dist = c.MinimumSize.Height + panelHeaderTop.Height;

                // Panel1MinSize also stops the user from dragging the splitter above the control's
                // minimum height plus the header.
                splitContainerTop.Panel1MinSize = c.MinimumSize.Height + panelHeaderTop.Height;
                splitContainerTop.SplitterDistance = dist;
                splitContainerTop.IsSplitterFixed = false;
                c.Dock = DockStyle.Fill;
                PanelTop.Controls.Add(c);
            }

            // A caption supplied by the control itself wins over the caption argument. The
            // argument is passed through ValueUtils.ValueToString because it may be null.
            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IVisualGingerElement)))
            {
                lblTopCaption.Text = ((IVisualGingerElement)c).Caption;
            }
            else
            {
                lblTopCaption.Text = ValueUtils.ValueToString(caption);
            }
        }

        /// <summary>
        /// Adds c as a new tab and selects it. Unlike the other Place methods it keeps the existing
        /// content, so several tool controls can share the right area as tabs. The tab caption is
        /// the caption argument, else the element's Caption, else the control's Name, else its type
        /// name.
        /// </summary>
        protected void PlaceControlRight(Control c, string caption = null)
        {
            if (c == null) return;

            string usecap;
            if (string.IsNullOrWhiteSpace(caption))
            {
                if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IVisualGingerElement)))
                {
                    usecap = ((IVisualGingerElement)c).Caption;
                }
                else
                {
                    usecap = c.Name ?? c.GetType().Name;
                }
            }
            else
            {
                usecap = caption;
            }


            // When the right area was collapsed, the grid gets two thirds of the width. The
            // division happens first: a width of 901 gives 901 / 3 = 300, times 2 = 600.
            if (splitContainerRight.Panel2Collapsed)
            {
                splitContainerRight.SplitterDistance = splitContainerRight.Width / 3 * 2;
            }

            TabPage tpage = new TabPage(usecap);
            c.Dock = DockStyle.Fill;
            tpage.Controls.Add(c);
            tabControlRight.TabPages.Add(tpage);
            // The new tab is selected and its caption shown before the area is uncollapsed, so the
            // newest control is the one that appears.
            tabControlRight.SelectedTab = tpage;
            lblRightCaption.Text = usecap;
            splitContainerRight.Panel2Collapsed = false;
        }

        /// <summary>
        /// Bottom counterpart of PlaceControlTop with Panel2 fixed, so splitter positions are
        /// measured from the top of the container and the panel height is what remains below.
        /// allowClose only shows or hides the bottom header.
        /// </summary>
        protected void PlaceControlBottom(Control c, bool allowClose = false, int minHeight = 0)
        {
            splitContainerBottom.IsSplitterFixed = true;
            splitContainerBottom.FixedPanel = FixedPanel.Panel2;
            PanelBottom.Controls.Clear();

            panelBottomHeader.Visible = allowClose;

            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IFixedHeightControl)))
            {
                PanelBottom.BorderStyle = BorderStyle.Fixed3D;

                c.Dock = DockStyle.Fill;
                PanelBottom.Controls.Add(c);

                // Example: container height 500 and FixedHeight 80 put the splitter at 415,
                // because the constant 5 is also subtracted. BottomControl_FixedHeightChanged
                // reapplies the same formula.
                splitContainerBottom.SplitterDistance = splitContainerBottom.Height - ((IFixedHeightControl)c).FixedHeight - 5;

                ((IFixedHeightControl)c).FixedHeightChanged += BottomControl_FixedHeightChanged;
            }
            else
            {
                PanelBottom.BorderStyle = BorderStyle.None;
                // The saved PANEL_BOTTOM_TOP_POSITION is a splitter position from the top, not a
                // panel height.
                splitContainerBottom.SplitterDistance = AppManager.Settings.ReadIntegerProperty(GetConfigID(), PANEL_BOTTOM_TOP_POSITION, splitContainerBottom.SplitterDistance);

                // Turns the splitter position into the bottom panel's height. Example: 500 - 380 -
                // 4 (splitter thickness) = 116.
                int dist = splitContainerBottom.Height - splitContainerBottom.SplitterDistance - splitContainerBottom.SplitterRectangle.Height;

                // The clamps run in order: MinimumSize, then minHeight, then MaximumSize, so the
                // maximum wins when they conflict. Example: dist 116, minimum 120, minHeight 150
                // gives 120, then 150, and the splitter moves to Height - 150.
                if (dist < c.MinimumSize.Height)
                {
                    dist = c.MinimumSize.Height;
                    splitContainerBottom.SplitterDistance = splitContainerBottom.Height - dist;
                }

                if (dist < minHeight)
                {
                    dist = minHeight;
                    splitContainerBottom.SplitterDistance = splitContainerBottom.Height - dist;
                }

                if (dist > c.MaximumSize.Height)
                {
                    // A MaximumSize height of 0 means no limit in WinForms, so only a positive
                    // maximum can shrink the panel.
                    if (c.MaximumSize.Height > 0)
                    {
                        dist = c.MaximumSize.Height;
                        splitContainerBottom.SplitterDistance = splitContainerBottom.Height - dist;
                    }
                }

                splitContainerBottom.IsSplitterFixed = false;

                c.Dock = DockStyle.Fill;
                PanelBottom.Controls.Add(c);
            }
        }

        /// <summary>
        /// Left panel counterpart with Panel1 fixed. A fixed-width control pins the splitter to its
        /// FixedWidth and follows FixedWidthChanged. Any other control gets a user-resizable width
        /// of at least 150. allowClose shows or hides btnCloseLeft.
        /// </summary>
        protected void PlaceControlLeft(Control c, string caption = null, bool allowClose = true)
        {
            splitContainerLeft.IsSplitterFixed = true;
            splitContainerLeft.FixedPanel = FixedPanel.Panel1;
            PanelLeft.Controls.Clear();

            if (ReflectionUtils.InterfaceImplemented(c.GetType(), typeof(IFixedWidthControl)))
            {
                PanelLeft.BorderStyle = BorderStyle.Fixed3D;

                c.Dock = DockStyle.Fill;
                PanelLeft.Controls.Add(c);

                splitContainerLeft.SplitterDistance = ((IFixedWidthControl)c).FixedWidth;

                ((IFixedWidthControl)c).FixedWidthChanged += LeftControl_FixedWidthChanged;
            }
            else
            {
                PanelLeft.BorderStyle = BorderStyle.None;
                splitContainerLeft.SplitterDistance = AppManager.Settings.ReadIntegerProperty(GetConfigID(), PANEL_LEFT_WIDTH, splitContainerLeft.SplitterDistance);

                // The splitter ends at this value, not at the one read just above. Its default is
                // 150 and it is raised to 150 when smaller, so a saved 90 gives 150.
                int dist = TryToReadSettingInt(PANEL_LEFT_WIDTH, 150);

                if (dist < 150) dist = 150;

                splitContainerLeft.SplitterDistance = dist;
                splitContainerLeft.IsSplitterFixed = false;

                c.Dock = DockStyle.Fill;
                PanelLeft.Controls.Add(c);
            }

            // A blank or whitespace caption is shown as an empty label.
            if (string.IsNullOrWhiteSpace(caption))
            {
                lblLeftCaption.Text = string.Empty;
            }
            else
            {
                lblLeftCaption.Text = caption;
            }
            btnCloseLeft.Visible = allowClose;
        }

        /// <summary>
        /// Each of these handlers reapplies the formula its Place method used, with the sender cast
        /// back to the fixed-size interface.
        /// </summary>
        private void LeftControl_FixedWidthChanged(object sender, EventArgs e)
        {
            splitContainerLeft.SplitterDistance = ((IFixedWidthControl)sender).FixedWidth;
        }

        private void BottomControl_FixedHeightChanged(object sender, EventArgs e)
        {
            splitContainerBottom.SplitterDistance = splitContainerBottom.Height - ((IFixedHeightControl)sender).FixedHeight - 5;
        }

        private void RightControl_FixedWidthChanged(object sender, EventArgs e)
        {
            // The right area measures from the right edge. Example: width 900 and FixedWidth 250
            // put the splitter at 650.
            splitContainerRight.SplitterDistance = splitContainerRight.Width - ((IFixedWidthControl)sender).FixedWidth;
        }

        private void TopControl_FixedHeightChanged(object sender, EventArgs e)
        {
            splitContainerTop.SplitterDistance = ((IFixedHeightControl)sender).FixedHeight + panelHeaderTop.Height;
        }

        //Controls Management

        private Control GetLeftPanelControl()
        {
            // Returns the panel's first child only while the panel is visible, and null when it is
            // collapsed or empty. The Place methods clear the panel before adding one control, so
            // index 0 is the placed control.
            if (!splitContainerLeft.Panel1Collapsed && PanelLeft.Controls.Count > 0)
                return PanelLeft.Controls[0];

            return null;
        }

        //Right Panel Management

        private TabPage GetRightPanelPageOfControl(Control c)
        {
            // Checks only each page's first control, since PlaceControlRight puts a single control
            // on each page. Returns the first match, or null.
            foreach (TabPage tp in tabControlRight.TabPages)
            {
                if (tp.Controls.Count > 0 && tp.Controls[0].Equals(c))
                {
                    return tp;
                }
            }

            return null;
        }

        private IEnumerable<TabPage> GetRightPanelPagesOfControlType(Type controlType)
        {
            // Matches are copied into a new list so callers can remove pages from TabPages while
            // looping over the result.
            List<TabPage> tpages = new List<TabPage>();

            foreach (TabPage tp in tabControlRight.TabPages)
            {
                // Matches the exact type only, so subclasses are not found; the interface variant
                // below covers those.
                if (tp.Controls.Count > 0 && tp.Controls[0].GetType().Equals(controlType))
                {
                    tpages.Add(tp);
                }
            }

            return tpages;
        }

        private IEnumerable<TabPage> GetRightPanelPagesOfControlWithInterface(Type controlInterface)
        {
            List<TabPage> tpages = new List<TabPage>();

            foreach (TabPage tp in tabControlRight.TabPages)
            {
                if (tp.Controls.Count > 0 && ReflectionUtils.InterfaceImplemented(tp.Controls[0].GetType(), controlInterface))
                {
                    tpages.Add(tp);
                }
            }

            return tpages;
        }

        private void RemoveRightPageControl(Control c)
        {
            // Disposes the page's children, removes the page and collapses the right area when no
            // tabs remain. Nothing happens when c is on no right page.
            TabPage tp = GetRightPanelPageOfControl(c);
            if (tp != null)
            {
                ControlUtils.DisposeChilds(tp);
                tabControlRight.TabPages.Remove(tp);

                splitContainerRight.Panel2Collapsed = (tabControlRight.TabPages.Count == 0);
            }
        }

        private void RemoveRightPagesWithControlType(Type controlType)
        {
            IEnumerable<TabPage> pages = GetRightPanelPagesOfControlType(controlType);

            foreach (TabPage tp in pages)
            {
                ControlUtils.DisposeChilds(tp);
                tabControlRight.TabPages.Remove(tp);
            }

            // Collapses the right area once the last tab is gone; otherwise it stays open showing
            // the remaining tabs.
            splitContainerRight.Panel2Collapsed = (tabControlRight.TabPages.Count == 0);
        }

        private void RemoveRightPagesWithControlInterface(Type controlInterface)
        {
            IEnumerable<TabPage> pages = GetRightPanelPagesOfControlWithInterface(controlInterface);

            foreach (TabPage tp in pages)
            {
                ControlUtils.DisposeChilds(tp);
                tabControlRight.TabPages.Remove(tp);
            }

            splitContainerRight.Panel2Collapsed = (tabControlRight.TabPages.Count == 0);
        }

        /// <summary>
        /// Selects the first tab whose control matches. Interface types match by implementation and
        /// class types by exact type. Returns false when none matches, so callers know they must
        /// create a new control.
        /// </summary>
        private bool RightPanelActivatePage(Type type)
        {
            if (type.IsInterface)
            {
                //find tab with usercontrol implementing interface
                IEnumerable<TabPage> pages = GetRightPanelPagesOfControlWithInterface(type);

                foreach(TabPage tp in pages)
                {
                    tabControlRight.SelectedTab = tp;
                    return true;
                }
            }
            else
            {
                //find tab with control of given type
                IEnumerable<TabPage> pages = GetRightPanelPagesOfControlType(type);

                foreach (TabPage tp in pages)
                {
                    tabControlRight.SelectedTab = tp;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Disposes and removes the page but leaves Panel2Collapsed as it is.
        /// </summary>
        private void RightPanelClosePage(TabPage page)
        {
            if (page == null) return;

            ControlUtils.DisposeChilds(page);
            tabControlRight.TabPages.Remove(page);
        }

        private Control GetBottomPanelControl()
        {
            if (!splitContainerBottom.Panel2Collapsed && PanelBottom.Controls.Count > 0)
                return PanelBottom.Controls[0];

            return null;
        }


        private Control GetTopPanelControl()
        {
            if (!splitContainerTop.Panel1Collapsed && PanelTop.Controls.Count > 0)
                return PanelTop.Controls[0];

            return null;
        }

        //Controls Management

        private void ClosePanelControl(Control c)
        {
            // A left-panel match disposes that panel's content and stops. A matching right tab is
            // closed, and then the bottom and top panels are still checked, each returning after
            // it disposes its own content.
            if (c == null) return;

            if (c.Equals(GetLeftPanelControl()))
            {
                ControlUtils.DisposeChilds(PanelLeft);
                return;
            }

            TabPage tp = GetRightPanelPageOfControl(c);
            if (tp != null)
            {
                RightPanelClosePage(tp);
            }

            if (c.Equals(GetBottomPanelControl()))
            {
                ControlUtils.DisposeChilds(PanelBottom);
                return;
            }

            if (c.Equals(GetTopPanelControl()))
            {
                ControlUtils.DisposeChilds(PanelTop);
                return;
            }
        }

        /// <summary>
        /// The top control is disposed only when it is a filter control of a different type, so a
        /// top control of the requested type survives. All right tabs whose control implements
        /// IVisualGingerElementFilter are removed, whatever their type.
        /// </summary>
        private void closeOtherFilterPanels(Type filterControlType)
        {
            Control c;

            c = GetTopPanelControl();

            if (c != null)
            {
                Type type = c.GetType();
                if (!type.Equals(filterControlType) && ReflectionUtils.InterfaceImplemented(type, typeof(IVisualGingerElementFilter)))
                {
                    ControlUtils.DisposeChilds(PanelTop);
                }
            }

            RemoveRightPagesWithControlInterface(typeof(IVisualGingerElementFilter));
        }

        #region Filter

        protected virtual DataFieldFilterBuilderControl FilterShowTop()
        {
            // Returns null when the list cannot be filtered or has no filter engine. An existing
            // top builder is returned as is, without new handlers.
            IFilterable filterList = Grid.DataList as IFilterable;
            if (filterList == null)
                return null;

            if (filterList.Filter == null)
                return null;

            Control tpc = GetTopPanelControl();
            if (tpc is DataFieldFilterBuilderControl)
                return (tpc as DataFieldFilterBuilderControl);
            closeOtherFilterPanels(typeof(DataFieldFilterBuilderControl));

            DataFieldFilterBuilderControl fltr = new DataFieldFilterBuilderControl();
            // Filter must be a DataFieldsFilterBuilder, or this cast throws InvalidCastException.
            fltr.SetBuilder((GingerCore.Data.DataFieldsFilterBuilder)filterList.Filter);
            // Sizes the builder to the top panel's width minus its horizontal margin, for example
            // 600 - (3 + 3) = 594, before ResetHeight and placement.
            fltr.Width = PanelTop.Width - PanelTop.Margin.Horizontal;
            fltr.ResetHeight();

            PlaceControlTop(fltr, null);

            // Showing the builder switches the list into filtered mode.
            filterList.Filtered = true;

            fltr.ControlRelease += FilterBuilder_Release;
            fltr.SaveFilter += FilterBuilder_SaveFilter;
            fltr.LoadFilterSettings += FilterBuilder_LoadFilterSettings;
            return fltr;
        }

        private DataFieldFilterBuilderVertControl FilterShow()
        {
            //create filter control on right panel
            IEnumerable<TabPage> tps = GetRightPanelPagesOfControlType(typeof(DataFieldFilterBuilderVertControl));
            // Reuses an existing vertical builder tab by selecting it and returning its control;
            // the loop exits on the first page.
            foreach (TabPage tp in tps)
            {
                tabControlRight.SelectedTab = tp;
                return tp.Controls[0] as DataFieldFilterBuilderVertControl;
            }

            return FilterFullControlCreate(Grid.DataList as IFilterable);
        }

        private DataFieldFilterBuilderVertControl FilterFullControlCreate(IFilterable filterList)
        {
            // Clears the competing filter UI first, including every right filter tab, and then
            // adds the builder as a new right tab. Filtering is switched on through the control's
            // own FilterableCollection.
            closeOtherFilterPanels(typeof(DataFieldFilterBuilderVertControl));

            DataFieldFilterBuilderVertControl fltr = new DataFieldFilterBuilderVertControl();
            fltr.DataList = Grid.DataList;
            fltr.Dock = DockStyle.Fill;
            PlaceControlRight(fltr, "Фильтр");

            fltr.FilterableCollection.Filtered = true;
            return fltr;
        }

        private DataFieldFiilterInfoControl FilterInfoControlCreate(IFilterable filterList)
        {
            // Shows a read-only summary of the filter engine at the top. Its edit request opens
            // the full builder on the right, and its clear request empties the filter.
            closeOtherFilterPanels(typeof(DataFieldFiilterInfoControl));
            ControlUtils.DisposeChilds(PanelTop);
            DataFieldFiilterInfoControl fltr = new DataFieldFiilterInfoControl();
            fltr.FilterEngine = filterList.Filter;
            PlaceControlTop(fltr);

            fltr.OnFilterEditRequied += FilterInfo_OnFilterEditRequied;
            fltr.OnFilterClearRequied += FilterInfo_OnFilterClearRequied;

            return fltr;
        }

        private void FilterInfo_OnFilterClearRequied(object sender, EventArgs e)
        {
            DataFieldFiilterInfoControl control = (DataFieldFiilterInfoControl)sender;
            // Clears the filter engine and then disposes the info control, along with anything
            // else in the top panel.
            control.FilterEngine.Clear(false);

            ControlUtils.DisposeChilds(PanelTop);
        }

        private void FilterInfo_OnFilterEditRequied(object sender, EventArgs e)
        {
            FilterShow();
        }

        private Dictionary<string, string> GetSavedFilters()
        {
            // Saved filters are settings properties named "Filter_" plus a filter name under this
            // browser's config ID. Substring(7) removes the seven-character prefix, so
            // "Filter_Active" becomes key "Active".
            Dictionary<string, string> filters = new Dictionary<string, string>();

            foreach (string propName in AppManager.Settings.GetPropertyNames(GingerCore.SettingsManager.SettingPropertyType.PROPERTY, GetConfigID()))
            {
                if (propName.StartsWith("Filter_"))
                {
                    filters.Add(propName.Substring(7), AppManager.Settings.ReadStringProperty(GetConfigID(), propName, string.Empty));
                }
            }

            return filters;
        }

        private void FilterBuilder_LoadFilterSettings(object sender, EventArgs e)
        {
            // Runs the same prefix scan as GetSavedFilters but keeps names only. With none saved
            // it shows a message and returns. Otherwise the chosen filter's string is loaded into
            // the sending builder, which must be a DataFieldFilterBuilderControl.
            string[] propNames = AppManager.Settings.GetPropertyNames(GingerCore.SettingsManager.SettingPropertyType.PROPERTY, GetConfigID());

            List<string> filters = new List<string>();

            foreach (string propName in propNames)
            {
                if (propName.StartsWith("Filter_"))
                {
                    filters.Add(propName.Substring(7));
                }
            }

            if (filters.Count == 0)
            {
                AppManager.SendMessage("Нет сохраненных фильтров", GetCaption());
                return;
            }

            string filterName;
            if (InputUtils.SelectString(filters.ToArray(), "Выберите фильтр", string.Empty, out filterName, null, VisualStyler.TryGetVisualStyler(AppManager)))
            {
                string propName = "Filter_" + filterName;
                string filter = AppManager.Settings.ReadStringProperty(GetConfigID(), propName, string.Empty);
                ((DataFieldFilterBuilderControl)sender).LoadFilter(filter);
            }
        }

        private void FilterBuilder_SaveFilter(object sender, StringEventArgs e)
        {
            // Saves under the same "Filter_" prefix that GetSavedFilters and
            // FilterBuilder_LoadFilterSettings search for.
            string filterName = ("Filter_" + e.Value);
            string filterString = ((DataFieldFilterBuilderControl)sender).Builder.GetSerializeString();
            AppManager.Settings.SaveStringProperty(GetConfigID(), filterName, filterString);
        }

        protected virtual void FilterHide()
        {
            ControlUtils.DisposeChilds(PanelTop);
        }

        /// <summary>
        /// Returns silently when the list cannot be filtered or has no engine. Otherwise it empties
        /// the top panel, places a quick filter line bound to the engine, preselects filterField
        /// when given and switches filtering on.
        /// </summary>
        protected virtual void QuickFilterShow(DataField filterField = null, string quickFilterString = null)
        {
            IFilterable filterList = Grid.DataList as IFilterable;
            if (filterList == null)
                return;

            if (filterList.Filter == null)
                return;
            ControlUtils.DisposeChilds(PanelTop);
            QuickFilterLineControl q = new QuickFilterLineControl();
            q.SetFilterEngine(filterList.Filter);

            if (filterField != null)
            {
                q.SetFilterField(filterField.FieldName);
            }

            PlaceControlTop(q);

            filterList.Filtered = true;

            q.ControlRelease += FilterBuilderQuick_ControlRelease;
            q.OnKeyDownPress += FilterBuilderQuick_OnKeyDown;
        }

        /// <summary>
        /// Like QuickFilterShow, but it can prefill the display string and returns the control. It
        /// does not set Filtered itself.
        /// </summary>
        private QuickFilterLineControl FilterQuickControlCreate(IFilterable filterList, DataField filterField = null, string quickFilterString = null)
        {
            ControlUtils.DisposeChilds(PanelTop);
            QuickFilterLineControl fltr = new QuickFilterLineControl();
            fltr.SetFilterEngine(filterList.Filter);
            if (filterField != null)
            {
                fltr.SetFilterField(filterField.FieldName);
            }
            if (quickFilterString != null)
            {
                fltr.SetFilterDisplayValueString(quickFilterString);
            }

            PlaceControlTop(fltr);

            fltr.ControlRelease += FilterBuilderQuick_ControlRelease;
            fltr.OnKeyDownPress += FilterBuilderQuick_OnKeyDown;
            return fltr;
        }

        /// <summary>
        /// The quick filter's key handler sends input focus back to the grid.
        /// </summary>
        private void FilterBuilderQuick_OnKeyDown(object sender, EventArgs e)
        {
            Grid.Focus();
        }

        #endregion

        #region Color Format

        protected virtual void ColorFormatShow()
        {
            // Acts only when the list supports colour formatting and has a builder. An existing
            // colour-format tab is just selected, so each grid has at most one.
            if (Grid.DataList is IColorFormatEditable)
            {
                if (((IColorFormatEditable)Grid.DataList).ColorFormatBuilder != null)
                {
                    if (RightPanelActivatePage(typeof(DataFieldColorFormatBuilderControl)))
                        return;

                    DataFieldColorFormatBuilderControl fltr = new DataFieldColorFormatBuilderControl();
                    fltr.SetDefaultColors(Grid);
                    fltr.ColorFormatBuilder = ((IColorFormatEditable)Grid.DataList).ColorFormatBuilder;

                    PlaceControlRight(fltr, "Выделить цветом");
                    fltr.BuilderChanged += ColorFormatEditor_ConditionSetChanged;
                }
            }
        }

        #endregion

        #region Locators and Replacers

        protected virtual void FinderShow(string fieldName = null, string pattern = null)
        {
            // When a locator tab already exists it is only selected, so fieldName and pattern
            // apply only to a newly created locator.
            if (RightPanelActivatePage(typeof(DataObjectsLocatorControl)))
                return;

            DataObjectsLocatorControl locator = new DataObjectsLocatorControl();
            locator.SetCollection(Grid.DataList, fieldName, pattern);
            PlaceControlRight(locator, "Поиск");
            locator.LocatingOccured += Locator_LocatingOccured;
            locator.SetFocusToBegin();
        }

        #endregion

        #region Menu Configured

        protected virtual ToolStripDropDownButton AddTopMenu(ConfigMenuItem menu, int index = 0)
        {
            // Returns null without adding anything when a toolbar item is already tagged with an
            // equal menu. TEXT_ONLY shows text, IMAGE_ONLY an image, and any other style both. The
            // menu's children from ConfigManager become drop-down items that run through
            // TopToolMenuItem_Click.
            foreach (ToolStripItem existed in ToolStrip.Items)
            {
                if (menu.Equals(existed.Tag))
                    return null;
            }

            ToolStripDropDownButton tsmenu = new ToolStripDropDownButton(menu.DisplayName, VisualComponentManagerWinForms.GetImage(menu));
            tsmenu.Tag = menu;

            if (menu.QuickButton == QuickButtonStyle.TEXT_ONLY)
            {
                tsmenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            else
            {
                if (menu.QuickButton == QuickButtonStyle.IMAGE_ONLY)
                {
                    tsmenu.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                else
                {
                    tsmenu.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }
            }

            ToolStrip.Items.Insert(index, tsmenu);

            ConfigMenuItem[] items = AppManager.ConfigManager.GetChildMenuItems(menu);
            for (int i = 0; i < items.Length; i++)
            {
                ToolStripItem ritem = tsmenu.DropDownItems.Add(items[i].DisplayName, VisualComponentManagerWinForms.GetImage(items[i]));
                ritem.Tag = items[i];
                ritem.Click += TopToolMenuItem_Click;
            }

            return tsmenu;
        }
        protected virtual ToolStripButton AddTopMenuButton(ConfigMenuItem menu, int index = 0)
        {
            foreach (ToolStripItem existed in ToolStrip.Items)
            {
                if (menu.Equals(existed.Tag))
                    return null;
            }

            // Same duplicate check and display-style rule as AddTopMenu, but it creates a single
            // clickable button. Its Tag is set before the click handler is attached.
            ToolStripButton tsbtn = new ToolStripButton(menu.DisplayName, VisualComponentManagerWinForms.GetImage(menu));
            if (menu.QuickButton == QuickButtonStyle.TEXT_ONLY)
            {
                tsbtn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            else
            {
                if (menu.QuickButton == QuickButtonStyle.IMAGE_ONLY)
                {
                    tsbtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                else
                {
                    tsbtn.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }
            }

            ToolStrip.Items.Insert(index, tsbtn);
            tsbtn.Tag = menu;
            tsbtn.Click += TopToolMenuItem_Click;

            return tsbtn;
        }

        private void TopToolMenuItem_Click(object sender, EventArgs e)
        {
            // Reads the menu back from the clicked item's Tag; ExecuteTopMenu does nothing when
            // the tag is not a ConfigMenuItem.
            ExecuteTopMenu((sender as ToolStripItem).Tag as ConfigMenuItem);
        }

        private ToolStripItem AddContextMenuConfigurated(ConfigMenuItem menu)
        {
            //search for duplicate
            for (int i = 0; i < Grid.ContextMenuStrip.Items.Count; i++)
            {
                if (menu.Equals(Grid.ContextMenuStrip.Items[i].Tag))
                    return null;
            }


            ToolStripItem tmp = Grid.ContextMenuStrip.Items.Add(menu.DisplayName, VisualComponentManagerWinForms.GetImage(menu));
            tmp.Tag = menu;
            if (string.IsNullOrWhiteSpace(menu.Description) == false)
            {
                tmp.ToolTipText = menu.Description;
            }

            tmp.Click += ConfiguratedContextMenuItem_Click;


            // Unless the style is TEXT_ONLY, a toolbar shortcut is also added. A DisplayOrder
            // above 0 appends it, and any other value inserts it at the front. It shares the click
            // handler, so both entries run the same action.
            if (menu.QuickButton != QuickButtonStyle.TEXT_ONLY)
            {
                ToolStripItem tsi;
                if (menu.DisplayOrder > 0)
                {
                    tsi = ToolStrip.Items.Add(menu.DisplayName, VisualComponentManagerWinForms.GetImage(menu));
                }
                else
                {
                    tsi = new ToolStripButton(menu.DisplayName, VisualComponentManagerWinForms.GetImage(menu));
                    ToolStrip.Items.Insert(0, tsi);
                }
                tsi.Tag = menu;

                if (menu.QuickButton == QuickButtonStyle.IMAGE_ONLY)
                {
                    tsi.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                else
                {
                    tsi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }

                if (string.IsNullOrWhiteSpace(menu.Description) == false)
                {
                    tsi.ToolTipText = menu.Description;
                }
                tsi.Click += ConfiguratedContextMenuItem_Click;
            }

            return tmp;
        }

        private void ConfiguratedContextMenuItem_Click(object sender, EventArgs e)
        {
            ConfigMenuItem items = (sender as ToolStripItem).Tag as ConfigMenuItem;
            ExecuteContextMenuConfigurated(items);
        }

        private void ExecuteContextMenuConfigurated(ConfigMenuItem menu)
        {
            // Routes by Action. REFLECTG_SENDER with more than one selected row runs once per
            // selected row. Every other action outside EXE_ON_ROWS and EXE_CMD runs against the
            // current row's context.
            if (menu.Action == MenuActionType.EXE_ON_ROWS)
            {
                ExecuteMenuComponentOnDataRows(menu);
                return;
            }
            if (menu.Action == MenuActionType.EXE_CMD)
            {
                ExecuteMenuCommand(menu);
                return;
            }

            if (menu.Action == MenuActionType.REFLECTG_SENDER)
            {
                if (Grid.SelectedRows.Count > 1)
                {
                    ExecuteOwnerMethodOnSelectedRows(menu);
                }
                else
                {
                    ExecuteMenuOnContext(menu);
                }
            }
            else
            {
                ExecuteMenuOnContext(menu);
            }
        }

        private void ExecuteTopMenu(ConfigMenuItem menu)
        {
            if (menu == null) return;
            AppManager.ConfigMenuExec(menu, Grid.DataList);

            return;
        }

        private void ExecuteOwnerMethodOnSelectedRows(ConfigMenuItem menu)
        {
            // All selected rows' contexts are collected before any action runs, so the set of rows
            // is fixed up front even if an action changes the selection.
            List<IGingerValuesContext> seqList = new List<IGingerValuesContext>();
            for (int i = 0; i < Grid.SelectedRows.Count; i++)
            {
                seqList.Add(((IGingerObjectList)Grid.DataList).GetContext(Grid.SelectedRows[i].Index));
            }

            foreach (IGingerValuesContext context in seqList)
            {
                AppManager.ConfigMenuExec(menu, Grid.DataList, context);
            }
        }

        private void ExecuteMenuOnContext(ConfigMenuItem menu)
        {
            // Does nothing on an empty grid and warns when more than one row is selected. The
            // context comes from the current cell's row, not from the selection.
            if (Grid.RowCount == 0) return;

            if (Grid.SelectedRows.Count > 1)
            {
                AppManager.SendMessage("Неприменимо к нескольким записям", menu.DisplayName, MessageLevel.WARNING);
                return;
            }

            GingerContext context = new GingerContext(((IGingerObjectList)Grid.DataList).GetContext(Grid.CurrentCellRowIndex));

            if (menu.Action == MenuActionType.REFLECTG_SENDER)
            {
                AppManager.ConfigMenuExec(menu, Grid.DataList, context);
            }
            else
            {
                // Actions other than REFLECTG_SENDER get only the row context. Afterwards the
                // current row is refreshed when the list supports it, and ListChanged is raised so
                // bound views pick up any changes.
                AppManager.ConfigMenuExec(menu, context);
                if (Grid.DataList.IsRefreshable)
                {
                    Grid.DataList.ExecuteRefresh(Grid.CurrentCellRowIndex);
                }

                ((IGingerObjectList)Grid.DataList).RaiseListChanged();
            }
        }

        #endregion
    }
}
