/*
 * Wraps a reference-book list view with a toolbar and OK/Cancel buttons so a user can browse,
 * filter, edit and pick reference items. Assigning ReferenceBook drives all setup: the book goes
 * to the list view, toolbar buttons follow the book's permissions, the saved filter mode is
 * restored, row images and the card button are loaded, the app's visual styles are applied and
 * user properties are read. Toolbar handlers route add, update, remove, paste and refresh through
 * the book's AppManager and then reset the list view so it shows the changed data. OK and Cancel,
 * whether from the buttons, a double-click, Enter or Escape, either hide or close OwnerForm and
 * set its DialogResult, or, when there is no owner form, pass the chosen item to the AppManager.
 * Custom header and row colors live in fields that ApplyAppVisualStyles overwrites and the draw
 * handlers read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using WeldaRel;

namespace WeldaRel
{
    public partial class ReferenceItemSelectControl : UserControl, IReferenceControl, IFocusingControl, ITableBrowserViewer
    {
        /// <summary>
        /// Settings key under the book's ConfigID that stores whether filter mode was on.
        /// SetReferenceBook reads it and tsbFilterModeEnable_Click writes it, so both must use this
        /// same key.
        /// </summary>
        private static string IN_FILTER_NODE_KEY = "InFilterMode";

        public ReferenceItemSelectControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies colors and flags into this control's fields only when the visual components
        /// manager is a VisualComponentManagerWinForms or a subclass and it returns a styler. In
        /// every other case the field defaults stay in place.
        /// </summary>
        void ApplyAppVisualStyles(GingerAppManager appManager)
        {
            if (ReflectionUtils.IsTypeOrSubClass(appManager.VisualComponentsManager.GetType(), typeof(VisualComponentManagerWinForms), null))
            {
                VisualStyler visualStyler = ((VisualComponentManagerWinForms)appManager.VisualComponentsManager).GetVisualStyler();
                if (visualStyler != null)
                {
                    _customRowBackColor = visualStyler.GridCurrentCellBackColorReadOnly;
                    _customRowForeColor = visualStyler.GridCurrentCellBackForeColorReadOnly;
                    _customHeaderBackColor = visualStyler.ControlBackColor;
                    _customHeaderForeColor = visualStyler.ControlForeColor;
                    _customHeaderBorderColor = visualStyler.ControlBorderColor;

                    // Kept in a field so SetReferenceBook can switch owner draw off again at the
                    // very end of its setup.
                    _disableOwnerDraw = visualStyler.DisableOwnerDrawList;

                    // Owner draw is switched on only here, and the list view's own back and fore
                    // colors are replaced at the same moment.
                    if (!visualStyler.DisableOwnerDrawList)
                    {                      
                        OwnerDraw = true;

                        referenceBookListView1.BackColor = visualStyler.GridBackColor;
                        referenceBookListView1.ForeColor = visualStyler.GridForeColor;
                    }


                    if (visualStyler.UseFormatOkCancel)
                    {
                        visualStyler.ApplyOKButton(btnOk);
                        visualStyler.ApplyCancelButton(btnCancel);
                    }
                }
            }
        }


        /// <summary>
        /// Default colors for the focused row, used by the sub-item drawing code until a visual
        /// styler replaces them.
        /// </summary>
        private Color _customRowBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
        private Color _customRowForeColor = SystemColors.InactiveCaptionText;

        /// <summary>
        /// Header colors used by referenceBookListView1_DrawColumnHeader.
        /// </summary>
        private Color _customHeaderBackColor = Color.LightGray;
        private Color _customHeaderForeColor = Color.Black;
        private Color _customHeaderBorderColor = Color.Gray;

        /// <summary>
        /// Starts true, so unless a styler that allows owner draw is found, SetReferenceBook ends
        /// with OwnerDraw false and the draw handlers are not raised.
        /// </summary>
        private bool _disableOwnerDraw = true;

        /// <summary>
        /// Every edit and filter button is disabled before the book is handed to the list view. A
        /// null book therefore leaves them disabled and skips all the setup that follows.
        /// </summary>
        private void SetReferenceBook(IReferenceBook value)
        {
            tsbAdd.Enabled = false;
            tsbPaste.Enabled = false;
            tsbUpdate.Enabled = false;
            tsbRemove.Enabled = false;
            tsbFilterModeEnable.Enabled = false;
            referenceBookListView1.SetReferenceBook(value);
            if (value == null) return;

            tsbAdd.Enabled = value.AllowAdd;
            // Paste shares AllowAdd because tsbPaste_Click creates a new item through ExecuteAdd.
            tsbPaste.Enabled = value.AllowAdd;
            tsbUpdate.Enabled = value.AllowUpdate;
            tsbRemove.Enabled = value.AllowRemove;
            // The show-all button is offered only for child books, and tsbShowAll_Click acts only
            // when the book is an IReferenceBookChild.
            tsbShowAll.Visible = value.IsChild;
            tsbFilterModeEnable.Enabled = value.FilterAllowed;
            // The saved filter mode is restored only when filtering is allowed. Otherwise the list
            // view keeps whatever mode it already had.
            if (value.FilterAllowed)
            {
                SetInFilterMode(value.AppManager.Settings.ReadBooleanProperty(value.ConfigID, IN_FILTER_NODE_KEY, false));
            }

            referenceBookListView1.HideSelection = false;
            referenceBookListView1.MultiSelect = false;

            // When the book has no config entry, the image list and the card button are left as
            // they were.
            ConfigReferenceBook cRefBook = value.AppManager.ConfigManager.ReferenceBooks.Find(value.ConfigID);
            if (cRefBook != null)
            {
                if (cRefBook.HasImageResource())
                {
                    ConfigImageResource[] rs = cRefBook.GetConfigImageResources();
                    // The list is cleared first so a second book does not append its images after
                    // the previous book's. After this loop, index i of imageList1 holds the image
                    // of resource i.
                    imageList1.Images.Clear();
                    for (int i = 0; i < rs.Length; ++i)
                    imageList1.Images.Add(VisualComponentManagerWinForms.GetImage(rs[i]));
                    referenceBookListView1.SmallImageList = imageList1;
                }
                

                // The card button appears only when CardID names an existing document, and its
                // tooltip shows that document's display name.
                if (cRefBook.ConfigManager.Documents.Exists(cRefBook.CardID))
                {
                    ConfigDocument cDoc = cRefBook.ConfigManager.Documents.Find(cRefBook.CardID);
                    tsbCardGo.ToolTipText = cDoc.DisplayName;
                    tsbCardGo.Visible = true;
                }
                else
                {
                    tsbCardGo.Visible = false;
                }
            }

            ApplyAppVisualStyles(value.AppManager);

            // User properties are read after styling, so saved values of this control's user
            // properties, such as GridLines, are applied last.
            value.AppManager.Settings.ReadUserProperties(value.ConfigID, this);

            // Runs last so owner draw stays off whenever the styler disables it or no styler was
            // found, whatever ran before.
            if (_disableOwnerDraw)
            {
                OwnerDraw = false;
            }
            
        }
       
        
        /// <summary>
        /// The list view holds the book; this control keeps no reference of its own.
        /// </summary>
        private IReferenceBook GetReferenceBook()
        {
            return referenceBookListView1.GetReferenceBook();
        }

        /// <summary>
        /// Sets the mode on the list view and then reads it back for the button's check state and
        /// the label, so both show the value the list view actually holds.
        /// </summary>
        private void SetInFilterMode(bool value)
        {
            referenceBookListView1.InFilterMode = value;
            tsbFilterModeEnable.Checked = referenceBookListView1.InFilterMode;
            if (referenceBookListView1.InFilterMode)
            {
                // The label text is refreshed before the label is shown, so it never appears with
                // an old description.
                ResetFilterDecription();
                lblFilterStr.Visible = true;
            }
            else
            {
                lblFilterStr.Visible = false;
            }
        }

        /// <summary>
        /// Picks one of three label states. It shows gray help text when there is no filter string
        /// or no book. It shows red no-result text built from the filter and the book's total
        /// Count. Otherwise it shows the filter, the visible row count (VirtualListSize) and the
        /// total. Example: filter "ab" matching 3 of 120 items formats strRefFilter with "ab", 3
        /// and 120.
        /// </summary>
        private void ResetFilterDecription()
        {
            string filterString = referenceBookListView1.GetCurrentFilter();
            if (string.IsNullOrWhiteSpace(filterString) || (this.ReferenceBook == null))
            {
                lblFilterStr.ForeColor = Color.Gray;
                lblFilterStr.Text = WeldaRel.Properties.Resources.strRefFilterDescription;
                return;
            }

            if (referenceBookListView1.IsFilterNoResults())
            {
                lblFilterStr.ForeColor = Color.Red;
                lblFilterStr.Text = string.Format(WeldaRel.Properties.Resources.strRefFilterNoResult, filterString, this.ReferenceBook.Count);
            }
            else
            {
                lblFilterStr.ForeColor = this.ForeColor;
                lblFilterStr.Text = string.Format(WeldaRel.Properties.Resources.strRefFilter, filterString, referenceBookListView1.VirtualListSize, this.ReferenceBook.Count);
            }
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            ExecuteAdd();
        }

        /// <summary>
        /// A null context is replaced by a new GingerContext. Paste passes the copied exchange
        /// context instead, so the new item starts from the copied one.
        /// </summary>
        private void ExecuteAdd(GingerContext context = null)
        {
            GingerContext locContext;
            if(context == null)
            {
                locContext = new GingerContext();
            }
            else
            {
                locContext = context;
            }

            int addIndex = ReferenceBook.AppManager.ExecuteDialogAdd(ReferenceBook, locContext, ReferenceBook.GetDisplayName(), ReferenceBook.GetDescription());
            
            // The list is rebuilt even when nothing was added. Only a non-negative returned index
            // is then located and selected.
            referenceBookListView1.ResetItems(false);
            if (addIndex >= 0)
            {
                referenceBookListView1.LocateIndex(addIndex);
            }
        }

        private void tsbUpdate_Click(object sender, EventArgs e)
        {
            ExecuteUpdate();
        }

        /// <summary>
        /// Acts only on the first selected index, and the list is reset only when the dialog
        /// returns true. SetReferenceBook turns off the list view's MultiSelect, so the user can
        /// select only one row at a time.
        /// </summary>
        private void ExecuteUpdate()
        {
            if (referenceBookListView1.SelectedIndices.Count == 0) return ;

            if (ReferenceBook.AppManager.ExecuteDialogUpdate(ReferenceBook, referenceBookListView1.SelectedIndices[0], ReferenceBook.GetDisplayName(), ReferenceBook.GetDescription()))
            {
                referenceBookListView1.ResetItems(true);
            }
        }

        private void tsbRemove_Click(object sender, EventArgs e)
        {
            ExecuteRemove();
        }

        /// <summary>
        /// Follows the same pattern as ExecuteUpdate: the first selected index goes to the remove
        /// dialog, and the list is reset only on true.
        /// </summary>
        private void ExecuteRemove()
        {
            if (referenceBookListView1.SelectedIndices.Count == 0) return;

            if (ReferenceBook.AppManager.ExecuteDialogRemove(ReferenceBook, referenceBookListView1.SelectedIndices[0], ReferenceBook.GetDisplayName(), ReferenceBook.GetDescription()))
            {
                referenceBookListView1.ResetItems(false);
            }
        }


        private void tsbRefresh_Click(object sender, EventArgs e)
        {
            // The book reloads its data (with a null argument) before the list view rebuilds from
            // it.
            ReferenceBook.ExecuteRefresh(null);
            referenceBookListView1.ResetItems(false);
        }

        /// <summary>
        /// Set by ExecuteOk and ExecuteCardGo from the list view's selection. In MultiSelect mode
        /// ExecuteOk does not assign it.
        /// </summary>
        [Browsable(false)]
        public IReferenceItem SelectedItem { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ExecuteOk();
        }

        /// <summary>
        /// With an OwnerForm, a single-select OK that has no selected item returns without closing.
        /// Otherwise the form is hidden or closed according to HideOnCLose, and its DialogResult is
        /// set to OK. Without an OwnerForm the control is embedded, so the item goes to
        /// AppManager.ProcessReferenceItem instead.
        /// </summary>
        private void ExecuteOk()
        {
            if (OwnerForm != null)
            {                
                if (!this.MultiSelect)
                {
                    SelectedItem = referenceBookListView1.GetSelectedItem();
                    if (SelectedItem == null) return;                
                }

                if(HideOnCLose)
                {
                    OwnerForm.Hide();
                }
                else
                {
                    OwnerForm.Close();
                }                

                OwnerForm.DialogResult = DialogResult.OK;
            }
            else
            {                
                if (!this.MultiSelect)
                {
                    SelectedItem = referenceBookListView1.GetSelectedItem();
                    if (SelectedItem == null) return;
                }

                this.ReferenceBook.AppManager.ProcessReferenceItem(SelectedItem);
            }
        }

        /// <summary>
        /// Inverts the bottom panel's visibility. Hiding the panel removes the OK and Cancel
        /// buttons and the filter label together.
        /// </summary>
        public bool HideBottomPanel
        {
            get { return !pnlBottom.Visible; }
            set { pnlBottom.Visible = !value; }
        }

        /// <summary>
        /// When true, ExecuteOk and ExecuteCancel hide the owner form instead of closing it, so the
        /// form can be shown again.
        /// </summary>
        public bool HideOnCLose
        {
            get;
            set;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
           ExecuteCancel();
        }

        /// <summary>
        /// Does nothing when there is no OwnerForm; an embedded control has no cancel action.
        /// </summary>
        private void ExecuteCancel()
        {
            if (OwnerForm != null)
            {
                if (HideOnCLose)
                {
                    OwnerForm.Hide();
                }
                else
                {
                    OwnerForm.Close();
                }

                OwnerForm.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Lets other code in the assembly trigger the same cancel path as the button and the
        /// Escape key.
        /// </summary>
        internal void RaiseCancel()
        {
            ExecuteCancel();
        }

        /// <summary>
        /// Reads visibility from btnOk alone, because SetDialogButtonsVisible always sets both
        /// buttons to the same value.
        /// </summary>
        private bool GetDialogButtonsVisible()
        {
            return btnOk.Visible;
        }

        private void SetDialogButtonsVisible(bool value)
        {
            btnOk.Visible = value;
            btnCancel.Visible = value;
        }

        /// <summary>
        /// FindIndex is called with both flags false, and only a found index (0 or greater) moves
        /// the selection.
        /// </summary>
        private void ExecuteSearch(string pattern)
        {
            int foundIndex = this.ReferenceBook.FindIndex(pattern, false, false);
            if (foundIndex >= 0)
            {
                referenceBookListView1.LocateIndex(foundIndex);
            }
        }

        /// <summary>
        /// Stores the context of the first selected item in the AppManager's exchange context,
        /// where tsbPaste_Click reads it later.
        /// </summary>
        private void tsbCopy_Click(object sender, EventArgs e)
        {
            if (referenceBookListView1.SelectedIndices.Count == 0) return;

            ReferenceBook.AppManager.SetExchangeContext(ReferenceBook.GetContext(referenceBookListView1.SelectedIndices[0]));
        }
        /// <summary>
        /// Adds a new item built from the exchange context and then clears it, so each copy can be
        /// pasted once.
        /// </summary>
        private void tsbPaste_Click(object sender, EventArgs e)
        {
            if (ReferenceBook.AppManager.ExchangeContextCount == 0) return;

            ExecuteAdd(ReferenceBook.AppManager.GetExchangeContext());
            ReferenceBook.AppManager.ExchangeContextClear();
        }

        /// <summary>
        /// Both accessors pass through to the list view, and every assignment runs the full
        /// SetReferenceBook setup again.
        /// </summary>
        [Browsable(false)]
        public IReferenceBook ReferenceBook 
        {
            get
            {
                return GetReferenceBook();
            }
            set
            {
                SetReferenceBook(value);
            }                 
        }

       
        /// <summary>
        /// A double-click counts as OK, so the same selection rules as ExecuteOk apply.
        /// </summary>
        private void referenceBookListView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ExecuteOk();
        }

        /// <summary>
        /// Enter and Escape are marked handled with SuppressKeyPress, so no KeyPress follows them.
        /// All other keys pass through untouched.
        /// </summary>
        private void referenceBookListView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                ExecuteOk();
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                ExecuteCancel();
                return;
            }
        }

        /// <summary>
        /// Key that SetFocusToBegin locates after focusing the list; null means nothing is located.
        /// </summary>
        public object InitialKeyValue { get; set; }

        public void SetFocusToBegin()
        {
            referenceBookListView1.Focus();
            if (InitialKeyValue != null)
                LocateValue(InitialKeyValue);         
        }

        /// <summary>
        /// BeginUpdate empties the virtual list and EndUpdate rebuilds it with ResetItems, so the
        /// two are meant to wrap bulk changes to the book as a pair.
        /// </summary>
        public void BeginUpdate()
        {
            referenceBookListView1.VirtualListSize = 0;
        }

        public void EndUpdate()
        {
            referenceBookListView1.ResetItems(false);
        }

        public void ResetItems()
        {
            referenceBookListView1.ResetItems(false);
        }


        private void tsbFilterModeEnable_Click(object sender, EventArgs e)
        {
            SetInFilterMode(!referenceBookListView1.InFilterMode);
            ReferenceBook.AppManager.Settings.SaveBooleanProperety(this.ReferenceBook.ConfigID, IN_FILTER_NODE_KEY, referenceBookListView1.InFilterMode);
        }

        private void referenceBookListView1_FilterStringChanged(object sender, EventArgs e)
        {
            ResetFilterDecription();
        }

        private void referenceBookListView1_ListCountChanged(object sender, EventArgs e)
        {
            ResetFilterDecription();
        }

        /// <summary>
        /// Multi-select here means checkboxes on the list view, not the list view's MultiSelect
        /// property. The check-all button is visible only in this mode.
        /// </summary>
        public bool MultiSelect
        {
            get 
            {
                return ListView.CheckBoxes;
            }
            set
            {
                ListView.CheckBoxes = value;
                tsbCheckAll.Visible = ListView.CheckBoxes;
            }
        }

        public Form OwnerForm 
        { 
            get; 
            set;
        }

        public Button ButtonOk
        {
            get
            {
                return btnOk;
            }
        }

        public Button ButtonCancel
        {
            get
            {
                return btnCancel;
            }
        }

        public ReferenceBookListView ListView
        {
            get
            {
                return referenceBookListView1;
            }
        }

        /// <summary>
        /// Marked as a user property with a display name and passed straight through to the list
        /// view.
        /// </summary>
        [UserProperty(true)]
        [PropertyDisplayName("Отображать решетку")]
        public bool GridLines
        {
            get
            {
                return referenceBookListView1.GridLines;
            }
            set
            {
                referenceBookListView1.GridLines = value;
            }
        }

        public bool OwnerDraw
        {
            get
            {
                return referenceBookListView1.OwnerDraw;
            }
            set
            {
                referenceBookListView1.OwnerDraw = value;
            }
        }
        
        public void ResetGrid()
        {
            ResetItems();
        }

        public void RefreshGrid()
        {
            referenceBookListView1.Invalidate();//set the Invalidated region to the whole client area
        }

        public void Locate(object keyValue)
        {
            LocateValue(keyValue);
        }
        
        /// <summary>
        /// A null item is ignored.
        /// </summary>
        public void LocateItem(IReferenceItem item)
        {
            if (item == null)
                return;
            
            referenceBookListView1.LocateItem(item);
        }

        public void RefreshItem(object keyValue)
        {
            referenceBookListView1.Invalidate();
        }

        /// <summary>
        /// Uses VirtualListSize in virtual mode and Items.Count otherwise.
        /// </summary>
        public bool HaveItems()
        {
            if (this.ListView.VirtualMode)
                return this.ListView.VirtualListSize > 0;
            else
                return ListView.Items.Count > 0;
        }

        private void tsbVisibleColumns_Click(object sender, EventArgs e)
        {
            referenceBookListView1.ChangeVisibleProperties();
        }

        /// <summary>
        /// Both branches fill the header cell one pixel smaller than its bounds and outline it in
        /// the border color. For child books, column 0 also gets a folder icon, and its text
        /// rectangle shifts 20 pixels right to clear it. Example: a 24-pixel-high header places the
        /// 16-pixel icon at y = 24/2 - 8 = 4, which centers it.
        /// </summary>
        private void referenceBookListView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            if (referenceBookListView1.GetReferenceBook().IsChild)
            {
                e.DrawBackground();
                int height = e.Bounds.Height;
                Rectangle rect = e.Bounds;
                // Shrinking by one pixel keeps the drawn outline inside the header bounds.
                Rectangle noBorder = new Rectangle(rect.X, rect.Y, rect.Width-1, rect.Height-1);
                e.Graphics.FillRectangle(new SolidBrush(this._customHeaderBackColor), noBorder);
                e.Graphics.DrawRectangle(new Pen(this._customHeaderBorderColor), noBorder);
                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawImage(WeldaRel.Properties.Resources.folder, new Rectangle(2,height/2-8, 16, 16));
                    rect.Width -= 20;
                    rect.X += 20;
                }
                TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, rect, this._customHeaderForeColor, this._customHeaderBackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            }
            else
            {
                e.DrawBackground();
                int height = e.Bounds.Height;
                Rectangle rect = e.Bounds;
                Rectangle noBorder = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                e.Graphics.FillRectangle(new SolidBrush(this._customHeaderBackColor), noBorder);
                e.Graphics.DrawRectangle(new Pen(this._customHeaderBorderColor), noBorder);
                TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, rect, this._customHeaderForeColor, this._customHeaderBackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
            }
        }

        private void referenceBookListView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Whole items use default drawing; custom painting happens per sub-item.
            e.DrawDefault = true;
          
            return;
        }

        /// <summary>
        /// A focused row is filled with the custom row colors and gets a focus rectangle in column
        /// 0. Other rows use the item's own colors. The caller's flags are combined with vertical
        /// centering.
        /// </summary>
        private void DrawSubItem(DrawListViewSubItemEventArgs e, TextFormatFlags flag)
        {
            if ((e.ItemState & ListViewItemStates.Focused) != 0)
            {
                using (SolidBrush brush = new SolidBrush(this._customRowBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                if (e.ColumnIndex == 0)
                {
                    e.DrawFocusRectangle(e.Bounds);
                }
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, this._customRowForeColor, this._customRowBackColor, flag | TextFormatFlags.VerticalCenter);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(e.Item.BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, e.Item.ForeColor, e.Item.BackColor, flag | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Columns whose header Tag is not a DataField fall back to default drawing. In a focused
        /// row the cell is filled with the custom color, and column 0 gets a focus rectangle only
        /// when grid lines are off. Text alignment follows the field: integer numbers are centered,
        /// other numbers are right-aligned, and text is left-aligned with padding and an ellipsis.
        /// </summary>
        private void referenceBookListView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            Color fgColor = referenceBookListView1.ForeColor;
            Color bgColor = referenceBookListView1.BackColor;

            DataField fld = e.Header.Tag as DataField;
            if (fld == null)
            {
                e.DrawDefault = true;
                return;
            }

            if ((e.ItemState & ListViewItemStates.Focused) != 0)
            {
                fgColor = this._customRowForeColor;
                bgColor = this._customRowBackColor;
                using (SolidBrush brush = new SolidBrush(this._customRowBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }

                if (e.ColumnIndex == 0)
                {
                    if(GridLines == false)
                        e.DrawFocusRectangle(e.Bounds);
                }
            }

            if (fld.IsNumeric)
            {
                if (ReflectionUtils.IsIntegerDataType(fld.DataType))
                {
                    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, fgColor, bgColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    return;
                }
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, fgColor, bgColor,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font, e.Bounds, fgColor, bgColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.LeftAndRightPadding);
            }
        }

        /// <summary>
        /// Works only for child books. It clears the list filter, has the book select all its
        /// items, rebuilds the list, and resets column 0's header to the caption of the DataField
        /// in that column's Tag.
        /// </summary>
        private void tsbShowAll_Click(object sender, EventArgs e)
        {
            IReferenceBookChild childBook = referenceBookListView1.GetReferenceBook() as IReferenceBookChild;
            if (childBook != null)
            {
                referenceBookListView1.ClearFilter();
                childBook.SelectAll();
                referenceBookListView1.ResetItems(false);
                referenceBookListView1.Columns[0].Text = ((DataField)referenceBookListView1.Columns[0].Tag).Caption;
            }
        }

        /// <summary>
        /// Inverts each item's checked state instead of setting it, so pressing the button twice
        /// restores the original marks.
        /// </summary>
        private void tsbCheckAll_Click(object sender, EventArgs e)
        {
            foreach (var item in ListView.Items)
            {
                ((ListViewItem)item).Checked = !((ListViewItem)item).Checked;
            }
        }

        /// <summary>
        /// Opens the user-property editor for this control under the book's ConfigID, and does
        /// nothing when there is no book.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            IReferenceBook refBook = referenceBookListView1.GetReferenceBook();
            if (refBook == null)
                return;
            refBook.AppManager.EditUserProperties(this, refBook.ConfigID, refBook.GetDisplayName(), null);
        }

        private void tsbCardGo_Click(object sender, EventArgs e)
        {
            ExecuteCardGo();
        }

        /// <summary>
        /// Requires a selected item and a card document for the book's config entry, then opens
        /// that document for the item's KeyValue. It also sets SelectedItem as a side effect.
        /// </summary>
        private void ExecuteCardGo()
        {
            if (referenceBookListView1.SelectedIndices.Count == 0) return;
            SelectedItem = referenceBookListView1.GetSelectedItem();
            if (SelectedItem == null) return;
                        
            ConfigReferenceBook cRefBook = ReferenceBook.AppManager.ConfigManager.ReferenceBooks.Find(ReferenceBook.ConfigID);
            if(cRefBook != null && ReferenceBook.AppManager.ConfigManager.Documents.Exists(cRefBook.CardID))
            {
                ReferenceBook.AppManager.OpenCardDocument(cRefBook.CardID, SelectedItem.KeyValue);
            }
        }

        private void LocateValue(object key)
        {            
            // A key that is not found (IndexOf below 0) leaves the selection unchanged.
            int findResult = ReferenceBook.IndexOf(key);
            if(findResult >= 0)
            {
                referenceBookListView1.LocateIndex(findResult);
            }                
        }

        public int TableControllerID { get { return GetTableControlerID(); } }
    }
}
