/*
 * Holds rows loaded from pasted text or a DataTable, maps their columns to fields of a data-object
 * collection, and checks each row against that collection by a key field. LoadStrings and
 * LoadDataTable both go through Load, which replaces the columns and rows and can map columns by
 * header name; AddMapping, RemoveMapping and KeyField then edit the mapping. Check builds a key
 * index from the collection and gives each row a status and a matched collection index; it also
 * stores the collection keys that no row has. WasChecked marks these results as current until a
 * later change clears it. The write and delete operations each run Check first and then act on the
 * per-row statuses and matches. A missing collection, a missing key link and failed writes go to
 * OnError, while WriteNotFoundValuesAppend throws when the collection offers no importer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace GingerCore
{
    /// <summary>
    /// A list of rows loaded from pasted text or a table, checked against a collection: the row
    /// whose KeyField value is the row's value in the key column is looked up in the collection,
    /// and the other mapped columns are compared with that row's values.
    /// </summary>
    public class CheckDataList
    {
        /// <summary>
        /// gray: not checked or no key value; red: key not found in the collection; yellow: found
        /// with other values; green: found with the same values.
        /// </summary>
        public enum CheckRowStatus
        {
            gray,
            red,
            yellow,
            green
        }

        /// <summary>
        /// Column captions by position. Their count is ColumnsCount and sets the valid range of
        /// mapping keys.
        /// </summary>
        private readonly List<string> _columns = new List<string>();
        /// <summary>
        /// The loaded rows. LoadStrings pads every array to the column count, and LoadDataTable
        /// copies each row's ItemArray.
        /// </summary>
        private readonly List<object[]> _rows = new List<object[]>();
        /// <summary>
        /// Maps a column index to a field. AddMapping and Load keep a field on at most one column,
        /// so GetColumnOf finds a single column for it.
        /// </summary>
        private readonly Dictionary<int, DataField> _mapping = new Dictionary<int, DataField>();
        private IGingerDataObjectsCollection _collection;
        private DataField _keyField;
        private bool _wasChecked;
        /// <summary>
        /// The collection the stored statuses were computed for. GetRowStatus answers gray for any
        /// other collection.
        /// </summary>
        private IGingerDataObjectsCollection _checkedCollection;
        /// <summary>
        /// After a Check, _statuses and _matches run parallel to _rows: one status per row and the
        /// matched collection index, or -1 when there is none. RemoveAt and RemoveRows remove from
        /// all three lists together to keep them aligned.
        /// </summary>
        private List<CheckRowStatus> _statuses = new List<CheckRowStatus>();
        private List<int> _matches = new List<int>();
        private string[] _missingKeys = new string[0];
        /// <summary>
        /// Chosen anew in each Check from the collection's first non-empty key.
        /// WriteNotFoundValuesAppend reuses it to tell duplicate keys apart.
        /// </summary>
        private KeyKind _keyKind = KeyKind.Text;

        private enum KeyKind
        {
            Text,
            Number,
            Date
        }

        /// <summary>
        /// Carries the message when an operation gives up or some values could not be written.
        /// </summary>
        public event EventHandler<StringEventArgs> OnError;

        public event EventHandler OnRowsCountChanged;

        public event EventHandler OnCheckStateChanged;

        public event EventHandler OnColumnsChanged;

        public event EventHandler OnMappingChanged;

        /// <summary>
        /// Another collection drops the mapping and the key field, which belong to the old one.
        /// </summary>
        public IGingerDataObjectsCollection Collection
        {
            get
            {
                return _collection;
            }
            set
            {
                // Setting the same instance again keeps the mapping, the key field and the check
                // state.
                if (ReferenceEquals(_collection, value))
                {
                    return;
                }
                _collection = value;
                // Taken before clearing, so OnMappingChanged fires only when something was
                // actually mapped.
                bool mappingChanged = _mapping.Count > 0 || _keyField != null;
                _mapping.Clear();
                _keyField = null;
                // The old statuses stay stored, but with WasChecked false GetRowStatus answers
                // gray until the next check.
                SetChecked(false);
                if (mappingChanged)
                {
                    OnMappingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public DataField KeyField
        {
            get
            {
                return _keyField;
            }
            set
            {
                // Unlike Collection, this fires OnMappingChanged on every set, even with the same
                // field. It does not require the field to be mapped; IsLinkMapped tells whether a
                // column holds it.
                _keyField = value;
                SetChecked(false);
                OnMappingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public int ColumnsCount
        {
            get { return _columns.Count; }
        }

        /// <summary>
        /// The row statuses are up to date; any change of the rows, the mapping or the key
        /// clears it.
        /// </summary>
        public bool WasChecked
        {
            get { return _wasChecked; }
        }

        public void Clear()
        {
            _rows.Clear();
            _columns.Clear();
            _mapping.Clear();
            _keyField = null;
            // Empties statuses, matches and missing keys, whereas SetChecked(false) alone only
            // marks them stale.
            ResetCheckResult();
            SetChecked(false);
            OnRowsCountChanged?.Invoke(this, EventArgs.Empty);
            OnColumnsChanged?.Invoke(this, EventArgs.Empty);
            OnMappingChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One row per non-blank line, cells split by the separator. A first line naming fields of
        /// the collection (by caption or name) is taken as the header, and its columns are mapped
        /// to those fields.
        /// </summary>
        public void LoadStrings(string[] lines, string separator)
        {
            List<string[]> cells = new List<string[]>();
            // A null array is treated as having no lines.
            foreach (string line in lines ?? new string[0])
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                // TrimEnd drops a CR left over when CRLF text was split on LF.
                // StringSplitOptions.None keeps empty cells so positions stay aligned with
                // columns: "a;;c" split on ";" gives three cells.
                cells.Add(line.TrimEnd('\r', '\n').Split(new[] { separator }, StringSplitOptions.None));
            }
            // The widest line sets the column count; shorter lines are padded with empty strings
            // below.
            int columnsCount = cells.Count == 0 ? 0 : cells.Max(c => c.Length);
            string[] header = null;
            // One cell naming a field is enough to take the whole first line as a header.
            // Collection must be set beforehand, or FindFieldByName finds nothing and the first
            // line stays as data.
            if (cells.Count > 0 && cells[0].Any(c => FindFieldByName(c) != null))
            {
                header = cells[0];
                cells.RemoveAt(0);
            }
            List<string> columns = new List<string>();
            for (int i = 0; i < columnsCount; i++)
            {
                // A blank header cell, or one past the header's end, gets a numbered default name
                // from the one-based index, so index 2 gets number 3.
                string name = header != null && i < header.Length ? header[i].Trim() : string.Empty;
                columns.Add(string.IsNullOrEmpty(name) ? "Колонка " + (i + 1).ToString(CultureInfo.InvariantCulture) : name);
            }
            List<object[]> rows = new List<object[]>();
            foreach (string[] line in cells)
            {
                object[] row = new object[columnsCount];
                for (int i = 0; i < columnsCount; i++)
                {
                    // Cells are trimmed, and missing cells become empty strings, never null.
                    row[i] = i < line.Length ? line[i].Trim() : string.Empty;
                }
                rows.Add(row);
            }
            // Columns are mapped by name only when a header was found.
            Load(columns, rows, header != null);
        }

        /// <summary>
        /// Copies the table's columns and rows, so the table may be disposed afterwards. Columns
        /// named after fields of the collection are mapped to them.
        /// </summary>
        public void LoadDataTable(DataTable table)
        {
            if (table == null)
            {
                return;
            }
            List<string> columns = new List<string>();
            foreach (DataColumn column in table.Columns)
            {
                // The caption wins over ColumnName, so a column with a caption is matched to
                // fields by that caption.
                columns.Add(string.IsNullOrEmpty(column.Caption) ? column.ColumnName : column.Caption);
            }
            List<object[]> rows = new List<object[]>();
            foreach (DataRow row in table.Rows)
            {
                // Reading ItemArray of a deleted row throws DeletedRowInaccessibleException, so
                // deleted rows are left out.
                if (row.RowState != DataRowState.Deleted)
                {
                    // The cloned array detaches the stored values from the table's row.
                    rows.Add((object[])row.ItemArray.Clone());
                }
            }
            // Always maps by names; columns whose names match no field stay unmapped.
            Load(columns, rows, true);
        }

        private void Load(List<string> columns, List<object[]> rows, bool mapByNames)
        {
            // Replaces everything, and the old mapping is cleared even when mapByNames is false.
            _columns.Clear();
            _columns.AddRange(columns);
            _rows.Clear();
            _rows.AddRange(rows);
            _mapping.Clear();
            if (mapByNames)
            {
                for (int i = 0; i < _columns.Count; i++)
                {
                    DataField df = FindFieldByName(_columns[i]);
                    // When two columns name the same field, the leftmost keeps it and the other
                    // stays unmapped.
                    if (df != null && !_mapping.ContainsValue(df))
                    {
                        _mapping[i] = df;
                    }
                }
            }
            // Old statuses belong to the old rows, so they are discarded, not just marked stale.
            ResetCheckResult();
            SetChecked(false);
            OnColumnsChanged?.Invoke(this, EventArgs.Empty);
            OnRowsCountChanged?.Invoke(this, EventArgs.Empty);
            OnMappingChanged?.Invoke(this, EventArgs.Empty);
        }

        public string GetColumnNameInSource(int column)
        {
            return _columns[column];
        }

        public object GetValue(int row, int column)
        {
            object[] values = _rows[row];
            // An out-of-range column gives null, while an out-of-range row throws from the list
            // indexer.
            return column >= 0 && column < values.Length ? values[column] : null;
        }

        /// <summary>
        /// Maps the column to the field; the field's and the column's earlier mappings go.
        /// </summary>
        public void AddMapping(DataField df, int column)
        {
            // Invalid input is ignored without an event or an error.
            if (df == null || column < 0 || column >= _columns.Count)
            {
                return;
            }
            // ToArray snapshots the keys first, since removing from the dictionary while
            // enumerating it would throw.
            foreach (int key in _mapping.Where(m => m.Value.Equals(df)).Select(m => m.Key).ToArray())
            {
                _mapping.Remove(key);
            }
            // Overwrites the column's previous field, which thereby becomes unmapped.
            _mapping[column] = df;
            SetChecked(false);
            OnMappingChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveMapping(DataField df)
        {
            if (df == null)
            {
                return;
            }
            int[] columns = _mapping.Where(m => m.Value.Equals(df)).Select(m => m.Key).ToArray();
            // Nothing changes when the field was not mapped: no event, and the check stays
            // current.
            if (columns.Length == 0)
            {
                return;
            }
            foreach (int column in columns)
            {
                _mapping.Remove(column);
            }
            SetChecked(false);
            OnMappingChanged?.Invoke(this, EventArgs.Empty);
        }

        public DataField GetMappedField(int column)
        {
            return _mapping.TryGetValue(column, out DataField df) ? df : null;
        }

        /// <summary>
        /// The key field is chosen and a column is mapped to it.
        /// </summary>
        public bool IsLinkMapped()
        {
            return _keyField != null && GetColumnOf(_keyField) >= 0;
        }

        /// <summary>
        /// The mapped fields other than the key, whose values the list brings.
        /// </summary>
        public DataField[] GetMappedWithValuesDataFields()
        {
            // Ordered by column index, so the fields follow the source column order.
            return _mapping.OrderBy(m => m.Key).Select(m => m.Value).Where(df => !df.Equals(_keyField)).ToArray();
        }

        public bool RunCheck()
        {
            // Checks against Collection; the write and delete operations take a collection
            // argument and may check against another one.
            return Check(_collection);
        }

        public CheckRowStatus GetRowStatus(IGingerDataObjectsCollection collection, int row)
        {
            // Gray also when the results are stale or were computed for another collection
            // instance.
            if (!_wasChecked || !ReferenceEquals(collection, _checkedCollection) || row < 0 || row >= _statuses.Count)
            {
                return CheckRowStatus.gray;
            }
            return _statuses[row];
        }

        /// <summary>
        /// The key (GetKey) of the collection row found for the list row, or null.
        /// </summary>
        public object GetCollectionRowKey(int row)
        {
            if (!_wasChecked || _checkedCollection == null || row < 0 || row >= _matches.Count || _matches[row] < 0)
            {
                return null;
            }
            // The index came from checking _checkedCollection, so the key is read from that same
            // collection.
            return _checkedCollection.GetKey(_matches[row]);
        }

        /// <summary>
        /// Key values of the collection that no row of the list has, as text.
        /// </summary>
        public string[] GetMissingCollectionKeys()
        {
            // A copy, so callers cannot alter the stored result.
            return (string[])_missingKeys.Clone();
        }

        public void RemoveAt(int row)
        {
            if (row < 0 || row >= _rows.Count)
            {
                return;
            }
            _rows.RemoveAt(row);
            // Statuses and matches exist only after a check; when present they shrink with the
            // rows to stay aligned. WasChecked is kept, because the remaining rows keep valid
            // statuses.
            if (row < _statuses.Count)
            {
                _statuses.RemoveAt(row);
                _matches.RemoveAt(row);
            }
            OnRowsCountChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the list's values of the field's column into the found collection rows whose
        /// value differs.
        /// </summary>
        public void WriteValuesToExists(DataField df, IGingerDataObjectsCollection collection)
        {
            if (df == null)
            {
                return;
            }
            int column = GetColumnOf(df);
            if (column < 0)
            {
                RaiseError($"Поле «{df.Caption}» не размечено в списке");
                return;
            }
            // Rechecks first so _matches reflect the current rows and this collection; a failed
            // check has already raised OnError.
            if (!Check(collection))
            {
                return;
            }
            int failed = 0;
            // Several list rows can match one collection row. Only the first successful write
            // counts for it; a row equal to the collection value, or one that failed, does not
            // block a later row.
            HashSet<int> written = new HashSet<int>();
            for (int i = 0; i < _rows.Count; i++)
            {
                // Gray and red rows have -1 here and are skipped.
                int index = _matches[i];
                if (index < 0 || written.Contains(index))
                {
                    continue;
                }
                object listValue = _rows[i][column];
                object current = collection.GetValue(df, index);
                if (IsSameValue(df, listValue, current))
                {
                    continue;
                }
                // Converts to the runtime type of the value the collection holds, so the written
                // value keeps that type. When the collection value is empty, the field's target
                // type is used instead.
                Type type = TextValueParser.IsEmpty(current) ? SourceMapper.GetTargetType(df) : current.GetType();
                // A failed conversion or a rejected SetValue counts one failure, and the loop goes
                // on.
                if (!TextValueParser.TryConvert(listValue, type, out object value) || !collection.SetValue(value, index, df.FieldName))
                {
                    failed++;
                    continue;
                }
                written.Add(index);
            }
            // Rechecks so the statuses show the values just written.
            Check(collection);
            ReportFailed(failed);
        }

        public void WriteValueToExistsEqual(DataField df, IGingerDataObjectsCollection collection, object value)
        {
            WriteValueToStatus(df, collection, value, CheckRowStatus.green);
        }

        public void WriteValueToExistsNotEqual(DataField df, IGingerDataObjectsCollection collection, object value)
        {
            WriteValueToStatus(df, collection, value, CheckRowStatus.yellow);
        }

        private void WriteValueToStatus(DataField df, IGingerDataObjectsCollection collection, object value, CheckRowStatus status)
        {
            if (df == null || !Check(collection))
            {
                return;
            }
            int failed = 0;
            HashSet<int> written = new HashSet<int>();
            for (int i = 0; i < _rows.Count; i++)
            {
                int index = _matches[i];
                // Only green or yellow are passed here, and such rows always have a match index of
                // at least 0, so index is valid below.
                if (_statuses[i] != status || written.Contains(index))
                {
                    continue;
                }
                // The same value goes unconverted to each matched collection row, once per row,
                // whatever the list holds.
                if (collection.SetValue(value, index, df.FieldName))
                {
                    written.Add(index);
                }
                else
                {
                    failed++;
                }
            }
            Check(collection);
            ReportFailed(failed);
        }

        /// <summary>
        /// Imports the rows whose key the collection doesn't have, one per key, with the values
        /// of all mapped columns, through the collection's ISourceTableImportable (its own or its
        /// table controller's).
        /// </summary>
        public void WriteNotFoundValuesAppend(IGingerDataObjectsCollection collection)
        {
            if (!Check(collection))
            {
                return;
            }
            // Looks at the collection itself first, then at its table controller.
            ISourceTableImportable importer = collection as ISourceTableImportable
                ?? (collection as ITableControllerBased)?.TableController as ISourceTableImportable;
            if (importer == null)
            {
                throw new InvalidOperationException("Список не поддерживает добавление записей");
            }
            // Sorted by column so the table columns follow the source; the key field's column is
            // included.
            KeyValuePair<int, DataField>[] mapped = _mapping.OrderBy(m => m.Key).ToArray();
            DataTable table = new DataTable("CheckList");
            foreach (KeyValuePair<int, DataField> m in mapped)
            {
                // Columns are named by FieldName and typed by the field's target type, which sets
                // what each cell must convert to.
                table.Columns.Add(m.Value.FieldName, SourceMapper.GetTargetType(m.Value));
            }
            // Check succeeded, so the key field is mapped and keyColumn is at least 0.
            int keyColumn = GetColumnOf(_keyField);
            HashSet<string> addedKeys = new HashSet<string>();
            int failed = 0;
            for (int i = 0; i < _rows.Count; i++)
            {
                // Red rows only. HashSet.Add returns false for a key already taken, so a second
                // red row with the same normalized key is skipped, such as "007" after "7" among
                // numeric keys. The key is taken before conversion, so after a failed row, later
                // rows with that key are skipped too.
                if (_statuses[i] != CheckRowStatus.red || !addedKeys.Add(NormalizeKey(_rows[i][keyColumn], _keyKind)))
                {
                    continue;
                }
                DataRow row = table.NewRow();
                bool converted = true;
                foreach (KeyValuePair<int, DataField> m in mapped)
                {
                    // One unconvertible cell drops the whole row and counts one failure.
                    if (!TextValueParser.TryConvert(_rows[i][m.Key], table.Columns[m.Value.FieldName].DataType, out object value))
                    {
                        converted = false;
                        break;
                    }
                    row[m.Value.FieldName] = value;
                }
                if (converted)
                {
                    table.Rows.Add(row);
                }
                else
                {
                    failed++;
                }
            }
            // Import is not called for an empty table.
            if (table.Rows.Count > 0)
            {
                importer.Import(table);
            }
            // No recheck follows, so the statuses stay as computed before the import.
            table.Dispose();
            ReportFailed(failed);
        }

        /// <summary>
        /// Removes from the list the rows found with the same values.
        /// </summary>
        public void DeleteAllEquals(IGingerDataObjectsCollection collection)
        {
            RemoveRows(collection, s => s == CheckRowStatus.green);
        }

        /// <summary>
        /// Removes from the list the rows not found or found with other values.
        /// </summary>
        public void DeleteAllNotEquals(IGingerDataObjectsCollection collection)
        {
            // Gray and red rows go as well as yellow ones.
            RemoveRows(collection, s => s != CheckRowStatus.green);
        }

        /// <summary>
        /// Keeps in the list only the rows found with other values.
        /// </summary>
        public void LeaveNotEqualOnly(IGingerDataObjectsCollection collection)
        {
            RemoveRows(collection, s => s != CheckRowStatus.yellow);
        }

        /// <summary>
        /// Removes from the list the rows whose key the collection doesn't have.
        /// </summary>
        public void DeleteNotFoundInCollection(IGingerDataObjectsCollection collection)
        {
            // Gray rows, whose key cell is empty, are removed as well.
            RemoveRows(collection, s => s == CheckRowStatus.red || s == CheckRowStatus.gray);
        }

        private void RemoveRows(IGingerDataObjectsCollection collection, Func<CheckRowStatus, bool> remove)
        {
            if (!Check(collection))
            {
                return;
            }
            // Walks backwards so a removal does not shift the indexes still to visit.
            for (int i = _rows.Count - 1; i >= 0; i--)
            {
                if (remove(_statuses[i]))
                {
                    _rows.RemoveAt(i);
                    _statuses.RemoveAt(i);
                    _matches.RemoveAt(i);
                }
            }
            // Fires even when nothing was removed; WasChecked stays true, as the remaining
            // statuses stay aligned.
            OnRowsCountChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Works out the row statuses against the collection; false, with OnError, when there is
        /// no collection or no key link.
        /// </summary>
        private bool Check(IGingerDataObjectsCollection collection)
        {
            if (collection == null)
            {
                RaiseError("Не задан список для сверки");
                return false;
            }
            if (!IsLinkMapped())
            {
                RaiseError("Не задана связь: выберите поле-ключ и разметьте колонку с его значениями");
                return false;
            }
            int keyColumn = GetColumnOf(_keyField);
            // Each key is read once into an array, because both the index and the missing-key pass
            // need it.
            int count = collection.Count;
            object[] collectionKeys = new object[count];
            _keyKind = KeyKind.Text;
            for (int i = 0; i < count; i++)
            {
                collectionKeys[i] = collection.GetValue(_keyField, i);
            }
            // The key kind rests on the first non-empty collection key alone: a number makes all
            // keys compare by number, a DateTime by moment, and anything else compares as text.
            object sample = collectionKeys.FirstOrDefault(k => !TextValueParser.IsEmpty(k));
            if (TextValueParser.IsNumber(sample))
            {
                _keyKind = KeyKind.Number;
            }
            else if (sample is DateTime)
            {
                _keyKind = KeyKind.Date;
            }
            // Maps a normalized key to the first collection row that has it; later duplicates are
            // ignored, so a list row matches the lowest index.
            Dictionary<string, int> index = new Dictionary<string, int>();
            for (int i = 0; i < count; i++)
            {
                string key = NormalizeKey(collectionKeys[i], _keyKind);
                if (key != null && !index.ContainsKey(key))
                {
                    index.Add(key, i);
                }
            }
            // The key column is excluded. With no other column mapped, every found row is green,
            // since All over nothing is true.
            KeyValuePair<int, DataField>[] valueColumns = _mapping.Where(m => !m.Value.Equals(_keyField)).ToArray();
            List<CheckRowStatus> statuses = new List<CheckRowStatus>(_rows.Count);
            List<int> matches = new List<int>(_rows.Count);
            HashSet<string> listKeys = new HashSet<string>();
            foreach (object[] row in _rows)
            {
                // Normalizing with the collection's kind lets list text such as "007" match a
                // typed collection key 7.
                string key = NormalizeKey(row[keyColumn], _keyKind);
                if (key == null)
                {
                    statuses.Add(CheckRowStatus.gray);
                    matches.Add(-1);
                    continue;
                }
                // Recorded before the lookup, so any key some list row holds drops out of the
                // missing keys.
                listKeys.Add(key);
                if (!index.TryGetValue(key, out int found))
                {
                    statuses.Add(CheckRowStatus.red);
                    matches.Add(-1);
                    continue;
                }
                // Compares with the found row's current values, read from the collection for each
                // list row.
                bool same = valueColumns.All(m => IsSameValue(m.Value, row[m.Key], collection.GetValue(m.Value, found)));
                statuses.Add(same ? CheckRowStatus.green : CheckRowStatus.yellow);
                matches.Add(found);
            }
            List<string> missing = new List<string>();
            HashSet<string> missingKeys = new HashSet<string>();
            for (int i = 0; i < count; i++)
            {
                string key = NormalizeKey(collectionKeys[i], _keyKind);
                // missingKeys removes duplicates by normalized key, so "abc" and "ABC" among text
                // keys are reported once, in the first form met.
                if (key != null && !listKeys.Contains(key) && missingKeys.Add(key))
                {
                    // The reported text is the raw key's ToString, not its normalized form.
                    missing.Add(collectionKeys[i].ToString());
                }
            }
            // Results are stored only after the whole pass, so an exception midway leaves the
            // previous results in place.
            _statuses = statuses;
            _matches = matches;
            _missingKeys = missing.ToArray();
            _checkedCollection = collection;
            SetChecked(true);
            return true;
        }

        /// <summary>
        /// The same value, or the list holds the text the field shows for the collection's value.
        /// </summary>
        private static bool IsSameValue(DataField df, object listValue, object collectionValue)
        {
            if (TextValueParser.ValuesEqual(listValue, collectionValue))
            {
                return true;
            }
            // Once ValuesEqual has failed, an empty side means different: an empty list cell never
            // matches the value 5.
            if (TextValueParser.IsEmpty(listValue) || TextValueParser.IsEmpty(collectionValue))
            {
                return false;
            }
            try
            {
                // Compares the text the field shows for the collection value with the list text,
                // ignoring case and outer spaces, so text copied from what the field shows still
                // matches.
                string display = Convert.ToString(df.GetDisplayValue(collectionValue), CultureInfo.CurrentCulture);
                return string.Equals(display?.Trim(), Convert.ToString(listValue, CultureInfo.CurrentCulture).Trim(), StringComparison.CurrentCultureIgnoreCase);
            }
            catch (Exception)
            {
                // Any failure while formatting counts as different rather than ending the check.
                return false;
            }
        }

        /// <summary>
        /// A key as comparable text: numbers by value, so "007" finds 7 among numeric keys,
        /// dates by moment, text without case and outer spaces; null for an empty key.
        /// </summary>
        private static string NormalizeKey(object value, KeyKind kind)
        {
            if (TextValueParser.IsEmpty(value))
            {
                return null;
            }
            if (kind == KeyKind.Number && TextValueParser.TryParseDecimal(value, out decimal d))
            {
                // G29 drops trailing zeros, so 7, 7.0 and 7.00 all give N7. The N, D and T
                // prefixes keep number, date and text keys from colliding.
                return "N" + d.ToString("G29", CultureInfo.InvariantCulture);
            }
            if (kind == KeyKind.Date && TextValueParser.TryParseDateTime(value, out DateTime dt))
            {
                // Precise to the second, so times differing only in milliseconds give one key.
                return "D" + dt.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            // Also reached when the kind is Number or Date but the value does not parse, so that
            // key can only match the same text.
            return "T" + Convert.ToString(value, CultureInfo.CurrentCulture).Trim().ToUpper(CultureInfo.CurrentCulture);
        }

        private int GetColumnOf(DataField df)
        {
            if (df == null)
            {
                return -1;
            }
            // Linear search in which the first equal field wins; since a field holds at most one
            // column, that column is its only one.
            foreach (KeyValuePair<int, DataField> m in _mapping)
            {
                if (m.Value.Equals(df))
                {
                    return m.Key;
                }
            }
            return -1;
        }

        private DataField FindFieldByName(string name)
        {
            if (_collection?.DataFields == null || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            name = name.Trim();
            foreach (DataField df in _collection.DataFields)
            {
                // Captions compare by culture and FieldNames ordinally, both ignoring case; the
                // first field in collection order that matches wins.
                if (df != null && (string.Equals(df.Caption, name, StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(df.FieldName, name, StringComparison.OrdinalIgnoreCase)))
                {
                    return df;
                }
            }
            return null;
        }

        private void ResetCheckResult()
        {
            _statuses = new List<CheckRowStatus>();
            _matches = new List<int>();
            _missingKeys = new string[0];
            _checkedCollection = null;
        }

        private void SetChecked(bool value)
        {
            // The event fires only when the flag actually changes, so repeated resets stay quiet.
            if (_wasChecked == value)
            {
                return;
            }
            _wasChecked = value;
            OnCheckStateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ReportFailed(int failed)
        {
            if (failed > 0)
            {
                RaiseError($"Не удалось записать значений: {failed}");
            }
        }

        private void RaiseError(string message)
        {
            // With no subscriber, the message is dropped.
            OnError?.Invoke(this, new StringEventArgs(message));
        }
    }
}
