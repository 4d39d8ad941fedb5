/*
 * Builds a filterable tree of tables from an array, giving each table node a placeholder child so
 * it shows an expand sign. The first expansion swaps that placeholder for column nodes, either
 * through the owner's TableColumnsInfoRequied handler calling FillColumns or through
 * DataConnector. Each node's Tag holds its info object, which Choose reads back. Fill or
 * FillTables should run before any expansion. Retyping the filter rebuilds the whole tree, so
 * loaded columns are dropped and requested again on the next expansion.
 */
using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    /// <summary>
    /// Tree of a database's tables with their columns under them; columns are read when a table is
    /// first opened. As a dialog (DialogMode) it returns the chosen table or column in
    /// SelectedInfo; as a picker beside the SQL editor it raises SelectionMadeNativeInfo and hides.
    /// </summary>
    public partial class FormTreeSQL : Form
    {
        /// <summary>
        /// The placeholder node's Tag stays null, which is how BeforeExpand tells an unloaded table
        /// from a loaded one.
        /// </summary>
        private const string PENDING_NODE = "...";

        /// <summary>
        /// Holds the unfiltered list so the filter can be reapplied; starting empty lets ShowTables
        /// run before any fill.
        /// </summary>
        private NativeInfoTable[] _tables = new NativeInfoTable[0];
        private bool _dialogMode;

        public FormTreeSQL()
        {
            InitializeComponent();
            // Runs the setter so the buttons panel is hidden and the border is a tool window until
            // a caller switches to dialog mode.
            DialogMode = false;
        }

        public event EventHandler<NativeInfoEventArgs> TableColumnsInfoRequied;
        public event EventHandler<NativeInfoEventArgs> SelectionMadeNativeInfo;

        public IDataConnector DataConnector { get; set; }

        public NativeInfo SelectedInfo { get; private set; }

        public bool DialogMode
        {
            get { return _dialogMode; }
            set
            {
                _dialogMode = value;
                pnlButtons.Visible = value;
                FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.SizableToolWindow;
                ShowInTaskbar = false;
            }
        }

        public void Fill(IDataConnector connector)
        {
            DataConnector = connector;
            // Unlike FillTables, this dereferences its argument, so a null connector throws.
            FillTables(connector.GetNativeInfoTables());
        }

        public void FillTables(NativeInfoTable[] tables)
        {
            _tables = tables ?? new NativeInfoTable[0];
            ShowTables();
        }

        public void FillColumns(NativeInfoTable table, NativeInfoColumn[] columns)
        {
            // Matches by reference, so the table must be the same object as in the tree; if the
            // filter hides it, the columns are silently dropped.
            TreeNode tableNode = FindTableNode(table);
            if (tableNode == null)
            {
                return;
            }
            tvObjects.BeginUpdate();
            tableNode.Nodes.Clear();
            foreach (NativeInfoColumn column in columns ?? new NativeInfoColumn[0])
            {
                // Column "Id" with type "int" shows as "Id (int)"; with an empty type it shows as
                // "Id".
                string text = string.IsNullOrEmpty(column.DataType) ? column.ColumnName : column.ColumnName + " (" + column.DataType + ")";
                TreeNode node = new TreeNode(text);
                node.Tag = column;
                tableNode.Nodes.Add(node);
            }
            tvObjects.EndUpdate();
        }

        private static string GetTableText(NativeInfoTable table)
        {
            if (string.IsNullOrWhiteSpace(table.SchemaName))
            {
                return table.TableName;
            }
            // Schema "sales" and table "Orders" give "sales.Orders", and the filter is matched
            // against this full text.
            return table.SchemaName + "." + table.TableName;
        }

        private void ShowTables()
        {
            string filter = tbFilter.Text.Trim();
            tvObjects.BeginUpdate();
            tvObjects.Nodes.Clear();
            foreach (NativeInfoTable table in _tables)
            {
                string text = GetTableText(table);
                // Case-insensitive substring test on the trimmed filter; an empty filter keeps
                // every table.
                if (filter.Length > 0 && text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    continue;
                }
                TreeNode node = new TreeNode(text);
                node.Tag = table;
                node.Nodes.Add(PENDING_NODE);
                tvObjects.Nodes.Add(node);
            }
            tvObjects.EndUpdate();
        }

        private TreeNode FindTableNode(NativeInfoTable table)
        {
            foreach (TreeNode node in tvObjects.Nodes)
            {
                if (ReferenceEquals(node.Tag, table))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// The owner answers TableColumnsInfoRequied with FillColumns; without a handler the form
        /// asks its own DataConnector.
        /// </summary>
        private void RequestColumns(TreeNode tableNode)
        {
            NativeInfoTable table = (NativeInfoTable)tableNode.Tag;
            // With a handler, columns arrive only when the owner calls FillColumns; until then the
            // placeholder stays.
            if (TableColumnsInfoRequied != null)
            {
                TableColumnsInfoRequied(this, new NativeInfoEventArgs(table));
            }
            else if (DataConnector != null)
            {
                FillColumns(table, DataConnector.GetNativeInfoColumns(table));
            }
            else
            {
                // With no source, the node is emptied, so it expands with no children and is not
                // asked again.
                tableNode.Nodes.Clear();
            }
        }

        private void Choose(TreeNode node)
        {
            // The placeholder has a null Tag, so choosing it does nothing.
            NativeInfo info = node == null ? null : node.Tag as NativeInfo;
            if (info == null)
            {
                return;
            }
            SelectedInfo = info;
            if (_dialogMode)
            {
                // The OK button has no DialogResult of its own, so the dialog closes with OK only
                // here, after a valid node was chosen.
                DialogResult = DialogResult.OK;
                return;
            }
            SelectionMadeNativeInfo?.Invoke(this, new NativeInfoEventArgs(info));
            // Hides rather than closes, so the picker keeps its tree and loaded columns for the
            // next use.
            Hide();
        }

        private void TvObjects_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Requests columns only for a table whose single child is the placeholder; loaded
            // column nodes carry Tags, so later expansions skip this.
            if (e.Node.Tag is NativeInfoTable && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                try
                {
                    RequestColumns(e.Node);
                }
                catch (Exception ex)
                {
                    // Removing the placeholder means the failed table is not retried until the
                    // tree is rebuilt.
                    e.Node.Nodes.Clear();
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void TvObjects_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Choose(e.Node);
        }

        private void TvObjects_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Choose(tvObjects.SelectedNode);
                e.Handled = true;
            }
        }

        private void TbFilter_TextChanged(object sender, EventArgs e)
        {
            ShowTables();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Choose(tvObjects.SelectedNode);
        }

        private void FormTreeSQL_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Escape first; in dialog mode the CancelButton handles
            // Escape instead.
            if (e.KeyCode == Keys.Escape && !_dialogMode)
            {
                Hide();
                e.Handled = true;
            }
        }
    }
}
