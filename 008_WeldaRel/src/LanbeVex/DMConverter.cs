using System;
using System.Globalization;

namespace LanbeVex
{
    /// <summary>
    /// Lenient conversions of cell and setting values: a value that cannot be converted gives the
    /// type's default instead of an exception.
    /// </summary>
    public static class DMConverter
    {
        /// <summary>
        /// Null, DBNull and blank strings are empty.
        /// </summary>
        public static bool ValueIsEmpty(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return true;
            }
            string text = value as string;
            return text != null && text.Trim().Length == 0;
        }

        /// <summary>
        /// Numbers are true when not zero; strings may also read "да", "yes" or "y".
        /// </summary>
        public static bool ConvertToBool(object value)
        {
            if (ValueIsEmpty(value))
            {
                return false;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            string text = value.ToString().Trim();
            bool result;
            if (bool.TryParse(text, out result))
            {
                return result;
            }
            double number;
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }
            string lower = text.ToLowerInvariant();
            return lower == "да" || lower == "yes" || lower == "y";
        }

        /// <summary>
        /// Strings are read in the current culture first, then in the invariant one. Anything
        /// else that does not convert gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertToDateTime(object value)
        {
            if (ValueIsEmpty(value))
            {
                return DateTime.MinValue;
            }
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            string text = value as string;
            if (text != null)
            {
                DateTime result;
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result)
                    || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    return result;
                }
                return DateTime.MinValue;
            }
            try
            {
                return Convert.ToDateTime(value, CultureInfo.CurrentCulture);
            }
            catch (InvalidCastException)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Text that is not a whole number gives 0.
        /// </summary>
        public static int ConvertToInt(string value)
        {
            int result;
            if (value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
    }
}
