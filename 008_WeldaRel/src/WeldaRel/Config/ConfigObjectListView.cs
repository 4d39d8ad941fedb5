/*
 * Shows configuration items in a virtual-mode details list. Each loader fills the private _list of
 * ConfigItem objects, rebuilds the columns from an item type and sets VirtualListSize, and the
 * control then pulls its rows through RetrieveVirtualItem. Selection is mirrored into SelectedItem
 * by index into _list. The Enter, Insert and Delete keys and double-click act on the host form or
 * on ConfigDeveloper only when the matching Enable flags are set. The table-based loaders need
 * ConfigDeveloper assigned and otherwise leave the list empty, while _table remembers the source
 * so Insert and Delete can reload it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GingerCore.Config;
using GingerCore;
using System.Reflection;

namespace WeldaRel.Config
{
    public class ConfigObjectListView : ListView
    {
        /// <summary>
        /// Source table of the last table- or view-based load; Insert and Delete reload from it,
        /// and the Table property exposes it.
        /// </summary>
        private DataTable _table = null;
        /// <summary>
        /// Backing rows for the virtual list: row index i in the control is _list[i], so
        /// VirtualListSize must follow _list.Count.
        /// </summary>
        private readonly List<ConfigItem> _list = new List<ConfigItem>();
        /// <summary>
        /// Links column text per item, filled only by LoadConfigItemsArray when referral links are
        /// requested; items absent from it show a dash.
        /// </summary>
        private Dictionary<ConfigItem, string> _referalDict = new Dictionary<ConfigItem, string>();

        public ConfigObjectListView()
            : base()
        {
            View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
            LabelEdit = false;
            // In virtual mode the control stores no items and asks RetrieveVirtualItem for each
            // visible index below VirtualListSize.
            VirtualMode = true;
            VirtualListSize = 0;            
            SelectedItem = null;

            RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(ConfigObjectListView_RetrieveVirtualItem);
            SelectedIndexChanged += new EventHandler(ConfigObjectListView_SelectedIndexChanged);
            KeyDown += new KeyEventHandler(ConfigObjectListView_KeyDown);
            MouseDoubleClick += new MouseEventHandler(ConfigObjectListView_MouseDoubleClick);
        }

        private void ConfigObjectListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click counts as a pick only when EnableSelectKeyDown is set, and then closes
            // the host form with an OK result.
            if (EnableSelectKeyDown)
            {
                Form f = FindForm();
                f.Close();
                f.DialogResult = DialogResult.OK;
            }
        }

        private void ConfigObjectListView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) && EnableSelectKeyDown)
            {
                Form f = FindForm();
                f.Close();
                f.DialogResult = DialogResult.OK;
            }
            else if ((e.KeyCode == Keys.Insert) && (EnableInsertKeyDown))
            {
                // Creates a new item of the type behind the current Table, reloads that table
                // sorted by DisplayName and selects the new item; a null result leaves the list as
                // it was.
                ConfigItem item = ConfigDeveloper.NewItem(ConfigurationDeveloper.GetTargetType(Table), null);

                if (item != null)
                {
                    LoadConfigTable(Table);
                    LocateItem(item);
                    return;
                }
            }
            else if ((e.KeyCode == Keys.Delete) && (EnableDeleteKeyDown))
            {
                // The table is reloaded only when ConfigDeveloper reports that the selected item
                // was deleted.
                if ((SelectedItem != null) && (ConfigDeveloper.DeleteItem(SelectedItem)))
                {
                    // remove current item from the list view
                    LoadConfigTable(Table);
                }
            }
        }

        public ConfigItem SelectedItem { get; private set; }

        private void ConfigObjectListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected index is used; an index outside _list gives a null
            // SelectedItem rather than an exception.
            if (SelectedIndices.Count == 0)
            {
                SelectedItem = null;
            }
            else
            {
                int index = SelectedIndices[0];

                if (index < 0 || index >= _list.Count)
                {
                    SelectedItem = null;
                }
                else
                {
                    SelectedItem = _list[index];
                }
            }
        }

        private void ConfigObjectListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Indices outside _list leave e.Item unset.
            if (e.ItemIndex < 0 || e.ItemIndex >= _list.Count)
                return;

            // Column 0 is the development name, with a read-only marker appended when CanWrite is
            // false; column 1 is the description.
            e.Item = new ListViewItem(_list[e.ItemIndex].GetDevelopmentName());            
            if (_list[e.ItemIndex].CanWrite == false)
            {
                e.Item.Text += " (только чтение)";
            }
            e.Item.SubItems.Add(_list[e.ItemIndex].Description);
            
            // Columns 2 through Count-2 are the property columns from ResetColumns, whose Tag
            // holds the PropertyInfo; the last column is Links and is filled below. With three
            // property columns, for example, Count is 6 and i runs 2, 3, 4.
            for (int i = 2; i < Columns.Count - 1; i++)
            {
                PropertyInfo property = Columns[i].Tag as PropertyInfo;
                if (property == null) 
                    e.Item.SubItems.Add(String.Empty);
                else
                {
                    try
                    {
                        // A null value shows as empty; otherwise the item formats the value by
                        // property name. Any exception while reading, including TargetException
                        // when the item is not of the property's declaring type, also gives an
                        // empty cell so the row is still built.
                        if (property.GetValue(_list[e.ItemIndex]) == null)
                            e.Item.SubItems.Add(String.Empty);
                        else
                            e.Item.SubItems.Add(_list[e.ItemIndex].GetPropertyDisplayValue(property.Name));
                    }
                    catch (TargetException)
                    {
                        e.Item.SubItems.Add(string.Empty);
                    }
                    catch 
                    {
                        e.Item.SubItems.Add(string.Empty);
                    }
                }
            }

            // Every row gets a Links cell, so each row has one cell per column.
            if (_referalDict.ContainsKey(_list[e.ItemIndex]))
                e.Item.SubItems.Add(_referalDict[_list[e.ItemIndex]]);
            else
                e.Item.SubItems.Add("-");
        }

        private void ResetListView()
        {            
            // Setting VirtualListSize makes the control re-query rows; loaders call this first
            // with an emptied _list so no stale index is requested during the rebuild, then again
            // with the final count.
            VirtualListSize = _list.Count;
        }

        private void ResetColumns(Type configType)
        {
            Columns.Clear();

            Columns.Add("Name", 150);
            Columns.Add("Description", 250);

            // Property columns come from properties marked ConfigurableAttribute for which
            // ConfigurationManager.IsImportant is true; DisplayName and Description are skipped
            // because the first two columns already show them.
            PropertyInfo[] properties = ReflectionUtils.ExtractPropertiesByAttribute(configType, typeof(ConfigurableAttribute));
            for (int index = 0; index < properties.Length; index++)
            {
                if (!properties[index].Name.Equals("DisplayName") && !properties[index].Name.Equals("Description") &&
                    ConfigurationManager.IsImportant(properties[index]) 
                    )
                {
                    ColumnHeader colHeader = new ColumnHeader();
                    colHeader.Text = ReflectionUtils.PropertyDisplayName(properties[index]);
                    // RetrieveVirtualItem reads this Tag back to get each cell value.
                    colHeader.Tag = properties[index];
                    colHeader.Width = 150;
                    Columns.Add(colHeader);
                }
            }

            // Links must stay last, because RetrieveVirtualItem stops its property loop one column
            // before the end and adds the Links cell after it.
            Columns.Add("Links", 150);
        }

        public void LoadConfigTable(Type configType)
        {
            _list.Clear();

            ResetListView();

            // Without a ConfigDeveloper or a matching table the list stays empty and the earlier
            // columns remain.
            if (ConfigDeveloper == null)
                return;

            _table = ConfigurationDeveloper.FindConfigTable(ConfigDeveloper.ConfigDataSet, configType);
            if (_table == null) 
                return;

            ResetColumns(configType);

            for (int i = 0; i < _table.Rows.Count; i++)
            {
                // Rows for which GetItem returns null are skipped, so list index and table row
                // index can differ.
                ConfigItem item = ConfigDeveloper.GetItem(_table.Rows[i]);
                if (item != null)
                    _list.Add(item);                
            }

            ResetListView();
        }

        public void LoadConfigTable(DataTable configTable)
        {
            DataView view = new DataView(configTable);
            // Sorting needs a DisplayName column in the table; DataView.Sort throws otherwise.
            view.Sort = "DisplayName";
            LoadConfigDataView(view);
        }

        public void LoadConfigIDCollection(ConfigIDCollection collection)
        {
            _list.Clear();

            ResetListView();

            if (ConfigDeveloper == null)
                return;

            _table = ConfigurationDeveloper.FindConfigTable(ConfigDeveloper.ConfigDataSet, collection.ConfigType);
            if (_table == null)
                return;

            ResetColumns(collection.ConfigType);

            for (int i = 0; i < collection.Count; i++)
            {
                // Items appear in collection order, looked up by ID; IDs with no matching item are
                // dropped.
                ConfigItem item = ConfigDeveloper.ConfigManager.Find(collection.ConfigType, collection[i]);
                if (item != null)
                    _list.Add(item);
            }

            ResetListView();
        }

        public void LoadConfigExceptIDCollection(ConfigIDCollection collection)
        {
            _list.Clear();

            ResetListView();

            if (ConfigDeveloper == null)
                return;

            _table = ConfigurationDeveloper.FindConfigTable(ConfigDeveloper.ConfigDataSet, collection.ConfigType);
            if (_table == null)
                return;

            ResetColumns(collection.ConfigType);

            // Keeps every table row whose item ID is not in the collection, in table row order.
            for (int i = 0; i < _table.Rows.Count; i++)
            {
                ConfigItem item = ConfigDeveloper.GetItem(_table.Rows[i]);
                if (
                        (item != null) &&
                        (!collection.Contains(item.ID))
                   )
                    _list.Add(item);
            }

            ResetListView();
        }

        public void LoadConfigDataView(DataView view)
        {
            _list.Clear();

            ResetListView();
            // Cleared first so that a missing ConfigDeveloper leaves Table null rather than
            // pointing at an earlier source.
            _table = null;

            if (ConfigDeveloper == null)
                return;

            // Rows come in the view's order, so the view's sort and filter decide what appears;
            // the columns follow the table's target type.
            _table = view.Table;
            ResetColumns(ConfigurationDeveloper.GetTargetType(_table));

            for (int i = 0; i < view.Count; i++)
            {
                ConfigItem item = ConfigDeveloper.GetItem(view[i].Row);

                if (item != null)
                    _list.Add(item);
            }

            ResetListView();
        }

        public void LoadConfigItemsArray(ConfigItem[] items, bool withReferalLinks = false)
        {
            _list.Clear();
            _referalDict.Clear();

            ResetListView();

            // Items are shown directly without a table, and _table keeps whatever the previous
            // load set.
            _list.AddRange(items);

            // Dictionary.Add throws on a repeated key, so the items must be distinct when referral
            // links are requested.
            if (withReferalLinks)
                for (int i = 0; i < _list.Count; i++)
                    _referalDict.Add(_list[i], _list[i].GetReferalString());

            // Columns follow the items' exact runtime type only when all of them share it; a mix
            // of two types, or an empty array, falls back to the base ConfigItem columns.
            if (items.Length > 0)
            {
                Type t = items[0].GetType();
                bool isAllSameType = true;
                foreach (ConfigItem item in items)
                    if (!item.GetType().Equals(t))
                    {
                        isAllSameType = false;
                        break;
                    }
                if (isAllSameType)
                    ResetColumns(items[0].GetType());
                else
                    ResetColumns(typeof(ConfigItem));
            }
            else
                ResetColumns(typeof(ConfigItem));

            ResetListView();

            // Widths are sized to content after the rows are set, replacing the fixed widths from
            // ResetColumns.
            for (int i = 0; i < Columns.Count; i++)
                Columns[i].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        public void ShowLinks()
        {
            // A snapshot is needed because LoadConfigItemsArray clears _list before adding the
            // items back.
            ConfigItem[] list = _list.ToArray();
            Cursor = Cursors.WaitCursor;
            LoadConfigItemsArray(list, true);
            Cursor = Cursors.Default;
        }

        // Shortcuts:
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+Enter shows the Links column; returning before base.OnKeyDown keeps the KeyDown
            // event, and with it the Return-to-close handler, from running.
            if ((e.KeyCode == Keys.Return) && (e.Control))
            {
                e.SuppressKeyPress = true;
                ShowLinks();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        public void LocateItem(ConfigItem item)
        {
            // Every match replaces the selection, so with several equal entries the last one ends
            // selected; no match leaves the selection unchanged.
            for (int i = 0; i < _list.Count; i ++)
                if (_list[i].Equals(item))
                {
                    SelectedIndices.Clear();
                    SelectedIndices.Add(i);
                }
        }

        public void LocateID(int id)
        {
            // Selects the first entry with the given ID and stops.
            for (int i = 0; i <_list.Count; i ++)
                if (_list[i].ID.Equals(id))
                {
                    SelectedIndices.Clear();
                    SelectedIndices.Add(i);
                    return;
                }
        }

        public void RemoveItem(ConfigItem item)
        {
            // Only the view changes: no table reload and no ConfigDeveloper call.
            if (_list.Contains(item))
            {
                _list.Remove(item);                    
                ResetListView();                                    
            }
        }

        public ConfigurationDeveloper ConfigDeveloper { get; set; }

        public DataTable Table
        {
            get { return _table; }            
        }

        /// <summary>
        /// These flags gate the Insert, Delete and Return or double-click handlers; all are false
        /// unless set.
        /// </summary>
        public bool EnableInsertKeyDown { get; set; }

        public bool EnableDeleteKeyDown { get; set; }

        public bool EnableSelectKeyDown { get; set; }
    }
}
