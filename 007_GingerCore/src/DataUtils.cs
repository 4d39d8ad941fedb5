using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// Helpers for tables, rows and data sets, and for the fields mapped onto table columns.
    /// A column's field and a table's controller are remembered beside the objects (not in their
    /// ExtendedProperties), so copies and serialized forms of a table do not carry them.
    /// </summary>
    public static class DataUtils
    {
        private static readonly ConditionalWeakTable<DataColumn, DataField> _columnFields = new ConditionalWeakTable<DataColumn, DataField>();
        private static readonly ConditionalWeakTable<DataTable, IDataTableController> _tableControllers = new ConditionalWeakTable<DataTable, IDataTableController>();
        private static readonly ConditionalWeakTable<DataTable, Dictionary<DataRow, int>> _originalIndexes = new ConditionalWeakTable<DataTable, Dictionary<DataRow, int>>();

        #region Fields and columns

        /// <summary>
        /// The field the column is mapped to or, failing that, the field of the same name of the
        /// table's controller; null when there is none.
        /// </summary>
        public static DataField GetMappedDataField(DataColumn column)
        {
            if (column == null)
            {
                return null;
            }
            if (_columnFields.TryGetValue(column, out DataField field))
            {
                return field;
            }
            if (column.Table != null && _tableControllers.TryGetValue(column.Table, out IDataTableController controller) && controller.DataFields != null)
            {
                return controller.DataFields.Find(column.ColumnName);
            }
            return null;
        }

        /// <summary>
        /// Maps every field onto the table's column of the same name; the column takes the
        /// field's caption.
        /// </summary>
        public static void MapDataFieldSetToTable(DataTable table, DataFieldSet fields)
        {
            if (table == null || fields == null)
            {
                return;
            }
            foreach (DataField field in fields)
            {
                int index = table.Columns.IndexOf(field.FieldName);
                if (index >= 0)
                {
                    MapDataField(table.Columns[index], field);
                }
            }
        }

        internal static void MapDataField(DataColumn column, DataField field)
        {
            _columnFields.Remove(column);
            _columnFields.Add(column, field);
            field.Column = column;
            column.Caption = field.Caption;
        }

        /// <summary>
        /// Registers the controller the table belongs to, so that its columns find the
        /// controller's fields.
        /// </summary>
        public static void SetTableController(DataTable table, IDataTableController controller)
        {
            if (table == null)
            {
                return;
            }
            _tableControllers.Remove(table);
            if (controller != null)
            {
                _tableControllers.Add(table, controller);
            }
        }

        /// <summary>
        /// Fills the set with a field for each column of the table: from its configured field
        /// when there is one and, with addNotConfigured, from the column itself otherwise.
        /// </summary>
        public static void RetrieveDataFieldSet(DataFieldSet fields, DataTable table, IEnumerable<ConfigDataField> configFields, bool addNotConfigured)
        {
            if (fields == null || table == null)
            {
                return;
            }
            Dictionary<string, ConfigDataField> configured = new Dictionary<string, ConfigDataField>(StringComparer.OrdinalIgnoreCase);
            if (configFields != null)
            {
                foreach (ConfigDataField configField in configFields)
                {
                    if (configField != null && !string.IsNullOrEmpty(configField.ColumnName) && !configured.ContainsKey(configField.ColumnName))
                    {
                        configured.Add(configField.ColumnName, configField);
                    }
                }
            }
            foreach (DataColumn column in table.Columns)
            {
                if (configured.TryGetValue(column.ColumnName, out ConfigDataField configField))
                {
                    DataField field = CreateDataField(configField);
                    field.FieldName = column.ColumnName;
                    field.Column = column;
                    field.Editable = !column.ReadOnly && !column.AutoIncrement;
                    fields.Add(field);
                }
                else if (addNotConfigured)
                {
                    fields.Add(DataField.Create(column));
                }
            }
        }

        /// <summary>
        /// Fills the set with a field for each parameter of a procedure: from its configured
        /// parameter when there is one, from the procedure's own description otherwise. The
        /// type and the identifier mark always come from the procedure.
        /// </summary>
        public static void RetrieveDataFieldSet(DataFieldSet fields, NativeInfoParameter[] parameters, ConfigParametersList configParameters)
        {
            if (fields == null || parameters == null)
            {
                return;
            }
            foreach (NativeInfoParameter parameter in parameters)
            {
                fields.Add(CreateParameterField(parameter, configParameters, null));
            }
        }

        /// <summary>
        /// Adds a controller for each input parameter of the configured list.
        /// </summary>
        public static void RetriveValuesController(ValueControllerSet controllers, ConfigParametersList configParameters)
        {
            if (controllers == null || configParameters == null)
            {
                return;
            }
            foreach (ConfigParameter parameter in configParameters)
            {
                if (parameter.Direction != ParameterDirectionConfig.Out && parameter.Direction != ParameterDirectionConfig.Output)
                {
                    controllers.Add(new ValueController(parameter));
                }
            }
        }

        /// <summary>
        /// Adds a controller for each input parameter of a procedure, described by its configured
        /// parameter, else by the table field of the same name, else by the procedure itself.
        /// </summary>
        public static void RetriveValuesController(ValueControllerSet controllers, NativeInfoParameter[] parameters, ConfigParametersList configParameters, DataFieldSet tableFields)
        {
            if (controllers == null || parameters == null)
            {
                return;
            }
            foreach (NativeInfoParameter parameter in parameters)
            {
                if (parameter.ParameterDirection == ParameterDirectionConfig.In)
                {
                    DataField field = CreateParameterField(parameter, configParameters, tableFields);
                    field.Editable = true;
                    controllers.Add(new ValueController(field));
                }
            }
        }

        public static bool IsPrimaryKey(DataColumn column)
        {
            return column != null && column.Table != null && Array.IndexOf(column.Table.PrimaryKey, column) >= 0;
        }

        /// <summary>
        /// True when the field (by name, "@" ignored) is a primary key column of the table.
        /// </summary>
        public static bool IsDataFieldPrimaryKey(DataField field, DataTable table)
        {
            if (field == null || table == null)
            {
                return false;
            }
            string name = field.FieldName.TrimStart('@');
            foreach (DataColumn column in table.PrimaryKey)
            {
                if (string.Equals(column.ColumnName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty table with a column for each configured field, keyed by the configured
        /// primary key.
        /// </summary>
        public static DataTable CreateTable(ConfigDataTableController config)
        {
            DataTable table = new DataTable(config.DisplayName ?? string.Empty);
            if (config.ConfigFieldSet != null)
            {
                foreach (ConfigDataField configField in config.ConfigFieldSet)
                {
                    if (string.IsNullOrEmpty(configField.ColumnName) || table.Columns.Contains(configField.ColumnName))
                    {
                        continue;
                    }
                    DataColumn column = table.Columns.Add(configField.ColumnName, DataField.GetDataTypeByValueType(configField.ValueType));
                    if (!string.IsNullOrEmpty(configField.Caption))
                    {
                        column.Caption = configField.Caption;
                    }
                }
            }
            if (!string.IsNullOrEmpty(config.PrimaryKey) && table.Columns.Contains(config.PrimaryKey))
            {
                table.PrimaryKey = new DataColumn[] { table.Columns[config.PrimaryKey] };
            }
            return table;
        }

        #endregion

        #region Rows

        /// <summary>
        /// Writes a value into the field's column: the key of a compound item (and its text into
        /// the display column of a compound field), DBNull for null, otherwise the value in the
        /// column's type. Read-only columns are written too.
        /// </summary>
        public static void SetRowValue(DataRow row, DataField field, object value)
        {
            if (row == null || field == null)
            {
                return;
            }
            int index = row.Table.Columns.IndexOf(field.FieldName);
            if (index < 0)
            {
                return;
            }
            CompaundItem item = value as CompaundItem;
            if (item != null)
            {
                DataFieldCompaund compaund = field as DataFieldCompaund;
                if (compaund != null && !string.IsNullOrEmpty(compaund.DisplayFieldName) && row.Table.Columns.IndexOf(compaund.DisplayFieldName) >= 0)
                {
                    WriteValue(row, row.Table.Columns[compaund.DisplayFieldName], item.Display);
                }
                value = item.Key;
            }
            WriteValue(row, row.Table.Columns[index], value);
        }

        /// <summary>
        /// Copies the source row's values into the target's columns of the same name, read-only
        /// columns included, and accepts the target's changes when asked.
        /// </summary>
        public static void RefreshRowValues(DataRow target, DataRow source, bool acceptChanges = false)
        {
            if (target == null || source == null)
            {
                return;
            }
            foreach (DataColumn sourceColumn in source.Table.Columns)
            {
                int index = target.Table.Columns.IndexOf(sourceColumn.ColumnName);
                if (index >= 0)
                {
                    WriteValue(target, target.Table.Columns[index], source[sourceColumn]);
                }
            }
            if (acceptChanges)
            {
                target.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds the source's rows to the target by column name; a row whose key the target
        /// already has updates that row. Without keepAsAdded the rows are accepted (they exist
        /// where they came from). Returns the added or updated rows.
        /// </summary>
        public static DataRow[] AddTableFromOther(DataTable target, DataTable source, bool keepAsAdded)
        {
            List<DataRow> result = new List<DataRow>();
            if (target == null || source == null)
            {
                return result.ToArray();
            }
            foreach (DataRow sourceRow in source.Rows)
            {
                if (sourceRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                DataRow existing = FindByKey(target, sourceRow);
                if (existing != null)
                {
                    RefreshRowValues(existing, sourceRow, !keepAsAdded);
                    result.Add(existing);
                    continue;
                }
                DataRow newRow = target.NewRow();
                foreach (DataColumn sourceColumn in source.Columns)
                {
                    int index = target.Columns.IndexOf(sourceColumn.ColumnName);
                    if (index >= 0 && !target.Columns[index].AutoIncrement)
                    {
                        WriteValue(newRow, target.Columns[index], sourceRow[sourceColumn]);
                    }
                }
                target.Rows.Add(newRow);
                if (!keepAsAdded)
                {
                    newRow.AcceptChanges();
                }
                result.Add(newRow);
            }
            return result.ToArray();
        }

        /// <summary>
        /// The row's index in the view, or -1.
        /// </summary>
        public static int GetRowIndex(DataView view, DataRow row)
        {
            if (view == null || row == null)
            {
                return -1;
            }
            for (int i = 0; i < view.Count; i++)
            {
                if (view[i].Row == row)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The table's read-only columns; with makeWritable they are made writable, so that a
        /// fill can write them (the caller sets them back).
        /// </summary>
        public static DataColumn[] GetReadOnlyColumns(DataTable table, bool makeWritable)
        {
            List<DataColumn> result = new List<DataColumn>();
            if (table == null)
            {
                return result.ToArray();
            }
            foreach (DataColumn column in table.Columns)
            {
                if (column.ReadOnly)
                {
                    result.Add(column);
                    if (makeWritable)
                    {
                        column.ReadOnly = false;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Adds a column of the type with the value in every row. Without a name it is called
        /// "Колонка N".
        /// </summary>
        public static DataColumn AddColumnWithValue(DataTable table, Type type, object value, string columnName)
        {
            string name = columnName;
            if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
            {
                int number = table.Columns.Count + 1;
                do
                {
                    name = "Колонка " + number;
                    number++;
                }
                while (table.Columns.Contains(name));
            }
            DataColumn column = table.Columns.Add(name, type);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    WriteValue(row, column, value);
                }
            }
            return column;
        }

        /// <summary>
        /// Remembers each row's present index, for reports about rows that are later removed.
        /// </summary>
        public static void SaveOriginalTableIndexes(DataTable table)
        {
            if (table == null)
            {
                return;
            }
            Dictionary<DataRow, int> indexes = new Dictionary<DataRow, int>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                indexes[table.Rows[i]] = i;
            }
            _originalIndexes.Remove(table);
            _originalIndexes.Add(table, indexes);
        }

        /// <summary>
        /// The row's index when SaveOriginalTableIndexes ran, or -1.
        /// </summary>
        public static int GetOriginalTableIndex(DataRow row)
        {
            if (row == null || row.Table == null)
            {
                return -1;
            }
            if (_originalIndexes.TryGetValue(row.Table, out Dictionary<DataRow, int> indexes) && indexes.TryGetValue(row, out int index))
            {
                return index;
            }
            return -1;
        }

        #endregion

        #region Tables and data sets

        /// <summary>
        /// Removes every row; the table keeps its columns. Also an extension: table.EmptyDataTable().
        /// </summary>
        public static void EmptyDataTable(this DataTable table)
        {
            if (table == null)
            {
                return;
            }
            table.Rows.Clear();
            table.AcceptChanges();
        }

        public static void EmptyDataSet(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }
            bool enforce = dataSet.EnforceConstraints;
            dataSet.EnforceConstraints = false;
            foreach (DataTable table in dataSet.Tables)
            {
                EmptyDataTable(table);
            }
            dataSet.EnforceConstraints = enforce;
        }

        /// <summary>
        /// Removes the rows that have no errors from every table.
        /// </summary>
        public static void LeaveOnlyErrors(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }
            foreach (DataTable table in dataSet.Tables)
            {
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    if (!table.Rows[i].HasErrors)
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
            }
        }

        public static DataSet CopyDataSet(DataSet dataSet)
        {
            return dataSet == null ? null : dataSet.Copy();
        }

        /// <summary>
        /// The data set in binary remoting form (the .gcfg configuration file).
        /// </summary>
        public static byte[] GetDataSetBinary(DataSet dataSet)
        {
            SerializationFormat format = dataSet.RemotingFormat;
            dataSet.RemotingFormat = SerializationFormat.Binary;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, dataSet);
                    return stream.ToArray();
                }
            }
            finally
            {
                dataSet.RemotingFormat = format;
            }
        }

        public static DataSet ReadDataSetFromBinary(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (DataSet)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>
        /// A table of text columns from lines of separated cells (pasted from a spreadsheet).
        /// With firstLineHeaders the first line names the columns; otherwise they are
        /// "Колонка 1", "Колонка 2"...
        /// </summary>
        public static DataTable TableFromTextLines(string[] lines, string separator, bool firstLineHeaders)
        {
            DataTable table = new DataTable();
            if (lines == null || lines.Length == 0)
            {
                return table;
            }
            string[] separators = new string[] { string.IsNullOrEmpty(separator) ? "\t" : separator };
            List<string[]> rows = new List<string[]>();
            int columnCount = 0;
            foreach (string line in lines)
            {
                string[] cells = (line ?? string.Empty).TrimEnd('\r', '\n').Split(separators, StringSplitOptions.None);
                rows.Add(cells);
                columnCount = Math.Max(columnCount, cells.Length);
            }
            int first = 0;
            for (int i = 0; i < columnCount; i++)
            {
                string name = null;
                if (firstLineHeaders && i < rows[0].Length)
                {
                    name = rows[0][i].Trim();
                }
                if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                {
                    int number = i + 1;
                    name = "Колонка " + number;
                    while (table.Columns.Contains(name))
                    {
                        number++;
                        name = "Колонка " + number;
                    }
                }
                table.Columns.Add(name, typeof(string));
            }
            if (firstLineHeaders)
            {
                first = 1;
            }
            for (int r = first; r < rows.Count; r++)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < rows[r].Length; c++)
                {
                    row[c] = rows[r][c];
                }
                table.Rows.Add(row);
            }
            return table;
        }

        #endregion

        #region SQL and readers

        /// <summary>
        /// The distinct parameter names of the SQL text that start with the prefix, prefix
        /// included, in order of appearance. Quoted text, comments and "@@" variables are skipped.
        /// "select * from T where A = @A and B like '@x' or C = @a" with "@" gives ["@A"].
        /// </summary>
        public static string[] ParseSQLParameterNames(string sql, string prefix)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(sql) || string.IsNullOrEmpty(prefix))
            {
                return result.ToArray();
            }
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[' || c == '`')
                {
                    char close = c == '[' ? ']' : c;
                    i = sql.IndexOf(close, i + 1);
                    if (i < 0)
                    {
                        break;
                    }
                    i++;
                    continue;
                }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    i = sql.IndexOf('\n', i);
                    if (i < 0)
                    {
                        break;
                    }
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    i = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    if (i < 0)
                    {
                        break;
                    }
                    i += 2;
                    continue;
                }
                if (string.CompareOrdinal(sql, i, prefix, 0, prefix.Length) == 0 && (i == 0 || !IsNameChar(sql[i - 1])))
                {
                    int start = i + prefix.Length;
                    if (start < sql.Length && string.CompareOrdinal(sql, start, prefix, 0, prefix.Length) == 0)
                    {
                        i = start + prefix.Length;
                        while (i < sql.Length && IsNameChar(sql[i]))
                        {
                            i++;
                        }
                        continue;
                    }
                    int end = start;
                    while (end < sql.Length && IsNameChar(sql[end]))
                    {
                        end++;
                    }
                    if (end > start)
                    {
                        string name = sql.Substring(i, end - i);
                        if (!result.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                        {
                            result.Add(name);
                        }
                        i = end;
                        continue;
                    }
                }
                i++;
            }
            return result.ToArray();
        }

        /// <summary>
        /// The index of the reader's column of that name (without case), or -1.
        /// </summary>
        public static int IndexOfFieldInReader(string fieldName, IDataRecord reader)
        {
            if (reader == null)
            {
                return -1;
            }
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static DataField CreateDataField(ConfigDataField configField)
        {
            DataField field;
            Type fieldType = configField.GetExtendedConfigurableType();
            if (fieldType != null && typeof(DataField).IsAssignableFrom(fieldType))
            {
                field = (DataField)Activator.CreateInstance(fieldType);
            }
            else if (configField.IsEntity)
            {
                ConfigEntityInfo entity = configField.GetEntity();
                field = new DataFieldEntity { EntityID = entity == null ? 0 : entity.ID };
            }
            else if (configField.ValueType == GingerValueType.DateTime || configField.ValueType == GingerValueType.Date)
            {
                field = new DataFieldDateTime { OnlyDate = configField.ValueType == GingerValueType.Date };
            }
            else if (configField.ValueType == GingerValueType.Text)
            {
                field = new DataFieldString();
            }
            else
            {
                field = new DataField();
            }
            field.ValueType = configField.ValueType;
            field.Caption = configField.Caption;
            field.Visible = configField.Visible;
            field.AllowDismiss = configField.AllowDismiss;
            field.DefinitionType = DataFieldDefineType.Field;
            if (fieldType != null)
            {
                configField.GetExtendedConfigProperties().Apply(field);
            }
            return field;
        }

        private static DataField CreateParameterField(NativeInfoParameter parameter, ConfigParametersList configParameters, DataFieldSet tableFields)
        {
            DataField native = parameter.ToDataField();
            ConfigParameter configParameter = configParameters == null ? null : configParameters.GetParameterByName(parameter.ParameterName);
            DataField field;
            if (configParameter != null)
            {
                field = DataField.Create(configParameter);
                if (native != null && !field.IsEntity)
                {
                    field.ValueType = native.ValueType;
                }
            }
            else
            {
                DataField tableField = tableFields == null ? null : tableFields.Find(parameter.ParameterName.TrimStart('@'));
                field = tableField != null ? tableField.Clone() : native;
            }
            if (field == null)
            {
                field = new DataFieldString { FieldName = parameter.ParameterName.TrimStart('@') };
            }
            if (native != null)
            {
                field.IdentificatorType = native.IdentificatorType;
            }
            field.ParameterName = parameter.ParameterName;
            return field;
        }

        private static DataRow FindByKey(DataTable target, DataRow sourceRow)
        {
            DataColumn[] key = target.PrimaryKey;
            if (key.Length == 0)
            {
                return null;
            }
            object[] values = new object[key.Length];
            for (int i = 0; i < key.Length; i++)
            {
                int index = sourceRow.Table.Columns.IndexOf(key[i].ColumnName);
                if (index < 0 || sourceRow.IsNull(index))
                {
                    return null;
                }
                values[i] = sourceRow[index];
            }
            try
            {
                return target.Rows.Find(values);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the value converted to the column's type, lifting ReadOnly for the write.
        /// A value that does not convert is written as it is, so the row reports the error;
        /// calculated columns are left alone.
        /// </summary>
        private static void WriteValue(DataRow row, DataColumn column, object value)
        {
            if (!string.IsNullOrEmpty(column.Expression))
            {
                return;
            }
            object stored;
            if (ValueUtils.IsNullOrDBNull(value))
            {
                stored = DBNull.Value;
            }
            else if (ValueUtils.TryConvert(value, column.DataType, out object converted) && converted != null)
            {
                stored = converted;
            }
            else
            {
                stored = value;
            }
            bool readOnly = column.ReadOnly;
            column.ReadOnly = false;
            try
            {
                row[column] = stored;
            }
            finally
            {
                column.ReadOnly = readOnly;
            }
        }
    }
}
