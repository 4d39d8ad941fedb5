/*
 * Holds the display and behaviour settings for one data column: caption, visibility, format,
 * width, total, control names, calculated expression and an optional lookup table of values. The
 * constructor derives its defaults from the column name. Most settings are plain get/set
 * properties. The lookup key and display names can only be set through SetValuesTable, which
 * checks them against the given table.
 */
using System;
using System.Data;

namespace LanbeVex
{
    public class DataColumnInfo
    {
        private int _columnInfoID;
        private string _columnName;
        private string _caption;
        private bool _visible;
        private string _format;
        private int _defaultWidth;
        private string _keyValueColumn;
        private int _referenceID;
        private string _notion;
        private string _actionScript;
        private string _total;

        private string _controlName;
        private string _controlInstanceName;
        private string _description;

        private bool _calculated;
        private string _expression;

        private int _getValuesID;
        private string _valuesKey;
        private string _valuesDisplay;
        private DataTable _valuesDatatable;

        private bool _removeReadOnly;

        private bool _isButton;

        private bool _notSortable;

        private int _controlHeight;

        private bool _isLookup;

        /// <summary>
        /// Caption starts equal to the column name, Visible is true, and the numeric IDs and most
        /// strings start as zero or empty. ActionScript, Total, ControlName, ControlInstanceName,
        /// Description and the values table stay null, and the remaining flags stay false.
        /// </summary>
        public DataColumnInfo(string columnName)
        {
            _columnInfoID = 0;
            _columnName = columnName;
            _caption = columnName;
            _visible = true;
            _format = string.Empty;
            _defaultWidth = 0;
            _keyValueColumn = string.Empty;
            _referenceID = 0;
            _notion = string.Empty;
            _calculated = false;
            _expression = string.Empty;

            _getValuesID = 0;
            _valuesKey = string.Empty;
            _valuesDisplay = string.Empty;
        }

        /// <summary>
        /// Both names are reset first, so no name from an earlier table survives a failed call. The
        /// display name is checked only after the key column is found. For a table with columns
        /// "ID" and "Name": ("ID","Name") sets both; ("Code","Name") leaves both empty, though the
        /// table is still stored; ("ID","Title") sets only the key.
        /// </summary>
        public void SetValuesTable(DataTable table, string valuesKey, string valuesDisplay)
        {
            _valuesKey = string.Empty;
            _valuesDisplay = string.Empty;
            _valuesDatatable = table;
            if (_valuesDatatable == null) return;
            if (_valuesDatatable.Columns.Contains(valuesKey))
            {
                _valuesKey = valuesKey;
            }
            else return;
            if (_valuesDatatable.Columns.Contains(valuesDisplay))
            {
                _valuesDisplay = valuesDisplay;
            }
        }

        public int ColumnInfoID
        {
            get { return _columnInfoID; }
            set { _columnInfoID = value; }
        }

        /// <summary>
        /// Read-only because DataColumnInfoSet keys its entries by this name, which is fixed at
        /// construction.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        public string KeyValueColumn
        {
            get { return _keyValueColumn; }
            set { _keyValueColumn = value; }
        }

        public int DefaultWidth
        {
            get { return _defaultWidth; }
            set { _defaultWidth = value; }
        }

        public int ReferenceID
        {
            get { return _referenceID; }
            set { _referenceID = value; }
        }

        public string Notion
        {
            get { return _notion; }
            set { _notion = value; }
        }

        public string ActionScript
        {
            get { return _actionScript; }
            set { _actionScript = value; }
        }

        public bool IsButton
        {
            get { return _isButton; }
            set { _isButton = value; }
        }

        public bool NotSortable
        {
            get { return _notSortable; }
            set { _notSortable = value; }
        }

        /// <summary>
        /// DataColumnInfoSet.HasTotal counts any non-empty value here as a total. It is null by
        /// default.
        /// </summary>
        public string Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public string ControlName
        {
            get { return _controlName; }
            set { _controlName = value; }
        }

        public string ControlInstanceName
        {
            get { return _controlInstanceName; }
            set { _controlInstanceName = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// DataColumnInfoSet.ExtractCalculatedColumns selects entries by this flag.
        /// </summary>
        public bool Calculated
        {
            get { return _calculated; }
            set { _calculated = value; }
        }

        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        public int GetValuesID
        {
            get { return _getValuesID; }
            set { _getValuesID = value; }
        }

        /// <summary>
        /// This and ValueDisplayMember are empty unless SetValuesTable found the named column in
        /// its table.
        /// </summary>
        public string ValueKey
        {
            get { return _valuesKey; }
        }

        public string ValueDisplayMember
        {
            get { return _valuesDisplay; }
        }

        public DataTable ValuesDataTable
        {
            get { return _valuesDatatable; }
        }

        /// <summary>
        /// Reads and writes the _removeReadOnly field.
        /// </summary>
        public bool SetRefreshable
        {
            get { return _removeReadOnly; }
            set { _removeReadOnly = value; }
        }

        public int ControlHeight
        {
            get { return _controlHeight; }
            set { _controlHeight = value; }
        }

        public bool IsLookup
        {
            get { return _isLookup; }
            set { _isLookup = value; }
        }
    }
}
