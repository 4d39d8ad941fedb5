/*
 * Shows a DataSet read-only: assigning DataSet lists its tables by name, and picking a table binds
 * the grid to it and shows its name with row and column counts. With a null or table-less DataSet
 * the list and grid stay empty.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Read-only view of a DataSet: its tables in a list on the left, the chosen table's rows in
    /// the grid.
    /// </summary>
    public partial class DataSourceBrowser : UserControl
    {
        private DataSet _dataSet;

        public DataSourceBrowser()
        {
            InitializeComponent();
        }

        public DataSet DataSet
        {
            get { return _dataSet; }
            set
            {
                _dataSet = value;
                FillTables();
            }
        }

        private void FillTables()
        {
            lbTables.Items.Clear();
            // Unbind the grid before relisting so a table from the previous DataSet is not left on
            // screen.
            gridRows.DataSource = null;
            lblInfo.Text = string.Empty;
            if (_dataSet == null)
            {
                return;
            }
            lbTables.DisplayMember = "TableName";
            foreach (DataTable table in _dataSet.Tables)
            {
                lbTables.Items.Add(table);
            }
            if (lbTables.Items.Count > 0)
            {
                // The list was just cleared, so this changes the selection and raises
                // SelectedIndexChanged, which binds the grid to the first table.
                lbTables.SelectedIndex = 0;
            }
        }

        private void LbTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataTable table = lbTables.SelectedItem as DataTable;
            gridRows.DataSource = table;
            if (table == null)
            {
                lblInfo.Text = string.Empty;
                return;
            }
            lblInfo.Text = string.Format("{0}: строк {1}, столбцов {2}", table.TableName, table.Rows.Count, table.Columns.Count);
        }
    }
}
