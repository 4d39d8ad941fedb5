/*
 * Wraps modal input dialogs and picks input or filter controls by value type, so callers get one
 * value from the user in a single call. Most Edit and Select methods follow the same pattern:
 * create the dialog, optionally apply a VisualStyler, set the caption and description, preload the
 * initial value and show it modally. They return true only on OK and pass the outcome through an
 * out parameter. What that out parameter holds on cancel differs between methods, so check each
 * one. Each SelectConfigItem overload builds an item array and hands it to the array overload,
 * which shows the shared list dialog.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WeldaRel
{
    public static class InputUtils
    {
        /// <summary>
        /// Picks a control from a CLR type; the first matching test wins. For example, typeof(int)
        /// passes the integer test and gets a numeric box with IntegerValue true, typeof(double)
        /// gets one with IntegerValue false, and typeof(string) or any other unmatched type falls
        /// through to the plain text control.
        /// </summary>
        public static InputValueCtrl ProduceInputControlDefault(Type dataType)
        {
            if (dataType.Equals(typeof(CompaundItem)))
            {
                return new InputValueCtrlCompaundItem();
            }
            if (dataType.Equals(typeof(bool)))
            {
                return new InputValueCtrlYesNo();
            }
            if (ReflectionUtils.IsIntegerDataType(dataType))
            {
                var c = new InputValueCtrlNumeric();
                c.TextBoxInput.IntegerValue = true;
                return c;
            }
            if (ReflectionUtils.IsFloatDataType(dataType))
            {
                var c = new InputValueCtrlNumeric();
                c.TextBoxInput.IntegerValue = false;
                return c;
            }
            if (dataType.Equals(typeof(DateTime)))
            {
                return new InputValueCtrlDateTime();
            }
            return new InputValueCtrlText();
        }

        /// <summary>
        /// Picks a control from the controller's GingerValueType and always assigns the controller
        /// last, after the type-specific setup. Compaund and Component share the compound-item
        /// control, Enum gets the serial control, and any unlisted value type gets the text
        /// control.
        /// </summary>
        public static InputValueCtrl ProduceInputControl(ValueController controller)
        {
            InputValueCtrl c;

            if (controller.ValueType == GingerValueType.Compaund)
            {
                c = new InputValueCtrlCompaundItem();
            }
            else if (controller.ValueType == GingerValueType.Component)
            {
                c = new InputValueCtrlCompaundItem();
            }
            else if (controller.ValueType == GingerValueType.Enum)
            {
                c = new InputValueCtrlSerial();
            }
            else if (controller.ValueType == GingerValueType.DateTime)
            {
                c = new InputValueCtrlDateTime();
            }
            else if (controller.ValueType == GingerValueType.Boolean)
            {
                c = new InputValueCtrlYesNo();
            }
            else if (controller.ValueType == GingerValueType.Float)
            {
                // Only Float passes the controller's Format to the numeric box; the Integral
                // branch below leaves Format unset.
                c = new InputValueCtrlNumeric();
                ((InputValueCtrlNumeric)c).TextBoxInput.IntegerValue = false;
                ((InputValueCtrlNumeric)c).Format = controller.Format;
            }
            else if (controller.ValueType == GingerValueType.Integral)
            {
                c = new InputValueCtrlNumeric();
                ((InputValueCtrlNumeric)c).TextBoxInput.IntegerValue = true;
            }
            else
            {
                c = new InputValueCtrlText();
            }

            c.Controller = controller;
            return c;
        }

        /// <summary>
        /// Maps the current value to the default button, so pressing Enter keeps it: Yes (Button1)
        /// when initValue is true, No (Button2) otherwise. Cancel returns false and leaves result
        /// equal to initValue.
        /// </summary>
        public static bool EditBool(bool initValue, string caption, string description, out bool result)
        {
            MessageBoxDefaultButton defPresset = MessageBoxDefaultButton.Button2;
            if (initValue)
            {
                defPresset = MessageBoxDefaultButton.Button1;
            }
            DialogResult dialogResult = MessageBox.Show(description, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, defPresset);
            if (dialogResult == DialogResult.Cancel)
            {
                result = initValue;
                return false;
            }
            if (dialogResult == DialogResult.Yes)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return true;
        }

        /// <summary>
        /// A null initValue is shown as an empty box, but on cancel result gets initValue back
        /// unchanged, so it can still be null.
        /// </summary>
        public static bool EditStringShort(string initValue, string caption, string description, out string result, VisualStyler vs = null, string[] suggestions = null)
        {
            using (FormDialogInputString editBox = new FormDialogInputString())
            {
                if (vs != null)
                {
                    editBox.SetVisualStyler(vs);
                }
                editBox.Text = caption;
                editBox.Description = description;

                if (initValue == null)
                {
                    editBox.Value = String.Empty;
                }
                else
                {
                    editBox.Value = initValue;
                }

                if (suggestions != null)
                {
                    editBox.SetSuggestions(suggestions);
                }

                if (editBox.ShowDialog() == DialogResult.OK)
                {
                    result = editBox.Value;
                    return true;
                }
                result = initValue;
            }
            return false;
        }

        public static bool EditInteger(int initValue, string caption, string description, out int result, VisualStyler vs = null)
        {
            using (FormDialogInputNumber editDlg = new FormDialogInputNumber())
            {
                if (vs != null)
                {
                    editDlg.SetVisualStyler(vs);
                }
                editDlg.Text = caption;
                editDlg.Description = description;
                editDlg.IntegerOnly = true;
                // The number dialog works with text, so the value is passed in as a string and
                // read back through ValueAsInteger on OK.
                editDlg.Value = initValue.ToString();
                if (editDlg.ShowDialog() == DialogResult.OK)
                {
                    result = editDlg.ValueAsInteger();
                    return true;
                }
                result = initValue;
            }
            return false;
        }

        public static bool EditDecimal(decimal initValue, string caption, string description, out decimal result, VisualStyler vs = null)
        {
            using (FormDialogInputNumber editDlg = new FormDialogInputNumber())
            {
                if (vs != null)
                {
                    editDlg.SetVisualStyler(vs);
                }
                editDlg.Text = caption;
                editDlg.Description = description;
                editDlg.IntegerOnly = false;
                editDlg.Value = initValue.ToString();
                if (editDlg.ShowDialog() == DialogResult.OK)
                {
                    result = editDlg.ValueAsDecimal();
                    return true;
                }
                result = initValue;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other editors, the styler is applied through vs.Apply rather than
        /// SetVisualStyler on the dialog.
        /// </summary>
        public static bool EditDateTime(DateTime initValue, string caption, string description, out DateTime result, VisualStyler vs = null)
        {
            using (FormDialogInputDateTime editDlg = new FormDialogInputDateTime())
            {
                if (vs != null)
                {
                    vs.Apply(editDlg);
                }
                editDlg.Text = caption;
                editDlg.Description = description;
                editDlg.UseTime = true;
                editDlg.Value = initValue;
                if (editDlg.ShowDialog() == DialogResult.OK)
                {
                    result = editDlg.Value;
                    return true;
                }
                result = initValue;
            }
            return false;
        }

        public static bool EditDate(DateTime initValue, string caption, string description, out DateTime result, VisualStyler vs = null)
        {
            using (FormDialogInputDateTime editDlg = new FormDialogInputDateTime())
            {
                if (vs != null)
                {
                    vs.Apply(editDlg);
                }
                editDlg.Text = caption;
                editDlg.Description = description;
                editDlg.UseTime = false;
                editDlg.Value = initValue;
                if (editDlg.ShowDialog() == DialogResult.OK)
                {
                    // The time part is dropped, so a pick of 14:30 on some day comes back as
                    // midnight of that day.
                    result = editDlg.Value.Date;
                    return true;
                }
                result = initValue;
            }
            return false;
        }

        /// <summary>
        /// Offers a fixed list. On cancel, or on OK with nothing selected, it returns false with
        /// result set to String.Empty, so the caller cannot tell the two cases apart.
        /// </summary>
        public static bool SelectString(string[] values, string caption, string description, out string result, string initialValue = null, VisualStyler vs = null)
        {
            bool res = false;
            FormDialogSelectValue listSel = new FormDialogSelectValue();
            if (vs != null)
            {
                listSel.SetVisualStyler(vs);
            }
            listSel.Text = caption;
            listSel.Description = description;
            listSel.ComboBox.Items.AddRange(values);
            if (!String.IsNullOrEmpty(initialValue))
            {
                // IndexOf gives -1 when initialValue is not in the list, and SelectedIndex -1
                // leaves the combo box with no selection.
                listSel.ComboBox.SelectedIndex = listSel.ComboBox.Items.IndexOf(initialValue);
            }
            listSel.StartPosition = FormStartPosition.CenterParent;
            if (listSel.ShowDialog() == DialogResult.OK)
            {
                if (listSel.ComboBox.SelectedItem == null)
                {
                    result = String.Empty;
                    res = false;
                }
                else
                {
                    result = listSel.ComboBox.SelectedItem.ToString();
                    res = true;
                }
            }
            else
            {
                result = String.Empty;
                res = false;
            }
            listSel.Dispose();
            return res;
        }


        /// <summary>
        /// The DropDown style lets the user type free text. The result is read from ComboBox.Text
        /// rather than SelectedItem, so typed text that is not among the suggestions is returned as
        /// is.
        /// </summary>
        public static bool EditOrSelectString(string initValue, string caption, string description, out string result, string[] suggestions)
        {
            bool res = false;
            FormDialogSelectValue listSel = new FormDialogSelectValue();
            listSel.Text = caption;

            listSel.Description = description;
            listSel.ComboBox.Items.AddRange(suggestions);
            listSel.ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            listSel.AllowNotInList = true;
            if (!String.IsNullOrEmpty(initValue))
            {
                listSel.ComboBox.SelectedIndex = listSel.ComboBox.Items.IndexOf(initValue);
            }
            listSel.StartPosition = FormStartPosition.CenterParent;
            if (listSel.ShowDialog() == DialogResult.OK)
            {
                result = listSel.ComboBox.Text;
                res = true;
            }
            else
            {
                result = String.Empty;
                res = false;
            }
            listSel.Dispose();
            return res;
        }

        /// <summary>
        /// All four outputs are set to empty first. A cancelled dialog therefore yields empty
        /// strings, not the proposed prop values.
        /// </summary>
        public static bool EditConnection(out string dataSource, out string initCat, out string userID, out string psw, string propDS = "", string propCat = "", string propUser = "", string propPass = "")
        {
            bool res = false;
            dataSource = String.Empty;
            initCat = String.Empty;
            userID = String.Empty;
            psw = String.Empty;

            using (ConnectionStringEditForm dlg = new ConnectionStringEditForm())
            {
                dlg.DataSource = propDS;
                dlg.InitialCatalog = propCat;
                dlg.UserID = propUser;
                dlg.Password = propPass;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    dataSource = dlg.DataSource;
                    initCat = dlg.InitialCatalog;
                    userID = dlg.UserID;
                    psw = dlg.Password;
                    res = true;
                }
            }
            return res;
        }

        public static bool SelectLoginPass(out string user, out string pass, string caption = null)
        {
            user = String.Empty;
            pass = String.Empty;
            bool res = false;

            using (WeldaRel.Config.FormEditConfigUser dlg = new WeldaRel.Config.FormEditConfigUser())
            {
                // The dialog keeps its own title unless a non-empty caption is given.
                if (!String.IsNullOrEmpty(caption))
                {
                    dlg.Text = caption;
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    user = dlg.UserName;
                    pass = dlg.UserPass;
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// On cancel, or on OK with no selection, result is String.Empty and not null, so callers
        /// should test the return value rather than result.
        /// </summary>
        public static bool SelectItem(object[] values, string caption, string description, out object result, string displayMember = null)
        {
            bool res = false;
            FormDialogSelectValue listSel = new FormDialogSelectValue();
            listSel.Text = caption;
            listSel.Description = description;
            if (!String.IsNullOrEmpty(displayMember))
            {
                // DisplayMember must be set before the items are added so that they are listed by
                // that member.
                listSel.ComboBox.DisplayMember = displayMember;
            }
            listSel.ComboBox.Items.AddRange(values);

            listSel.StartPosition = FormStartPosition.CenterParent;
            if (listSel.ShowDialog() == DialogResult.OK)
            {
                if (listSel.ComboBox.SelectedItem == null)
                {
                    result = String.Empty;
                    res = false;
                }
                else
                {
                    result = listSel.ComboBox.SelectedItem;
                    res = true;
                }
            }
            else
            {
                result = String.Empty;
                res = false;
            }
            listSel.Dispose();
            return res;
        }

        /// <summary>
        /// selectedItems stays null unless the user confirms. On OK it is a new list holding the
        /// checked items.
        /// </summary>
        public static bool SelectItems(object[] items, string caption, string description, out List<object> selectedItems, object[] initialSelectedItems = null, string displayMember = null)
        {
            selectedItems = null;
            using (FormDialogInputSelectItems dlg = new FormDialogInputSelectItems())
            {
                dlg.Text = caption;
                if (String.IsNullOrEmpty(description))
                {
                    dlg.Description = string.Empty;
                }
                else
                {
                    dlg.Description = description;
                }
                dlg.DisplayMember = displayMember;
                dlg.SetItems(items, initialSelectedItems);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedItems = new List<object>();
                    selectedItems.AddRange(dlg.GetCheckedItems());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the caption-based overload, except that captions and display settings come from
        /// the SelectingViewModel passed to SetItems.
        /// </summary>
        public static bool SelectItems(object[] items, SelectingViewModel selectingModel, out List<object> selectedItems, object[] initialSelectedItems = null )
        {
            selectedItems = null;
            using (FormDialogInputSelectItems dlg = new FormDialogInputSelectItems())
            {
                dlg.SetItems(items, selectingModel, initialSelectedItems);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedItems = new List<object>();
                    selectedItems.AddRange(dlg.GetCheckedItems());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the config items in a list view hosted in a generic dialog, with insert and delete
        /// keys turned off. It returns true only when OK is pressed and an item is actually
        /// selected; otherwise selectedItem is null or whatever the view reports.
        /// </summary>
        public static bool SelectConfigItem(ConfigItem[] items, out ConfigItem selectedItem, string caption, string description, int initialID)
        {
            selectedItem = null;
            using (WeldaRel.Config.ConfigObjectListView vc = new WeldaRel.Config.ConfigObjectListView())
            {
                vc.LoadConfigItemsArray(items, false);
                vc.EnableSelectKeyDown = true;
                vc.EnableInsertKeyDown = false;
                vc.EnableDeleteKeyDown = false;

                using (FormWithDescription fwd = new FormWithDescription())
                {
                    fwd.Text = caption;
                    // The shortcut hint is always added to the caller's description, even when
                    // that description is empty.
                    fwd.Description = description + " (Ctrl + Enter to show links)";
                    fwd.StartPosition = FormStartPosition.CenterScreen;
                    fwd.ShowDialogButtons = true;
                    fwd.Width = 640;
                    fwd.Height = 480;
                    fwd.SetControl(vc);

                    // Pre-positions the list on initialID before the dialog opens, so the current
                    // choice is highlighted.
                    vc.LocateID(initialID);
                    if (fwd.ShowDialog() == DialogResult.OK)
                    {
                        selectedItem = vc.SelectedItem;
                        if (selectedItem == null)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Narrows the items by the property's config type and select context. The owner item,
        /// looked up from the property set's owner type and ID, is passed as context. The
        /// extended-type filter is applied only when SelectTypeFilter is set. The property's
        /// display name and description become the dialog texts.
        /// </summary>
        public static bool SelectConfigItem(ConfigComponentProperty ccprop, ConfigurationManager configManager, out ConfigItem selectedItem, int initialID = 0)
        {
            var items = configManager.GetConfigItemsOfType(ccprop.ConfigType, ccprop.SelectContext, configManager.Find(ccprop.PropertiesSet.OwnerConfigType, ccprop.PropertiesSet.OwnerConfigItemID));
            if (ccprop.SelectTypeFilter != null)
            {
                items = configManager.FilterConfigItemsByExtendedConfigurableType(items, ccprop.SelectTypeFilter);
            }
            return SelectConfigItem(items, out selectedItem, ccprop.DisplayName, ccprop.Description, initialID);
        }

        public static bool SelectConfigItem(Type configType, ConfigurationManager configManager, out ConfigItem selectedItem, string caption, string description, int initialID)
        {
            // Passes true as the second argument of GetConfigItemsOfType, unlike the field-based
            // overloads below.
            return SelectConfigItem(configManager.GetConfigItemsOfType(configType, true), out selectedItem, caption, description, initialID);
        }

        public static bool SelectConfigItem(DataFieldConfigItem field, out ConfigItem selectedItem, int initalID)
        {
            return SelectConfigItem(
                field.ConfigManager.GetConfigItemsOfType(field.ConfigType, field.SelectFilter, null),
                out selectedItem, field.Caption, field.Description, initalID);
        }

        public static bool SelectConfigItem(DataFieldComponentItem field, out ConfigItem selectedItem, int initialID)
        {
            return SelectConfigItem(
                field.ConfigManager.GetConfigItemsOfType(field.TypeForSelect, field.TypeForFilter),
                out selectedItem, field.Caption, field.Description, initialID);
        }

        /// <summary>
        /// Lists the types assignable to filterType and preselects the type found by name in the
        /// current domain. result is null on cancel.
        /// </summary>
        public static bool SelectType(Type filterType, string initialTypeName, out Type result)
        {
            TypeSelector slct = new TypeSelector();
            slct.SelectOfType(filterType);
            slct.DialogMode = true;
            slct.SetSelectedType(ReflectionUtils.FindTypeInDomain(initialTypeName, true, true));

            FormWithDescription fwd = new FormWithDescription();
            fwd.Text = "Select type";
            fwd.Description = "Available types from " + filterType.Name;
            fwd.SetControl(slct);

            if (fwd.ShowDialog() == DialogResult.OK)
            {
                result = slct.SelectedType;
                fwd.Dispose();
                return true;
            }
            result = null;
            fwd.Dispose();
            return false;
        }

        public static bool SelectItemInList(object[] values, string caption, string description, out object result, string displayMember, string[] additionalFileds = null, object initialValue = null, VisualStyler vs = null)
        {
            result = null;
            using (FormDialogSelectObject slct = new FormDialogSelectObject())
            {
                if (vs != null)
                {
                    slct.SetVisualStyler(vs);
                }
                slct.Text = caption;
                slct.Description = description;
                slct.SetObjects(values);
                // The first column shows displayMember and is sized to its content.
                ColumnHeader c = slct.AddColumn(displayMember);
                c.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                slct.ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                slct.ListView.FullRowSelect = true;
                slct.ListView.GridLines = true;
                slct.ListView.HideSelection = false;

                if (additionalFileds != null)
                {
                    foreach (string field in additionalFileds)
                    {
                        c = slct.AddColumn(field);
                        c.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    }
                }
                else
                {
                    // With no extra columns, the header row is hidden and the list reads as a
                    // single plain column.
                    c.ListView.HeaderStyle = ColumnHeaderStyle.None;
                }

                if (initialValue != null)
                {
                    // Only the first element equal to initialValue is selected and scrolled into
                    // view. With no match, nothing is preselected.
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i].Equals(initialValue))
                        {
                            slct.ListView.SelectedIndices.Add(i);
                            slct.ListView.EnsureVisible(i);
                            break;
                        }
                    }
                }

                if (slct.ShowDialog() == DialogResult.OK)
                {
                    result = slct.SelectedObject;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for value types that have no filter editor here, Enum for instance. Callers
        /// must check for null, and Token is set only on a created editor.
        /// </summary>
        public static DataFieldFilterTokenEditControl CreateFilterTokenEdit(TokenBase token)
        {
            DataFieldFilterTokenEditControl edit = null;

            if (token.Field.ValueType == GingerValueType.Boolean)
            {
                edit = new DataFieldFilterTokenCheckBoxControl();
            }
            else if (token.Field.ValueType == GingerValueType.Component)
            {
                edit = new DataFieldFilterTokenEntityControl();
            }
            else if (token.Field.ValueType == GingerValueType.DateTime)
            {
                edit = new DataFieldFilterTokenDateControl();
            }
            else if (token.Field.ValueType == GingerValueType.Float)
            {
                edit = new DataFieldFilterTokenNumericControl();
            }
            else if (token.Field.ValueType == GingerValueType.Compaund)
            {
                edit = new DataFieldFilterTokenEntityControl();
            }
            else if (token.Field.ValueType == GingerValueType.Integral)
            {
                edit = new DataFieldFilterTokenNumericControl();
            }
            else if (token.Field.ValueType == GingerValueType.Text)
            {
                edit = new DataFieldFilterTokenTextControl();
            }

            if (edit != null)
            {
                edit.Token = token;
            }
            return edit;
        }

        /// <summary>
        /// The int is a packed ARGB value. The default 0 becomes a fully transparent black through
        /// Color.FromArgb. On cancel result keeps initialValue.
        /// </summary>
        public static bool SelectColorCode(out int result, int initialValue = 0)
        {
            result = initialValue;
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = Color.FromArgb(initialValue);
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    result = cd.Color.ToArgb();
                    return true;
                }
            }
            return false;
        }

        // Standard value Editor Dialogs 
        public static bool EditStringWithEditor(Type editorType, string value, string caption, string description, GingerContext context, out string result)
        {
            result = string.Empty;
            if (editorType == null)
            {
                return false;
            }

            if (!ReflectionUtils.InterfaceImplemented(editorType, typeof(IGingerStringEditor)))
            {
                return false;
            }

            IGingerStringEditor editor = editorType.GetConstructor(new Type[0]).Invoke(null) as IGingerStringEditor;
            if (editor == null)
            {
                return false;
            }

            editor.Caption = caption;
            editor.Description = description;
            // The caller's context is joined into the editor's own context before the value is
            // set.
            editor.Context.Join(context);
            editor.SetValue(value);

            // Form is tested first because a Form is also a Control. A Form editor is shown
            // directly, while a plain Control is hosted in a description dialog. Any other editor
            // type returns false without being shown.
            if (editor.GetType().IsSubclassOf(typeof(Form)))
            {
                if (((Form)editor).ShowDialog() == DialogResult.OK)
                {
                    result = editor.GetValue();
                    return true;
                }
            }
            else if (editor.GetType().IsSubclassOf(typeof(Control)))
            {
                FormWithDescription fwd = new FormWithDescription();
                fwd.Text = caption;
                fwd.Description = description;
                fwd.SetControl((Control)editor);

                if (fwd.ShowDialog() == DialogResult.OK)
                {
                    result = editor.GetValue();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports only whether the user pressed OK; no values are copied back here.
        /// </summary>
        public static bool ValueControllerSetDialog(ValueControllerSet valueControllers, string caption, string description)
        {
            bool res = false;
            using (ValueControllersAutoEditorForm visef = new ValueControllersAutoEditorForm())
            {
                visef.Text = caption;
                visef.Description = description;
                visef.ValuesController = valueControllers;
                if (visef.ShowDialog() == DialogResult.OK)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// On cancel resultCollection is the same array that was passed in.
        /// </summary>
        public static bool EditStringCollection(string[] inputCollection, out string[] resultCollection, string caption, string description = null)
        {
            bool result = false;
            FormStringCollectionEdit scEdit = new FormStringCollectionEdit();
            scEdit.Text = caption;
            scEdit.Description = description;
            scEdit.Items = inputCollection;
            if (scEdit.ShowDialog() == DialogResult.OK)
            {
                resultCollection = scEdit.Items;
                result = true;
            }
            else
            {
                resultCollection = inputCollection;
            }
            return result;
        }
    }
}
