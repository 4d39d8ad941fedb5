/*
 * Computes one total (sum, average, minimum or maximum) of a column over the rows of a DataView
 * and formats it for display. Calculate walks the view's rows and stores the result in Value.
 * GetTotalString then formats Value, and ToString puts the operation name and the column caption
 * in front of it. Value keeps its result until the next Calculate call.
 */
using System;
using System.Data;
using System.Globalization;

namespace GingerCore.Data
{
    /// <summary>
    /// One total of a DataViewTotalCalculator: a column, an operation and the display format of
    /// the result.
    /// </summary>
    public class DataViewTotalItem
    {
        public DataViewTotalItem(DataColumn column, TotalType typeTotal, string format)
        {
            // Column is required because Calculate and ToString read its name and caption without
            // a null check.
            Column = column ?? throw new ArgumentNullException(nameof(column));
            TypeTotal = typeTotal;
            Format = format;
        }

        public DataColumn Column { get; }

        public TotalType TypeTotal { get; }

        public string Format { get; }

        /// <summary>
        /// The last calculated result; null before the first calculation or when no row has a
        /// value.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Sum and Avg take the numeric values of the column; Min and Max compare any values of
        /// one comparable type, such as dates or text. Empty values are skipped.
        /// </summary>
        internal void Calculate(DataView view)
        {
            // Value is cleared first, so an early return below leaves no result from an earlier
            // view.
            Value = null;
            if (view == null || view.Table == null)
            {
                return;
            }
            // The column is looked up by name in the view's own table rather than used directly,
            // so a column object from another table with the same name still works; an unknown
            // name leaves Value null.
            int columnIndex = view.Table.Columns.IndexOf(Column.ColumnName);
            if (columnIndex < 0)
            {
                return;
            }
            decimal sum = 0;
            int count = 0;
            IComparable best = null;
            foreach (DataRowView rowView in view)
            {
                // Deleted rows are treated as empty and skipped, so they count toward no total.
                object value = rowView.Row.RowState == DataRowState.Deleted ? null : rowView[columnIndex];
                if (value == null || value is DBNull)
                {
                    continue;
                }
                if (TypeTotal == TotalType.Sum || TypeTotal == TotalType.Avg)
                {
                    // Only boxed numeric types count; a text value such as "12" is skipped, not
                    // parsed.
                    if (!IsNumber(value))
                    {
                        continue;
                    }
                    // The sum is kept as decimal, and count grows only for values added, so the
                    // average divides by numeric rows only: 10, an empty value and 20 give sum 30
                    // and count 2, so Avg is 15.
                    sum += Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    count++;
                }
                else if (value is IComparable comparable)
                {
                    if (best == null)
                    {
                        best = comparable;
                    }
                    else if (best.GetType() == comparable.GetType())
                    {
                        // Values of a type other than the first non-empty one are ignored, so
                        // CompareTo only ever compares one type. For Max over 3, 7 and 5, best
                        // becomes 3, then 7, and 5 leaves it at 7.
                        int cmp = comparable.CompareTo(best);
                        if ((TypeTotal == TotalType.Min && cmp < 0) || (TypeTotal == TotalType.Max && cmp > 0))
                        {
                            best = comparable;
                        }
                    }
                }
            }
            switch (TypeTotal)
            {
                case TotalType.Sum:
                    // Sum is 0, not null, when no row holds a number.
                    Value = sum;
                    break;
                case TotalType.Avg:
                    // With no numeric row the average is null rather than a division by zero.
                    Value = count == 0 ? (object)null : sum / count;
                    break;
                case TotalType.Min:
                case TotalType.Max:
                    Value = best;
                    break;
            }
        }

        /// <summary>
        /// The result in Format; without a format an average gets two decimals and dates
        /// dd.MM.yyyy. Empty when there is no result.
        /// </summary>
        public string GetTotalString()
        {
            if (Value == null)
            {
                return string.Empty;
            }
            string format = Format;
            if (string.IsNullOrEmpty(format))
            {
                if (TypeTotal == TotalType.Avg)
                {
                    // An average of 15 shows as 15.00, with the decimal separator of the current
                    // culture.
                    format = "0.00";
                }
                else if (Value is DateTime)
                {
                    format = "dd.MM.yyyy";
                }
            }
            IFormattable formattable = Value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(format))
            {
                try
                {
                    return formattable.ToString(format, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    // A format that the value's type rejects falls back to the type's general
                    // format instead of throwing.
                    return formattable.ToString(null, CultureInfo.CurrentCulture);
                }
            }
            return Convert.ToString(Value, CultureInfo.CurrentCulture);
        }

        private string GetOperationName()
        {
            switch (TypeTotal)
            {
                case TotalType.Sum:
                    return "Сумма";
                case TotalType.Avg:
                    return "Среднее";
                case TotalType.Min:
                    return "Минимум";
                case TotalType.Max:
                    return "Максимум";
                default:
                    return string.Empty;
            }
        }

        public override string ToString()
        {
            return GetOperationName() + " " + Column.Caption + ": " + GetTotalString();
        }

        private static bool IsNumber(object value)
        {
            // Exact boxed types are checked, so Sum and Avg never try to convert text or other
            // objects.
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }
    }
}
