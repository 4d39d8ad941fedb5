/*
 * Pairs a config item list with a properties editor in a split panel under a toolbar, and exposes
 * the list's table, selection and ConfigDeveloper. The properties panel starts collapsed and is
 * toggled by the properties button; while it is visible, each selection change rebuilds the
 * editor's properties set from the selected item. The add and delete buttons call ConfigDeveloper,
 * update the list and raise AfterInsert, BeforeDelete and AfterDelete so the host can react or
 * cancel. ConfigDeveloper must be set before those buttons are used.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using GingerCore.Config;
using GingerCore;

namespace WeldaRel.Config
{
    public partial class ConfigObjectsBrowser : UserControl
    {

        public ConfigObjectsBrowser()
        {
            InitializeComponent();

            // Collapsed after InitializeComponent so the editor stays hidden until the properties
            // button is checked.
            splitContainer1.Panel2Collapsed = true;
        }

        // create a new properties set for currently selected config item (in the list view)
        private void ResetPropertiesEditor(ConfigItem item)
        {
            // A null item leaves the editor showing its previous properties set.
            if (item == null)
                return;
            ConfigComponentPropertiesSet propertiesSet = new ConfigComponentPropertiesSet();
            propertiesSet.Retrieve(item, true);
            configComponentPropertiesEditor1.PropertiesSet = propertiesSet;
            configComponentPropertiesEditor1.SaveChangesAfterPropertyValueEdit = true;
        }

        private void ConfigObjectListView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The editor is refreshed only while it is visible; expanding the panel later
            // refreshes it in TsbShowProperties_CheckedChanged.
            if (splitContainer1.Panel2Collapsed == false)
                ResetPropertiesEditor(configObjectListView1.SelectedItem);
        }

        private void TsbShowProperties_CheckedChanged(object sender, EventArgs e)
        {
            splitContainer1.Panel2Collapsed = (tsbShowProperties.Checked == false);
            if (splitContainer1.Panel2Collapsed == false)
                ResetPropertiesEditor(configObjectListView1.SelectedItem);
        }

        private void SetConfigDeveloper(ConfigurationDeveloper value)
        {
            // Null is ignored, so the previous developer stays on both the list and the editor.
            if (value == null)
                return;
            configObjectListView1.ConfigDeveloper = value;

            configComponentPropertiesEditor1.ConfigDeveloper = value;
        }

        public ConfigObjectListView ObjectListView
        {
            get { return configObjectListView1; }
        }

        public DataTable Table
        {
            get { return configObjectListView1.Table; }
        }

        public ConfigurationDeveloper ConfigDeveloper
        {
            get { return configObjectListView1.ConfigDeveloper; }
            set { SetConfigDeveloper(value); }
        }

        public ConfigItem SelectedItem
        {
            get { return configObjectListView1.SelectedItem; }
        }

        public event EventHandler<CancelEventArgs> BeforeDelete;

        public event EventHandler AfterDelete;

        public event EventHandler<GingerConfigEventArgs> AfterInsert;

        private void ToolStripButton1_Click(object sender, EventArgs e)
        {
            // The item is created for the type behind the current table; the list is reloaded
            // sorted by DisplayName and the new item selected before AfterInsert is raised.
            ConfigItem item = ConfigDeveloper.NewItem(ConfigurationDeveloper.GetTargetType(configObjectListView1.Table), null);

            if (item != null)
            {
                configObjectListView1.LoadConfigTable(configObjectListView1.Table);
                configObjectListView1.LocateItem(item);

                if (AfterInsert != null)
                {
                    AfterInsert(this, new GingerConfigEventArgs(item));
                }
            }
        }

        private void ToolStripButton2_Click(object sender, EventArgs e)
        {
            if (configObjectListView1.SelectedItem != null)
            {                
                // Any BeforeDelete subscriber can set Cancel to stop the delete.
                if (BeforeDelete != null)
                {
                    CancelEventArgs args = new CancelEventArgs(false);
                    BeforeDelete(this, args);
                                       
                    if (args.Cancel)
                    {                        
                        return;
                    }
                }

                // Unlike the list's Delete key, which reloads the whole table, a successful delete
                // here removes only this entry from the list.
                ConfigItem selectedItem = configObjectListView1.SelectedItem;
                if ( ConfigDeveloper.DeleteItem(configObjectListView1.SelectedItem))
                {
                    configObjectListView1.RemoveItem(selectedItem);
                    
                    if (AfterDelete != null)
                    {
                        AfterDelete(this, new EventArgs());
                    }
                }              
            }
        }

        private void TsbShowProperties_Click(object sender, EventArgs e)
        {
            // Changing Checked fires CheckedChanged, which collapses or expands the properties
            // panel.
            tsbShowProperties.Checked = !tsbShowProperties.Checked;
        }
    }
}
