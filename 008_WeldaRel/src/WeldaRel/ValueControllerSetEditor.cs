/*
 * Builds an input form at run time from a ValueControllerSet, with one table row per visible
 * controller: a caption label in column 0 and an editor control in column 1, chosen from the
 * controller's value type and field type. Each editor keeps its ValueController in Tag, so every
 * event handler reads the controller back from the sender, validates the input, writes vc.Value
 * and reports problems through errorProvider1. _mappingDict pairs controllers with their controls,
 * so model-side ControllerValueChanged events and RefreshView can push values back into the view.
 * Assigning ValuesController tears the form down and rebuilds it.
 */
using GingerCore;
using GingerCore.Config;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class ValueControllerSetEditor : UserControl, IValuesControllerEditor
    {
        /// <summary>
        /// The set currently shown. The editor stays subscribed to its ControllerValueChanged until
        /// the set is replaced or the editor is disposed.
        /// </summary>
        ValueControllerSet _cset;
        /// <summary>
        /// Editor in row 0 of the latest build, used by SetFocusToFirst. It is reset at the start
        /// of each rebuild.
        /// </summary>
        Control _firstInputControl;
        /// <summary>
        /// Editor in the last row built. Enter on this control raises LastInputControlAccepted.
        /// </summary>
        Control _lastInputControl;
        /// <summary>
        /// Stays null unless the set's visual components manager is a
        /// VisualComponentManagerWinForms or a subclass of it. While null, ReturnAsTab reports
        /// false.
        /// </summary>
        VisualStyler _styler;

        /// <summary>
        /// Walks vcs, then AppManager, then VisualComponentsManager, and returns at the first null
        /// without touching _styler.
        /// </summary>
        void SetStyler(ValueControllerSet vcs)
        {
            // A null set skips the lookup, so the rebuild can still go on to clear the form.
            if (vcs == null)
            {
                return;
            }

            if (vcs.AppManager == null)
            {
                return;
            }

            if (vcs.AppManager.VisualComponentsManager == null)
            {
                return;
            }

            // Subclasses of VisualComponentManagerWinForms pass this check as well, because it
            // tests the type hierarchy and not an exact match.
            if (ReflectionUtils.IsTypeOrSubClass(vcs.AppManager.VisualComponentsManager.GetType(), typeof(VisualComponentManagerWinForms)))
            {
                // This visual manager supports styler hence set it.
                _styler = (vcs.AppManager.VisualComponentsManager as VisualComponentManagerWinForms).GetVisualStyler();
            }
        }

        /// <summary>
        /// Decides whether Enter in an input control should act like Tab. It is read once per row
        /// while the controls are built.
        /// </summary>
        bool ReturnAsTab()
        {
            if (_styler == null)
            {
                return false;
            }

            return _styler.ReturnAsTab;
        }

        /// <summary>
        /// Rebuild order: resolve the styler, detach from the old set, clear tooltips, the mapping
        /// and the panel, build one row per visible controller, then subscribe to the new set.
        /// </summary>
        void SetValueControllersSet(ValueControllerSet vcs)
        {
            // ReturnAsTab, checked inside the row loop, reads _styler, so the styler has to be
            // resolved before any row is created.
            SetStyler(vcs); // call this first to have styler set from the visual component manager.

            if (_cset != null)
            {
                // Without this, the old set would keep calling back into this editor and keep a
                // reference to it.
                _cset.ControllerValueChanged -= Vcs_ControllerValueChanged;
            }

            // The old controls are removed below, so their tooltip entries are dropped first.
            toolTip1.RemoveAll();
            _firstInputControl = null;

            // The mapping must be emptied together with the panel. ProduceControlByValueController
            // uses Dictionary.Add, which throws when a controller that is still mapped is added
            // again.
            _mappingDict.Clear();
            tableLayoutPanel1.Controls.Clear();
            // A null set leaves an empty panel and no new subscription.
            if (vcs == null)
            {
                return;
            }

            // Tracks the widest caption seen so far. It becomes the fixed width of column 0.
            int labelSize = 0;
            // Layout stays suspended while rows are added and is resumed once at the end.
            tableLayoutPanel1.SuspendLayout();

            // The row count comes from the visible count, and the rows are filled from
            // GetVisibleControllers. Row i holds element i of that array.
            tableLayoutPanel1.RowCount = vcs.GetVisibleCount();
            tableLayoutPanel1.RowStyles.Clear();
            for (int index = 0; index < tableLayoutPanel1.RowCount; index++)
            {
                // Each row sizes to its tallest control, so a multi-line or taller editor widens
                // only its own row.
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            }

            ValueController[] vcs_arr = vcs.GetVisibleControllers();

            for (int i = 0; i < vcs_arr.Length; i++)
            {
                
                Label lbl = new Label();
                lbl.AutoSize = true;
                lbl.Text = vcs_arr[i].Caption;
                lbl.Tag = vcs_arr[i];
                using (Graphics g = lbl.CreateGraphics())
                {
                    // The text is measured with the editor's font, plus 10 pixels of margin. For
                    // example, captions 80 and 120 pixels wide give candidates 90 and 130, and
                    // column 0 ends up 130 wide.
                    int txtW = TextRenderer.MeasureText(lbl.Text, this.Font).Width + 10; //10 for margins

                    if(labelSize < txtW)
                    {
                        labelSize = txtW;
                    }
                }

                tableLayoutPanel1.Controls.Add(lbl, 0, i);

                // The editor is created before the tooltip and tab setup below, because both need
                // the control instance.
                Control ctrl_input = ProduceControlByValueController(vcs_arr[i]);
                
                // A blank or whitespace-only description sets no tooltip. Otherwise the label and
                // the editor share the same text.
                if (String.IsNullOrWhiteSpace(vcs_arr[i].Field.Description) == false)
                {
                    toolTip1.SetToolTip(lbl, vcs_arr[i].Field.Description);
                    toolTip1.SetToolTip(ctrl_input, vcs_arr[i].Field.Description);
                }

                // Set only for the first row, because the field is nulled at the start of the
                // rebuild.
                if(_firstInputControl==null)
                {
                    _firstInputControl = ctrl_input;                    
                }

               
                // Tab order follows row order: row 0 gets TabIndex 0, row 1 gets 1, and so on.
                ctrl_input.TabIndex = i;
                if(ctrl_input is CheckBox)
                {
                    //Removing '*' from label for fields with check box control
                    //Required mandatory field with check box doesn't make any sense as it will always have value true or false
                    lbl.Text = string.Empty;
                }

                tableLayoutPanel1.Controls.Add(ctrl_input, 1, i);

                // Overwritten on every pass, so after the loop it holds the editor of the last
                // row.
                _lastInputControl = ctrl_input;


                // Key handlers are attached only when the styler asks for Enter-as-Tab. Without a
                // styler, Enter keeps each control's default behavior.
                if (ReturnAsTab())
                {
                    ctrl_input.KeyDown += InputControl_KeyDown;
                    ctrl_input.KeyUp += InputControl_KeyUp;
                }
            }

            // Column 0 is Absolute in the designer (initially 50), so this replaces that width
            // with the measured caption width.
            tableLayoutPanel1.ColumnStyles[0].Width = labelSize;

            tableLayoutPanel1.ResumeLayout();

            // Subscribing after the loop means change notifications arrive only once every
            // controller has its control in _mappingDict.
            vcs.ControllerValueChanged += Vcs_ControllerValueChanged;
            _cset = vcs;
        }

        /// <summary>
        /// SuppressKeyPress stops the Return character from reaching the control. The focus move
        /// itself happens on KeyUp.
        /// </summary>
        private void InputControl_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode== Keys.Return)
            {
                //avoid windows beep sound
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Enter moves focus forward among tab stops, into nested containers and wrapping around
        /// the form, just as Tab would.
        /// </summary>
        private void InputControl_KeyUp(object sender, KeyEventArgs e)
        {            
            Control ctrl = sender as Control;
            if (e.KeyCode == Keys.Return)
            {
                // Focus moves before the event is raised, so a handler of LastInputControlAccepted
                // sees focus already past the last editor.
                FindForm().SelectNextControl(ctrl, true, true, true, true);

                if (ctrl.Equals(_lastInputControl))
                {
                    //notify the parent that the Enter was pressed on the last control
                    LastInputControlAccepted?.Invoke(this, new EventArgs());
                }
            }
        }

        private void Btn_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pushes model-side changes back into the view. Controllers not produced by this editor
        /// are ignored. Exact type matches are used, so only plain TextBox,
        /// YesNoEditor and TextBoxAction are refreshed here, and a YesNo value must be a bool for
        /// the cast.
        /// </summary>
        void Vcs_ControllerValueChanged(object sender, ValueControllerEventArgs e)
        {
            // A controller that is not in the mapping belongs to no row of the current build and
            // is skipped.
            Control ctrl;
            if (!_mappingDict.TryGetValue(e.Controller, out ctrl))
            {
                return;
            }

            if (ctrl.GetType().Equals(typeof(TextBox)))
            {
                (ctrl as TextBox).Text = e.Controller.DisplayValue;
            }
            else if(ctrl.GetType().Equals(typeof(YesNoEditor)))
            {
                (ctrl as YesNoEditor).Value = (bool)e.Controller.Value;
            }
            else if(ctrl.GetType().Equals(typeof(TextBoxAction)))
            {
                (ctrl as TextBoxAction).Text = e.Controller.DisplayValue;
            }
        }

        /// <summary>
        /// Picks the editor type. The first matching branch wins, so the order of the checks
        /// matters. YesNo and DateTime get their own editors only when the field is editable;
        /// otherwise they fall through to the later checks and usually end in the text editor.
        /// Field classes are compared with GetType().Equals, so a subclass of, for example,
        /// DataFieldFileName does not match its branch. Every produced control is recorded in
        /// _mappingDict.
        /// </summary>
        Control ProduceControlByValueController(ValueController vc)
        {
            Control ctrl = null;
            if (vc.ValueType == GingerValueType.YesNo && vc.Field.Editable)
            {
                ctrl = ProduceCheckBox(vc);
            }
            else if (vc.ValueType == GingerValueType.DateTime && vc.Field.Editable)
            {
                ctrl = ProduceDateTimeEditControl(vc);
            }
            else if(vc.ValueType == GingerValueType.CompaundSerialObject)
            {
                ctrl = ProduceSerialObjectButtonEditor(vc);
            }
            else if (vc.Field.GetCompaundSelectorType()!=CompaundSelectType.Undefined)
            {
                // Simple list values become a drop-down list filled from the entity manager. Other
                // compound selectors open a selection dialog through TextBoxAction.
                if (vc.Field.IsSimpleListValues )
                {
                    ctrl = ProduceComboBox(vc);
                }
                else
                {
                    ctrl = ProduceButtonEditor(vc);
                }
            }
            else if (vc.Field.GetType().Equals(typeof(DataFieldFileName)))
            {
                ctrl = ProduceFileSelectControl(vc);
            }
            else if (vc.Field.GetType().Equals(typeof(DataFieldTypeName)))
            {
                ctrl = ProduceTypeSelectControl(vc);
            }
            else if (vc.Field.GetType().Equals(typeof(DataFieldConfigItem)))
            {
                ctrl = ProduceConfigItemSelectControl(vc);
            }
            else if (vc.Field.GetType().Equals(typeof(DataFieldComponentItem)))
            {
                // Component items share the config-item editor. Its select handler tells the two
                // field types apart again.
                ctrl = ProduceConfigItemSelectControl(vc);
            }
            else if (vc.Field.GetType().Equals(typeof(DataFieldEnum)))
            {
                ctrl = ProduceEnumEditor(vc);
            }
           
            else if (vc.Field.GetType().Equals(typeof(DataFieldReferenceTable)))
            {
                ctrl = ProduceReferenceTableRowSelectControl(vc);
            }
            else if (vc.Field.IsColor)
            {
                ctrl = ProduceColorSelectEditor(vc);
            }
            else
            {
                ctrl = ProduceTextEditor(vc);
            }

            // Dictionary.Add throws if the same controller is produced twice without clearing the
            // mapping first.
            _mappingDict.Add(vc, ctrl);
            return ctrl;
        }

        Control ProduceYesNoControl(ValueController vc)
        {
            YesNoEditor yne = new YesNoEditor();
            yne.Tag = vc;
            if (vc.Value == null)
            {
                yne.Value = false;
            }
            else
            {
                yne.Value = (bool)vc.Value;
            }
            yne.ValueChanged += YesNoEditor_ValueChanged;
            return yne;
        }


        /// <summary>
        /// Checked comes from vc.ValueAsBoolean(). The handler is attached after Checked is set in
        /// the initializer, so the initial value is not written back to the controller.
        /// </summary>
        Control ProduceCheckBox(ValueController vc)
        {
            CheckBox checkBox = new CheckBox()
            {
                Tag = vc,
                Text = vc.Caption,
                Anchor = AnchorStyles.Top | AnchorStyles.Left| AnchorStyles.Right,
                Checked = vc.ValueAsBoolean()
            };
            checkBox.CheckedChanged += CheckBox_CheckedChanged;
            return checkBox;
        }

        /// <summary>
        /// When validation fails, the box stays in its new state but vc.Value keeps the old value,
        /// and the error icon marks the mismatch. A valid state clears the error and stores the
        /// bool.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            ValueController vc = checkBox.Tag as ValueController;
            string errorMsg;
            
            if (vc.ValidateValue(checkBox.Checked, out errorMsg) == false)
            {
                errorProvider1.SetError(checkBox, errorMsg);
            }
            else
            {
                errorProvider1.SetError(checkBox, "");
                vc.Value = checkBox.Checked;
            }
        }

        private void YesNoEditor_ValueChanged(object sender, EventArgs e)
        {
            YesNoEditor yne = sender as YesNoEditor;
            ValueController vc = yne.Tag as ValueController;
            string errorMsg;
            if (vc.ValidateValue(yne.Value, out errorMsg) == false)
            {
                errorProvider1.SetError(yne, errorMsg);
                vc.RejectChanges();
            }
            else
            {
                errorProvider1.SetError(yne, "");
                vc.Value = yne.Value;
            }
        }

        /// <summary>
        /// A null value shows the current time, but nothing is written to the controller until the
        /// user changes the date.
        /// </summary>
        Control ProduceDateTimeEditControl(ValueController vc)
        {
            DateTimeEditor dte = new DateTimeEditor();
            dte.Tag = vc;
            if (vc.Value == null)
            {
                dte.Value = DateTime.Now;
            }
            else
            {
                dte.Value = (DateTime)vc.Value;
            }

            DataFieldDateTime dft = vc.Field as DataFieldDateTime;
            if (dft != null)
            {
                // OnlyDate hides the time part. Fields that are not DataFieldDateTime keep the
                // editor's default UseTime.
                dte.UseTime = !dft.OnlyDate;
            }

            dte.ValueChanged += DateTimeEdit_ValueChanged;
            
            return dte;
        }

        /// <summary>
        /// A rejected date shows the error and calls RejectChanges on the controller. An accepted
        /// date clears the error and stores the value.
        /// </summary>
        private void DateTimeEdit_ValueChanged(object sender, EventArgs e)
        {
            DateTimeEditor dte = sender as DateTimeEditor;
            ValueController vc = dte.Tag as ValueController;
            string errorMsg;
            if (vc.ValidateValue(dte.Value, out errorMsg) == false)
            {
                errorProvider1.SetError(dte, errorMsg);
                vc.RejectChanges();
            }
            else
            {
                errorProvider1.SetError(dte, "");
                vc.Value = dte.Value;
            }
        }

        

        /// <summary>
        /// For a non-editable field all three buttons are disabled, and no click handlers are
        /// attached because both attachments depend on the Allow flags.
        /// </summary>
        Control ProduceFileSelectControl(ValueController vc)
        {
            ButtonEditor be = new ButtonEditor();
            be.Tag = vc;
            be.DisplayText = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowAdd = false;
                be.AllowDismiss = vc.Field.AllowDismiss;
                be.AllowSelect = true;
            }
            else
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }
            

            // Handlers are attached only for buttons that are enabled. The Allow flags are set
            // just above, so this order is required.
            if (be.AllowSelect)
            {
                be.ButtonSelectClick += BtnEditFile_ButtonSelectClick;
            }
            if (be.AllowDismiss)
            {
                be.ButtonDismissClick += BtnEditFile_ButtonDismissClick;
            }
           
            be.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return be;
        }

        /// <summary>
        /// Clearing stores an empty string, not null, and blanks the displayed text.
        /// </summary>
        private void BtnEditFile_ButtonDismissClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            vc.Value = string.Empty;
            be.DisplayText = string.Empty;
        }

        /// <summary>
        /// The dialog filter comes from the field. Cancelling the dialog leaves both the value and
        /// the display unchanged.
        /// </summary>
        private void BtnEditFile_ButtonSelectClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            DataFieldFileName dff = vc.Field as DataFieldFileName;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = dff.Filter;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    if (dff.ShortFileName)
                    { vc.Value = Path.GetFileName(ofd.FileName); }
                    else
                    {
                        vc.Value = ofd.FileName;
                    }

                    be.DisplayText = vc.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Same button layout and handler rules as the file selector, but the selection goes
        /// through InputUtils.SelectType.
        /// </summary>
        Control ProduceTypeSelectControl(ValueController vc)
        {            
            ButtonEditor be = new ButtonEditor();
            be.Tag = vc;
            be.DisplayText = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowAdd = false;
                be.AllowDismiss = vc.Field.AllowDismiss;
                be.AllowSelect = true;
            }
            else
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }
            


            if (be.AllowSelect)
            {
                be.ButtonSelectClick += BtnEditType_ButtonSelectClick;
            }
            if (be.AllowDismiss)
            {
                be.ButtonDismissClick += BtnEditType_ButtonDismissClick;
            }
         
            be.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return be;
        }

        private void BtnEditType_ButtonDismissClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            vc.Value = string.Empty;
            be.DisplayText = string.Empty;
        }

        /// <summary>
        /// The current value, or an empty string when it is null, is passed as the initial type.
        /// The chosen type is stored by its assembly-qualified name, which is also shown as the
        /// display text.
        /// </summary>
        private void BtnEditType_ButtonSelectClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            DataFieldTypeName dff = vc.Field as DataFieldTypeName;

            Type t = null;
            string typeStr =string.Empty;
            if (vc.Value != null)
            { typeStr = vc.Value.ToString(); }
            if (InputUtils.SelectType( dff.SelectType, typeStr, out t))
            {
                vc.Value = t.AssemblyQualifiedName;
                be.DisplayText = vc.Value.ToString();
            }

        }

        /// <summary>
        /// Used for both DataFieldConfigItem and DataFieldComponentItem fields. The buttons follow
        /// the same Editable/AllowDismiss rules as the other selectors.
        /// </summary>
        Control ProduceConfigItemSelectControl(ValueController vc)
        {
            ButtonEditor be = new ButtonEditor();
            be.Tag = vc;
            be.DisplayText = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowAdd = false;
                be.AllowDismiss = vc.Field.AllowDismiss;
                be.AllowSelect = true;
            }
            else
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }            

            if (be.AllowSelect)
            {
                be.ButtonSelectClick += BtnEditConfigItem_ButtonSelectClick;
            }
            if (be.AllowDismiss)
            {
                be.ButtonDismissClick += BtnEditConfigItem_ButtonDismissClick;
            }
           
            be.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return be;
        }

        /// <summary>
        /// Config items are identified by integer ID, so clearing stores 0 rather than an empty
        /// string.
        /// </summary>
        private void BtnEditConfigItem_ButtonDismissClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            vc.Value = 0;
            be.DisplayText = string.Empty;
        }

        /// <summary>
        /// The current value is converted to an integer ID, with 0 as the fallback, and passed as
        /// the preselected item. On success the ID is stored and the item's DisplayName is shown.
        /// </summary>
        private void BtnEditConfigItem_ButtonSelectClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            if (vc.Field.GetType().Equals(typeof(DataFieldConfigItem)))
            {
                ConfigItem ci = null;
                if (InputUtils.SelectConfigItem(vc.Field as DataFieldConfigItem, out ci, ValueUtils.ValueAsInteger(vc.Value, 0)))
                {
                    vc.Value = ci.ID;
                    be.DisplayText = ci.DisplayName;
                }
            }
            else
            {
                if (vc.Field.GetType().Equals(typeof(DataFieldComponentItem)))
                {
                    ConfigItem ci = null;
                    if (InputUtils.SelectConfigItem(vc.Field as DataFieldComponentItem, out ci, ValueUtils.ValueAsInteger(vc.Value, 0)))
                    {
                        vc.Value = ci.ID;
                        be.DisplayText = ci.DisplayName;
                    }
                }
            }


        }

        /// <summary>
        /// No dismiss button here. The select handler is attached whether or not the field is
        /// editable; for a read-only field it is the disabled AllowSelect that stops selection.
        /// </summary>
        Control ProduceReferenceTableRowSelectControl(ValueController vc)
        {
            ButtonEditor be = new ButtonEditor();
            be.Tag = vc;
            be.DisplayText = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = true;
            }
            else
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }


            be.ButtonSelectClick += BtnEditRefTableRow_ButtonSelectClick;

            return be;
        }

        /// <summary>
        /// Editing goes through the AppManager of the current set. The new value's display comes
        /// from the field's GetDisplayValue, not from the controller's DisplayValue.
        /// </summary>
        private void BtnEditRefTableRow_ButtonSelectClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;

            DataFieldReferenceTable dff = vc.Field as DataFieldReferenceTable;
            object valueOut = null;
            if (_cset.AppManager.EditReferenceTableDataField(dff, vc.Value, out valueOut))
            {
                vc.Value = valueOut;
                be.DisplayText = dff.GetDisplayValue(vc.Value);
            }
        }

        /// <summary>
        /// As with the reference table, the select handler is always attached and AllowSelect
        /// governs it.
        /// </summary>
        Control ProduceColorSelectEditor(ValueController vc)
        {
            ButtonEditor be = new ButtonEditor();
            be.Tag = vc;
            be.DisplayText = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = true;
            }
            else
            {
                be.AllowAdd = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }
            be.ButtonSelectClick += BtnEditColor_ButtonSelectClick;

            return be;
        }

        /// <summary>
        /// The stored value is an ARGB integer. For example, opaque red is stored as -65536 and
        /// that number is shown as text.
        /// </summary>
        private void BtnEditColor_ButtonSelectClick(object sender, EventArgs e)
        {
            ButtonEditor be = (ButtonEditor)sender;
            ValueController vc = be.Tag as ValueController;
            using (ColorDialog cd = new ColorDialog())
            {
                try
                {
                    // If the current value cannot be turned into a color, the exception is
                    // swallowed and the dialog opens with its default color.
                    cd.Color = Color.FromArgb(vc.ValueAsInteger());
                }
                catch { }                
                if(cd.ShowDialog() == DialogResult.OK)
                {
                    vc.Value = cd.Color.ToArgb();
                    be.DisplayText = vc.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Compound values get a read-only box with no validation and no handlers. Other values get
        /// the Validating, Validated and Enter handlers that move text between display form and raw
        /// form.
        /// </summary>
        Control ProduceTextEditor(ValueController vc)
        {
            TextBox tb = new TextBox();
            tb.Tag = vc;

            // CausesValidation false also means leaving this box triggers no validation.
            if (vc.ValueIsCompaund)
            {
                tb.ReadOnly = true;
                tb.CausesValidation = false;
                tb.Text = vc.DisplayValue;
            }
            else
            {
                if (vc.Value == null)
                {
                    tb.Text = string.Empty;
                }
                else
                {
                    tb.Text = vc.DisplayValue; 
                }

                if (vc.ValueType == GingerValueType.Number)
                {
                    tb.TextAlign = HorizontalAlignment.Center;
                }
                else if(vc.ValueType == GingerValueType.Currency)
                {
                    tb.TextAlign = HorizontalAlignment.Right;
                }

                // ReadOnly follows the controller's state, not Field.Editable.
                tb.ReadOnly = vc.State == ValueControllerState.ReadOnly;

                //Suggest auto fill text field value
                tb.Validating += TextEditor_Validating;
                tb.Validated += TextEditor_Validated;
                tb.Enter += TextEditor_Enter;

                // Autocomplete is offered only for editable string fields, including subclasses of
                // DataFieldString, that return at least one suggestion.
                if (tb.ReadOnly == false 
                    && ReflectionUtils.IsTypeOrSubClass(vc.Field.GetType(), typeof(DataFieldString)))
                {
                    string[] suggestValuesList = ((DataFieldString)vc.Field).GetSuggestValues();

                    if (suggestValuesList.Length != 0)
                    {
                        tb.AutoCompleteMode = AutoCompleteMode.Suggest;
                        tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
                        tb.AutoCompleteCustomSource.AddRange(suggestValuesList);
                    }
                }
            }
            
            // Number and Currency boxes are not anchored right, so they keep their default width
            // instead of stretching with column 1.
            if(vc.ValueType == GingerValueType.Number)
            {
                tb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            else if(vc.ValueType == GingerValueType.Currency)
            {
                tb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            else
            {
                tb.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            }
            
            

            return tb;
        }

        /// <summary>
        /// For formatable fields, the box shows the raw value while it has focus, for example
        /// 1234.5 instead of a formatted display, so the user edits the unformatted text.
        /// </summary>
        private void TextEditor_Enter(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            ValueController vc = tb.Tag as ValueController;
            if(vc.Field.IsFormatable)
            {
                tb.Text = vc.Value?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// Restores the formatted display after a successful validation. It pairs with
        /// TextEditor_Enter.
        /// </summary>
        private void TextEditor_Validated(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            ValueController vc = tb.Tag as ValueController;
            if (vc.Field.IsFormatable)
            {
                tb.Text = vc.DisplayValue;
            }
        }

        /// <summary>
        /// Parses the text with the field, then checks it with the controller. Only text that
        /// passes both steps reaches vc.Value.
        /// </summary>
        private void TextEditor_Validating(object sender, CancelEventArgs e)
        {

            TextBox tb = sender as TextBox;
            
            ValueController vc = tb.Tag as ValueController;
            object valueOut;
            if (vc.Field.ParseStringValue(tb.Text, out valueOut) == false)
            {
                // A canceled Validating prevents Validated, so the raw text stays in the box and
                // the whole text is selected for correction.
                e.Cancel = true;
                tb.Select(0, tb.Text.Length);
                errorProvider1.SetError(tb, "Unable to convert value");
                return;
            }
            string errorMsg;
            if (vc.ValidateValue(valueOut, out errorMsg) == false)
            {
                // A parse that succeeds but fails validation does not cancel. Validated still runs
                // and, for formatable fields, shows the display of the unchanged old value, while
                // the error icon stays set.
                tb.Select(0, tb.Text.Length);
                errorProvider1.SetError(tb, errorMsg);
                return;
            }
            else
            {
                errorProvider1.SetError(tb, "");
                vc.Value = valueOut;
            }
        }

        

        /// <summary>
        /// TextBoxAction editor for compound selectors that are not simple lists. AllowCreate is
        /// always false, so only the select and, where the field allows it, the dismiss buttons are
        /// active.
        /// </summary>
        Control ProduceButtonEditor(ValueController vc)
        {
            TextBoxAction be = new TextBoxAction();
            be.EnableHotKeys = true;
            be.Height = 20;
            be.Tag = vc;
            be.Text = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowCreate = false;
                be.AllowDismiss = vc.Field.AllowDismiss;
                be.AllowSelect = true;
                be.ButtonSelectClick += BtnEdit_ButtonSelectClick;
                if (be.AllowCreate)
                {
                    be.ButtonCreateClick += BtnEdit_ButtonAddClick;
                }
                if (be.AllowDismiss)
                {
                    be.ButtonDismissClick += BtnEdit_ButtonDismissClick;
                }
            }
            else
            {
                be.AllowCreate = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }
            

            be.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return be;
        }

        /// <summary>
        /// DismissValue leaves the clearing rule to the controller. The box then shows whatever
        /// display the controller reports afterwards.
        /// </summary>
        private void BtnEdit_ButtonDismissClick(object sender, EventArgs e)
        {
            ValueController vc = (sender as Control).Tag as ValueController;
            vc.DismissValue();
            (sender as TextBoxAction).Text = vc.DisplayValue;
        }

        /// <summary>
        /// The selector type decides which AppManager dialog opens. The current KeyValue is passed
        /// as the initial selection, and the chosen item's Key becomes the value.
        /// </summary>
        private void BtnEdit_ButtonSelectClick(object sender, EventArgs e)
        {
            ValueController vc = (sender as Control).Tag as ValueController;

            if (vc.Field.GetCompaundSelectorType() == CompaundSelectType.Reference)
            {
                CompaundItem ci;
                if (vc.ValueControllers.AppManager.SelectCompaundItem(vc.Field.GetSelectorReferenceID(), out ci, vc.KeyValue))
                {
                    vc.Value = ci.Key;
                    (sender as TextBoxAction).Text = ci.Display;
                }
            }
            else if (vc.Field.GetCompaundSelectorType() == CompaundSelectType.Entity)
            {
                CompaundItem ci;
                if (vc.ValueControllers.AppManager.SelectEntity(vc.Field.GetSelectorEntityID(),  out ci, vc.KeyValue))
                {
                    vc.Value = ci.Key;
                    (sender as TextBoxAction).Text = ci.Display;
                }
            }
            else if (vc.Field.GetCompaundSelectorType() == CompaundSelectType.Static)
            {
                CompaundItem ci;
                // Static selectors pass the field itself, cast to DataFieldKeyValuePair. Their
                // display comes from the field's GetDisplayValue of the new key rather than from
                // ci.Display.
                if (vc.ValueControllers.AppManager.SelectCompaundItem((DataFieldKeyValuePair)vc.Field, out ci, vc.KeyValue))
                {
                    vc.Value = ci.Key;
                    (sender as TextBoxAction).Text = vc.Field.GetDisplayValue(vc.Value);
                }
            }
        }

        private void BtnEdit_ButtonAddClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Editor for serialized objects. The value is kept as a serialized string, and the box
        /// shows the object's display string.
        /// </summary>
        Control ProduceSerialObjectButtonEditor(ValueController vc)
        {
            TextBoxAction be = new TextBoxAction();
            be.EnableHotKeys = true;
            be.Height = 20;
            be.Tag = vc;
            be.Text = vc.DisplayValue;

            if (vc.Field.Editable)
            {
                be.AllowCreate = false;
                be.AllowDismiss = vc.Field.AllowDismiss;
                be.AllowSelect = true;
                be.ButtonSelectClick += BtnEditSerial_ButtonSelectClick;
                if (be.AllowDismiss)
                {
                    be.ButtonDismissClick += BtnEditSerial_ButtonDismissClick;
                }
            }
            else
            {
                be.AllowCreate = false;
                be.AllowDismiss = false;
                be.AllowSelect = false;
            }
            

            be.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return be;
        }

        /// <summary>
        /// The field rebuilds the object from the stored string, and the dialog edits it in place.
        /// Only on a true result is the object serialized back into vc.Value.
        /// </summary>
        private void BtnEditSerial_ButtonSelectClick(object sender, EventArgs e)
        {
            ValueController vc = (sender as Control).Tag as ValueController;
            IGingerSerialObject so = (IGingerSerialObject) vc.Field.GetObject(vc.Value);
            // The dialog is reached through the ValuesController property, that is, the AppManager
            // of the set currently shown.
            if (ValuesController.AppManager.EditSerialDialog(so, vc.Field.Caption, vc.Field.Description))
            {
                vc.Value = so.GetSerializeString();
                (sender as TextBoxAction).Text = so.ToDisplayString();                
            }
        }

        private void BtnEditSerial_ButtonDismissClick(object sender, EventArgs e)
        {
            ValueController vc = (sender as Control).Tag as ValueController;
            vc.Value = string.Empty;
            (sender as TextBoxAction).Text = string.Empty;
        }

        /// <summary>
        /// Lists the enum's names in declaration order in a DropDownList, so only listed names can
        /// be chosen.
        /// </summary>
        Control ProduceEnumEditor(ValueController vc)
        {
            ComboBox cb = new ComboBox();
            cb.Tag = vc;
            Type enumType = ((DataFieldEnum)vc.Field).EnumType;
            cb.Items.AddRange(Enum.GetNames(enumType));
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            if (vc.Value != null)
            {
                // The current value is turned into its name and looked up among the items. For
                // example, value 2 of an enum whose third name is Closed selects index 2.
                cb.SelectedIndex = cb.Items.IndexOf(Enum.GetName(enumType, vc.Value));
            }
            else
            {
                cb.SelectedIndex = -1;
            }
            // The handler is attached after the initial selection, so building the control does
            // not write the value back.
            cb.SelectedIndexChanged += EnumComboBox_SelectedIndexChanged;
            return cb;
        }

        private void EnumComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            ValueController vc = cb.Tag as ValueController;
            // The selected name is parsed back into an enum value of the field's EnumType, so the
            // controller stores an enum, not a string.
            vc.Value = Enum.Parse(((DataFieldEnum)vc.Field).EnumType, cb.Items[cb.SelectedIndex].ToString());
        }

        /// <summary>
        /// Items come from the DataFieldEntity's entity manager, and DisplayMember shows each
        /// item's DisplayName property.
        /// </summary>
        Control ProduceComboBox(ValueController vc)
        {
            ComboBox cb = new ComboBox();
            cb.Tag = vc;

            cb.DisplayMember = "DisplayName";
            cb.Items.AddRange(((DataFieldEntity)vc.Field).EntityManager.GetItems());

            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            if (vc.Value != null)
            {
                cb.SelectedIndex = -1;
                for (int i = 0; i < cb.Items.Count; i++)
                {
                    // Keys are compared as strings, so a stored value "7" matches an item whose
                    // key is the integer 7. The first match wins.
                    if (((CompaundItem)cb.Items[i]).Key.ToString().Equals(vc.Value.ToString()))
                    {
                        cb.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                cb.SelectedIndex = -1;
            }
            
            // As with the enum editor, the handler is attached only after the initial selection
            // has been made.
            cb.SelectedIndexChanged += RefItemsComboBox_SelectedIndexChanged;
           
            cb.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return cb;
        }

        private void RefItemsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            ValueController vc = cb.Tag as ValueController;
            // Stores the selected item's Key, not the item itself.
            CompaundItem ci = cb.Items[cb.SelectedIndex] as CompaundItem;
            vc.Value = ci.Key;
        }

        /// <summary>
        /// One entry per row of the current build, filled by ProduceControlByValueController and
        /// cleared on every rebuild.
        /// </summary>
        Dictionary<ValueController, Control> _mappingDict = new Dictionary<ValueController, Control>();

        public ValueControllerSetEditor()
        {
            InitializeComponent();
            // Unsubscribing on dispose keeps the set from holding a reference to a disposed editor
            // through its event.
            Disposed += ValueControllerSetEditor_Disposed;
        }

        private void ValueControllerSetEditor_Disposed(object sender, EventArgs e)
        {
            if (_cset != null)
            {
                _cset.ControllerValueChanged -= Vcs_ControllerValueChanged;
            }
        }

        /// <summary>
        /// Setting the property runs a full rebuild, even when the same set is assigned again.
        /// </summary>
        public ValueControllerSet ValuesController
        {
            get
            {
                return _cset;
            }
            set
            {
              
                SetValueControllersSet(value);
              
            }
        }

        public void SetFocusToFirst()
        {
            //dynamic controls, so set focus via the first produced control
            if (_firstInputControl != null)
            {
                _firstInputControl.Focus();
            }
        }

        /// <summary>
        /// Pulls each controller's current value into its control. Booleans default to false and
        /// dates to the current time when the value cannot be converted. Controls of other types
        /// keep their current display.
        /// </summary>
        public void RefreshView()
        {
            foreach (ValueController vc in _mappingDict.Keys)
            {
                Control ctrl = _mappingDict[vc];
                TextBox tb = ctrl as TextBox;
                if (tb != null)
                {
                    tb.Text = vc.DisplayValue;
                }
                YesNoEditor yne = ctrl as YesNoEditor;
                if (yne != null)
                {
                    yne.Value = ValueUtils.ValueAsBool(vc.Value,false);
                }
                CheckBox cb = ctrl as CheckBox;
                if (cb != null)
                {
                    cb.Checked = ValueUtils.ValueAsBool(vc.Value, false);
                }
                DateTimeEditor dte = ctrl as DateTimeEditor;
                if (dte != null)
                {
                    dte.Value = ValueUtils.ValueAsDateTime(vc.Value,System.DateTime.Now);
                }
                ButtonEditor be = ctrl as ButtonEditor;
                if (be != null)
                {
                    be.DisplayText = vc.DisplayValue;
                }
            }
        }

        /// <summary>
        /// Height the host needs to show every row. For example, a 120-pixel panel with 3-pixel top
        /// and bottom margins gives 126.
        /// </summary>
        public int RequiedHeight
        {
            get
            {
                return this.tableLayoutPanel1.Height + this.tableLayoutPanel1.Margin.Vertical;
            }
        }

        /// <summary>
        /// Raised only when Enter-as-Tab is active and Enter is released on the editor of the last
        /// row.
        /// </summary>
        public event EventHandler LastInputControlAccepted;
    }
}
