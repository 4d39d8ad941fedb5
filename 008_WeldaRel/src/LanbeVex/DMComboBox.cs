using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

namespace LanbeVex
{    
    /// <summary>
    /// A combo bound to a DataView of TableSource, sorted by DisplayField. Value reads and writes
    /// the KeyField column of the chosen row, not SelectedValue.
    /// </summary>
    public class DMComboBox : ComboBox
    {
        DataTable _table;
        DataView _view;
        string _displayField;
        string _keyField;
        private IContainer components;

        private void setTable(DataTable value)
        {
            _table = value;
            if (value == null)
            {
                DataSource = null;
                return;
            }
            initView();
        }

        /// <summary>
        /// Binding happens only once a table and an existing display column are both set, so
        /// TableSource and DisplayField can be assigned in either order. An empty name keeps the
        /// current binding.
        /// </summary>
        private void setDisplayField(string value)
        {
            _displayField = value;
            if (String.IsNullOrEmpty(_displayField)) return;
            initView();
        }

        private void initView()
        {
            if (_table == null) return;
            if (String.IsNullOrEmpty(_displayField)) return;
            if (_table.Columns.IndexOf(_displayField) < 0)
                return;
            // A new view is built on every rebind. List indexes match view indexes, and
            // getSelectedRow and setSelectedValue depend on that.
            _view = new DataView(_table);
            _view.Sort = _displayField;
            DataSource = _view;
            DisplayMember = _displayField;            
        }

        private DataRow getSelectedRow()
        {
            if (_table == null) return null;
            if (_view == null) return null;
            if (SelectedIndex >= 0)
            {
                return _view[SelectedIndex].Row;
            }
            // With no list selection, typed text that matches a display value ignoring case still
            // selects a row. The first match in sort order wins.
            for (int i = 0; i < _view.Count; i++)
            {
                if (_view[i][_displayField].ToString().Equals(
                    Text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return _view[i].Row;
                }
            }
            return null;
        }

        private object getSelectedValue()
        {
            DataRow row = getSelectedRow();
            // Every failure returns DBNull.Value rather than null, so the result can be written
            // straight into a DataRow.
            if (row == null) return DBNull.Value;
            if (String.IsNullOrEmpty(_keyField)) return DBNull.Value;
            int keyFieldIndex = _table.Columns.IndexOf(_keyField);
            if (keyFieldIndex < 0) return DBNull.Value;
            return row[keyFieldIndex];
        }

        private void setSelectedValue(object value)
        {
            // The selection is cleared first, so an unmatched value leaves nothing selected. Keys
            // are compared as text ignoring case, so the integer 5 matches "5". Once the loop
            // runs, a null value throws.
            SelectedIndex = -1;
            if (_table == null) return;
            if (_view == null) return;
            if (String.IsNullOrEmpty(_keyField)) return;
            if (_table.Columns.IndexOf(_keyField) < 0) return;
            for (int i = 0; i < _view.Count; i++)
            {
                if (_view[i][_keyField].ToString().Equals(
                    value.ToString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    SelectedIndex = i;
                    return;
                }
            }            
        }

        public DMComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The table that is the data source of the combo box.
        /// </summary>
        public DataTable TableSource
        {
            get { return _table; }
            set { setTable(value); }
        }

        /// <summary>
        /// The name of the column in the <see cref="TableSource"/> that shall be displayed. 
        /// </summary>
        public string DisplayField
        {
            get { return _displayField; }
            set { setDisplayField(value); }
        }

        /// <summary>
        /// Because DataSource property is set to DataView. The member "SelectedValue"
        /// can not be used to read the value of the key field. For this cublic method
        /// will read the value of the <see cref="KeyField"/> of the table <see cref="TableSource"/>.
        /// </summary>
        public string KeyField
        {
            get { return _keyField; }
            set { _keyField = value; }
        }

        /// <summary>
        /// The value of the selected key field of the table selected in the combo box.        
        /// </summary>
        public object Value
        {
            get { return getSelectedValue(); }
            set { setSelectedValue(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
