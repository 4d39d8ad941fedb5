/*
 * Normalizes key values so that numbers of any CLR numeric type compare as decimals. AreEqual and
 * Compare both normalize first, then fall back to case-insensitive current-culture text when the
 * two values differ in type.
 */
using System;

namespace GingerCore
{
    /// <summary>
    /// Compares key values across the types sources give them: 5, 5L and 5.0m are one key, and
    /// DBNull is null.
    /// </summary>
    internal static class DataKey
    {
        public static object Normalize(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Decimal:
                    return Convert.ToDecimal(value);
                case TypeCode.Single:
                case TypeCode.Double:
                    // Single and double become decimal only within decimal's range: 5.0 gives 5m,
                    // which equals the 5m from an int 5. NaN and infinities fail both range tests
                    // and stay double.
                    double d = Convert.ToDouble(value);
                    if (d >= (double)decimal.MinValue && d <= (double)decimal.MaxValue)
                    {
                        return Convert.ToDecimal(d);
                    }
                    return d;
                default:
                    return value;
            }
        }

        public static bool AreEqual(object a, object b)
        {
            object x = Normalize(a);
            object y = Normalize(b);
            if (x == null || y == null)
            {
                return x == null && y == null;
            }
            if (x.Equals(y))
            {
                return true;
            }
            // Different normalized types are matched by text: the string "5" and the int 5 (now
            // 5m) both print "5" and so are equal.
            if (x.GetType() != y.GetType())
            {
                return string.Equals(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Orders nulls first, numbers by value and anything else by its text.
        /// </summary>
        public static int Compare(object a, object b)
        {
            object x = Normalize(a);
            object y = Normalize(b);
            if (x == null || y == null)
            {
                // Null is less than any value: null against 5 gives 0 - 1 = -1, and two nulls give
                // 0.
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }
            if (x.GetType() == y.GetType() && x is IComparable)
            {
                return ((IComparable)x).CompareTo(y);
            }
            // Mixed types are ordered by text, so 10 against the string "9" compares "10" with "9"
            // and comes first.
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
