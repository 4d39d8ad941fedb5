/*
 * Shows the public properties of any object as a two-column property/value list, read through
 * reflection. SetExploredObject fills the list for one object, and SetCZObjects fills it for
 * several CZObject instances, each under a group titled with its category name. Both store each
 * row's raw value in the item's Tag. The toolbar buttons then work on that state: copying uses the
 * selected row's Tag, and export works only when the last explored object is a CZObject. Release
 * drops the reference to the explored object.
 */
using System;
using System.Data;
using System.Windows.Forms; 
using GingerCore;
using System.Reflection;

namespace chznak.winforms
{
    public partial class CZObjectPropertiesViewer : UserControl, IVisualGingerElement
    {
        public CZObjectPropertiesViewer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The object whose properties are listed. After SetCZObjects it holds the last element of
        /// the array, and that is the object the export button uses.
        /// </summary>
        private Object _exploredObject;
        
        public bool Closeable { get  { return true; } }

        public string Caption { get; set; }

        /// <summary>
        /// Clears only the reference. Rows already shown, and the values stored in their Tags, stay
        /// in the list view.
        /// </summary>
        public void Release()
        {
            _exploredObject = null;
        }

        public Object GetExploredObject()
        {
            return _exploredObject;
        }

        /// <summary>
        /// Rebuilds the list from scratch for value, and null leaves it empty. BeginUpdate is
        /// paired with EndUpdate on every path, including the early return and the finally block,
        /// so the list view is not left frozen if a property getter throws.
        /// </summary>
        public void SetExploredObject(Object value)
        {
            listView1.BeginUpdate();
            listView1.Items.Clear();
            _exploredObject = value;
            if (_exploredObject == null)
            {
                listView1.EndUpdate();
                return;
            }
            try
            {
            PropertyInfo[] properties = _exploredObject.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                // Array properties expand into one row per element, numbered from 1: a property
                // shown as Codes holding three elements gives the rows Codes 1, Codes 2 and Codes
                // 3. The cast to Object[] works for arrays of reference types. For a null array or
                // an array of value types such as int[], the cast yields null and the property
                // adds no rows.
                if(properties[i].PropertyType.IsArray)
                {
                    String propname = ReflectionUtils.PropertyDisplayName(properties[i]);
                    Object[] values = properties[i].GetValue(value) as Object[];
                    if (values != null)
                    {
                        for (int j = 0; j < values.Length; j++)
                        {
                            ListViewItem item = new ListViewItem(propname + " " + (j + 1).ToString());
                            // A null element still gets its own row, shown as <null>.
                            if(values[j] == null)
                            {
                                item.SubItems.Add("<null>");
                            }
                            else
                            {
                                // If the property has a formatter, it decides the displayed text;
                                // otherwise ToString is used. The Tag keeps the raw element, which
                                // is what the copy button puts on the clipboard.
                                IGingerFormatter formatter = ReflectionUtils.PropertyFormatter(properties[i]);
                                if (formatter == null)
                                    item.SubItems.Add(values[j].ToString());
                                else
                                {
                                    item.SubItems.Add(formatter.GetDisplayValue(values[j]));
                                }
                            }
                            item.Tag = values[j];
                            listView1.Items.Add(item);
                        }
                    }
                }
                else
                {
                ListViewItem item = new ListViewItem(ReflectionUtils.PropertyDisplayName(properties[i]));
                Object val = properties[i].GetValue(_exploredObject);
                // A null value is shown as <null> and gets no Tag, so the copy button ignores this
                // row.
                if (val == null)
                {
                    item.SubItems.Add("<null>");
                }
                else
                {
                        IGingerFormatter formatter = ReflectionUtils.PropertyFormatter(properties[i]);

                    if (formatter == null)
                        item.SubItems.Add(val.ToString());
                    else
                    {
                        item.SubItems.Add(formatter.GetDisplayValue(val));
                    }
                        item.Tag = val;
                }
                listView1.Items.Add(item);
                }
            }
            // Column widths are fitted to the content after all rows have been added, so one
            // resize covers every row.
            listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            finally
            {
                listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Lists the properties in the same way as SetExploredObject, but for several objects, each
        /// in its own ListViewGroup titled by GetCategoryName. Null elements are skipped.
        /// _exploredObject is overwritten on each pass, so afterwards it refers to the last
        /// element, or is null if that element was null.
        /// </summary>
        public void SetCZObjects(CZObject[] values) 
        {
            listView1.BeginUpdate();
            listView1.Items.Clear();
            try
            {
            foreach (CZObject element in values)
            {
                _exploredObject = element;
            if (_exploredObject != null)
            {
                    ListViewGroup group = new ListViewGroup(element.GetCategoryName());
                    listView1.Groups.Add(group);
                PropertyInfo[] properties = _exploredObject.GetType().GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    if (properties[i].PropertyType.IsArray)
                    {
                        String propname = ReflectionUtils.PropertyDisplayName(properties[i]);
                        Object[] values1 = properties[i].GetValue(element) as Object[];
                        if (values1 != null)
                        {
                            for (int j = 0; j < values1.Length; j++)
                            {
                                ListViewItem item = new ListViewItem(propname + " " + (j + 1).ToString());
                                if (values1[j] == null)
                                {
                                    item.SubItems.Add("<null>");
                                }
                                else
                                {
                                    IGingerFormatter formatter = ReflectionUtils.PropertyFormatter(properties[i]);
                                    if (formatter == null)
                                        item.SubItems.Add(values1[j].ToString());
                                    else
                                    {
                                        item.SubItems.Add(formatter.GetDisplayValue(values1[j]));
                                    }
                                }
                                item.Tag = values1[j];
                                listView1.Items.Add(item);
                                // The group is assigned after the item has been added, and the
                                // list view then shows the item under that group.
                                item.Group = group;
                            }
                        }
                    }
                    else
                    {
                        ListViewItem item = new ListViewItem(ReflectionUtils.PropertyDisplayName(properties[i]));
                        Object val = properties[i].GetValue(_exploredObject);
                        if (val == null)
                        {
                            item.SubItems.Add("<null>");
                        }
                        else
                        {
                                IGingerFormatter formatter = ReflectionUtils.PropertyFormatter(properties[i]);

                            if (formatter == null)
                                item.SubItems.Add(val.ToString());
                            else
                                item.SubItems.Add(formatter.GetDisplayValue(val));

                            item.Tag = val;
                        }
                        
                        listView1.Items.Add(item);
                            item.Group = group;
                    }
                }
            }
            }
            listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            finally
            {
                listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Does nothing unless the explored object is a CZObject. Otherwise it opens a new
        /// non-modal form hosting a TextViewer filled with the object's token names and titled with
        /// its display name.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (_exploredObject is CZObject)
            {
                TextViewer viewer = new TextViewer();
                viewer.Caption = ((CZObject)_exploredObject).GetDisplayName();
                viewer.SetItems(((CZObject)_exploredObject).GetAllTokenNamesArray());
                viewer.Dock = DockStyle.Fill;
                new Form() { Text = viewer.Caption, Controls = { viewer } }.Show();
            }
        }

        /// <summary>
        /// Copies the raw Tag of the first selected row as text, not the formatted display value.
        /// Rows with no Tag, or whose value prints as empty text, are skipped, and a message box
        /// then names the row that was copied.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
                return;
            if (listView1.SelectedItems[0].Tag == null || listView1.SelectedItems[0].Tag.ToString().Length == 0)
                return;
            System.Windows.Forms.Clipboard.SetText(listView1.SelectedItems[0].Tag.ToString());
            System.Windows.Forms.MessageBox.Show("Значение " + listView1.SelectedItems[0].Text + " скопировано");
        }
    }
}
