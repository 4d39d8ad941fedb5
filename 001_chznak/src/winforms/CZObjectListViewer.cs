/*
 * Shows CZObject items in a details ListView. SetObjects builds the columns from the first
 * object's type and fills one row per object with formatted property values. It keeps each object
 * in its row's Tag, which GetSelectedObject and the SelectionMade event hand back to the caller.
 * Because the first object fixes the columns, later objects of other types get empty cells for
 * properties their type lacks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using GingerCore;

namespace chznak.winforms
{
    /// <summary>
    /// Objects of the marking system in a list, one column per shown property (those marked
    /// [PropertyVisible(true)] where the type marks its own, else those with a display name). A
    /// double click or Enter on a row is a selection; the toolbar takes the caller's buttons.
    /// </summary>
    public partial class CZObjectListViewer : UserControl, IVisualGingerElement
    {
        /// <summary>
        /// This is never null: it starts empty, and SetObjects replaces a null argument with an
        /// empty array.
        /// </summary>
        private CZObject[] _objects = new CZObject[0];

        public CZObjectListViewer()
        {
            InitializeComponent();
        }

        public string Caption { get; set; } = "Список";

        public bool Closeable { get; set; } = true;

        public ToolStrip ToolStrip
        {
            get { return toolStrip1; }
        }

        public event EventHandler SelectionMade;

        public void SetObjects(CZObject[] values)
        {
            _objects = values ?? new CZObject[0];
            listView1.BeginUpdate();
            listView1.Items.Clear();
            listView1.Columns.Clear();
            // Columns come only from the first object's type, and an empty list gets no columns.
            PropertyInfo[] properties = _objects.Length == 0 ? new PropertyInfo[0] : GetShownProperties(_objects[0].GetType());
            foreach (PropertyInfo property in properties)
            {
                listView1.Columns.Add(ReflectionUtils.PropertyDisplayName(property));
            }
            foreach (CZObject value in _objects)
            {
                ListViewItem item = null;
                foreach (PropertyInfo property in properties)
                {
                    // A property declared on a type the object does not belong to, or a null
                    // entry, gets an empty cell. The first property's text becomes the row's main
                    // text, and the rest become subitems.
                    string text = FormatValue(property, property.DeclaringType.IsInstanceOfType(value) ? property.GetValue(value) : null);
                    if (item == null)
                    {
                        item = new ListViewItem(text);
                    }
                    else
                    {
                        item.SubItems.Add(text);
                    }
                }
                // With no shown columns, the row shows the object's display name, or nothing for a
                // null entry.
                if (item == null)
                {
                    item = new ListViewItem(value == null ? string.Empty : value.GetDisplayName());
                }
                item.Tag = value;
                listView1.Items.Add(item);
            }
            // Columns fit their content when there are rows, and otherwise fit their headers.
            listView1.AutoResizeColumns(listView1.Items.Count > 0 ? ColumnHeaderAutoResizeStyle.ColumnContent : ColumnHeaderAutoResizeStyle.HeaderSize);
            listView1.EndUpdate();
            lblCount.Text = "Всего: " + _objects.Length.ToString();
        }

        public object GetSelectedObject()
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return null;
            }
            return listView1.SelectedItems[0].Tag;
        }

        public void Release()
        {
        }

        private static PropertyInfo[] GetShownProperties(Type type)
        {
            List<PropertyInfo> visible = new List<PropertyInfo>();
            List<PropertyInfo> named = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Array properties and indexers are never shown as columns.
                if (property.PropertyType.IsArray || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                // An explicit PropertyVisible decides on its own. A property marked not visible is
                // left out even when it has a display name.
                PropertyVisibleAttribute shown = (PropertyVisibleAttribute)Attribute.GetCustomAttribute(property, typeof(PropertyVisibleAttribute));
                if (shown != null)
                {
                    if (shown.Visible)
                    {
                        visible.Add(property);
                    }
                }
                else if (Attribute.IsDefined(property, typeof(PropertyDisplayNameAttribute)))
                {
                    named.Add(property);
                }
            }
            // The visible list is used only when at least one of its properties is declared below
            // CZObject; otherwise the display-named list is used. For CZDoc, the seven document
            // fields plus the inherited errorMessage are shown. A type that adds no visible
            // property drops errorMessage in favour of its display-named properties.
            return (visible.Exists(p => p.DeclaringType != typeof(CZObject)) ? visible : named).ToArray();
        }

        private static string FormatValue(PropertyInfo property, object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // When the property has a formatter, its display value is used; otherwise ToString is.
            IGingerFormatter formatter = ReflectionUtils.PropertyFormatter(property);
            return formatter == null ? value.ToString() : formatter.GetDisplayValue(value);
        }

        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            // SelectionMade is raised only when a row is selected, so handlers find a non-null
            // GetSelectedObject.
            if (GetSelectedObject() != null)
            {
                SelectionMade?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
