using System;
using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field holding the key of a row of a table controller's table, shown by that row's
    /// DisplayFieldName column.
    /// </summary>
    [ConfigDisplayName("Строка таблицы")]
    [ConfigDescription("Поле со ссылкой на строку таблицы контроллера")]
    public class DataFieldReferenceTable : DataField
    {
        private ReferenceTableFormatter _formatter;

        public DataFieldReferenceTable()
        {
            ValueType = GingerValueType.Text;
            EditRule = DataFieldEditRule.ReferenceTable_v1;
        }

        [Configurable(typeof(ConfigDataTableController))]
        public int TableControllerID { get; set; }

        /// <summary>
        /// The column of the table that holds the key; the table's primary key when empty.
        /// </summary>
        [Configurable]
        public string KeyFieldName { get; set; }

        [Configurable]
        public string DisplayFieldName { get; set; }

        /// <summary>
        /// The table of the configured controller, or null.
        /// </summary>
        public DataTable GetReferenceTable()
        {
            if (TableControllerID <= 0 || FieldSet == null || FieldSet.AppManager == null)
            {
                return null;
            }
            IDataTableController controller = FieldSet.AppManager.GetDataController(TableControllerID) as IDataTableController;
            return controller == null ? null : controller.Table;
        }

        /// <summary>
        /// A field with a display column shows a key by the text of its row, read once from the
        /// table; grids ask the formatter for it.
        /// </summary>
        protected override IGingerFormatter GetFormatter()
        {
            if (TableControllerID <= 0 || string.IsNullOrEmpty(DisplayFieldName))
            {
                return base.GetFormatter();
            }
            if (_formatter == null)
            {
                _formatter = new ReferenceTableFormatter(this);
            }
            return _formatter;
        }

        internal DataRow FindRow(DataTable table, object value)
        {
            if (table == null)
            {
                return null;
            }
            DataColumn keyColumn = null;
            if (!string.IsNullOrEmpty(KeyFieldName))
            {
                keyColumn = table.Columns[KeyFieldName];
            }
            else if (table.PrimaryKey.Length == 1)
            {
                keyColumn = table.PrimaryKey[0];
            }
            if (keyColumn == null)
            {
                return null;
            }
            string key = ValueUtils.ValueToString(value);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && string.Equals(ValueUtils.ValueToString(row[keyColumn]), key, StringComparison.OrdinalIgnoreCase))
                {
                    return row;
                }
            }
            return null;
        }
    }
}
