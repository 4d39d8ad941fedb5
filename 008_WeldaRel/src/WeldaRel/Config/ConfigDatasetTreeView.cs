/*
 * Shows a configuration DataSet as a two-level tree. Each table except ConfigurationProperties
 * becomes a top node with one child per row, sorted by DisplayName. Clicking a node raises
 * SelectTable or SelectRow with the table or row stored in its Tag. Expanding a table node
 * rebuilds its children so they match the table's current rows.
 */
using System;
using System.Data;
using System.Windows.Forms;

using GingerCore;
using GingerCore.Config;
 
namespace WeldaRel.Config
{
    public class ConfigDatasetTreeView : TreeView
    {
        #region Properties
        private ConfigurationDeveloper _develop;
        public ConfigurationDeveloper ConfigDevelop
        {
            get { return _develop; }
            set { SetDevelop(value); }
        }
        #endregion

        #region Main

        /// <summary>
        /// Clears the tree before storing the value, so assigning null leaves an empty tree and
        /// ResetTree is never reached with a null developer.
        /// </summary>
        private void SetDevelop(ConfigurationDeveloper value)
        {
            Nodes.Clear();
            _develop = value;
            if (_develop == null)
            {
                return;
            }
            ResetTree();
        }

        private void ResetTree()
        {
            // BeginUpdate/EndUpdate suppress repainting while every table node and its children
            // are added.
            BeginUpdate();
            Nodes.Clear();
            for (int i = 0; i < _develop.ConfigDataSet.Tables.Count; i++)
            {
                // The comparison ignores case under the current culture, so a table named
                // "configurationproperties" is skipped as well.
                if (!_develop.ConfigDataSet.Tables[i].TableName.Equals("ConfigurationProperties", StringComparison.CurrentCultureIgnoreCase))
                {
                    TreeNode node = new TreeNode(_develop.Localization.GetDisplayName(_develop.ConfigDataSet.Tables[i].TableName));
                    // The Tag carries the DataTable itself; OnNodeMouseClick and OnBeforeExpand
                    // both decide what to do by testing its type.
                    node.Tag = _develop.ConfigDataSet.Tables[i];
                    Nodes.Add(node);
                    ResetNode(node);
                }
            }
            EndUpdate();
        }

        /// <summary>
        /// Only nodes tagged with a DataTable are rebuilt; the table must have a DisplayName
        /// column, or setting the DataView sort throws.
        /// </summary>
        private void ResetNode(TreeNode node)
        {
            if (node.Tag is DataTable)
            {
                DataTable table = node.Tag as DataTable;
                node.Nodes.Clear();
                DataView dataView = new DataView(table);
                dataView.Sort = "DisplayName";
                for (int i = 0; i < dataView.Count; i++)
                {
                    TreeNode child = new TreeNode(dataView[i].Row["DisplayName"].ToString());
                    // Each child's Tag is the underlying DataRow, not the view row, so SelectRow
                    // hands listeners the real row.
                    child.Tag = dataView[i].Row;
                    node.Nodes.Add(child);
                }
            }
        }
        #endregion

        #region Events    
        public event EventHandler<DataTableEventArgs> SelectTable;
        public event EventHandler<DataRowEventArgs> SelectRow;

        /// <summary>
        /// Table nodes raise SelectTable and row nodes raise SelectRow; nodes with any other Tag
        /// raise nothing.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Node.Tag is DataTable)
            {
                SelectTable?.Invoke(this, new DataTableEventArgs(e.Node.Tag as DataTable));
                return;
            }
            if (e.Node.Tag is DataRow)
            {
                SelectRow?.Invoke(this, new DataRowEventArgs(e.Node.Tag as DataRow));
                return;
            }
        }

        /// <summary>
        /// The children are rebuilt before the base call, so the node opens showing rows added or
        /// removed since the last rebuild.
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (e.Node.Tag is DataTable)
            {
                ResetNode(e.Node);
            }
            base.OnBeforeExpand(e);
        }
        #endregion
    }
}
