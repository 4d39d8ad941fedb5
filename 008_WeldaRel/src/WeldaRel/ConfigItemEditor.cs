/*
 * Shows one configuration item as a two-level property sheet and lets the user edit it through
 * typed dialogs. SetConfigItem is the hub: it collects the item's own and extension properties
 * into _list, filters and sorts them, sizes the virtual grid, and rebuilds the toolbar. The grid
 * is in virtual mode, so CellValueNeeded and CellFormatting read from _list on every repaint
 * rather than holding their own copy. Edits go from a button or double-click through EditValue,
 * which picks a dialog by property kind, and then through UpdateConfigComponentProperty, which
 * writes to the item. Copy, save, paste and file load share one plain-text format of tab-separated
 * name/value lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    public partial class ConfigItemEditor : UserControl, IVisualGingerElement
    {
        #region Fields
        /// <summary>
        /// Bold variant of the grid's default cell font, created on first use by GetCustomFont and
        /// reused for every required property caption.
        /// </summary>
        Font _customFont = null;

        /// <summary>
        /// Properties read from the item itself; row origin is tested by reference against this set
        /// to choose the caption source, image colour and update method.
        /// </summary>
        ConfigComponentPropertiesSet _propertiesSet;
        /// <summary>
        /// Extension properties supplied by the item; the other possible origin of a row in _list.
        /// </summary>
        ConfigComponentPropertiesSet _extensionsPropertySet;
        private ConfigItem _currentItem;

        /// <summary>
        /// Column objects are kept so that every grid handler can identify a column by reference
        /// rather than by index.
        /// </summary>
        DataGridViewImageColumn _colPropertyImage;
        DataGridViewTextBoxColumn _colPropertyName;
        DataGridViewTextBoxColumn _colPropertyValue;
        DataGridViewButtonColumn _colPropertyEdit;
        DataGridViewButtonColumn _colPropertyJump;
        DataGridViewButtonColumn _colPropertyDismiss;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds the six columns in a fixed left-to-right order: icon, name, value, edit "...",
        /// jump "-&gt;" and reset "X". Name and value are read-only because editing happens only
        /// through dialogs. Every event handler matches against these column objects, so replacing
        /// one without updating its field would stop that column from responding. SetConfigItem
        /// calls this only when the grid has no columns.
        /// </summary>
        void ResetColumns()
        {
            gingerDataGridView1.Columns.Clear();

            _colPropertyImage = new DataGridViewImageColumn();
            _colPropertyImage.Width = 25;
            _colPropertyImage.Resizable = DataGridViewTriState.False;
            gingerDataGridView1.Columns.Add(_colPropertyImage);

            _colPropertyName = new DataGridViewTextBoxColumn();
            _colPropertyName.Width = 150;
            _colPropertyName.ReadOnly = true;
            gingerDataGridView1.Columns.Add(_colPropertyName);

            _colPropertyValue = new DataGridViewTextBoxColumn();
            _colPropertyValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _colPropertyValue.ReadOnly = true;
            gingerDataGridView1.Columns.Add(_colPropertyValue);

            _colPropertyEdit = new DataGridViewButtonColumn();
            _colPropertyEdit.Text = "...";
            _colPropertyEdit.UseColumnTextForButtonValue = true;
            _colPropertyEdit.Width = 25;
            _colPropertyEdit.Resizable = DataGridViewTriState.False;
            gingerDataGridView1.Columns.Add(_colPropertyEdit);

            _colPropertyJump = new DataGridViewButtonColumn();
            _colPropertyJump.Text = "->";
            _colPropertyJump.UseColumnTextForButtonValue = true;
            _colPropertyJump.Width = 25;
            _colPropertyJump.Resizable = DataGridViewTriState.False;
            gingerDataGridView1.Columns.Add(_colPropertyJump);

            _colPropertyDismiss = new DataGridViewButtonColumn();
            _colPropertyDismiss.Text = "X";
            _colPropertyDismiss.UseColumnTextForButtonValue = true;
            _colPropertyDismiss.Width = 25;
            _colPropertyDismiss.Resizable = DataGridViewTriState.False;
            gingerDataGridView1.Columns.Add(_colPropertyDismiss);

            gingerDataGridView1.RowHeadersVisible = false;
            gingerDataGridView1.ColumnHeadersVisible = false;
            GridUtils.StyleGingerGridDefault(gingerDataGridView1);
        }

        /// <summary>
        /// Treats a missing item as read-only, so the edit and reset paths refuse to act before any
        /// item is loaded.
        /// </summary>
        bool GetReadOnly()
        {
            if (_currentItem == null)
            {
                return true;
            }
            return !_currentItem.CanWrite;
        }

        /// <summary>
        /// Creates the bold font lazily, because the grid's default cell font is only reliable once
        /// the control exists.
        /// </summary>
        Font GetCustomFont()
        {
            if (_customFont == null)
            {
                _customFont = new Font(gingerDataGridView1.DefaultCellStyle.Font, FontStyle.Bold);
            }

            return _customFont;
        }

        public ConfigItemEditor()
        {             
            InitializeComponent();           
        }
        #endregion

        #region IVisualGingerElement   
        /// <summary>
        /// Assigning Item does more than store the value: it runs SetConfigItem, which rebuilds the
        /// whole grid.
        /// </summary>
        public ConfigItem Item { get { return _currentItem; } set { SetConfigItem(value); } }
        public bool ReadOnly { get { return GetReadOnly(); } }
        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// Rows shown in the grid, in display order; row index N in the grid is always _list[N],
        /// and grid RowCount is kept equal to _list.Count.
        /// </summary>
        List<ConfigComponentProperty> _list = new List<ConfigComponentProperty>();

        /// <summary>
        /// Backed by the toolbar button's Checked state, so the property and the button cannot
        /// disagree.
        /// </summary>
        public bool ShowHiddenProperties
        {
            get
            {
                return tsbShowHiddenProperties.Checked;
            }

            set
            {
                tsbShowHiddenProperties.Checked = value;
            }
        }

        public bool Closeable { get { return true; } }

        public String Caption { get { return GetCaption(); } }

        /// <summary>
        /// Refresh reloads the current item from scratch, which rereads every property value and
        /// the method list.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            SetConfigItem(_currentItem);
        }

        /// <summary>
        /// Chooses the displayed text for a value cell in priority order: a custom display method,
        /// then plain values, then links to other items, then serial objects, then the
        /// default-value hint. The stored value is not changed; only e.Value is replaced for
        /// display.
        /// </summary>
        void FormatCell(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }
            ConfigComponentProperty ccproperty = _list[e.RowIndex];

            if (ccproperty.HaveDisplayMethod)
            {
                e.Value = _currentItem.GetPropertyDisplayValue(ccproperty);
                e.FormattingApplied = true;
                return;
            }

            // A property with no ConfigType is a plain value; when it is empty and has a default,
            // the cell shows the formatted default in gray instead of a blank.
            if (ccproperty.ConfigType == null)
            {
                if (string.IsNullOrEmpty(ccproperty.PropertyValue))
                {
                    if (ccproperty.PropertyValueDefault != null)
                    {
                        e.Value = string.Format(Properties.Resources.strDefaultValueIs, ccproperty.PropertyValueDefault);
                        e.CellStyle.ForeColor = Color.Gray;
                        e.FormattingApplied = true;
                    }
                }
                return;
            }
            // Integer-typed properties that refer to a ConfigItem subclass hold a single item ID.
            // Any other data type for such a property is read as a serialized list of IDs.
            if (ccproperty.ConfigType.IsSubclassOf(typeof(GingerCore.Config.ConfigItem)))
            {
                if (ReflectionUtils.IsIntegerDataType(ccproperty.DataType))
                {
                    // Example: stored "17" with item 17 found shows that item's development name;
                    // "17" not found keeps "17" but turns it red; empty or "0" shows the
                    // missing-value text in gray.
                    int value = ValueUtils.ValueAsInteger(ccproperty.PropertyValue, 0);
                    ConfigItem ci = _currentItem.ConfigManager.Find(ccproperty.ConfigType, value);
                    if (ci != null)
                    {
                        e.Value = ci.GetDevelopmentName();
                    }
                    else
                    {
                        if (value != 0)
                        {
                            e.CellStyle.ForeColor = Color.Red;
                        }
                        else
                        {
                            e.Value = ccproperty.MissingValueText;
                            e.CellStyle.ForeColor = Color.Gray;
                        }
                    }
                }
                else
                {
                    // A serialized ID list is rebuilt through ConfigIDCollection so the cell shows
                    // its formatted text instead of the raw stored string.
                    ConfigIDCollection cidc =  new ConfigIDCollection(ccproperty.ConfigType, ccproperty.PropertyName, _currentItem);
                    cidc.SerializeString = ccproperty.PropertyValue;
                    e.Value = cidc.GetFormattedString();
                }

                e.FormattingApplied = true;
                return;
            }

            if (ReflectionUtils.InterfaceImplemented(ccproperty.ConfigType, typeof(IGingerSerialObject)))
            {
                // The serial type needs a public parameterless constructor; a fresh instance is
                // filled from the stored string just to render it.
                IGingerSerialObject serialObj = ccproperty.ConfigType.GetConstructor(System.Type.EmptyTypes).Invoke(null) as IGingerSerialObject;
                serialObj.SetSerializeString(ccproperty.PropertyValue);
                e.Value = serialObj.ToDisplayString();
                e.FormattingApplied = true;
                return;
            }
            if (string.IsNullOrEmpty(ccproperty.PropertyValue))
            {
                if (ccproperty.PropertyValueDefault != null)
                {
                    e.Value = string.Format(Properties.Resources.strDefaultValueIs, ccproperty.PropertyValueDefault);
                    e.CellStyle.ForeColor = Color.Gray;
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// Replaces the raw property name with a display name. Required properties are drawn in
        /// bold. Item properties get their caption from the item's formatter, and extension
        /// properties carry their own.
        /// </summary>
        void FormatCaption(DataGridViewCellFormattingEventArgs e)
        {
            if (_currentItem == null)
            {
                return;
            }

            if (_list[e.RowIndex].PropertiesSet == _propertiesSet)
            {
                ConfigPropertyFormatter formatter = _currentItem.GetPropertyFormatter(_list[e.RowIndex].PropertyName);
                e.Value = formatter.DisplayName;
                if (formatter.Requied)
                {
                    e.CellStyle.Font = this.GetCustomFont();
                }
            }
            else
            {
                if (_list[e.RowIndex].PropertiesSet == _extensionsPropertySet)
                {
                    e.Value = _list[e.RowIndex].DisplayName;
                    if (_list[e.RowIndex].Requied)
                    {
                        e.CellStyle.Font = this.GetCustomFont();
                    }
                }
            }
            // Set even for rows from neither set, in which case the raw property name supplied by
            // CellValueNeeded stays visible.
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Virtual-mode value source. The name cell gets the raw property name, which
        /// CellFormatting later swaps for the display name. The value cell gets the raw stored
        /// string. The icon cell gets the image from GetPropertyImage. Button columns show their
        /// fixed column text and are not served here.
        /// </summary>
        private void gingerDataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }

            if (_colPropertyName.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = _list[e.RowIndex].PropertyName;
                return;
            }
            if (_colPropertyValue.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = _list[e.RowIndex].PropertyValue;
                return;
            }
            if (_colPropertyImage.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = GetPropertyImage(_list[e.RowIndex]);
                return;
            }
        }

        /// <summary>
        /// Returns null for an out-of-range index, so the Equals tests in the handlers simply fail
        /// instead of throwing.
        /// </summary>
        private DataGridViewColumn GetColumn(int index)
        {
            if (index < 0 || index >= gingerDataGridView1.Columns.Count)
            {
                return null;
            }
            return gingerDataGridView1.Columns[index];
        }

        /// <summary>
        /// Picks a row icon. Links and ID collections get a component icon. For an image resource
        /// it is the referenced image. For a link it is the target's own image, or, for a command,
        /// an icon by its SQL method. Other properties get a pin icon. Blue marks the item's own
        /// properties and green marks extension properties.
        /// </summary>
        Image GetPropertyImage(ConfigComponentProperty ccprop)
        {
            if (ccprop.IsLink() || ccprop.IsConfigIDCollection())
            {
                if (ccprop.IsImageResource())
                {                   
                    return VisualComponentManagerWinForms.GetImage(ccprop.ValueAsID(), Item.ConfigManager);                    
                }
                if (ccprop.IsLink())
                {
                    ConfigItem linkedItem = Item.ConfigManager.Find(ccprop.ConfigType, ccprop.ValueAsID());
                    if (linkedItem != null)
                    {
                        Image linkedImage = VisualComponentManagerWinForms.GetImage(linkedItem.GetImageResource());

                        if (linkedImage != null)
                        {
                            return linkedImage;
                        }
                        else
                        {
                            // Used only when the linked item has no image of its own; commands
                            // with any other method fall back to the generic flash icon.
                            if (linkedItem is ConfigCommand)
                            {
                                ConfigCommand arg = linkedItem as ConfigCommand;
                                if (arg.Method == CommandMethod.Sql)
                                {
                                    return Properties.Resources.table_sql;
                                }
                                if (arg.Method == CommandMethod.Sqlr)
                                {
                                    return Properties.Resources.table_selection_row;
                                }
                                if (arg.Method == CommandMethod.SqlInsert)
                                {
                                    return Properties.Resources.db_insert;
                                }
                                if (arg.Method == CommandMethod.SqlUpdate)
                                {
                                    return Properties.Resources.db_edit;
                                }
                                if (arg.Method == CommandMethod.SqlDelete)
                                {
                                    return Properties.Resources.db_delete;
                                }
                                if (arg.Method == CommandMethod.Sqlc)
                                {
                                    return Properties.Resources.table_selection_cell;
                                }
                                return Properties.Resources.flash;
                            }
                        }
                    }
                    else
                    {
                        if (ccprop.IsCommand())
                        {
                            return Properties.Resources.flash;
                        }
                    }
                }

                if (ccprop.PropertiesSet.Equals(_propertiesSet))
                {                    
                    return Properties.Resources.component;
                }
                else
                {
                    return Properties.Resources.component_green;
                }
            }
            else
            {
                if (ccprop.PropertiesSet.Equals(_propertiesSet))
                {
                    return Properties.Resources.pin_blue;
                }
                else
                {
                    return Properties.Resources.pin_green;
                }
            }
        }

        /// <summary>
        /// Routes the write to the item by the set the property came from. On success it copies the
        /// new value's string form into the row's cached value, so the grid shows it without a
        /// reload. Example: a bool true is cached as "True". Returns false when the item rejects
        /// the value or the property belongs to neither set.
        /// </summary>
        bool UpdateConfigComponentProperty(ConfigComponentProperty property, object resultValue)
        {
            if (property.PropertiesSet.Equals(_propertiesSet))
            {
                if (_currentItem.UpdateConfigPropertyValue(property.PropertyName, resultValue))
                {
                    property.PropertyValue = resultValue.ToString();
                    return true;
                }
            }
            else
            {
                if (property.PropertiesSet.Equals(_extensionsPropertySet))
                {
                    if (_currentItem.UpdateExtendedPropertyValue(property.PropertyName, resultValue))
                    {
                        property.PropertyValue = resultValue.ToString();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An empty or unparsable stored value opens the dialog with false.
        /// </summary>
        bool EditBooolValue(ConfigComponentProperty property)
        {
            bool presented = false;
            if (!string.IsNullOrEmpty(property.PropertyValue))
            {
                bool val;
                if (Boolean.TryParse(property.PropertyValue, out val))
                {
                    presented = val;
                }
            }
            bool result;
            if (InputUtils.EditBool(presented, property.DisplayName, property.Description, out result))
            {
                return UpdateConfigComponentProperty(property, result);
            }
            return false;
        }

        /// <summary>
        /// Edits a single-item link. If the property names a value-source method on the item, that
        /// public parameterless method supplies the choices. Each element is cast to ConfigItem, so
        /// the method must return only items. If the method is missing or does not return an
        /// enumerable, the general picker over the item's config manager is used. The stored ID, or
        /// 0, is passed as the current selection. The new item's ID is what gets stored.
        /// </summary>
        bool EditConfigIDValue(ConfigComponentProperty property)
        {
            int presented = 0;
            if (!string.IsNullOrEmpty(property.PropertyValue))
            {
                int val;
                if (Int32.TryParse(property.PropertyValue, out val))
                {
                    presented = val;
                }
            }
            if (!string.IsNullOrWhiteSpace(property.GetValuesMethodName))
            {
                MethodInfo method = _currentItem.GetType().GetMethod(property.GetValuesMethodName);

                if (method != null)
                {
                    IEnumerable list = method.Invoke(_currentItem, null) as IEnumerable;
                    if (list != null)
                    {
                        List<ConfigItem> cilist = new List<ConfigItem>();
                        foreach (object ci in list)
                        {
                            cilist.Add((ConfigItem)ci);
                        }

                        ConfigItem result;
                        if (InputUtils.SelectConfigItem(cilist.ToArray(), out result, property.DisplayName, property.Description, presented))
                        {
                            return UpdateConfigComponentProperty(property, result.ID);
                        }
                        return false;
                    }
                }
            }

            ConfigItem resultItem;
            if (InputUtils.SelectConfigItem(property, _currentItem.ConfigManager, out resultItem, presented))
            {
                return UpdateConfigComponentProperty(property, resultItem.ID);
            }

            return false;
        }

        /// <summary>
        /// Tries the string editors in turn. A type filter opens a type picker that stores the
        /// assembly-qualified name; if that dialog is cancelled, control continues to the next
        /// options. Next comes a value-source method: its results are either a strict choice list
        /// (GetValuesMethodNameExactly) or suggestions beside free text. Then come suggestion
        /// strings, and last a plain text box.
        /// </summary>
        bool EditStringValue(ConfigComponentProperty property)
        {
            string presented = property.PropertyValue;

            if (property.SelectTypeFilter != null)
            {
                Type type;
                if (InputUtils.SelectType(property.SelectTypeFilter, property.PropertyValue, out type))
                {
                    return UpdateConfigComponentProperty(property, type.AssemblyQualifiedName);
                }
            }

            if (!string.IsNullOrWhiteSpace(property.GetValuesMethodName))
            {
                MethodInfo method = _currentItem.GetType().GetMethod(property.GetValuesMethodName);

                if (method != null)
                {
                    IEnumerable list = method.Invoke(_currentItem, null) as IEnumerable;
                    if (list != null)
                    {
                        List<string> stringList = new List<string>();
                        foreach (object item in list)
                        {
                            stringList.Add(item.ToString());
                        }

                        if (property.GetValuesMethodNameExactly)
                        {
                            string selected;
                            if (InputUtils.SelectString(stringList.ToArray(), property.DisplayName, property.Description, out selected))
                            {
                                return UpdateConfigComponentProperty(property, selected);
                            }
                        }
                        else
                        {
                            string selected;
                            if (InputUtils.EditStringShort(presented, property.DisplayName, property.Description, out selected, null, stringList.ToArray()))
                            {
                                return UpdateConfigComponentProperty(property, selected);
                            }
                        }
                        return false;
                    }
                }
            }

            if (property.HaveSuggestStrings)
            {
                string[] stringList = property.GetSuggestStrings(AppManager);

                // With two or more suggestions a combined edit-or-select dialog is used; with zero
                // or one the short text editor is shown with that list passed in.
                if (stringList.Length > 1)
                {
                    string selected;
                    if (InputUtils.EditOrSelectString(presented, property.DisplayName, property.Description, out selected, stringList))
                    {
                        return UpdateConfigComponentProperty(property, selected);
                    }
                }
                else
                {
                    string selected;
                    if (InputUtils.EditStringShort(presented, property.DisplayName, property.Description, out selected, null, stringList))
                    {
                        return UpdateConfigComponentProperty(property, selected);
                    }
                }
            }
            else
            {
                string resultString;
                if (InputUtils.EditStringShort(presented, property.DisplayName, property.Description, out resultString, null, null))
                {
                    return UpdateConfigComponentProperty(property, resultString);
                }
            }

            return false;
        }

        /// <summary>
        /// An empty or unparsable stored value opens the dialog with 0.
        /// </summary>
        bool EditeIntegerValue(ConfigComponentProperty property)
        {
            int presented = 0;
            if (!string.IsNullOrEmpty(property.PropertyValue))
            {
                int val;
                if (Int32.TryParse(property.PropertyValue, out val))
                {
                    presented = val;
                }
            }
            int result;
            if (InputUtils.EditInteger(presented, property.DisplayName, property.Description, out result))
            {
                return UpdateConfigComponentProperty(property, result);
            }
            return false;
        }

        /// <summary>
        /// Lists the enum's names with the current value preselected and stores the parsed enum
        /// member, whose ToString is its name.
        /// </summary>
        bool EditEnumValue(ConfigComponentProperty property)
        {
            string resultString;            
            if (property.DataType.IsEnum && InputUtils.SelectString(Enum.GetNames(property.DataType), property.DisplayName, property.Description, out resultString, property.GetValue().ToString(), null))
            {                
                object result = Enum.Parse(property.DataType, resultString);
                return UpdateConfigComponentProperty(property, result);                
            }
            return false;
        }

        /// <summary>
        /// Delegates the collection editor to the visual components manager, which returns the new
        /// serialized text to store.
        /// </summary>
        bool EditConfigCollectionValue(ConfigComponentProperty property)
        {
            string text;
            if (AppManager.VisualComponentsManager.EditConfigIDCollection(_currentItem, property.PropertyName, out text))
            {
                return UpdateConfigComponentProperty(property, text);
            }
            return false;
        }

        bool EditConfigDictionaryValue(ConfigComponentProperty property)
        {
            string text;
            if (AppManager.VisualComponentsManager.EditConfigDictionary(_currentItem, property.PropertyName, out text))
            {
                return UpdateConfigComponentProperty(property, text);
            }
            return false;
        }
        
        /// <summary>
        /// Builds a fresh instance of the property's serial type from the stored string, lets the
        /// application's dialog edit it, and stores the re-serialized string only if the dialog is
        /// confirmed.
        /// </summary>
        bool EditSerialValue(ConfigComponentProperty property)
        {
            IGingerSerialObject serialObj = property.ConfigType.GetConstructor(System.Type.EmptyTypes).Invoke(null) as IGingerSerialObject;
            serialObj.SetSerializeString(property.PropertyValue);
            
            if (AppManager.EditSerialDialog(serialObj, property.DisplayName, property.Description))
            {
                return UpdateConfigComponentProperty(property, serialObj.GetSerializeString());
            }
            return false;
        }

        /// <summary>
        /// Dispatches to an editor by property kind; read-only items report an error and edit
        /// nothing. The link, dictionary and collection tests come before the data-type tests, so
        /// an integer-typed link gets the item picker rather than a number box. Anything not
        /// matched falls through to the string editor.
        /// </summary>
        bool EditValue(ConfigComponentProperty property)
        {
            if (ReadOnly)
            {
                AppManager.SendMessage("Item is read only", "Error", MessageLevel.Error);
                return false;
            }

            if (property.IsLink())
            {
                return EditConfigIDValue(property);
            }
            if (property.IsConfigItemDictionary())
            {
                return EditConfigDictionaryValue(property);
            }
            if (property.IsConfigIDCollection())
            {
                return EditConfigCollectionValue(property);
            }
            if (property.DataType.IsEnum)
            {
                return EditEnumValue(property);
            }
            if (ReflectionUtils.IsIntegerDataType(property.DataType))
            {
                return EditeIntegerValue(property);
            }
            if (property.DataType.Equals(typeof(bool)))
            {
                return EditBooolValue(property);
            }
            if (ReflectionUtils.InterfaceImplemented(property.ConfigType, typeof(IGingerSerialObject)))
            {
                return EditSerialValue(property);
            }
            return EditStringValue(property);
        }

        /// <summary>
        /// Resets a property to its dispose value. Locked or non-disposable properties are left
        /// alone and return false. SetDisposeValue changes the cached value first, and that value
        /// is then written through the normal update path.
        /// </summary>
        bool DisposeValue(ConfigComponentProperty property)
        {
            if (ReadOnly)
            {
                AppManager.SendMessage("Item is read only", "Error", MessageLevel.Error);
                return false;
            }

            if (property.Locked)
            {
                return false;
            }
            if (property.Disposable)
            {
                property.SetDisposeValue();
                return UpdateConfigComponentProperty(property, property.PropertyValue);
            }
            return false;
        }

        /// <summary>
        /// Opens the linked item's property view. The lookup uses the application's config manager,
        /// not the item's own, and nothing happens if the ID resolves to no item.
        /// </summary>
        void JumpTo(ConfigComponentProperty property)
        {
            if (property.IsLink())
            {
                ConfigItem item = AppManager.ConfigManager.Find(property.ConfigType, property.ValueAsID());
                if (item != null)
                {
                    AppManager.ViewConfigItemProperties(item);
                }
            }
        }

        string GetCaption()
        {
            if (Item == null)
            {
                return "Редактор";
            }

            return "Редактор " + Item.DisplayName;
        }

        #endregion

        /// <summary>
        /// Rebuilds everything for the given item. Toolbar state, the method menu, the grid rows
        /// and _list are cleared before the null check, so passing null leaves an empty editor.
        /// RowCount is set to 0 before _list is refilled so the virtual grid never asks for rows
        /// that no longer exist.
        /// </summary>
        void SetConfigItem(ConfigItem item)
        {
            tsbChangeConfigurableType.Enabled = item != null && item.CanWrite;
            tsbChangeConfigurableType.Visible = item != null && !string.IsNullOrEmpty(item.GetExtendedConfigurableTypePropertyName());
            toolStripDropDownButtonMethods.DropDownItems.Clear();
            gingerDataGridView1.RowCount = 0;
            _list.Clear();
            _currentItem = item;

            if (_currentItem == null)
            {
                return;
            }

            //Operation buttons init
            tsbViewObject.Visible = false;
            // View is offered for controllers, data presentations and reference books; recreate
            // only for controllers whose load model is not manual.
            tsbRecreateObject.Visible = false;

            if (ReflectionUtils.InterfaceImplemented(_currentItem.GetType(), typeof(IConfigController)))
            {
                tsbViewObject.Visible = true;
                tsbRecreateObject.Visible = ((IConfigController)_currentItem).LoadModel != DataLoadModel.Manual;
            }
            if (_currentItem.GetType().Equals(typeof(GingerCore.Config.ConfigDataPresentation)))
            {
                tsbViewObject.Visible = true;
            }
            if (_currentItem.GetType().Equals(typeof(GingerCore.Config.ConfigReferenceBook)))
            {
                tsbViewObject.Visible = true;
            }
            if (gingerDataGridView1.Columns.Count == 0)
            {
                ResetColumns();
            }

            // A new property set is built on every call, so row-origin tests made by reference
            // always compare against the sets in current use.
            _propertiesSet = new ConfigComponentPropertiesSet();            
            _propertiesSet.Retrieve(item, true);

            _extensionsPropertySet = item.GetExtendedConfigProperties();

            // An item property is skipped when an extension property shares its name, unless
            // hidden properties are shown. HideInUi properties are also shown only in that mode.
            // Example: base "Port" overridden by an extension "Port" appears once normally, twice
            // with hidden properties on.
            for (int i = 0; i < _propertiesSet.Count; i++)
            {
                if (!_extensionsPropertySet.BasePropertyExists(_propertiesSet[i].PropertyName) || ShowHiddenProperties == true)
                {
                    if (_propertiesSet[i].Access != AccessMode.HideInUi)
                    {
                        _list.Add(_propertiesSet[i]);
                    }
                    else
                    {
                        if (ShowHiddenProperties)
                        {
                            _list.Add(_propertiesSet[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < _extensionsPropertySet.Count; i++)
            {
                if (_extensionsPropertySet[i].Access != AccessMode.HideInUi)
                {
                    _list.Add(_extensionsPropertySet[i]);
                }
                else
                {
                    if (ShowHiddenProperties)
                    {
                        _list.Add(_extensionsPropertySet[i]);
                    }
                }
            }
         
            // Sorting after both sets are merged lets extension rows interleave with item rows by
            // order and name.
            _list.Sort(new Comparison<ConfigComponentProperty>(ConfigComponentPropertiesCompare.ByOrderAndName));
             
            gingerDataGridView1.RowCount = _list.Count;


            // Each menu entry keeps its method name in Tag; MenuExtMethod_Click reads it back to
            // invoke the method by reflection.
            string[] methods = item.ConfigManager.GetConfigMethods(item);
            toolStripDropDownButtonMethods.Visible = methods.Length != 0;
            foreach (string method in methods)
            {
                ToolStripMenuItem menu = new ToolStripMenuItem(method);
                menu.Tag = method;
                toolStripDropDownButtonMethods.DropDownItems.Add(menu);
                menu.Click += MenuExtMethod_Click;
            }
        }

        /// <summary>
        /// Invokes the chosen public parameterless method on the current item; the grid is not
        /// refreshed afterwards.
        /// </summary>
        private void MenuExtMethod_Click(object sender, EventArgs e)
        {
            string methodName = ((ToolStripItem)sender).Tag.ToString();
            MethodInfo method = _currentItem.GetType().GetMethod(methodName);
            method.Invoke(_currentItem, null);
        }

        /// <summary>
        /// Handles the three button columns. The edit and reset buttons act only on unlocked
        /// properties of a writable item. After a successful edit, a property with
        /// InvokeMethodOnChange calls that method and then reloads the whole item, so any values
        /// the method changed appear. Otherwise only the edited row is repainted. The jump button
        /// opens the command editor for command text or follows a link.
        /// </summary>
        private void gingerDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }
            if (_colPropertyEdit.Equals(GetColumn(e.ColumnIndex)))
            {
                if (!_list[e.RowIndex].Locked && _currentItem.CanWrite && EditValue(_list[e.RowIndex]))
                {
                    if (!string.IsNullOrWhiteSpace(_list[e.RowIndex].InvokeMethodOnChange))
                    {
                        MethodInfo method = _currentItem.GetType().GetMethod(_list[e.RowIndex].InvokeMethodOnChange);
                        method.Invoke(_currentItem, null);
                        SetConfigItem(_currentItem);
                        gingerDataGridView1.Invalidate();
                    }
                    else
                    {                       
                        gingerDataGridView1.InvalidateRow(e.RowIndex);
                    }                        
                }
                return;
            }
            if (_colPropertyDismiss.Equals(GetColumn(e.ColumnIndex)))
            {
                if (!_list[e.RowIndex].Locked && _currentItem.CanWrite && DisposeValue(_list[e.RowIndex]))
                {
                    gingerDataGridView1.InvalidateRow(e.RowIndex);
                }
                return;
            }
            if (_colPropertyJump.Equals(GetColumn(e.ColumnIndex)))
            {
                if (_list[e.RowIndex].IsCommandText())
                {
                    // Command text belongs to the current item, which is cast to ConfigCommand
                    // here.
                    AppManager.VisualComponentsManager.ShowCommandEditor((ConfigCommand)_currentItem);
                    return;
                }
                if (_list[e.RowIndex].IsLink())
                {
                    JumpTo(_list[e.RowIndex]);
                }
                return;
            }
        }

        /// <summary>
        /// Only the name and value columns receive formatting; icon and button cells keep what
        /// virtual mode and the column text supply.
        /// </summary>
        private void gingerDataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }
            if (_colPropertyName.Equals(GetColumn(e.ColumnIndex)))
            {
                FormatCaption(e);
                return;
            }

            if (_colPropertyValue.Equals(GetColumn(e.ColumnIndex)))
            {
                FormatCell(e);
                return;
            }
        }

        private void gingerDataGridView1_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (_colPropertyEdit.Equals(GetColumn(e.ColumnIndex)))
            {
                e.ToolTipText = "Изменить";
                return;
            }
            if (_colPropertyDismiss.Equals(GetColumn(e.ColumnIndex)))
            {
                e.ToolTipText = "Сбросить";
                return;
            }
            if (_colPropertyJump.Equals(GetColumn(e.ColumnIndex)))
            {
                e.ToolTipText = "Перейти";
                return;
            }
            if (_colPropertyName.Equals(GetColumn(e.ColumnIndex)))
            {
                e.ToolTipText = _list[e.RowIndex].Description;
                return;
            }
        }

        /// <summary>
        /// Hides buttons that cannot act by painting an empty cell. The edit button is hidden for
        /// locked rows or a read-only item, reset for non-disposable rows or a read-only item, and
        /// jump for rows that are neither links nor command text. Returning without painting leaves
        /// the default button drawing.
        /// </summary>
        private void gingerDataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }
            if (_colPropertyEdit.Equals(GetColumn(e.ColumnIndex)))
            {
                if (_list[e.RowIndex].Locked)
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                    return;
                }
                if (ReadOnly)
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                    return;
                }
                return;
            }
            if (_colPropertyDismiss.Equals(GetColumn(e.ColumnIndex)))
            {
                if (!_list[e.RowIndex].Disposable)
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                    return;
                }
                if (ReadOnly)
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                    return;
                }
                return;
            }
            if (_colPropertyJump.Equals(GetColumn(e.ColumnIndex)))
            {
                bool visible = _list[e.RowIndex].IsLink();
                if(!visible)
                {
                    visible = _list[e.RowIndex].IsCommandText();
                }
                if(!visible)
                {
                    GraphicUtils.DrawEmptyCell(gingerDataGridView1, e, true);
                }
                return;
            }         
        }

        /// <summary>
        /// Double-clicking a value is the same as the edit button, except that no
        /// InvokeMethodOnChange method is run and only the row is repainted.
        /// </summary>
        private void gingerDataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _list.Count)
            {
                return;
            }
            if (_colPropertyValue.Equals(GetColumn(e.ColumnIndex)))
            {
                if (!_list[e.RowIndex].Locked && _currentItem.CanWrite && EditValue(_list[e.RowIndex]))
                {
                    gingerDataGridView1.InvalidateRow(e.RowIndex);
                }
                return;
            }
        }

        /// <summary>
        /// Edits the property that chooses the item's extended type. On success the item is
        /// reloaded, since a new type can bring a different set of extension properties. Nothing
        /// happens when the item declares no such property or it is absent from the item's own set.
        /// </summary>
        private void tsbChangeConfigurableType_Click(object sender, EventArgs e)
        {
            string configurableTypePropertyName = _currentItem.GetExtendedConfigurableTypePropertyName();

            if (string.IsNullOrEmpty(configurableTypePropertyName))
            {
                return;
            }

            ConfigComponentProperty property = _propertiesSet.Find(configurableTypePropertyName);

            if (property == null)
            {
                return;
            }

            if (EditValue(property))
            {
                SetConfigItem(_currentItem);
            }                      
        }

        /// <summary>
        /// Flips the toggle and reloads, because hidden-property filtering happens only inside
        /// SetConfigItem.
        /// </summary>
        private void tsbShowHiddenProperties_Click(object sender, EventArgs e)
        {
            ShowHiddenProperties = !ShowHiddenProperties;
            SetConfigItem(_currentItem);
        }

        #region Copy/Move data
        /// <summary>
        /// Copies every listed row as "Name&lt;TAB&gt;Value" lines joined by CRLF with no trailing
        /// newline. Example: Port=80 and Host empty gives "Port\t80\r\nHost\t".
        /// </summary>
        private void toolStripButtonCopyClipboard_Click(object sender, EventArgs e)
        {
            StringBuilder strBuilder = new StringBuilder();

            for (int index = 0; index < _list.Count; index++)
            {
                if (index > 0)
                {
                    strBuilder.Append("\r\n");
                }
                strBuilder.Append(_list[index].PropertyName);
                strBuilder.Append("\t");
                strBuilder.Append(_list[index].PropertyValue);
            }

            Clipboard.SetText(strBuilder.ToString());
        }

        /// <summary>
        /// Reads "Name&lt;TAB&gt;Value" lines from the clipboard. A line becomes a candidate when
        /// the text before its first tab matches an unlocked listed property, ignoring case, and it
        /// is added once per such match. The user ticks which candidates to write. Each chosen
        /// value is everything after the first tab, so values may themselves contain tabs. Lines
        /// without a tab, and empty lines, are ignored.
        /// </summary>
        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText() == false)
            {
                return;
            }
            string strText = Clipboard.GetText();
            string[] arrLines = strText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> strList = new List<string>(arrLines.Length);

            for (int iline = 0; iline < arrLines.Length; iline++)
            {
                if (arrLines[iline].Contains("\t"))
                {
                    string strName = arrLines[iline].Substring(0, arrLines[iline].IndexOf("\t"));
                    for (int j = 0; j < _list.Count; j++)
                    {
                        if (_list[j].PropertyName.Equals(strName, StringComparison.CurrentCultureIgnoreCase) && !_list[j].Locked)
                        {
                            strList.Add(arrLines[iline]);
                        }
                    }
                }
            }
            if (strList.Count == 0)
            {
                return;
            }
            object[] strArr = strList.ToArray();
            List<object> result;
            if (!InputUtils.SelectItems(strArr, "Записать значения", "Отметьте значения для записи", out result))
            {
                return;
            }

            strList.Clear();
            for (int j = 0; j < result.Count; j++)
            {
                strList.Add(result[j].ToString());
            }
            foreach (string strItem in strList)
            {
                int tabPos = strItem.IndexOf('\t');
                if (tabPos >= 0)
                {
                    string strPropName = strItem.Substring(0, tabPos);
                    string strPropValue = strItem.Substring(tabPos + 1);
                    foreach (ConfigComponentProperty prop in _list)
                    {
                        if (prop.PropertyName.Equals(strPropName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            UpdateConfigComponentProperty(prop, strPropValue);
                        }
                    }
                }
            }
            // A full repaint because any number of rows may have changed; the item is not
            // reloaded.
            gingerDataGridView1.Invalidate();
        }
        #endregion

        private void tsbRecreateObject_Click(object sender, EventArgs e)
        {
            AppManager.RecreateObject(_currentItem);
        }

        /// <summary>
        /// Tries controller, then data presentation, then reference book, and reports an error for
        /// any other item type.
        /// </summary>
        private void tsbViewObject_Click(object sender, EventArgs e)
        {
            if (ReflectionUtils.InterfaceImplemented(_currentItem.GetType(), typeof(IConfigController)))
            {
                AppManager.ViewDataControllerSeparate((IConfigController)_currentItem);
                return;
            }
            if (_currentItem is ConfigDataPresentation)
            {
                AppManager.ViewDataPresentation(_currentItem.ID);
                return;
            }
            if (_currentItem is ConfigReferenceBook)
            {
                AppManager.ViewReferenceBook(_currentItem.ID);
                return;
            }
            AppManager.SendMessage("Not supported", "Application manager", MessageLevel.Error);            
        }

        private void tsbValidate_Click(object sender, EventArgs e)
        {
            if (_currentItem.Validate())
            {
                AppManager.SendMessage("Проверка пройдена", _currentItem.DisplayName);
            }
            else
            {
                AppManager.SendMessage("Проверка НЕ пройдена", _currentItem.DisplayName, MessageLevel.Error);
            }
        }

        /// <summary>
        /// After a confirmed delete the editor closes itself, since its item no longer exists.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(string.Format(Properties.Resources.strConfirmDeleteSingleItem, _currentItem.DisplayName), "Требуется подтверждение", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                _currentItem.ConfigManager.DeleteItem(_currentItem);
                AppManager.VisualComponentsManager.Close(this);
            }
        }

        /// <summary>
        /// Drops the reference to the application manager; handlers that use AppManager need it set
        /// again before they run.
        /// </summary>
        public void Release()
        {
            if (AppManager != null)
            {                
                AppManager = null;
            }
        }

        /// <summary>
        /// Writes the same tab-separated format as the copy button to a .txt file, offering the
        /// item's display name as the default file name.
        /// </summary>
        private void tsbSaveConfigItem_Click(object sender, EventArgs e)
        {
            StringBuilder strBuilder = new StringBuilder();

            for (int index = 0; index < _list.Count; index++)
            {
                if (index > 0)
                {
                    strBuilder.Append("\r\n");
                }
                strBuilder.Append(_list[index].PropertyName);
                strBuilder.Append("\t");
                strBuilder.Append(_list[index].PropertyValue);
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = _currentItem.DisplayName + ".txt";
                dlg.DefaultExt = "txt";
                dlg.Filter = "Text file|*.txt";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    System.IO.File.WriteAllText(dlg.FileName, strBuilder.ToString());
                }
            }
        }

        /// <summary>
        /// Loads a text file into the clipboard, replacing its content, and then runs the paste
        /// button so the file goes through the same selection and update path. A cancelled dialog
        /// stops before paste.
        /// </summary>
        private void txbLoadFromFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Text file|*.txt";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string strText = System.IO.File.ReadAllText(dlg.FileName);
                    Clipboard.SetText(strText);
                }
                else
                {
                    return;
                }
            }
            toolStripButtonPaste.PerformClick();
        }

        /// <summary>
        /// Lists the items that refer to the current one, with 0 passed as the preselected ID, and
        /// opens the chosen item's properties.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            ConfigItem item;
            if (InputUtils.SelectConfigItem(AppManager.ConfigManager.GetReferalConfigItems(_currentItem), out item, "Ссылки на " + _currentItem.DisplayName, string.Empty, 0) == true)
            {
                AppManager.VisualComponentsManager.ShowConfigItemProperties(item);
            }
        }
    }
}
