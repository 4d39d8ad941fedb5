using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// Maps source columns of a pasted or loaded table (by column index) to a target data
    /// field. A text field may take several columns, joined by spaces; other fields take one.
    /// </summary>
    public class SourceMapper
    {
        private readonly List<int> _sourceIndexes = new List<int>();

        internal SourceMapper(SourceMappersCollection mappersCollection, DataField targetDataField)
        {
            MappersCollection = mappersCollection;
            TargetDataField = targetDataField ?? throw new ArgumentNullException(nameof(targetDataField));
            TargetType = GetTargetType(targetDataField);
        }

        public SourceMappersCollection MappersCollection { get; }

        public DataField TargetDataField { get; }

        /// <summary>
        /// The type values are converted to: the type of the field's column, or one worked out
        /// from its value type.
        /// </summary>
        public Type TargetType { get; }

        /// <summary>
        /// Asked when a column is added to a mapped mapper that could take several; a true Result
        /// replaces the mapped columns instead.
        /// </summary>
        public event EventHandler<BooleanEventArgs> CheckSingleOnly;

        /// <summary>
        /// Raised before a column is mapped here, so it can be taken from the other mappers.
        /// </summary>
        public event EventHandler<IntegerEventArgs> ClearOtherIndexes;

        public bool Single
        {
            get { return TargetType != typeof(string); }
        }

        public bool Mapped
        {
            get { return _sourceIndexes.Count > 0; }
        }

        /// <summary>
        /// The field's column takes no empty value and has no default.
        /// </summary>
        public bool Requied
        {
            get
            {
                DataColumn column = TargetDataField.Column;
                return column != null && !column.AllowDBNull && !column.AutoIncrement && column.DefaultValue is DBNull;
            }
        }

        public int[] SourceIndexes
        {
            get { return _sourceIndexes.ToArray(); }
        }

        public bool IsSource(int sourceIndex)
        {
            return _sourceIndexes.Contains(sourceIndex);
        }

        public void SetSourceIndex(int sourceIndex)
        {
            if (sourceIndex < 0 || IsSource(sourceIndex))
            {
                return;
            }
            ClearOtherIndexes?.Invoke(this, new IntegerEventArgs(sourceIndex));
            if (MappersCollection != null)
            {
                foreach (SourceMapper other in MappersCollection)
                {
                    if (other != this)
                    {
                        other.RemoveSourceIndex(sourceIndex);
                    }
                }
            }
            if (Mapped)
            {
                bool singleOnly = Single;
                if (!singleOnly && CheckSingleOnly != null)
                {
                    BooleanEventArgs e = new BooleanEventArgs(false);
                    CheckSingleOnly(this, e);
                    singleOnly = e.Result;
                }
                if (singleOnly)
                {
                    _sourceIndexes.Clear();
                }
            }
            _sourceIndexes.Add(sourceIndex);
        }

        public void RemoveSourceIndex(int sourceIndex)
        {
            _sourceIndexes.Remove(sourceIndex);
        }

        public void ClearSourceIndexes()
        {
            _sourceIndexes.Clear();
        }

        /// <summary>
        /// The value converted to the target type, DBNull for an empty value, or the value itself
        /// when it can't be converted.
        /// </summary>
        public object GetValidatedValue(object value)
        {
            return TryConvert(value, out object result) ? result : value;
        }

        /// <summary>
        /// The value converts to the target type, and is not empty for a required field.
        /// </summary>
        public bool IsValid(object value)
        {
            if (!TryConvert(value, out object result))
            {
                return false;
            }
            return !(result is DBNull) || !Requied;
        }

        /// <summary>
        /// The value of the mapped columns of the row, converted; false when a column's value
        /// doesn't convert.
        /// </summary>
        public bool TryGetValue(DataRow row, out object value)
        {
            value = DBNull.Value;
            int[] indexes = _sourceIndexes.Where(i => i < row.Table.Columns.Count).ToArray();
            if (indexes.Length == 0)
            {
                return true;
            }
            if (indexes.Length == 1 || Single)
            {
                return TryConvert(row[indexes[0]], out value);
            }
            StringBuilder sb = new StringBuilder();
            foreach (int index in indexes)
            {
                if (!TryConvert(row[index], out object part))
                {
                    return false;
                }
                if (!(part is DBNull))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(' ');
                    }
                    sb.Append(part);
                }
            }
            if (sb.Length > 0)
            {
                value = sb.ToString();
            }
            return true;
        }

        private bool TryConvert(object value, out object result)
        {
            if (!TextValueParser.TryConvert(value, TargetType, out result))
            {
                return false;
            }
            if (result is DateTime dt && TargetDataField.ValueType == GingerValueType.Date)
            {
                result = dt.Date;
            }
            return true;
        }

        public override string ToString()
        {
            return TargetDataField.Caption;
        }

        internal static Type GetTargetType(DataField df)
        {
            if (df.Column != null)
            {
                return df.Column.DataType;
            }
            GingerValueType vt = df.ValueType;
            if (vt == GingerValueType.Text)
            {
                return typeof(string);
            }
            if (vt == GingerValueType.Date || vt == GingerValueType.DateTime || vt == GingerValueType.Time)
            {
                return typeof(DateTime);
            }
            if (vt == GingerValueType.Decimal || vt == GingerValueType.Float)
            {
                return typeof(decimal);
            }
            if (vt == GingerValueType.Integral)
            {
                return typeof(int);
            }
            if (vt == GingerValueType.Boolean)
            {
                return typeof(bool);
            }
            return typeof(object);
        }
    }
}
