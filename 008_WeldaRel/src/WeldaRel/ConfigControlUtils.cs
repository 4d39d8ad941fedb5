/*
 * Helpers that build the editing columns of configuration DataGridViews and show modal dialogs for
 * picking or editing one configuration value. ResetConfigGrid maps each DataColumn to a grid
 * column from its target type and flags. Most editor-column kinds get a text column plus a "..."
 * button column whose Tag carries a Type or the DataColumn. The Select* methods each show one
 * dialog and report through an out value, returning true only on confirmation. EditConfigProperty
 * chooses which Select* or Edit* method to run from the property's ConfigType and DataType, then
 * writes the chosen value back to the property's PropertyValue as a string.
 */
using GingerCore;
using GingerCore.Config;
using WeldaRel.Config;
using GingerCore.Utils;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Stateless: every method builds its controls and forms per call, so calls may come in any
    /// order.
    /// </summary>
    public static class ConfigControlUtils
    {

        public static void AddEnumGridColumn(DataGridView grid, DataColumn dataColumn, Type enumType)
        {
            // Wraps the enum type so the combo column can bind to its name and key columns.
            AddEnumGridColumn(grid, dataColumn, new EnumWrapper(enumType));
        }

        public static void AddEnumGridColumn(DataGridView grid, DataColumn dataColumn, EnumWrapper wrapper)
        {
            // The cell binds to the data column through DataPropertyName and shows the wrapper's
            // name column while storing its key column. DisplayStyleForCurrentCellOnly draws the
            // drop-down button only on the current cell.
            DataGridViewComboBoxColumn wrappercol = new DataGridViewComboBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption,
                DataSource = wrapper,
                DisplayMember = EnumWrapper.NameColumnName,
                ValueMember = EnumWrapper.KeyColumnName,
                DisplayStyleForCurrentCellOnly = true
            };
            grid.Columns.Add(wrappercol);
        }

        public static void AddConfigObjectColumn(DataGridView grid, DataColumn dataColumn, Type configType)
        {
            DataGridViewTextBoxColumn txtcolumn = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption
            };
            // The formatter is built from the developer found for the column's DataSet plus the
            // target config type. It becomes the cell FormatProvider, so the bound value is
            // displayed through it rather than as raw text.
            ConfigIDFormatter format = new ConfigIDFormatter(ConfigurationDeveloper.GetDeveloper(dataColumn.Table.DataSet),
                                                             configType, false);
            txtcolumn.DefaultCellStyle.FormatProvider = format;
            grid.Columns.Add(txtcolumn);
            // UseColumnTextForButtonValue makes every button show "..." whatever value is bound.
            // The Tag holds the config type, which sets this button column apart from the
            // select-type and select-file ones that carry the DataColumn.
            DataGridViewButtonColumn selectcol = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = true,
                Text = "...",
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = string.Empty,
                Width = 50,
                Resizable = DataGridViewTriState.False,
                Tag = configType
            };
            grid.Columns.Add(selectcol);
        }

        public static void AddSelectTypeColumn(DataGridView grid, DataColumn dataColumn)
        {
            // Produces exactly the same pair of columns as AddSelectFileColumn. Only the
            // DataColumn stored in the button's Tag can tell a type-selecting column from a
            // file-selecting one.
            DataGridViewTextBoxColumn txtcolumn = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption
            };
            grid.Columns.Add(txtcolumn);
            DataGridViewButtonColumn selectcol = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = true,
                Text = "...",
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = string.Empty,
                Width = 50,
                Resizable = DataGridViewTriState.False,
                Tag = dataColumn
            };
            grid.Columns.Add(selectcol);
        }

        public static void AddSelectFileColumn(DataGridView grid, DataColumn dataColumn)
        {
            DataGridViewTextBoxColumn txtcolumn = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption
            };
            grid.Columns.Add(txtcolumn);
            DataGridViewButtonColumn selectcol = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = true,
                Text = "...",
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = string.Empty,
                Width = 50,
                Resizable = DataGridViewTriState.False,
                Tag = dataColumn
            };
            grid.Columns.Add(selectcol);
        }

        public static void AddKeyValueCollectionColumn(DataGridView grid, DataColumn dataColumn)
        {
            DataGridViewTextBoxColumn txtcolumn = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption
            };
            grid.Columns.Add(txtcolumn);
            DataGridViewButtonColumn selectcol = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = true,
                Text = "...",
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = string.Empty,
                Width = 50,
                Resizable = DataGridViewTriState.False,
                Tag = typeof(ConfigKeyValueStringCollection)
            };
            grid.Columns.Add(selectcol);
        }

        public static void AddComponentPropertiesColumn(DataGridView grid, DataColumn dataColumn)
        {
            DataGridViewTextBoxColumn txtcolumn = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = dataColumn.Caption
            };
            grid.Columns.Add(txtcolumn);
            DataGridViewButtonColumn selectcol = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = true,
                Text = "...",
                DataPropertyName = dataColumn.ColumnName,
                HeaderText = string.Empty,
                Width = 50,
                Resizable = DataGridViewTriState.False,
                Tag = typeof(ConfigComponentPropertiesSet)
            };
            grid.Columns.Add(selectcol);
        }

        public static void ResetConfigGrid(DataGridView grid, DataView view, bool setView)
        {
            // Columns are rebuilt before any DataSource is assigned. With AutoGenerateColumns
            // turned off, binding the view afterwards adds no extra columns.
            ResetConfigGrid(grid, view.Table);
            // With setView false, only the columns are rebuilt and the grid keeps its current
            // DataSource.
            if (setView == true)
            {
                grid.DataSource = view;
            }
        }

        public static void ResetConfigGrid(DataGridView grid, DataTable table)
        {
            // Clearing first and disabling auto-generation means the grid shows only the columns
            // added below, in table order.
            grid.Columns.Clear();
            grid.AutoGenerateColumns = false;

            // Checks run in a fixed order and the first match wins: enum, ConfigItem subclass,
            // key-value collection, component properties, bool, string with type selection, string
            // with file selection, then plain text. The first four test the developer-declared
            // target type; the rest test the column's own DataType. Example: a table of (enum,
            // ConfigItem, bool) columns yields 4 grid columns, because the ConfigItem column adds
            // a text column and a button column.
            for (int i = 0; i < table.Columns.Count; i++)
            {
                Type columnType = ConfigurationDeveloper.GetTargetType(table.Columns[i]);
                if (columnType.IsEnum)
                {
                    AddEnumGridColumn(grid, table.Columns[i], columnType);
                    continue;
                }
                // IsSubclassOf is false for ConfigItem itself, so a column typed exactly as
                // ConfigItem falls through to the later checks.
                if (columnType.IsSubclassOf(typeof(ConfigItem)))
                {
                    AddConfigObjectColumn(grid, table.Columns[i], columnType);
                    continue;
                }
                if (columnType.Equals(typeof(ConfigKeyValueStringCollection)))
                {
                    AddKeyValueCollectionColumn(grid, table.Columns[i]);
                    continue;
                }
                if (columnType.Equals(typeof(ConfigComponentPropertiesSet)))
                {
                    AddComponentPropertiesColumn(grid, table.Columns[i]);
                    continue;
                }
                if (table.Columns[i].DataType.Equals(typeof(bool)))
                {
                    DataGridViewCheckBoxColumn checkcol = new DataGridViewCheckBoxColumn
                    {
                        DataPropertyName = table.Columns[i].ColumnName,
                        HeaderText = table.Columns[i].Caption
                    };
                    grid.Columns.Add(checkcol);
                    continue;
                }

                // A string column flagged for both type and file selection gets only the
                // type-selection column, because this check comes first.
                if (table.Columns[i].DataType.Equals(typeof(string)) &&
                    ConfigurationDeveloper.ContainsSelectingType(table.Columns[i]))
                {
                    AddSelectTypeColumn(grid, table.Columns[i]);
                    continue;
                }

                if (table.Columns[i].DataType.Equals(typeof(string)) &&
                    ConfigurationDeveloper.ContainsSelectingFile(table.Columns[i]))
                {
                    AddSelectFileColumn(grid, table.Columns[i]);
                    continue;
                }

                DataGridViewTextBoxColumn textcol = new DataGridViewTextBoxColumn
                {
                    DataPropertyName = table.Columns[i].ColumnName,
                    HeaderText = table.Columns[i].Caption
                };
                grid.Columns.Add(textcol);
            }
        }

        /// <summary>
        /// The return value tells whether the user answered; result carries the answer. Cancel
        /// gives (false, result false), No gives (true, false) and Yes gives (true, true).
        /// </summary>
        public static bool SelectBoolProperty(string propertyName,
                                              string propertyDescription, out bool result)
        {
            DialogResult res = MessageBox.Show(propertyDescription, propertyName,
                                                 MessageBoxButtons.YesNoCancel,
                                                 MessageBoxIcon.Question);
            if (res == DialogResult.Cancel)
            {
                result = false;
                return false;
            }
            if (res == DialogResult.No)
            {
                result = false;
                return true;
            }
            if (res == DialogResult.Yes)
            {
                result = true;
                return true;
            }

            // Any other dialog result is handled like Cancel.
            result = false;
            return false;
        }

        public static bool SelectTextProperty(string propertyName, string propertyDescription,
                                              string defaultValue, out string result)
        {
            FormDialogInputString form = new FormDialogInputString
            {
                Text = propertyName,
                Description = propertyDescription,
                Value = defaultValue
            };

            // Value is read before Dispose, and both paths dispose the form.
            if (form.ShowDialog() == DialogResult.OK)
            {
                result = form.Value;
                form.Dispose();
                return true;
            }

            form.Dispose();
            // On cancel, result is the default, so a caller may use result whatever the return
            // value.
            result = defaultValue;
            return false;
        }

        public static bool SelectIntegerProperty(string propertyName, string propertyDescription,
                                                int defaultValue, out int result)
        {
            FormDialogInputNumber form = new FormDialogInputNumber
            {
                Text = propertyName,
                Description = propertyDescription,
                IntegerOnly = true,
                Value = defaultValue.ToString()
            };

            int temp;
            // Confirmation counts only if the text also parses as int in the current culture.
            // Example: default 5 and input "12" gives (true, 12). Input "abc" with OK gives
            // (false, 5).
            if ((form.ShowDialog() == DialogResult.OK) && int.TryParse(form.Value, out temp))
            {
                result = temp;
                form.Dispose();
                return true;
            }

            form.Dispose();
            result = defaultValue;
            return false;
        }

        public static bool SelectDoubleProperty(string propertyName, string propertyDescription,
                                                double defaultValue, out double result)
        {
            FormDialogInputNumber form = new FormDialogInputNumber
            {
                Text = propertyName,
                Description = propertyDescription,
                IntegerOnly = false,
                Value = defaultValue.ToString()
            };

            double temp;
            // The default is formatted and parsed in the current culture, so the round trip stays
            // consistent. Example: 2.5 shows as "2,5" under a comma-decimal culture and parses
            // back to 2.5. An unparsable entry gives false and the default.
            if ((form.ShowDialog() == DialogResult.OK) && double.TryParse(form.Value, out temp))
            {
                result = temp;
                form.Dispose();
                return true;
            }

            result = defaultValue;
            form.Dispose();
            return false;
        }

        public static bool SelectEnumProperty(string propertyName, string propertyDescription, Type enumType,
                                              int defaultValue, out int result)
        {
            // On cancel the result stays 0, not defaultValue, unlike the integer and double
            // selectors.
            result = 0;
            EnumWrapper wrapper = new EnumWrapper(enumType);

            FormDialogSelectValue form = new FormDialogSelectValue
            {
                Text = propertyName,
                Description = propertyDescription
            };
            // DropDownList allows no free text, so the selection is always one of the wrapper's
            // rows.
            form.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            form.ComboBox.DataSource = wrapper;
            form.ComboBox.DisplayMember = EnumWrapper.NameColumnName;
            // The combo opens on the row whose key matches defaultValue, looked up through the
            // wrapper's IndexOf.
            form.ComboBox.SelectedIndex = wrapper.IndexOf(defaultValue);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // The combo items are DataRowView rows of the wrapper. The key is unboxed from the
                // row's key column as int, so that column must hold int values.
                DataRow selRow = ((DataRowView)form.ComboBox.SelectedItem).Row;

                result = (int)selRow[EnumWrapper.KeyColumnName];
                form.Dispose();
                return true;
            }

            form.Dispose();
            return false;
        }

        public static bool SelectConfigIDProperty(ConfigComponentProperty ccprop, DataSet configDataset,
                                                  out int result)
        {
            result = 0;
            // The candidate rows come from the developer-side query for the property's config
            // type, its select context and the owning properties set's context. A null view ends
            // the selection before any form is created.
            DataView selectView = ConfigurationDeveloper.GetDataViewForSelect(ccprop.ConfigType, configDataset,
                                                                              ccprop.SelectContext,
                                                                              ccprop.PropertiesSet.GetContext());
            if (selectView == null)
            {
                return false;
            }

            Config.ConfigObjectListView list = new Config.ConfigObjectListView
            {
                ConfigDeveloper = ConfigurationDeveloper.GetDeveloper(configDataset)
            };
            list.LoadConfigDataView(selectView);
            // Enter-style selection and inserting new items are allowed in this picker; deleting
            // is not.
            list.EnableSelectKeyDown = true;
            list.EnableInsertKeyDown = true;
            list.EnableDeleteKeyDown = false;

            FormWithDescription form = new FormWithDescription
            {
                Text = ccprop.PropertyName,
                Description = ccprop.Description,
                StartPosition = FormStartPosition.CenterScreen,
                Width = 640,
                Height = 480
            };
            form.SetControl(list);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // Only the ID of the selected item leaves this method. On cancel result stays 0.
                result = list.SelectedItem.ID;
            }
            else
            {
                form.Dispose();
                return false;
            }
            form.Dispose();

            return true;
        }

        public static bool SelectConfigItem(ConfigComponentProperty ccprop, ConfigurationManager configManager,
            out ConfigItem selectedItem, int initialID = 0)
        {
            selectedItem = null;

            // Candidates come from the ConfigurationManager, filtered by config type and select
            // context, relative to the owner item found from the properties set's owner type and
            // ID.
            ConfigItem[] selectArray = configManager.GetConfigItemsOfType(ccprop.ConfigType, ccprop.SelectContext,
                configManager.Find(ccprop.PropertiesSet.OwnerConfigType, ccprop.PropertiesSet.OwnerConfigItemID));

            // Both using blocks dispose the list and the form on every return path, so no explicit
            // Dispose calls are needed here, unlike the other dialogs.
            using (Config.ConfigObjectListView list = new Config.ConfigObjectListView())
            {
                list.LoadConfigItemsArray(selectArray, false);
                list.EnableSelectKeyDown = true;
                list.EnableInsertKeyDown = false;
                list.EnableDeleteKeyDown = false;

                using (FormWithDescription form = new FormWithDescription
                {
                    Text = ccprop.PropertyName,
                    Description = ccprop.Description,
                    StartPosition = FormStartPosition.CenterScreen,
                    Width = 640,
                    Height = 480
                })
                {
                    form.SetControl(list);

                    // LocateID runs after the list is placed in the form and positions it on
                    // initialID. With the default 0 it positions on ID 0.
                    list.LocateID(initialID);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        selectedItem = list.SelectedItem;
                        return true;
                    }

                    return false;
                }
            }
        }

        public static bool SelectConfigIDProperty(ConfigComponentProperty ccprop, DataRow configRow,
                                                  out int result)
        {
            // Uses the DataSet that owns the row's table.
            return SelectConfigIDProperty(ccprop, configRow.Table.DataSet, out result);
        }

        public static bool SelectConfigIDPropertyFromArray(ConfigComponentProperty ccprop, ConfigurationDeveloper develop,
                                                  out ConfigItem selectedItem)
        {
            selectedItem = null;
            // Candidates are all items of the property's config type known to the developer, with
            // no context filtering.
            ConfigItem[] selectArray = develop.GetConfigItemsByConfigType(ccprop.ConfigType);
            // With no candidates, no dialog is shown and the method returns false with
            // selectedItem null.
            if (selectArray.Length == 0)
            {
                return false;
            }

            Config.ConfigObjectListView list = new Config.ConfigObjectListView
            {
                ConfigDeveloper = develop
            };
            list.LoadConfigItemsArray(selectArray, false);
            list.EnableSelectKeyDown = true;
            list.EnableInsertKeyDown = false;
            list.EnableDeleteKeyDown = false;

            FormWithDescription form = new FormWithDescription
            {
                Text = ccprop.PropertyName,
                Description = ccprop.Description,
                StartPosition = FormStartPosition.CenterScreen,
                Width = 640,
                Height = 480
            };
            form.SetControl(list);

            if (form.ShowDialog() == DialogResult.OK)
            {
                selectedItem = list.SelectedItem;
            }
            else
            {
                form.Dispose();
                return false;
            }
            form.Dispose();

            return true;
        }

        public static bool SelectConfigIDArrayProperty(ConfigComponentProperty ccprop, DataSet configDataset,
                                                  out string result)
        {
            throw new Exception("Используйте страндартный компонент редактирования");
        }

        public static bool SelectConfigIDArrayProperty(ConfigComponentProperty ccprop, DataRow configRow,
                                                  out string result)
        {
            return SelectConfigIDArrayProperty(ccprop, configRow.Table.DataSet, out result);
        }

        public static bool SelectConfigIDArrayProperty(ConfigComponentProperty ccprop, ConfigurationDeveloper develop,
                                                  out string result)
        {
            // result is empty on cancel, not the previous value, so callers must check the return
            // value before using it.
            result = string.Empty;

            // The editor starts from the property's current string, so existing selections are
            // preselected. Its SelectedString on OK becomes the new value.
            Config.ConfigItemsCollectionEditor list = new Config.ConfigItemsCollectionEditor
            {
                SelectedString = ccprop.PropertyValue,
                Dock = DockStyle.Fill,
                DialogMode = true
            };

            list.SetConfigComponentProperty(ccprop, develop);

            FormWithDescription form = new FormWithDescription
            {
                Text = ccprop.PropertyName,
                Description = ccprop.Description
            };
            form.SetControl(list);

            if (form.ShowDialog() == DialogResult.OK)
            {
                result = list.SelectedString;
                form.Dispose();
                return true;
            }

            form.Dispose();
            return false;
        }

        public static bool SelectType(Type filterType, string initialTypeName, out Type result)
        {
            TypeSelector list = new TypeSelector();
            list.SelectOfType(filterType);
            list.DialogMode = true;

            // The current value is resolved as a type name in the loaded domain and handed to the
            // selector as its starting choice.
            Type initial = ReflectionUtils.FindTypeInDomain(initialTypeName, true, true);
            list.SetSelectedType(initial);

            FormWithDescription form = new FormWithDescription
            {
                Text = "Select type",
                Description = "Available types from " + filterType.Name
            };
            form.SetControl(list);

            if (form.ShowDialog() == DialogResult.OK)
            {
                result = list.SelectedType;
                form.Dispose();
                return true;
            }

            form.Dispose();
            // result is null on cancel.
            result = null;
            return false;
        }

        public static bool SelectAssembly(string fileFilter, out Assembly assembly)
        {
            assembly = null;
            bool result = false;
            // The dialog opens in the application's startup folder and filters files with the
            // caller's filter string.
            OpenFileDialog ofd = new OpenFileDialog
            {
                InitialDirectory = Application.StartupPath,
                Filter = fileFilter
            };

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Assembly.LoadFile loads the chosen file into the current application domain. A
                // file that is not a valid assembly makes it throw.
                assembly = Assembly.LoadFile(ofd.FileName);
                result = true;
            }
            ofd.Dispose();

            return result;
        }

        public static bool SelectImageResource(out ConfigImageResource configResource)
        {
            configResource = null;

            using (Config.FormImageResourceSelect form = new Config.FormImageResourceSelect())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    configResource = form.ConfigImageResource;
                    return true;
                }
            }

            return false;
        }

        public static bool SelectConfigImageID(ConfigurationManager mng, int exitsID, out int result)
        {
            using (Config.FormSelectConfigImage form = new Config.FormSelectConfigImage())
            {
                // If the existing ID resolves to a resource, the form opens on that resource.
                // Otherwise it is given the whole manager to choose from.
                ConfigImageResource imgres = mng.ImageResources.Find(exitsID);
                if (imgres == null)
                {
                    form.SetConfig(mng);
                }
                else
                {
                    form.SetItem(imgres);
                }

                if (form.ShowDialog() == DialogResult.OK)
                {
                    result = form.SelectedItem.ID;
                    return true;
                }
            }

            // On cancel, or if the form returns anything but OK, result is 0.
            result = 0;
            return false;
        }

        public static bool EditConfigItem(ConfigItem item, DataSet configDataSet)
        {
            ConfigComponentPropertiesSet list = new ConfigComponentPropertiesSet();

            // The item's properties are copied into a properties set, and the editor works on that
            // set. The item is written only through Apply on OK, so a cancelled edit applies
            // nothing.
            list.Retrieve(item, true);
            ConfigComponentPropertiesEditor editor = new ConfigComponentPropertiesEditor
            {
                PropertiesSet = list,
                ConfigDeveloper = ConfigurationDeveloper.GetDeveloper(configDataSet),
                DialogStyle = true,
                Dock = DockStyle.Fill
            };

            // The window title is the item's assembly-qualified type name.
            Form form = new Form
            {
                Text = item.GetType().AssemblyQualifiedName,
                StartPosition = FormStartPosition.CenterScreen,
                Height = 480,
                Width = 640
            };
            form.Controls.Add(editor);

            if (form.ShowDialog() == DialogResult.OK)
            {
                list.Apply(item);
                form.Dispose();
                return true;
            }

            form.Dispose();
            return false;
        }

        /// <summary>
        /// Routes the property to the dialog that matches its type, and on confirmation stores the
        /// new value as a string in PropertyValue. Every cancelled dialog leaves PropertyValue as
        /// it was.
        /// </summary>
        public static void EditConfigProperty(ConfigComponentProperty ccprop, DataSet configDataset)
        {
            if (ccprop.ConfigType.IsSubclassOf(typeof(ConfigItem)))
            {
                // Image resources get the image picker only when a config item is being edited,
                // because the picker needs that item's ConfigManager. An unparsable current value
                // opens the picker at 0.
                if (ccprop.ConfigType.Equals(typeof(ConfigImageResource)) && (ccprop.PropertiesSet.ConfigItemInEdit != null))
                {
                    int currval = 0;
                    if (int.TryParse(ccprop.PropertyValue, out int temp))
                    {
                        currval = temp;
                    }
                    int newval;
                    if (SelectConfigImageID(ccprop.PropertiesSet.ConfigItemInEdit.ConfigManager, currval, out newval))
                    {
                        ccprop.PropertyValue = newval.ToString();
                        return;
                    }
                }

                // If the image picker was cancelled, control falls through here, so an int-typed
                // image property then gets the ordinary ID picker.
                if (ccprop.DataType.Equals(typeof(int)))
                {
                    // Выбор отдельного идентификатора
                    int result;
                    if (SelectConfigIDProperty(ccprop, configDataset, out result))
                    {
                        ccprop.PropertyValue = result.ToString();
                        return;
                    }
                }
                else
                {
                    // Выбор массива идентификаторов конфигурационных объектов
                    string result;
                    // ConfigItem properties whose DataType is neither int nor string get no
                    // dialog.
                    if (ccprop.DataType.Equals(typeof(string)))
                    {
                        if (SelectConfigIDArrayProperty(ccprop, configDataset, out result))
                        {
                            ccprop.PropertyValue = result;
                            return;
                        }
                    }
                }
            }
            else
            {
                if (ccprop.ConfigType.Equals(typeof(ConfigComponentPropertiesSet)))
                {
                    // The success flag from EditComponentProperties is not used; that method
                    // writes PropertyValue itself.
                    EditComponentProperties(ccprop, configDataset);
                    return;
                }
                if (ccprop.DataType.IsEnum)
                {
                    int result;
                    // The enum dialog is always seeded with key 0, not the current value. Example:
                    // a stored "3" still opens on the entry with key 0.
                    if (SelectEnumProperty(ccprop.PropertyName, ccprop.Description, ccprop.DataType,
                                           0, out result))
                    {
                        ccprop.PropertyValue = result.ToString();
                        return;
                    }
                }
                else
                {
                    if (ccprop.DataType.Equals(typeof(bool)))
                    {
                        bool result;
                        if (SelectBoolProperty(ccprop.PropertyName, ccprop.Description, out result))
                        {
                            // bool.ToString gives "True" or "False".
                            ccprop.PropertyValue = result.ToString();
                            return;
                        }
                    }
                    else
                    {
                        // Integer types go through the int dialog and other numeric types through
                        // the double dialog. Each is seeded with the current value parsed in the
                        // current culture, or 0 if that fails.
                        if (ReflectionUtils.IsNumericDataType(ccprop.DataType))
                        {
                            if (ReflectionUtils.IsIntegerDataType(ccprop.DataType))
                            {
                                int curr = 0;
                                if (int.TryParse(ccprop.PropertyValue, out int temp))
                                {
                                    curr = temp;
                                }
                                int res;
                                if (SelectIntegerProperty(ccprop.PropertyName, ccprop.Description, curr, out res))
                                {
                                    ccprop.PropertyValue = res.ToString();
                                    return;
                                }
                            }
                            else
                            {
                                double curr = 0;
                                if (double.TryParse(ccprop.PropertyValue, out double temp))
                                {
                                    curr = temp;
                                }
                                double res;
                                if (SelectDoubleProperty(ccprop.PropertyName, ccprop.Description, curr, out res))
                                {
                                    ccprop.PropertyValue = res.ToString();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (ccprop.DataType.Equals(typeof(string)))
                            {
                                // A type filter takes precedence over a file filter; with neither,
                                // a plain text dialog is shown.
                                if (ccprop.SelectTypeFilter != null)
                                {
                                    Type res;
                                    if (SelectType(ccprop.SelectTypeFilter, ccprop.PropertyValue, out res))
                                    {
                                        // The chosen type is stored by assembly-qualified name. A
                                        // sibling "AssemblyName" property, if present in the set,
                                        // is set to the type's assembly full name.
                                        ccprop.PropertyValue = res.AssemblyQualifiedName;
                                        if (ccprop.PropertiesSet.Contains("AssemblyName"))
                                        {
                                            ccprop.PropertiesSet.AddProperty("AssemblyName", res.Assembly.FullName);
                                        }
                                        return;
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(ccprop.SelectFileFilter))
                                    {
                                        Assembly assembly;
                                        if (SelectAssembly(ccprop.SelectFileFilter, out assembly))
                                        {
                                            // Only the file name of the loaded assembly is stored,
                                            // without its directory. The sibling "AssemblyName"
                                            // property, if present, gets the assembly's full name.
                                            ccprop.PropertyValue = new FileInfo(assembly.Location).Name;
                                            if (ccprop.PropertiesSet.Contains("AssemblyName"))
                                            {
                                                ccprop.PropertiesSet.AddProperty("AssemblyName", assembly.FullName);
                                            }
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        string result;
                                        if (SelectTextProperty(ccprop.PropertyName, ccprop.Description,
                                                               ccprop.PropertyValue, out result))
                                        {
                                            ccprop.PropertyValue = result;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For ConfigItem types, string values go to the collection editor, and int values go to
        /// the array picker when the type is not table based. Types implementing
        /// IConfigurableObject are edited through their serialized string. Everything else,
        /// including table-based int IDs, is passed to the DataSet overload with the developer's
        /// ConfigDataSet.
        /// </summary>
        public static void EditConfigProperty(ConfigComponentProperty ccprop, ConfigurationDeveloper develop)
        {
            if (ccprop.ConfigType.IsSubclassOf(typeof(ConfigItem)))
            {
                if (ccprop.DataType.Equals(typeof(string)))
                {
                    // Выбираем массив идентификаторов по набору и фильтру
                    if (SelectConfigIDArrayProperty(ccprop, develop, out string result))
                    {
                        ccprop.PropertyValue = result;
                    }
                    // Returns whether or not the user confirmed, so a cancelled array edit never
                    // reaches the fallbacks below.
                    return;
                }
                if ((ccprop.DataType.Equals(typeof(int))) && (!develop.IsConfigTypeTableBased(ccprop.ConfigType)))
                {
                    // Выбираем ConfigItem из коллекции по интерфейсу
                    ConfigItem resultItem;
                    if (SelectConfigIDPropertyFromArray(ccprop, develop, out resultItem))
                    {
                        ccprop.PropertyValue = resultItem.ID.ToString();
                        // When the property names a companion property for the type name, and that
                        // property exists in the set, it receives the selected item's short type
                        // name next to its ID.
                        if (!string.IsNullOrEmpty(ccprop.TypeNameStorePropertyName) && ccprop.PropertiesSet.Contains(ccprop.TypeNameStorePropertyName))
                        {
                            ccprop.PropertiesSet.SetPropertyValue(ccprop.TypeNameStorePropertyName, resultItem.GetType().Name);
                        }
                    }
                    return;
                }
            }

            if (ReflectionUtils.InterfaceImplemented(ccprop.ConfigType, typeof(IConfigurableObject)))
            {
                if (EditConfigurableObjectSerializeString(develop, ccprop.ConfigType, ccprop.PropertyValue,
                                                          out string edited))
                {
                    ccprop.PropertyValue = edited;
                }
                return;
            }

            EditConfigProperty(ccprop, develop.ConfigDataSet);
        }

        public static bool EditComponentProperties(ConfigComponentProperty ccprop, DataSet configDataset)
        {
            // Получаем тип компонента
            string rcontext = ccprop.PropertiesSet.GetContext().ReplaceContextByValues(ccprop.SelectContext);
            Type realType;

            // The substituted context string is used as a type name. Type.GetType with
            // throwOnError true throws when the type cannot be loaded, and the error text is shown
            // in a message box with false returned.
            try
            {
                realType = Type.GetType(rcontext, true);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error get type", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (realType == null)
            {
                return false;
            }

            // Извлекаем свойства и редактируем
            ConfigComponentPropertiesSet propSet = new ConfigComponentPropertiesSet();
            // The set is built from the real type's properties and then filled from the property's
            // serialized string. The editor therefore shows the stored values against that type's
            // property list.
            propSet.Retrieve(realType);
            propSet.SerializeString = ccprop.PropertyValue;

            ConfigComponentPropertiesEditor editor = new ConfigComponentPropertiesEditor
            {
                PropertiesSet = propSet,
                ConfigDeveloper = ConfigurationDeveloper.GetDeveloper(configDataset),
                Dock = DockStyle.Fill,
                DialogStyle = true
            };

            Form form = new Form
            {
                Text = realType.AssemblyQualifiedName,
                StartPosition = FormStartPosition.CenterScreen,
                Height = 480,
                Width = 640
            };
            form.Controls.Add(editor);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // On OK the edited set is serialized back into PropertyValue; on cancel
                // PropertyValue is untouched.
                ccprop.PropertyValue = propSet.SerializeString;
                form.Dispose();
                return true;
            }

            form.Dispose();
            return false;
        }

        public static bool EditConfigurationProperties(ConfigurationDeveloper develop)
        {
            ConfigComponentPropertiesSet propset = new ConfigComponentPropertiesSet();
            // The set is read from the developer's ConfigManager object. Apply writes it back to
            // that same object only on OK.
            propset.RetrieveObject(develop.ConfigManager, true);
            ConfigComponentPropertiesEditor editor = new ConfigComponentPropertiesEditor
            {
                PropertiesSet = propset,
                ConfigDeveloper = develop,
                DialogStyle = true,
                Dock = DockStyle.Fill
            };

            Form form = new Form
            {
                Text = "Configuration properties",
                StartPosition = FormStartPosition.CenterScreen,
                Height = 480,
                Width = 640
            };
            form.Controls.Add(editor);

            if (form.ShowDialog() == DialogResult.OK)
            {
                propset.Apply(develop.ConfigManager);
                form.Dispose();
                return true;
            }
            form.Dispose();
            return false;
        }

        public static bool EditConfigurableObjectSerializeString(ConfigurationDeveloper develop, Type objectType,
                                                                 string initial, out string result)
        {
            result = initial;

            // Creates a fresh instance through the parameterless constructor. If the instance does
            // not implement IConfigurableObject, the method returns false with result still equal
            // to initial.
            IConfigurableObject edited = objectType.GetConstructor(Type.EmptyTypes).Invoke(null) as IConfigurableObject;
            if (edited == null)
            {
                return false;
            }
            // The instance is loaded from the initial string before its properties are read, so
            // the editor shows the stored values rather than the constructor defaults.
            edited.SerializeString = initial;

            ConfigComponentPropertiesSet propset = new ConfigComponentPropertiesSet();
            propset.RetrieveObject(edited, true);
            ConfigComponentPropertiesEditor editor = new ConfigComponentPropertiesEditor
            {
                PropertiesSet = propset,
                ConfigDeveloper = develop,
                DialogStyle = true,
                Dock = DockStyle.Fill
            };

            Form form = new Form
            {
                Text = "Object properties",
                StartPosition = FormStartPosition.CenterScreen,
                Height = 480,
                Width = 640
            };
            form.Controls.Add(editor);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // The edited set is applied to the instance, and the instance is then
                // reserialized. result therefore reflects the edits in the object's own serialized
                // form. On cancel result stays initial.
                propset.Apply(edited);
                result = edited.SerializeString;
                form.Dispose();
                return true;
            }
            form.Dispose();
            return false;
        }
    }
}
