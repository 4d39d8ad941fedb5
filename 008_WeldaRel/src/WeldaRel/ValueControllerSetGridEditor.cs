/*
 * Shows a ValueControllerSet as a read-only, virtual-mode grid with one row per visible
 * controller, and routes user edits back into each controller's Value. SetValueControllerSet fills
 * _visibleValueControllersList and sets RowCount; the grid then pulls cell text through
 * CellValueNeeded and CellFormatting and draws the button columns in CellPainting. The edit
 * button, a double click on the value cell and Enter on the value cell all funnel into
 * EditValueController, which first raises BeforeStandartEdit and then picks a dialog by edit rule
 * or value type. Every handler indexes _visibleValueControllersList by grid row, so the list and
 * RowCount must be replaced together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using GingerCore;
using WeldaRel.Properties;

namespace WeldaRel
{
    public partial class ValueControllerSetGridEditor : UserControl, IValuesControllerEditor
    {
        /// <summary>
        /// The set being shown; null until ValuesController is assigned, and then only the list
        /// below holds rows.
        /// </summary>
        ValueControllerSet _vset;

        /// <summary>
        /// Column fields are created once in InitGridColumns and compared by reference in every
        /// handler to find out which column an event is for.
        /// </summary>
        DataGridViewTextBoxColumn _statusColumn;
        DataGridViewTextBoxColumn _captionColumn;
        DataGridViewTextBoxColumn _valueColumn;
        DataGridViewButtonColumn _editButtonColumn;
        DataGridViewButtonColumn _newValueColumn;
        DataGridViewButtonColumn _dismissValueColumn;

        /// <summary>
        /// Runs the edit dialog that fits the field and writes the result to vc.Value only when the
        /// dialog reports success, so a cancelled dialog leaves the value unchanged. Callers check
        /// Field.Editable first and invalidate the row afterwards so the grid asks for the new
        /// text.
        /// </summary>
        private void EditValueController(ValueController vc)
        {
            DataField df = vc.Field;
            // A read-only field reaching this point is reported through the app manager as a
            // configuration error instead of opening any editor.
            if (df.Editable == false)
            {
                _vset.AppManager.SendMessage(df.FieldName+" is read only", "Configuration error");
                return;
            }
            // Rows that are not Free, or compound fields that cannot be selected, are silently
            // skipped.
            if (CheckEditableValueController(vc) == false)
                return;

            // Subscribers see the controller before any dialog and can set IgnoreStandartProcedure
            // to take over the edit themselves.
            ValueControllerBeforeEditEventArgs eea = new ValueControllerBeforeEditEventArgs(vc);
            if (BeforeStandartEdit != null)
            {
                BeforeStandartEdit(this, eea);
            }
            if (eea.IgnoreStandartProcedure)
                return;

            // Edit rules are checked before value types, so a rule wins over the type; for example
            // an integer field with the ReferenceTable_v1 rule gets the reference-table dialog,
            // not the integer prompt.
            if (df.EditRule == DataFieldEditRule.InventContent)
            {
                object newValue;
                if (_vset.AppManager.EditCustomDataField(df as DataFieldWithCustomEditor, vc.Value, out newValue,null))
                {
                    vc.Value = newValue;
                }
                return;
            }
            // SelectListFromCollection and CreateNewListFromCollection go through the same call
            // with the same arguments.
            if (df.EditRule == DataFieldEditRule.SelectListFromCollection)
            {
                object newValue;
                if (_vset.AppManager.EditEntityCollectionDataField(df as DataFieldStringEntityIDCollection, vc.Value, out newValue,null))
                {
                    vc.Value = newValue;
                }
                return;
            }

            if (df.EditRule == DataFieldEditRule.CreateNewListFromCollection)
            {
                object newValue;
                if (_vset.AppManager.EditEntityCollectionDataField(df as DataFieldStringEntityIDCollection, vc.Value, out newValue,null))
                {
                    vc.Value = newValue;
                }
                return;
            }

            // Here the editor hands back an int, which is boxed into vc.Value.
            if (df.EditRule == DataFieldEditRule.SelectDirectView)
            {
                int newValue;
                if (_vset.AppManager.EditFieldComponentID(vc, out newValue))
                {
                    vc.Value = newValue;
                }
                return;
            }

            if (df.EditRule == DataFieldEditRule.ReferenceTable_v1)
            {
                object newValue;
                if (_vset.AppManager.EditReferenceTableDataField(df as DataFieldReferenceTable, vc.Value, out newValue,null))
                {
                    vc.Value = newValue;
                }
                return;
            }

            //embedded editor for basic types

            if (vc.ValueType == GingerValueType.BoolValue)
            {
                bool b;
                if (InputUtils.EditBool(vc.ValueAsBoolean(), vc.Caption, vc.Description, out b))
                {
                    vc.Value = b;
                }
                return;
            }
            if (vc.ValueType == GingerValueType.DateTimeValue)
            {
                DateTime b;
                if (InputUtils.EditDateTime(vc.ValueAsDateTime(), vc.Caption, vc.Description, out b))
                {
                    vc.Value = b;
                }
                return;
            }

            if (vc.ValueType == GingerValueType.DecimalValue)
            {
                decimal b;
                if (InputUtils.EditDecimal(vc.ValueAsDecimal(), vc.Caption, vc.Description, out b))
                {
                    vc.Value = b;
                }
                return;
            }
            if (vc.ValueType == GingerValueType.IntValue)
            {
                int b;
                if (InputUtils.EditInteger(vc.ValueAsInteger(), vc.Caption, vc.Description, out b))
                {
                    vc.Value = b;
                }
                return;
            }

            if (vc.ValueType == GingerValueType.StringValue)
            {
                string b;
                if (InputUtils.EditStringShort(vc.ValueAsString(), vc.Caption, vc.Description, out b))
                {
                    vc.Value = b;
                }
                return;
            }

            // The compound selector is opened with the current KeyValue, and no context is passed.
            if (vc.ValueType == GingerValueType.CompaundValue)
            {
                CompaundItem newValue;
                if (vc.ValueControllers.AppManager.SelectCompaundItem(vc.Field.GetSelectorReferenceID(), out newValue, vc.KeyValue,null))
                {
                    vc.Value = newValue;
                }
                return;
            }
            // GUID-valued fields use the object selector, with the set's context, only when the
            // rule asks for it; otherwise they use the entity selector.
            if (vc.ValueType == GingerValueType.EntityGuid)
            {
                if (vc.Field.EditRule == DataFieldEditRule.SelectFromObjectSelector)
                {
                    CompaundItem newValue;
                    if (vc.ValueControllers.AppManager.SelectCompaundItem(vc.Field.GetSelectorReferenceID(), out newValue, vc.KeyValue, vc.ValueControllers.GetContext()))
                    {
                        vc.Value = newValue;
                    }
                }
                else
                {
                    CompaundItem newValue;
                    if (vc.ValueControllers.AppManager.SelectEntity(
                        vc.Field.GetSelectorEntityID(),
                        out newValue,
                        vc.KeyValue))
                    {
                        vc.Value = newValue;
                    }
                }
                return;
            }
           
            // The field turns the stored value into an object, the dialog edits that object in
            // place, and its serialized string becomes the new value.
            if (vc.ValueType == GingerValueType.Serialable)
            {
               
                IGingerSerialObject serial = vc.Field.GetObject(vc.Value) as IGingerSerialObject;
                if (vc.ValueControllers.AppManager.EditSerialDialog(serial, vc.Field.Caption, vc.Field.Description))
                {
                    vc.Value = serial.GetSerializeString();
                    
                }
            }
            return;
        }

        /// <summary>
        /// Shared by editing and painting: a false result blocks the edit and makes the edit, new
        /// and dismiss cells paint empty. A controller must be Free; a compound field must also
        /// report IsCompaund and be a DataFieldCompaund whose SelectType is not Abstract, so an
        /// Abstract compound field returns false.
        /// </summary>
        private bool CheckEditableValueController(ValueController vc)
        {
            if (vc.State != ValueControllerState.Free)
                return false;
            if (vc.Field.ValueType == GingerValueType.CompaundValue)
            {
                if (!vc.Field.IsCompaund)
                    return false;

                if (vc.Field is DataFieldCompaund)
                {
                    if (((DataFieldCompaund)vc.Field).SelectType == CompaundSelectType.Abstract)
                        return false;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the six columns in index order 0 to 5: caption, status, value, edit, new,
        /// dismiss. Caption and status take the control's BackColor so they blend into the
        /// background; the value and button columns use the window color.
        /// </summary>
        private void InitGridColumns()
        {
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.Columns.Clear();

            _captionColumn = new DataGridViewTextBoxColumn();
            // AllCells sizes the caption column to its longest text, and Fill lets the value
            // column take the remaining width.
            _captionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _captionColumn.ReadOnly = true;
            _captionColumn.DefaultCellStyle.BackColor = this.BackColor;
            _captionColumn.DefaultCellStyle.SelectionBackColor = this.BackColor;
            dataGridView1.Columns.Add(_captionColumn);

            _statusColumn = new DataGridViewTextBoxColumn();
            _statusColumn.Width = 25;
            _statusColumn.Resizable = DataGridViewTriState.False;
            _statusColumn.HeaderText = string.Empty;
            _statusColumn.ReadOnly = true;
            _statusColumn.DefaultCellStyle.BackColor = this.BackColor;
            _statusColumn.DefaultCellStyle.SelectionBackColor = this.BackColor;
            dataGridView1.Columns.Add(_statusColumn);

            _valueColumn = new DataGridViewTextBoxColumn();
            _valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _valueColumn.ReadOnly = true;
            _valueColumn.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            _valueColumn.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridView1.Columns.Add(_valueColumn);

            _editButtonColumn = new DataGridViewButtonColumn();
            _editButtonColumn.Width = 25;
            _editButtonColumn.Resizable = DataGridViewTriState.False;
            _editButtonColumn.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            _editButtonColumn.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridView1.Columns.Add(_editButtonColumn);

            _newValueColumn = new DataGridViewButtonColumn();
            _newValueColumn.Width = 25;
            _newValueColumn.Resizable = DataGridViewTriState.False;
            _newValueColumn.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            _newValueColumn.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridView1.Columns.Add(_newValueColumn);

            _dismissValueColumn = new DataGridViewButtonColumn();
            _dismissValueColumn.Width = 25;
            _dismissValueColumn.Resizable = DataGridViewTriState.False;
            _dismissValueColumn.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            _dismissValueColumn.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridView1.Columns.Add(_dismissValueColumn);
        }


        /// <summary>
        /// Returns null for an index outside the columns, such as -1, so the Equals checks in the
        /// handlers simply fail instead of throwing.
        /// </summary>
        private DataGridViewColumn GetColumn(int index)
        {
            if (index < 0 || index >= dataGridView1.Columns.Count)
                return null;

            return dataGridView1.Columns[index];
        }

        /// <summary>
        /// Rows of the virtual grid map one-to-one onto this list by index.
        /// </summary>
        List<ValueController> _visibleValueControllersList = new List<ValueController>();

        public ValueControllerSetGridEditor()
        {
            InitializeComponent();
            InitGridColumns();
        }

        /// <summary>
        /// Clears the old rows before storing the new set, so assigning null leaves an empty grid.
        /// SeparateFieldsIgnore is read only here, so it has to be set before the set is assigned
        /// to take effect.
        /// </summary>
        private void SetValueControllerSet(ValueControllerSet value)
        {
            _visibleValueControllersList.Clear();
            dataGridView1.Rows.Clear();
            _vset = value;

            if (_vset == null)
                return;

            _visibleValueControllersList.AddRange(_vset.GetVisibleControllers(SeparateFieldsIgnore));

            // In virtual mode, setting RowCount is what makes the grid request cell values for
            // these rows.
            dataGridView1.RowCount = _visibleValueControllersList.Count;
            // Column visibility depends on the list just filled, so these calls must come after
            // AddRange; for example, if no visible field is Editable, the edit column is hidden.
            _newValueColumn.Visible = IsAnyFieldAllowCreate();
            _dismissValueColumn.Visible = IsAnyFieldAllowDismiss();
            _editButtonColumn.Visible = IsAnyFieldAllowEdit();
        }


        /// <summary>
        /// Supplies raw cell values on demand. The value column gets KeyValue here, but
        /// CellFormatting later swaps in DisplayValue for display; the button columns get fixed
        /// captions that CellPainting draws over.
        /// </summary>
        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _visibleValueControllersList.Count)
                return;

            if (_captionColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = _visibleValueControllersList[e.RowIndex].Caption;
            }

            if (_valueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = _visibleValueControllersList[e.RowIndex].KeyValue;
            }

            if (_editButtonColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = "...";
            }

            if (_newValueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = "+";
            }

            if (_dismissValueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = "X";
            }
        }

        /// <summary>
        /// Decides whether the new-value column is shown when a set is assigned.
        /// </summary>
        private bool IsAnyFieldAllowCreate()
        {
            return false;
        }

        /// <summary>
        /// True once any visible field allows dismiss, so the dismiss column appears whenever at
        /// least one row could use it.
        /// </summary>
        private bool IsAnyFieldAllowDismiss()
        {
            for (int i = 0; i < _visibleValueControllersList.Count; i++)
            {
                if (_visibleValueControllersList[i].Field.AllowDismiss)
                    return true;
            }
            return false;
        }

        private bool IsAnyFieldAllowEdit()
        {
            for (int i = 0; i < _visibleValueControllersList.Count; i++)
            {
                if (_visibleValueControllersList[i].Field.Editable)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a field to an index in imageList1 for its edit button. The checks run in order, so
        /// a Nice field gets index 0 even when it is not editable, and a non-editable field gets 3
        /// before its rule is looked at. With the image keys loaded in InitializeComponent, index 4
        /// is calendar.bmp, 7 is clock.bmp and 8 is Dialog.bmp; any rule not listed falls back to
        /// 1.
        /// </summary>
        int GetImageIndexByDataField(DataField df)
        {
            if (df.EditRule == DataFieldEditRule.Nice)
                return 0;

            if (!df.Editable)
                return 3;

            if (df.EditRule == DataFieldEditRule.InventOnlyExistingValues)
                return 6;

            if (df.EditRule == DataFieldEditRule.SelectFromObjectSelector)
                return 2;

            if (df.EditRule == DataFieldEditRule.InventContent)
                return 8;//dialog

            if (df.EditRule == DataFieldEditRule.ChooseStdFolder)
                return 4;//date

            if (df.EditRule == DataFieldEditRule.TitledClass)
                return 7;//clock

            if (df.EditRule == DataFieldEditRule.TechcardIventory)
                return 5;

            return 1;
        }

        /// <summary>
        /// Custom-draws the three button columns and the status column for each row and gives the
        /// current editable value cell a raised-looking border.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _visibleValueControllersList.Count)
                return;

            DataGridViewColumn cc = GetColumn(e.ColumnIndex);
            if (cc == null)
                return;



            if (cc.Equals(_editButtonColumn))
            {
                if ( CheckEditableValueController(_visibleValueControllersList[e.RowIndex]) )
                {
                    int imageIndex = GetImageIndexByDataField(_visibleValueControllersList[e.RowIndex].Field);
                    // If the image list has fewer images than the mapped index, the built-in pen
                    // icon is drawn instead.
                    if (imageIndex >= 0
                        && imageIndex < imageList1.Images.Count)
                    {
                        GraphicUtils.DrawImageOnButtonCell(dataGridView1, imageList1.Images[imageIndex], e);
                    }
                    else
                    {
                        GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.edi_pen_16, e);
                    }
                }
                else
                {
                    GraphicUtils.DrawEmptyCell(dataGridView1, e, true);
                }
            }
            // The new and dismiss buttons show an icon only when the row is editable and the field
            // allows that action; all other cases paint the cell empty.
            if (cc.Equals(_newValueColumn))
            {
                if (CheckEditableValueController(_visibleValueControllersList[e.RowIndex]))
                {
                    if (_visibleValueControllersList[e.RowIndex].Field.AllowCreate)
                    {
                        GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.add, e);
                    }
                    else
                    {
                        GraphicUtils.DrawEmptyCell(dataGridView1,e,true);
                    }
                }
                else
                {
                    GraphicUtils.DrawEmptyCell(dataGridView1, e, true);
                }
            }
            if (cc.Equals(_dismissValueColumn))
            {
                if (CheckEditableValueController(_visibleValueControllersList[e.RowIndex]))
                {
                    if (_visibleValueControllersList[e.RowIndex].Field.AllowDismiss)
                    {
                        GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.delete, e);
                    }
                    else
                    {
                        GraphicUtils.DrawEmptyCell(dataGridView1, e, true);
                    }
                }
                else
                {
                    GraphicUtils.DrawEmptyCell(dataGridView1, e, true);
                }
            }
            if (cc.Equals(_statusColumn))
            {
                GraphicUtils.DrawEmptyCell(dataGridView1, e, true);
            }

            // Applies only while the grid has focus, on the current row's value cell, and only for
            // editable fields.
            if (dataGridView1.Focused && e.RowIndex == dataGridView1.CurrentCell.RowIndex && cc.Equals(_valueColumn) && _visibleValueControllersList[e.RowIndex].Field.Editable)
            {
                // Inset on the left and top with outset on the right and bottom gives the cell a
                // sunken frame.
                e.AdvancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.Inset;
                e.AdvancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Inset;
                e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Outset;
                e.AdvancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Outset;
            }
        }

        /// <summary>
        /// Handles clicks on the button columns. The edit button rechecks Editable and then
        /// invalidates the row so the grid requests its values again after the edit.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _visibleValueControllersList.Count)
                return;

            if (_editButtonColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                ValueController vc = _visibleValueControllersList[e.RowIndex];
                if (vc.Field.Editable)
                    EditValueController(vc);
                dataGridView1.InvalidateRow(e.RowIndex);
                return;
            }

            if (_dismissValueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                ValueController vc = _visibleValueControllersList[e.RowIndex];

                // Clearing happens only after the user confirms with OK; Cancel leaves the value
                // in place.
                if (vc.Field.AllowDismiss)
                    if (MessageBox.Show(Resources.strClearFieldQuestion, Resources.strConfirmRequied, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        vc.DismissValue();
                        dataGridView1.InvalidateRow(e.RowIndex);
                    }
                return;
            }
        }

        /// <summary>
        /// Returns the controller of the grid's current row, or null when there is no current cell.
        /// </summary>
        private ValueController GetCurrentValueController()
        {
            if (dataGridView1.CurrentCell == null)
                return null;

            return _visibleValueControllersList[dataGridView1.CurrentCell.RowIndex];
        }

        #region IValuesControllerEditor

        public ValueControllerSet ValuesController
        {
            get
            {
                return _vset;
            }
            set
            {
                SetValueControllerSet(value);
            }
        }

        /// <summary>
        /// Adds up the heights of all rows plus the vertical margin, so a host can size the control
        /// to fit its content. For example, three rows of 22 pixels with a margin of 3 above and
        /// below give 66 + 6 = 72. Column headers are hidden, so they are not counted.
        /// </summary>
        public int GetHeight()
        {
            int height = 0;
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                height = height + dataGridView1.Rows[i].Height;
            }
            height = height + Margin.Vertical;

            return height;
        }
        /// <summary>
        /// Passed to GetVisibleControllers when a set is assigned.
        /// </summary>
        public bool SeparateFieldsIgnore
        {
            get;
            set;
        }

        #endregion

        #region IValuesControllerEditor

        /// <summary>
        /// Raised by EditValueController before any built-in dialog opens.
        /// </summary>
        public event EventHandler<ValueControllerBeforeEditEventArgs> BeforeStandartEdit;

        #endregion



        /// <summary>
        /// Replaces the value column's text with DisplayValue and marks formatting as applied.
        /// Captions of fields that can jump are drawn underlined to show that they can be followed.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _visibleValueControllersList.Count)
                return;
            if (_valueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                e.Value = _visibleValueControllersList[e.RowIndex].DisplayValue;
                e.FormattingApplied = true;
                return;
            }

            if (_captionColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                if (_visibleValueControllersList[e.RowIndex].Field != null)
                    if (_visibleValueControllersList[e.RowIndex].Field.CanJump)
                    {
                        e.CellStyle.Font = new System.Drawing.Font(this.dataGridView1.DefaultCellStyle.Font, System.Drawing.FontStyle.Underline);
                    }
            }
        }

        /// <summary>
        /// Invalidating the virtual grid makes it request values and formatting again, which picks
        /// up changes made to controllers outside this control.
        /// </summary>
        public void RefreshView()
        {
            dataGridView1.Invalidate();
        }

        /// <summary>
        /// Keeps the background, the grid lines and the caption and status columns in step with the
        /// control's BackColor, as InitGridColumns sets them at construction.
        /// </summary>
        private void ValueControllerSetGridEditor_BackColorChanged(object sender, EventArgs e)
        {
            dataGridView1.BackgroundColor = this.BackColor;
            dataGridView1.GridColor = this.BackColor;
            for (int i = 0; i < this.dataGridView1.Columns.Count; i++)
            {
                if (dataGridView1.Columns[i].Equals(_captionColumn) || dataGridView1.Columns[i].Equals(_statusColumn))
                {
                    dataGridView1.Columns[i].DefaultCellStyle.BackColor = this.BackColor;
                    dataGridView1.Columns[i].DefaultCellStyle.SelectionBackColor = this.BackColor;
                }
            }
        }

        /// <summary>
        /// Double-clicking the value cell edits the same way the edit button does.
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _visibleValueControllersList.Count)
                return;

            if (_valueColumn.Equals(GetColumn(e.ColumnIndex)))
            {
                ValueController vc = _visibleValueControllersList[e.RowIndex];
                if (vc.Field.Editable)
                    EditValueController(vc);
                dataGridView1.InvalidateRow(e.RowIndex);
                return;
            }
        }

        /// <summary>
        /// Enables Jump To only when the current row's field reports CanJump; a missing row or
        /// field leaves the item disabled.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            bool canJump = false;
            ValueController vc = GetCurrentValueController();
            if (vc != null)
            {
                if (vc.Field != null)
                {
                    canJump = vc.Field.CanJump;
                }
            }
            mnuJumpTo.Enabled = canJump;
        }

        /// <summary>
        /// Hands the jump to the field, together with the app manager, the raw value and the set's
        /// context.
        /// </summary>
        private void mnuJumpTo_Click(object sender, EventArgs e)
        {
            ValueController vc = GetCurrentValueController();

            if (vc == null)
                return;
            if (vc.ValueControllers == null)
                return;

            vc.Field.ExecuteJump(vc.ValueControllers.AppManager, vc.Value,vc.ValueControllers.GetContext());
        }

        /// <summary>
        /// Copies the formatted text shown in the value cell; nothing is copied when it is empty.
        /// </summary>
        private void mnuCopyText_Click(object sender, EventArgs e)
        {
            ValueController vc = GetCurrentValueController();
            if (vc == null)
                return;
            if (string.IsNullOrEmpty(vc.DisplayValue))
                return;
            Clipboard.SetText(vc.DisplayValue);
        }

        /// <summary>
        /// Copies the raw value, not the displayed text. Null and DBNull are skipped, and
        /// concatenating with string.Empty turns the value into its string form; an empty result is
        /// not copied.
        /// </summary>
        private void mnuCopyValue_Click(object sender, EventArgs e)
        {
            ValueController vc = GetCurrentValueController();
            if (vc == null)
                return;
            if (ValueUtils.IsNullOrDBNull(vc.Value))
                return;

            string text = vc.Value + string.Empty;
            if (text.Length == 0)
                return;
            Clipboard.SetText(text);
        }

        /// <summary>
        /// Enter on the value cell opens the editor. SuppressKeyPress stops the grid from handling
        /// Enter as usual by moving to the next row.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (dataGridView1.CurrentCell == null)
                return;
            int rowIndex = dataGridView1.CurrentCell.RowIndex;
            int colIndex = dataGridView1.CurrentCell.ColumnIndex;
            if (rowIndex < 0 || rowIndex >= _visibleValueControllersList.Count)
                return;

            if (_valueColumn.Equals(GetColumn(colIndex)))
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    ValueController vc = _visibleValueControllersList[rowIndex];
                    if (vc.Field.Editable)
                    {
                        EditValueController(vc);
                    }
                    dataGridView1.InvalidateRow(rowIndex);
                    e.Handled = true;
                    return;
                }
            }
        }
    }
}
