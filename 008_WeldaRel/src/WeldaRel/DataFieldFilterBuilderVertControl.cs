/*
 * Lets the user build, toggle, save and reload a field-based filter over a data collection in a
 * WinForms control. Setting DataList runs a chain: setDataCollection calls setIFilterbale, which
 * calls setFilterBuilder. Each step detaches from the object it replaces before binding the new
 * one, and returns early when handed the object it already holds. A new condition is built for the
 * field picked in the combo, edited in pnlTokenEditor and handed to the builder. Each
 * FilterChanged from the builder recopies and re-sorts its tokens into _tokensList and redraws the
 * condition table. Saved profiles are string settings stored under the owner configuration's ID,
 * with keys of the form "Filter_" plus a name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Data;
using System.Drawing;


namespace WeldaRel
{
    public partial class DataFieldFilterBuilderVertControl : UserControl, GingerCore.IVisualGingerElementFilter
    {
        /// <summary>
        /// The builder being edited. It is null whenever the bound collection's Filter is not a
        /// DataFieldsFilterBuilder, and most toolbar actions then do nothing.
        /// </summary>
        DataFieldsFilterBuilder _builder = null;
        /// <summary>
        /// The bound collection viewed as IFilterable. It owns the Filtered flag that
        /// tsbFilterEnable mirrors.
        /// </summary>
        GingerCore.IFilterable _filterList = null;
        /// <summary>
        /// The root object. It supplies the owner configuration and the app manager whose settings
        /// hold saved profiles.
        /// </summary>
        GingerCore.IGingerDataObjectsCollection _dataList = null;
        /// <summary>
        /// A null value means the conditions on screen belong to no saved profile.
        /// </summary>
        GingerCore.IGingerFilterProfile _currentPropfile = null;
        /// <summary>
        /// A copy of the builder's tokens, sorted by field caption so that tokens of one field sit
        /// next to each other; resetFlowPanel depends on that grouping.
        /// </summary>
        List<TokenBase> _tokensList = new List<TokenBase>();

        /// <summary>
        /// Starts at 30, and the constructor replaces it with the combo's height so that table rows
        /// line up with the combo.
        /// </summary>
        int defaultRowHeight = 30;
        /// <summary>
        /// The fixed width of the first table column: field captions and per-field AND/OR toggles.
        /// </summary>
        int defaultCaptionWidth = 120;
        public DataFieldFilterBuilderVertControl()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because the combo does not exist before it.
            defaultRowHeight = comboBoxFieldSelect.Height;
        }

        public bool Closeable => true;

        public string Caption => "Фильтр записей";

        /// <summary>
        /// Orders tokens by their field's Caption with culture-aware string comparison, for example
        /// "Автор" before "Дата". A token whose Field is null, or a field whose Caption is null,
        /// throws here.
        /// </summary>
        static int compare_tokens_by_fileds (TokenBase t1 , TokenBase t2)
        {
            return t1.Field.Caption.CompareTo(t2.Field.Caption);
        }

        public GingerCore.IFilterable FilterableCollection
        {
            get
            {
                return _filterList;
            }
        }

        /// <summary>
        /// A null profile leaves Save enabled and Delete disabled. A loaded profile enables both
        /// only when it is Editable.
        /// </summary>
        void setFilterProfile(GingerCore.IGingerFilterProfile value)
        {
            _currentPropfile = value;
            if (_currentPropfile == null)
            {
                tsbLoadExistFilter.Image = Properties.Resources.funnel_new;
                tsbLoadExistFilter.Text = "<новый>";
                tsbSaveFilter.Enabled = true;
                tsbDeleteFilterProfile.Enabled = false;
            }
            else
            {
                tsbLoadExistFilter.Image = Properties.Resources.funnel_preferences;
                tsbLoadExistFilter.Text = _currentPropfile.DisplayName;
                tsbSaveFilter.Enabled = _currentPropfile.Editable;
                tsbDeleteFilterProfile.Enabled = _currentPropfile.Editable;
            }
        }

        /// <summary>
        /// Pairs with dismapFilterableEvents. Callers unhook before replacing _filterList, so a
        /// detached collection cannot keep driving the button.
        /// </summary>
        void mapFilterableEvents()
        {
            _filterList.FilteredChange += FilterList_FilteredChange;
        }


        /// <summary>
        /// Keeps the toggle in step when Filtered changes from outside this control.
        /// </summary>
        void FilterList_FilteredChange(object sender, EventArgs e)
        {
            tsbFilterEnable.Checked = _filterList.Filtered;
        }

        void dismapFilterableEvents()
        {
            _filterList.FilteredChange -= FilterList_FilteredChange;
        }


        void mapFilterEvents()
        {
            _builder.FilterChanged += Builder_FilterChanged;
        }

        void dismapFilterEvents()
        {
            _builder.FilterChanged -= Builder_FilterChanged;
        }

        /// <summary>
        /// Rebuilds from scratch. Sorting must come before resetFlowPanel, because the table groups
        /// adjacent tokens of the same field.
        /// </summary>
        private void Builder_FilterChanged(object sender, EventArgs e)
        {
            _tokensList.Clear();
            _tokensList.AddRange(_builder.GetAllTokens());
            _tokensList.Sort(compare_tokens_by_fileds);
            resetAllFieldsButton();
            resetFlowPanel();
        }
        
  
        /// <summary>
        /// Replaces the single editor in pnlTokenEditor. When the builder returns no token for the
        /// field, the panel stays empty and the Add button then does nothing.
        /// </summary>
        void createNewTokenControl(DataField df)
        {
            pnlTokenEditor.Controls.Clear();
            TokenBase t = _builder.CreateToken(df); 
            if (t == null) { return; }
            var ctrl = InputUtils.CreateFilterTokenEdit(t);
            ctrl.Dock = DockStyle.Fill;
            pnlTokenEditor.Controls.Add(ctrl);
            ctrl.Confirm += Ctrl_Confirm;
        }

        void cloneTokenToEdit(TokenBase token)
        {
            pnlTokenEditor.Controls.Clear();
            // The editor gets the result of TokenBase.Clone, not the passed token itself.
            DataFieldFilterTokenEditControl ctrl = InputUtils.CreateFilterTokenEdit(TokenBase.Clone(token));
            ctrl.Dock = DockStyle.Fill;
            pnlTokenEditor.Controls.Add(ctrl);
            ctrl.Confirm += Ctrl_Confirm;
        }
        /// <summary>
        /// The sender must be a DataFieldFilterTokenEditControl, or the cast throws.
        /// </summary>
        private void Ctrl_Confirm(object sender, EventArgs e)
        {
            DataFieldFilterTokenEditControl ctrl = (DataFieldFilterTokenEditControl)sender;
            AddTokenAndCreateNew(ctrl);
        }

        /// <summary>
        /// After handing the token to the builder, this opens a fresh editor for the same selected
        /// field, so several conditions on one field can be entered in a row. If no field is
        /// selected, the panel stays empty.
        /// </summary>
        void AddTokenAndCreateNew(DataFieldFilterTokenEditControl ctrl)
        {
            _builder.AddToken(ctrl.Token);
            ctrl.Dispose();
            pnlTokenEditor.Controls.Clear();
            if (comboBoxFieldSelect.SelectedIndex < 0)
                return;
            DataField df = (DataField)comboBoxFieldSelect.Items[comboBoxFieldSelect.SelectedIndex];
            createNewTokenControl(df);
        }

        /// <summary>
        /// Binding a different builder clears tokens, the field list and the profile first, then
        /// loads, draws and subscribes. With null, only the clearing happens.
        /// </summary>
        void setFilterBuilder(DataFieldsFilterBuilder value)
        {
            if (_builder!= null)
            {
                if (_builder.Equals(value))
                    return;
                dismapFilterEvents();
            }
            _tokensList.Clear();
            _builder = value;
            comboBoxFieldSelect.Items.Clear();
            Profile = null;
            if (_builder != null)
            {
                _tokensList.AddRange(_builder.GetAllTokens());
                _tokensList.Sort(compare_tokens_by_fileds);
                resetFlowPanel();
                mapFilterEvents();
                // Makes the combo show each DataField's Caption property.
                comboBoxFieldSelect.DisplayMember = "Caption";
                comboBoxFieldSelect.Items.AddRange(_builder.GetAvailableFields());
            }
        }

        /// <summary>
        /// Replacing the collection also detaches the old builder through setFilterBuilder(null).
        /// The new builder comes from Filter through an "as" cast, so any other engine type binds
        /// as null.
        /// </summary>
        void setIFilterbale(IFilterable value)
        {
            if (_filterList != null)
            {
                if (_filterList.Equals(value))
                    return;
                dismapFilterableEvents();
                setFilterBuilder(null);
            }
            _filterList = value;
            tsbClearFilter.Enabled = _filterList != null;
            tsbFilterEnable.Enabled = _filterList != null;
            if (_filterList != null)
            {
                tsbFilterEnable.Checked = _filterList.Filtered;
                mapFilterableEvents();
                setFilterBuilder(_filterList.Filter as DataFieldsFilterBuilder);
            }
            // Runs on every path, including null, so the join buttons always reflect the current
            // builder.
            resetAllFieldsButton();
        }

        /// <summary>
        /// A collection that does not implement IFilterable leaves the filter part unbound, while
        /// _dataList is still kept.
        /// </summary>
        void setDataCollection(IGingerDataObjectsCollection value)
        {
            if (_dataList != null)
            {
                if (_dataList.Equals(value))
                    return;
                setIFilterbale(null);
            }
            _dataList = value;
            if (_dataList != null)
            {
                // Saving needs an owner configuration, because profiles are stored under its ID;
                // tsbSaveFilter_Click checks this again.
                tsbSaveFilter.Enabled = _dataList.GetOwnerConfiguration() != null;
            }
            setIFilterbale(_dataList as IFilterable);
        }

        /// <summary>
        /// A left click loads the serialized filter held in the item's Tag and switches filtering
        /// on. A right click, after an OK confirmation, deletes the setting "Filter_" plus the item
        /// text and removes the item.
        /// </summary>
        private void UserFilterMenuItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string S = ((ToolStripItem)sender).Tag.ToString();
                _builder.SetSerializeString(S);
                _filterList.Filtered = true;
            }
            else
            if (e.Button == MouseButtons.Right)
            {
                string Name = "Filter_" + ((ToolStripItem)sender).Text;
                if (MessageBox.Show("Удалить сохраненный фильтр '" + ((ToolStripItem)sender).Text + "'?", "Подтвердите", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                {
                    _dataList.DataFields.AppManager.Settings.DeleteStringProperty(_dataList.GetOwnerConfiguration().ID, Name);
                    tsbLoadExistFilter.DropDownItems.Remove((ToolStripItem)sender);
                }
            }
        }

        /// <summary>
        /// Keeps only setting names with the "Filter_" prefix and strips that prefix, so
        /// "Filter_Open" becomes the key "Open" with the stored string as its value. It returns an
        /// empty dictionary when there is no data list or no owner configuration.
        /// </summary>
        Dictionary<string, string> getSavedFilters()
        {            
            if (_dataList == null) { return new Dictionary<string, string>(); } 
            GingerAppManager appManager = _dataList.DataFields.AppManager;
            GingerCore.Config.ConfigItem item = _dataList.GetOwnerConfiguration();
            if (item == null)
            {
                return new Dictionary<string, string>();
            }
            Dictionary<string, string> d = new Dictionary<string, string>();
           foreach(string key in appManager.Settings.GetPropertyNames(SettingsManager.SettingPropertyType.SettingClass,item.ID))
            {
                if(key.StartsWith("Filter_"))
                {
                    d.Add(key.Substring("Filter_".Length), appManager.Settings.ReadStringProperty(item.ID, key, string.Empty));
                }
            }           
            return d;
        }

        /// <summary>
        /// The panel holds at most the one editor that createNewTokenControl or cloneTokenToEdit
        /// placed there.
        /// </summary>
        private void btnAddFilterCondition_Click(object sender, EventArgs e)
        {
            if (pnlTokenEditor.Controls.Count == 0)
                return;

            DataFieldFilterTokenEditControl ctrl = (DataFieldFilterTokenEditControl)pnlTokenEditor.Controls[0];
            // Writes the value typed in the editor into its token before the token is handed to
            // the builder.
            ctrl.ApplyTokenConditionValue();
            AddTokenAndCreateNew(ctrl);
        }
        

        /// <summary>
        /// Unsubscribes both the collection and builder events through setIFilterbale(null).
        /// _dataList itself is not cleared.
        /// </summary>
        public void Release()
        {
            setIFilterbale(null);
        }

        public IGingerDataObjectsCollection DataList
        {
            get
            {
                return _dataList;
            }

            set
            {
                setDataCollection(value);
            }
        }

        /// <summary>
        /// Null while no DataFieldsFilterBuilder is bound.
        /// </summary>
        public IGingerFilterEngine Filter
        {
            get
            {
                return _builder;
            }
        }

        public IGingerFilterProfile Profile
        {
            get
            {
                return _currentPropfile;
            }
            set
            {
                setFilterProfile(value);
            }
        }

        /// <summary>
        /// Index -1, as after the items are cleared, is ignored.
        /// </summary>
        private void comboBoxFieldSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxFieldSelect.SelectedIndex < 0)
                return;
            DataField df = (DataField)comboBoxFieldSelect.Items[comboBoxFieldSelect.SelectedIndex];
            createNewTokenControl(df);            
        }
        

        /// <summary>
        /// With nothing bound, the button is forced back to unchecked instead of toggling.
        /// </summary>
        private void tsbFilterEnable_Click(object sender, EventArgs e)
        {
            if (_filterList == null)
            {
                tsbFilterEnable.Checked=false;
            }
            else
            {
                _filterList.Filtered = !_filterList.Filtered;
                tsbFilterEnable.Checked = _filterList.Filtered;
            }
        }

        private void tsbClearFilter_Click(object sender, EventArgs e)
        {
            if (_builder != null)
            {
                _builder.Clear(false);
                // The cleared conditions no longer match any saved profile, so the control returns
                // to the "new" state.
                Profile = null;
            }
        }

        /// <summary>
        /// JoinFieldResults true means OR across fields. The all-fields toggle is enabled only when
        /// conditions span more than one field; for example, tokens on two fields enable it. The
        /// toolbar button is enabled when at least one field is filtered.
        /// </summary>
        void resetAllFieldsButton()
        {
            if (_builder != null)
            {
                if (_builder.GetFilteredFields().Length > 1)
                {
                    if (_builder.JoinFieldResults)
                    {
                        dataFieldFilterAndOrControlAllFields.IsOr = true;
                    }
                    else
                    {
                        dataFieldFilterAndOrControlAllFields.IsOr = false;
                    }
                    dataFieldFilterAndOrControlAllFields.Enabled = true;
                }
                else
                {
                    dataFieldFilterAndOrControlAllFields.Enabled = false;
                }
                if (_builder.JoinFieldResults)
                {
                    tsbAllFiledsAND.Image = Properties.Resources.sql_join_outer_16;
                    tsbAllFiledsAND.Text = "OR";
                    tsbAllFiledsAND.ToolTipText = "Достаточно любого условия для всех полей";
                }
                else
                {
                    tsbAllFiledsAND.Image = Properties.Resources.sql_join_inner_16;
                    tsbAllFiledsAND.Text = "AND";
                    tsbAllFiledsAND.ToolTipText = "Выполнение всех условий для всех полей";
                }
                tsbAllFiledsAND.Enabled = _builder.GetFilteredFields().Length > 0;
            }
            else
            {
                tsbAllFiledsAND.Enabled = false;
                tsbAllFiledsAND.Text = string.Empty;
                tsbAllFiledsAND.Image = null;
                dataFieldFilterAndOrControlAllFields.Enabled = false;
            }  
        }

        private void tsbAllFiledsAND_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// A new filter asks for a name, and a blank name cancels; the name "Open" is saved as key
        /// "Filter_Open" with the builder's serialized string. A loaded profile is overwritten
        /// under its DisplayName after confirmation, using the same key scheme that the delete and
        /// list code use.
        /// </summary>
        private void tsbSaveFilter_Click(object sender, EventArgs e)
        {
            if (_dataList == null || _builder == null) { return; }
            GingerCore.Config.ConfigItem cfgItem= _dataList.GetOwnerConfiguration();
            if (cfgItem == null) { return; } 

            if (Profile == null)
            {
                string propName;
                if (InputUtils.EditStringShort("новый фильтр", "Сохранить фильтр", "Введите название чтобы загружать фильтр в дальнейшем", out propName))
                { 
                    if (string.IsNullOrWhiteSpace(propName)) { return; }

                    string name = "Filter_" + propName;
                    string filter = _builder.GetSerializeString();
                    _dataList.DataFields.AppManager.Settings.SaveStringProperty(cfgItem.ID, name, filter);
                }
            }
            else
            {
                if(_dataList.DataFields.AppManager.Confirm($"Сохранить как {Profile.DisplayName}"))
                {
                    string name = "Filter_" + Profile.DisplayName;
                    string filter = _builder.GetSerializeString();
                    _dataList.DataFields.AppManager.Settings.SaveStringProperty(cfgItem.ID, name, filter);
                }
                
            }

        }

        /// <summary>
        /// A non-null _builder implies a non-null _filterList, because the builder is only taken
        /// from the bound collection's Filter. Raising the event redraws the table so its "И"/"ИЛИ"
        /// prefixes match the new mode.
        /// </summary>
        private void allConditionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_builder != null)
            {
                _builder.JoinFieldResults = false;
                _filterList.Filtered = true;
                _builder.RaiseFilterChangedEvent();
            }
            resetAllFieldsButton();
        }

        /// <summary>
        /// The same as the AND handler, but it selects OR across fields.
        /// </summary>
        private void anyConditionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_builder != null)
            {
                _builder.JoinFieldResults = true;
                _filterList.Filtered = true;
                _builder.RaiseFilterChangedEvent();                
            }
            resetAllFieldsButton();
        }

        /// <summary>
        /// Returns the widest caption measured in the control's font, at least 100, and 100 when
        /// there is no builder. For widths 80 and 140 it returns 140.
        /// </summary>
        int getCaptionWidth()
        {
            if (_builder == null) { return 100; }
            float w = 0;
            foreach(DataField df in _builder.GetAvailableFields())
            {
                SizeF size = CreateGraphics().MeasureString(df.Caption, Font);
                if(w < size.Width)
                {
                    w = size.Width;
                }
            }
            if (w < 100) { return 100; }
            return (int)w;
        }

        /// <summary>
        /// The label has a fixed size; AutoEllipsis shortens captions that do not fit.
        /// </summary>
        Label getCaption(string value , ContentAlignment algn= ContentAlignment.MiddleLeft)
        {
            return new Label {
                AutoSize = false,
                Height = defaultRowHeight,
                Width = defaultCaptionWidth,
                TextAlign = algn,
                AutoEllipsis = true,      
                Text = value };
        }

        /// <summary>
        /// Redraws all rows, with table row i showing token i. The table is hidden and its layout
        /// suspended while controls are added, and resumed at the end. Column 1 always holds that
        /// token's editor.
        /// </summary>
        void resetFlowPanel()
        {
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowCount = 0;
            tableLayoutPanel1.Visible = false;
            tableLayoutPanel1.SuspendLayout();
            DataField df = null;
            for (int i = 0; i < _tokensList.Count; i++)
            {
                TokenBase t = _tokensList[i];
                // On the first token df is null, so Equals is false and the first row always
                // starts a group.
                if (!t.Field.Equals(df))
                {                   
                    // The first field gets a plain caption. Later fields get an "И" or "ИЛИ"
                    // prefix from JoinFieldResults. For tokens [A1, A2, B1] in OR mode, the rows
                    // are "A", a toggle for A, then "ИЛИ B".
                    if (df != null)
                    {
                        Label b = new Label();
                        b.Width = 150;
                        b.Height = defaultRowHeight;
                        b.TextAlign = ContentAlignment.MiddleLeft;
                        if (_builder.JoinFieldResults)
                        {
                            tableLayoutPanel1.Controls.Add(getCaption("ИЛИ " + t.Field.Caption), 0, i);
                        }
                        else
                        {
                            tableLayoutPanel1.Controls.Add(getCaption("И " + t.Field.Caption), 0, i);
                        }
                    }
                    else
                    {
                        tableLayoutPanel1.Controls.Add(getCaption(t.Field.Caption), 0, i);
                    }
                    df = t.Field;
                }
                else
                {
                    // A further token of the same field gets a per-field AND/OR toggle instead of
                    // a caption. The field goes into Tag so Ctrl_IsORChanged knows which field to
                    // flip.
                    DataFieldFilterAndOrControl b = new DataFieldFilterAndOrControl();
                    b.Height = defaultRowHeight;
                    b.Width = defaultCaptionWidth;
                    if (_builder.IsFieldJoin(t.Field))
                    {
                        b.IsOr = true;
                    }
                    else { b.IsOr = false; }                    
                    b.Tag = t.Field;
                    tableLayoutPanel1.Controls.Add(b,0 ,i);
                    b.IsORChanged += Ctrl_IsORChanged;
                }


                DataFieldFilterTokenEditControl tokenEditor = InputUtils.CreateFilterTokenEdit(t);
                tokenEditor.ShortMethodDisplay = true;
                // Centers the editor vertically in a 30-pixel row: an editor 20 high gets a top
                // margin of 5.
                tokenEditor.Margin = new Padding(1, (30 - tokenEditor.Height) / 2, 1, 1);
                tokenEditor.Dock = DockStyle.Fill;
                tableLayoutPanel1.Controls.Add(tokenEditor, 1,i);
            }
            
            tableLayoutPanel1.ResumeLayout();
            tableLayoutPanel1.Visible = true;
        }

        private void JoinFields_Click(object sender, EventArgs e)
        {
            _builder.JoinFieldResults = !_builder.JoinFieldResults;
            _builder.RaiseFilterChangedEvent();
        }

        /// <summary>
        /// Flips the builder's own join flag for the field in Tag rather than reading the toggle's
        /// state. The raised event then rebuilds the table, toggle included.
        /// </summary>
        private void Ctrl_IsORChanged(object sender, EventArgs e)
        {
            DataField df = ((Control)sender).Tag as DataField;
            if (df != null)
            {
                bool B = !_builder.IsFieldJoin(df);
                _builder.SetFieldJoin(df, B);
                _builder.RaiseFilterChangedEvent();
            }

        }

        /// <summary>
        /// Does the same as Ctrl_IsORChanged, for a Button whose Tag holds the field.
        /// </summary>
        private void BtnJoin_Click(object sender, EventArgs e)
        {
            DataField df = ((Button)sender).Tag as DataField;
            if (df != null)
            {
                bool B = !_builder.IsFieldJoin(df);
                _builder.SetFieldJoin(df, B);
                _builder.RaiseFilterChangedEvent();
            }
        }

        private void TokenEditor_Removed(object sender, EventArgs e)
        {
            resetFlowPanel();
        }

        /// <summary>
        /// Flips the join mode across fields; the redraw follows from the raised event.
        /// </summary>
        private void dataFieldFilterAndOrControlAllFields_IsORChanged(object sender, EventArgs e)
        {
            _builder.JoinFieldResults = !_builder.JoinFieldResults;
            _builder.RaiseFilterChangedEvent();
        }

  
        /// <summary>
        /// The menu is rebuilt on every opening, so saves and deletes show up. "&lt;новый&gt;" is
        /// always first, even when nothing is bound, and the current profile is checked.
        /// </summary>
        private void tsbLoadExistFilter_DropDownOpening(object sender, EventArgs e)
        {
            tsbLoadExistFilter.DropDownItems.Clear();
            ToolStripMenuItem mnuCreateNew = new ToolStripMenuItem("<новый>",Properties.Resources.funnel_new);
            tsbLoadExistFilter.DropDownItems.Add(mnuCreateNew);
            mnuCreateNew.Click += MnuNewFilter_Click;

            if (_dataList == null || _builder == null) { return; }
            GingerAppManager appManager = _dataList.DataFields.AppManager;
            GingerCore.Config.ConfigItem item = _dataList.GetOwnerConfiguration();
            if (appManager != null && item != null)
            {
                foreach (GingerCore.IGingerFilterProfile p in _builder.GetProfiles(appManager, item.ID))
                {
                    ToolStripMenuItem mnu = new ToolStripMenuItem(p.DisplayName);
                    mnu.Tag = p;
                    if (p.Equals(Profile))
                    {
                        mnu.Checked = true;
                    }
                    tsbLoadExistFilter.DropDownItems.Add(mnu);
                    mnu.Click += MnuExistFilte_Click;
                }
            }
        }

        /// <summary>
        /// Profile is set first to update the toolbar, then the builder applies the profile.
        /// </summary>
        private void MnuExistFilte_Click(object sender, EventArgs e)
        {
            ToolStripItem mnu = sender as ToolStripItem;
            Profile = (GingerCore.IGingerFilterProfile)mnu.Tag;
            _builder.SetProfile(Profile);
        }

        private void MnuNewFilter_Click(object sender, EventArgs e)
        {
            Profile = null;
        }

        /// <summary>
        /// After a warning-level confirmation, deletes the setting "Filter_" plus DisplayName and
        /// returns the control to the "new" state.
        /// </summary>
        private void tsbDeleteFilterProfile_Click(object sender, EventArgs e)
        {
            if (Profile == null) { return; }
            string name = "Filter_" + Profile.DisplayName;
            string msg = string.Format("Удалить {0}", Profile.DisplayName);
            if (_dataList.DataFields.AppManager.Confirm(msg, MessageLevel.Warning))
            {
                _dataList.DataFields.AppManager.Settings.DeleteStringProperty(_dataList.GetOwnerConfiguration().ID,name);
                Profile = null;
            }                        
        }
    }
}
