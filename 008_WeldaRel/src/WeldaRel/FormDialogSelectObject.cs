/*
 * Shows an object array as rows of a details list, with one column per registered property name,
 * and returns the object of the selected row. Each row keeps its object in Tag. SetObjects and
 * every AddColumn rebuild all rows from the stored objects and property list, so columns and
 * objects can be set in either order. OK, Enter and double-click close with OK only when a row is
 * selected, while Cancel closes through its own DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Choice of one object in a list whose columns show object properties by name. A double
    /// click or Enter on a row closes the dialog with OK.
    /// </summary>
    public partial class FormDialogSelectObject : Form
    {
        /// <summary>
        /// Starts empty so that AddColumn can rebuild the rows before SetObjects is ever called.
        /// </summary>
        private object[] _objects = new object[0];
        /// <summary>
        /// One entry per column, in column order: entry 0 fills the row text and the rest fill
        /// subitems.
        /// </summary>
        private readonly List<string> _properties = new List<string>();
        private bool _descriptionVisible = true;

        public FormDialogSelectObject()
        {
            InitializeComponent();
        }

        public ListView ListView
        {
            get { return lvObjects; }
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public bool DescriptionVisible
        {
            get { return _descriptionVisible; }
            set
            {
                _descriptionVisible = value;
                pnlDescription.Visible = value;
            }
        }

        public object SelectedObject
        {
            get
            {
                // Read from the items: under Mono SelectedItems stays empty until the list has a window.
                foreach (ListViewItem item in lvObjects.Items)
                {
                    if (item.Selected)
                    {
                        return item.Tag;
                    }
                }
                return null;
            }
        }

        public void SetObjects(object[] objects)
        {
            // A null array just clears the list.
            _objects = objects ?? new object[0];
            FillItems();
        }

        /// <summary>
        /// Column with the property name as header. An empty name shows the objects themselves.
        /// </summary>
        public ColumnHeader AddColumn(string propertyName)
        {
            // A null or empty name gets a fixed header and width 120, and its cells show each
            // object's own ToString.
            return AddColumn(string.IsNullOrEmpty(propertyName) ? "Значение" : propertyName, propertyName, 120);
        }

        public ColumnHeader AddColumn(string header, string propertyName, int width)
        {
            _properties.Add(propertyName);
            ColumnHeader column = lvObjects.Columns.Add(header, width);
            FillItems();
            return column;
        }

        public void SetVisualStyler(VisualStyler vs)
        {
            vs.Apply(this, btnOk, btnCancel);
        }

        private static string GetPropertyText(object obj, string propertyName)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            object value = obj;
            if (!string.IsNullOrEmpty(propertyName))
            {
                // The lookup ignores case, so "name" finds a Name property. A name the object
                // lacks gives an empty cell rather than an error.
                PropertyDescriptor property = TypeDescriptor.GetProperties(obj).Find(propertyName, true);
                value = property == null ? null : property.GetValue(obj);
            }
            // DBNull from data-bound rows shows as an empty cell, the same as null.
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        private void FillItems()
        {
            lvObjects.BeginUpdate();
            lvObjects.Items.Clear();
            // With no columns no rows are added, so SelectedObject stays null and OK does nothing
            // until AddColumn has been called.
            if (_properties.Count > 0)
            {
                foreach (object obj in _objects)
                {
                    ListViewItem item = new ListViewItem(GetPropertyText(obj, _properties[0]));
                    for (int i = 1; i < _properties.Count; i++)
                    {
                        item.SubItems.Add(GetPropertyText(obj, _properties[i]));
                    }
                    // The row carries its object, so SelectedObject returns it without mapping row
                    // indexes back to the array.
                    item.Tag = obj;
                    lvObjects.Items.Add(item);
                }
            }
            lvObjects.EndUpdate();
        }

        private void Accept()
        {
            // OK has no DialogResult of its own, so without a selected row the dialog stays open.
            if (SelectedObject != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void LvObjects_DoubleClick(object sender, EventArgs e)
        {
            Accept();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Accept();
        }
    }
}
