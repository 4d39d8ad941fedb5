/*
 * Holds the mappers of one source table, checks source rows against them, and builds a target
 * table from every mapped table of a data set. Add passes this collection to each new mapper,
 * which lets SourceMapper.SetSourceIndex take a column away from the other mappers. GetMappers
 * finds the collection through the table's ExtendedProperties. ValidateRow is the shared check:
 * IsValid runs it without touching the row, while CheckErrors and CreateTargetTable have it write
 * errors onto the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace GingerCore
{
    /// <summary>
    /// The mappers of one source table, kept in the table's ExtendedProperties under
    /// SOURCE_MAPPER_PROPERTY. CreateTargetTable turns the mapped source rows into a table of
    /// the target fields.
    /// </summary>
    public class SourceMappersCollection : IEnumerable<SourceMapper>
    {
        /// <summary>
        /// GetMappers reads this key and ClearMapping removes it, so the collection has to be
        /// stored under exactly this key to be found.
        /// </summary>
        public const string SOURCE_MAPPER_PROPERTY = "GingerSourceMappers";

        /// <summary>
        /// Kept in the order of Add, which enumeration and validation follow, so row messages are
        /// appended in that order.
        /// </summary>
        private readonly List<SourceMapper> _mappers = new List<SourceMapper>();

        public int Count
        {
            get { return _mappers.Count; }
        }

        public SourceMapper this[int index]
        {
            get { return _mappers[index]; }
        }

        /// <summary>
        /// Nothing stops two mappers for the same field; GetMapperByFieldName then finds only the
        /// first.
        /// </summary>
        public SourceMapper Add(DataField targetDataField)
        {
            SourceMapper mapper = new SourceMapper(this, targetDataField);
            _mappers.Add(mapper);
            return mapper;
        }

        public void Clear()
        {
            _mappers.Clear();
        }

        public IEnumerator<SourceMapper> GetEnumerator()
        {
            return _mappers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Negative indexes return null at once, as SetSourceIndex never stores one; otherwise the
        /// first mapper taking the column, or null.
        /// </summary>
        public SourceMapper GetMapperBySourceIndex(int sourceIndex)
        {
            if (sourceIndex < 0)
            {
                return null;
            }
            return _mappers.FirstOrDefault(m => m.IsSource(sourceIndex));
        }

        public SourceMapper GetMapperByFieldName(string fieldName)
        {
            // Ordinal and case-insensitive, so "Name" and "NAME" find the same mapper.
            return _mappers.FirstOrDefault(m => string.Equals(m.TargetDataField.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// At least one field is mapped, and so is every required one.
        /// </summary>
        public bool IsAllRequiedMapped()
        {
            // An empty collection, or one with nothing mapped, gives false even when no field is
            // required.
            return _mappers.Any(m => m.Mapped) && _mappers.All(m => m.Mapped || !m.Requied);
        }

        /// <summary>
        /// The row gives a target row: every mapped value converts, required values are present
        /// and at least one value is.
        /// </summary>
        public bool IsValid(DataRow row)
        {
            // Passes false, so the row's existing errors stay as they are.
            return ValidateRow(row, false);
        }

        /// <summary>
        /// Marks the errors of every row of the table and returns the number of rows with errors.
        /// </summary>
        public int CheckErrors(DataTable table)
        {
            int count = 0;
            foreach (DataRow row in table.Rows)
            {
                // Reading a deleted row's values throws, so such rows are neither checked nor
                // counted.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                if (!ValidateRow(row, true))
                {
                    count++;
                }
            }
            return count;
        }

        public DataRow[] GetErros(DataTable table)
        {
            // Table.GetErrors returns every row with errors, including errors not set here; a null
            // table gives an empty array.
            return table == null ? new DataRow[0] : table.GetErrors();
        }

        private bool ValidateRow(DataRow row, bool setErrors)
        {
            if (setErrors)
            {
                // Clearing first rebuilds the errors from scratch, so a repeated check doesn't
                // pile up old messages.
                row.ClearErrors();
            }
            bool valid = true;
            bool hasValue = false;
            // The loop goes on after a failure so that, with setErrors, every problem of the row
            // is written in one pass.
            foreach (SourceMapper mapper in _mappers)
            {
                if (!mapper.Mapped)
                {
                    // No column carries an unmapped field, so the message goes on the row, and
                    // every row fails.
                    if (mapper.Requied)
                    {
                        valid = false;
                        if (setErrors)
                        {
                            AppendRowError(row, $"Не размечено обязательное поле «{mapper.TargetDataField.Caption}»");
                        }
                    }
                    continue;
                }
                // False when any mapped column's value does not convert to the target type.
                if (!mapper.TryGetValue(row, out object value))
                {
                    valid = false;
                    if (setErrors)
                    {
                        foreach (int index in mapper.SourceIndexes)
                        {
                            // Each column is tested again with IsValid, which also rejects an
                            // empty value for a required field. For a required field joined from
                            // several columns, an empty column can therefore be marked next to the
                            // one that failed. Columns past the table's width are skipped, as in
                            // TryGetValue.
                            if (index < row.Table.Columns.Count && !mapper.IsValid(row[index]))
                            {
                                row.SetColumnError(index, $"«{Convert.ToString(row[index], CultureInfo.CurrentCulture)}» не подходит для поля «{mapper.TargetDataField.Caption}»");
                            }
                        }
                    }
                    continue;
                }
                // DBNull means no mapped column gave a value; a text field joined from several
                // columns needs just one non-empty part to avoid this.
                if (value is DBNull)
                {
                    if (mapper.Requied)
                    {
                        valid = false;
                        // SourceIndexes[0] exists because the mapper is mapped; only that first
                        // column gets the message.
                        if (setErrors && mapper.SourceIndexes[0] < row.Table.Columns.Count)
                        {
                            row.SetColumnError(mapper.SourceIndexes[0], $"Не заполнено поле «{mapper.TargetDataField.Caption}»");
                        }
                    }
                    continue;
                }
                // Set once any mapped field gives a non-empty value.
                hasValue = true;
            }
            // Checked after the loop, so messages for unmapped required fields are already on the
            // row before this one is added.
            if (!_mappers.Any(m => m.Mapped))
            {
                if (setErrors)
                {
                    AppendRowError(row, "Нет размеченных колонок");
                }
                return false;
            }
            // A row whose mapped columns are all empty is rejected, such as a blank line in pasted
            // data.
            if (!hasValue)
            {
                valid = false;
                if (setErrors)
                {
                    AppendRowError(row, "Нет данных для импорта");
                }
            }
            return valid;
        }

        private static void AppendRowError(DataRow row, string error)
        {
            // Joins with "; ": adding "B" to a row error "A" gives "A; B".
            row.RowError = string.IsNullOrEmpty(row.RowError) ? error : row.RowError + "; " + error;
        }

        public static SourceMappersCollection GetMappers(DataTable table)
        {
            if (table == null || !table.ExtendedProperties.ContainsKey(SOURCE_MAPPER_PROPERTY))
            {
                return null;
            }
            // A value of another type under the key also gives null.
            return table.ExtendedProperties[SOURCE_MAPPER_PROPERTY] as SourceMappersCollection;
        }

        public static void ClearMapping(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return;
            }
            foreach (DataTable table in dataSet.Tables)
            {
                // Removing a key a table doesn't have does nothing.
                table.ExtendedProperties.Remove(SOURCE_MAPPER_PROPERTY);
            }
        }

        /// <summary>
        /// A table with a column for each target field mapped in any source table and for each
        /// context value; one row for each valid source row of a mapped table, the context
        /// filling the values the row leaves empty. Invalid source rows get their errors and no
        /// target row. The log pairs each source row with its target row.
        /// </summary>
        public static DataTable CreateTargetTable(DataSet source, DataFieldSet targetFields, GingerContext context = null, SourceTargetRowsLogItemsList log = null)
        {
            if (source == null || targetFields == null)
            {
                return null;
            }
            DataTable target = new DataTable("Import");
            // A field becomes a column only when some source table maps it; null fields and
            // repeated names are skipped.
            foreach (DataField df in targetFields)
            {
                if (df == null || target.Columns.Contains(df.FieldName))
                {
                    continue;
                }
                bool mapped = false;
                foreach (DataTable table in source.Tables)
                {
                    SourceMapper mapper = GetMappers(table)?.GetMapperByFieldName(df.FieldName);
                    if (mapper != null && mapper.Mapped)
                    {
                        mapped = true;
                        break;
                    }
                }
                if (mapped)
                {
                    // GetTargetType gives the same type the mapper converts to, so the converted
                    // values fit the column.
                    target.Columns.Add(df.FieldName, SourceMapper.GetTargetType(df)).Caption = df.Caption;
                }
            }
            string[] contextKeys = context == null ? new string[0] : context.Keys;
            foreach (string key in contextKeys)
            {
                if (!target.Columns.Contains(key))
                {
                    object value = context[key];
                    // A key that matches a field name reuses that column. Otherwise the column
                    // type comes from the key's current value, or object when it is null or
                    // DBNull.
                    target.Columns.Add(key, value == null || value is DBNull ? typeof(object) : value.GetType());
                }
            }
            foreach (DataTable table in source.Tables)
            {
                SourceMappersCollection mappers = GetMappers(table);
                // A table with no mappers, or none mapped, adds no rows.
                if (mappers == null || !mappers.Any(m => m.Mapped))
                {
                    continue;
                }
                foreach (DataRow sourceRow in table.Rows)
                {
                    // With setErrors true, rejected rows keep their errors for the user and get no
                    // target row.
                    if (sourceRow.RowState == DataRowState.Deleted || !mappers.ValidateRow(sourceRow, true))
                    {
                        continue;
                    }
                    DataRow targetRow = target.NewRow();
                    foreach (SourceMapper mapper in mappers)
                    {
                        // Mapped fields missing from targetFields have no column and are skipped.
                        if (mapper.Mapped && target.Columns.Contains(mapper.TargetDataField.FieldName) && mapper.TryGetValue(sourceRow, out object value))
                        {
                            targetRow[mapper.TargetDataField.FieldName] = value;
                        }
                    }
                    foreach (string key in contextKeys)
                    {
                        object value = context[key];
                        // The context only fills empty cells, so a value from the source row wins;
                        // a null context value leaves the cell empty.
                        if (targetRow[key] is DBNull && value != null)
                        {
                            targetRow[key] = value;
                        }
                    }
                    target.Rows.Add(targetRow);
                    // Only rows that reach the target are logged, so CopyErrorsToSource sees only
                    // those pairs.
                    log?.Add(sourceRow, targetRow);
                }
            }
            return target;
        }
    }
}
