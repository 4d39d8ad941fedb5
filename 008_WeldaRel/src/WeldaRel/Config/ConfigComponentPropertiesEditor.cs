/*
 * Shows a ConfigComponentPropertiesSet in a read-only grid whose rows carry their property in Tag,
 * and sends every edit through ConfigControlUtils, which changes that property object in place.
 * After a changed value or a reset, the grid is rebuilt from the set and the current row is kept
 * by property name. With SaveChangesAfterPropertyValueEdit the set is also applied to its item and
 * saved. The grid is filled when PropertiesSet is assigned, so ConfigDeveloper, which is used to
 * show linked items, should be set first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Edits the properties of a properties set, one row per property; a property is changed in
    /// the editor its kind needs (double click, Enter or the Изменить button). With
    /// SaveChangesAfterPropertyValueEdit each change is written to the item and saved at once;
    /// otherwise the buttons of pnlBottom apply or cancel: in DialogStyle they close the form
    /// holding the editor, else they raise Apply and Cancel.
    /// </summary>
    public partial class ConfigComponentPropertiesEditor : UserControl
    {
        /// <summary>
        /// Its property objects are the ones the rows tag and the edits change; assigning a new set
        /// rebuilds the grid.
        /// </summary>
        private ConfigComponentPropertiesSet _propertiesSet;
        private bool _dialogStyle;
        private bool _saveChangesAfterPropertyValueEdit;

        public ConfigComponentPropertiesEditor()
        {
            InitializeComponent();
            // Sets the captions and visibility for the default values of DialogStyle and
            // SaveChangesAfterPropertyValueEdit, both false.
            ResetButtons();
        }

        public event EventHandler Apply;

        public event EventHandler Cancel;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfigComponentPropertiesSet PropertiesSet
        {
            get
            {
                return _propertiesSet;
            }
            set
            {
                _propertiesSet = value;
                RefreshView();
            }
        }

        /// <summary>
        /// The item the set was read from; the main form finds an open editor by it.
        /// </summary>
        [Browsable(false)]
        public ConfigItem ConfigItemInEdit
        {
            get { return _propertiesSet == null ? null : _propertiesSet.ConfigItemInEdit; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConfigurationDeveloper ConfigDeveloper { get; set; }

        /// <summary>
        /// A configuration row and its column holding the set as text; Apply writes the edited
        /// set there.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow ConfigRow { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn ConfigColumn { get; set; }

        [DefaultValue(false)]
        public bool DialogStyle
        {
            get
            {
                return _dialogStyle;
            }
            set
            {
                _dialogStyle = value;
                ResetButtons();
            }
        }

        [DefaultValue(false)]
        public bool SaveChangesAfterPropertyValueEdit
        {
            get
            {
                return _saveChangesAfterPropertyValueEdit;
            }
            set
            {
                _saveChangesAfterPropertyValueEdit = value;
                ResetButtons();
            }
        }

        /// <summary>
        /// Shows the values the set holds now.
        /// </summary>
        public void RefreshView()
        {
            // The current row is remembered by property name, because the rows are cleared and
            // created again.
            ConfigComponentProperty current = CurrentProperty;
            string currentName = current == null ? null : current.PropertyName;
            gridProperties.Rows.Clear();
            if (_propertiesSet != null)
            {
                foreach (ConfigComponentProperty property in _propertiesSet)
                {
                    int index = gridProperties.Rows.Add(property.DisplayName, GetDisplayValue(property));
                    DataGridViewRow row = gridProperties.Rows[index];
                    row.Tag = property;
                    // A locked row is greyed as a whole. An unlocked property marked Requied with
                    // no value shows MissingValueText in red in place of its display value.
                    if (property.Locked)
                    {
                        row.DefaultCellStyle.ForeColor = SystemColors.GrayText;
                    }
                    else if (property.Requied && string.IsNullOrEmpty(property.PropertyValue))
                    {
                        row.Cells[colValue.Index].Style.ForeColor = Color.Red;
                        row.Cells[colValue.Index].Value = property.MissingValueText;
                    }
                    // If several properties share the name, the last such row becomes current.
                    if (property.PropertyName == currentName)
                    {
                        gridProperties.CurrentCell = row.Cells[colValue.Index];
                    }
                }
            }
            // Called here as well so that the description pane is refreshed even if
            // CurrentCellChanged is not raised.
            ShowDescription();
        }

        private ConfigComponentProperty CurrentProperty
        {
            get
            {
                if (gridProperties.CurrentRow == null)
                {
                    return null;
                }
                return gridProperties.CurrentRow.Tag as ConfigComponentProperty;
            }
        }

        private string GetDisplayValue(ConfigComponentProperty property)
        {
            // A link is resolved to its item's name only when no item is in edit and a developer
            // is set. An id of 0 shows empty, an id that is found shows that item's DisplayName,
            // and an id that is not found, say 42, shows "42".
            if (property.IsLink() && ConfigItemInEdit == null && ConfigDeveloper != null)
            {
                int id = property.ValueAsID();
                ConfigItem linked = id == 0 ? null : ConfigDeveloper.ConfigManager.Find(property.ConfigType, id);
                return linked == null ? (id == 0 ? string.Empty : id.ToString()) : linked.DisplayName;
            }
            // In every other case the item in edit formats the value, or an empty ConfigItem does
            // when there is none.
            ConfigItem item = ConfigItemInEdit ?? new ConfigItem();
            return item.GetPropertyDisplayValue(property);
        }

        private void ResetButtons()
        {
            btnApply.Text = _dialogStyle ? "OK" : "Применить";
            btnCancel.Text = _dialogStyle ? "Отмена" : "Отменить";
            // The buttons are hidden only when edits save themselves and the editor is not a
            // dialog; a dialog always keeps OK and Отмена so it can be closed.
            bool buttons = _dialogStyle || !_saveChangesAfterPropertyValueEdit;
            btnApply.Visible = buttons;
            btnCancel.Visible = buttons;
        }

        private void ShowDescription()
        {
            ConfigComponentProperty property = CurrentProperty;
            if (property == null)
            {
                lblPropertyName.Text = string.Empty;
                lblDescription.Text = string.Empty;
                btnEdit.Enabled = false;
                btnReset.Enabled = false;
                return;
            }
            lblPropertyName.Text = property.DisplayName + " (" + property.PropertyName + ")";
            lblDescription.Text = property.Description;
            btnEdit.Enabled = !property.Locked;
            // Reset is offered only for an unlocked property marked Disposable, and btnReset_Click
            // checks the same conditions again.
            btnReset.Enabled = !property.Locked && property.Disposable;
        }

        private void EditCurrentProperty()
        {
            ConfigComponentProperty property = CurrentProperty;
            if (property == null)
            {
                return;
            }
            if (property.Locked)
            {
                MessageBox.Show("Свойство «" + property.DisplayName + "» только для чтения", "Свойства", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The old value is kept to tell whether anything changed; an edit that leaves the
            // value equal under ordinal comparison neither refreshes nor saves.
            string before = property.PropertyValue;
            // With a developer the edit works through it; otherwise it gets the DataSet of
            // ConfigRow's table, or null when there is no row or the row belongs to no table.
            if (ConfigDeveloper != null)
            {
                ConfigControlUtils.EditConfigProperty(property, ConfigDeveloper);
            }
            else
            {
                ConfigControlUtils.EditConfigProperty(property, ConfigRow == null || ConfigRow.Table == null ? null : ConfigRow.Table.DataSet);
            }
            if (!string.Equals(before, property.PropertyValue, StringComparison.Ordinal))
            {
                PropertyEdited();
            }
        }

        /// <summary>
        /// Refreshes the rows (an edit may set a companion property too) and, when asked to, saves
        /// the item.
        /// </summary>
        private void PropertyEdited()
        {
            // The view is refreshed before saving, so it shows the new values even when saving
            // fails.
            RefreshView();
            if (!_saveChangesAfterPropertyValueEdit || ConfigItemInEdit == null)
            {
                return;
            }
            // The set is copied to the item first, because both save calls work on the item and
            // not on the set.
            _propertiesSet.Apply(ConfigItemInEdit);
            string error = null;
            // Only ConfigDeveloper.SaveItemChanges gives an error text; ConfigItem.Save just
            // returns false, which leads to the generic message.
            bool saved = ConfigDeveloper != null ? ConfigDeveloper.SaveItemChanges(ConfigItemInEdit, out error) : ConfigItemInEdit.Save();
            if (!saved)
            {
                MessageBox.Show(string.IsNullOrEmpty(error) ? "Изменения не сохранены" : error, "Свойства", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CloseDialog(DialogResult result)
        {
            Form form = FindForm();
            // Only a modal form in dialog style is closed, since setting DialogResult on a modal
            // form closes it; otherwise the buttons just raise their events.
            if (_dialogStyle && form != null && form.Modal)
            {
                form.DialogResult = result;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (ConfigRow != null && ConfigColumn != null && _propertiesSet != null && ConfigRow.RowState != DataRowState.Detached)
            {
                // The serialized set goes into the row before Apply is raised, so handlers see the
                // updated row; a detached row is left alone.
                ConfigRow[ConfigColumn] = _propertiesSet.SerializeString;
            }
            Apply?.Invoke(this, EventArgs.Empty);
            CloseDialog(DialogResult.OK);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel handlers run before a dialog form is closed.
            Cancel?.Invoke(this, EventArgs.Empty);
            CloseDialog(DialogResult.Cancel);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditCurrentProperty();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ConfigComponentProperty property = CurrentProperty;
            if (property == null || property.Locked || !property.Disposable)
            {
                return;
            }
            // Unlike an edit, a reset always refreshes and, when asked to, saves, even if the
            // value already equalled the reset value.
            property.SetDisposeValue();
            PropertyEdited();
        }

        private void gridProperties_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, so a double click on a header does nothing.
            if (e.RowIndex >= 0)
            {
                EditCurrentProperty();
            }
        }

        private void gridProperties_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F2)
            {
                // Marking the key as handled keeps the grid from acting on it too, so Enter opens
                // the editor instead of moving to the next row.
                e.Handled = true;
                e.SuppressKeyPress = true;
                EditCurrentProperty();
            }
        }

        private void gridProperties_CurrentCellChanged(object sender, EventArgs e)
        {
            // Keeps the name, the description and the button states in step with the selected row.
            ShowDescription();
        }
    }
}
