/*
 * The readers unwrap a compound item through KeyOf and send null and DBNull to the caller's
 * default. Numeric text is cleaned by CleanNumber and parsed by TryParseDecimal. Other values
 * mostly go through Convert in the invariant culture, and a failing conversion is caught and gives
 * the default. The int and float readers read through the long and double ones and range-check the
 * result. TryConvert reuses the readers for a runtime type and reports failure as false rather
 * than a default.
 */
using System;
using System.Globalization;

namespace GingerCore
{
    /// <summary>
    /// Reads values of unknown type (cells, context values, scalar results) as a given type.
    /// Null and DBNull give the default; a compound item is read by its key. Every method is
    /// also an extension on object: ValueUtils.ValueAsInteger(v, 0) is v.ValueAsInteger()
    /// (ValueAsInteger's extension form is in ValueUtilsExtensions, so that files importing
    /// ValueUtils statically can call it unqualified).
    /// </summary>
    public static class ValueUtils
    {
        public static bool IsNullOrDBNull(this object value)
        {
            // KeyOf is not applied here, so a compound item whose key is null is not null, and
            // neither is an empty string.
            return value == null || value is DBNull;
        }

        public static bool IsNullOrEmpty(this object value)
        {
            // Unlike IsNullOrDBNull, this looks through a compound item: a null or empty key
            // counts as empty. Nothing is trimmed, so " " is not empty.
            return IsNullOrDBNull(value) || ValueToString(value).Length == 0;
        }

        public static int ValueAsInteger(object value, int defaultValue = 0)
        {
            // Reading through the long reader keeps its parsing and rounding, so "12,7" gives 13.
            // A value past the int range, such as "3000000000", gives the default rather than a
            // wrapped number.
            long result = ValueAsLong(value, defaultValue);
            if (result > int.MaxValue || result < int.MinValue)
            {
                return defaultValue;
            }
            return (int)result;
        }

        /// <summary>
        /// Reads the value as an integer; false (and 0) when it is empty or not a whole number
        /// that fits an int.
        /// </summary>
        public static bool TryObjectToInt(this object value, out int result)
        {
            result = 0;
            value = KeyOf(value);
            // Booleans are refused here, although ValueAsLong reads them as 1 and 0.
            if (IsNullOrDBNull(value) || value is bool)
            {
                return false;
            }
            decimal number;
            if (value is string)
            {
                // Text is parsed as a decimal, so "12,0" can pass the whole-number test below
                // while "12,5" fails it.
                if (!TryParseDecimal(CleanNumber((string)value), out number))
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    // Convert throws for types with no decimal form, such as DateTime, and for a
                    // double that is NaN or too large for decimal; each gives false.
                    number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return false;
                }
            }
            // Fractions and values past the int range are refused, so the cast below never rounds
            // or wraps.
            if (number != decimal.Truncate(number) || number > int.MaxValue || number < int.MinValue)
            {
                return false;
            }
            result = (int)number;
            return true;
        }

        public static long ValueAsLong(this object value, long defaultValue = 0)
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return defaultValue;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is string)
            {
                string text = CleanNumber((string)value);
                // Whole-number text is taken as is; only text that fails here, such as "12,7" or
                // "1e3", reaches the decimal path.
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parsed))
                {
                    return parsed;
                }
                if (TryParseDecimal(text, out decimal number) && number <= long.MaxValue && number >= long.MinValue)
                {
                    // Math.Round on a decimal rounds halves to even, so "2,5" gives 2 and "3,5"
                    // gives 4. The range test keeps the cast in range.
                    return (long)Math.Round(number);
                }
                return defaultValue;
            }
            try
            {
                // Convert.ToInt64 also rounds a double or decimal half to even. It throws on
                // overflow or on a type it cannot read, and the catch gives the default.
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static decimal ValueAsDecimal(this object value, decimal defaultValue = 0)
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return defaultValue;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is string)
            {
                return TryParseDecimal(CleanNumber((string)value), out decimal parsed) ? parsed : defaultValue;
            }
            try
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static double ValueAsDouble(this object value, double defaultValue = 0)
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return defaultValue;
            }
            if (value is string)
            {
                // Text is read through decimal, so decimal's range applies before the cast:
                // "1e300" fails to parse and gives the default.
                return TryParseDecimal(CleanNumber((string)value), out decimal parsed) ? (double)parsed : defaultValue;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static float ValueAsFloat(this object value, float defaultValue = 0)
        {
            double result = ValueAsDouble(value, defaultValue);
            // A double beyond float's range, infinity included, gives the default instead of
            // becoming infinity in the cast.
            if (result > float.MaxValue || result < float.MinValue)
            {
                return defaultValue;
            }
            return (float)result;
        }

        /// <summary>
        /// Text is read in the current culture first, then invariantly; a number is an OLE
        /// date as Excel stores it.
        /// </summary>
        public static DateTime ValueAsDateTime(this object value, DateTime defaultValue = default(DateTime))
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return defaultValue;
            }
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            if (value is DateTimeOffset)
            {
                // The offset is dropped: the clock time is kept as is, not converted to local or
                // UTC time.
                return ((DateTimeOffset)value).DateTime;
            }
            if (value is string)
            {
                string text = ((string)value).Trim();
                // The current culture is tried first, so day-month order follows the user's
                // settings. The invariant culture then reads text the current culture refuses.
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime parsed))
                {
                    return parsed;
                }
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
                {
                    return parsed;
                }
                return defaultValue;
            }
            // Only floating and decimal numbers are read as OLE dates. An int or long falls
            // through to the default, and FromOADate throws for a number out of range.
            if (value is double || value is float || value is decimal)
            {
                try
                {
                    return DateTime.FromOADate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                }
                catch
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Numbers are true when not zero; text is read as true/false, да/нет, yes/no or 1/0.
        /// </summary>
        public static bool ValueAsBool(this object value, bool defaultValue = false)
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return defaultValue;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is string)
            {
                // Case and outer spaces are ignored, so " Yes " is true. Any other text, including
                // "2", gives the default.
                switch (((string)value).Trim().ToLowerInvariant())
                {
                    case "true":
                    case "да":
                    case "д":
                    case "yes":
                    case "y":
                    case "1":
                        return true;
                    case "false":
                    case "нет":
                    case "н":
                    case "no":
                    case "n":
                    case "0":
                        return false;
                    default:
                        return defaultValue;
                }
            }
            // Numbers of any kind are compared with zero through decimal. DateTime and char are
            // left to the default, and a NaN double also gives the default because Convert throws.
            if (value is IConvertible && !(value is DateTime) && !(value is char))
            {
                try
                {
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
                }
                catch
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }

        public static string ValueAsString(this object value, string defaultValue = "")
        {
            // Only null and DBNull, including as a compound item's key, give the default; an empty
            // string comes back empty.
            if (IsNullOrDBNull(KeyOf(value)))
            {
                return defaultValue;
            }
            return ValueToString(value);
        }

        /// <summary>
        /// Null and DBNull give an empty string; a compound item gives its key's text.
        /// </summary>
        public static string ValueToString(this object value)
        {
            value = KeyOf(value);
            if (IsNullOrDBNull(value))
            {
                return string.Empty;
            }
            return value.ToString();
        }

        public static string ValueToString(this object value, string format)
        {
            value = KeyOf(value);
            // Only values that take a format, such as numbers and dates, use it, in the current
            // culture. A format the type refuses throws FormatException, and the plain text is
            // returned instead.
            if (!string.IsNullOrEmpty(format) && value is IFormattable)
            {
                try
                {
                    return ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                }
            }
            return ValueToString(value);
        }

        /// <summary>
        /// Converts a value to the type: numbers, dates and booleans by the rules above, enums
        /// from their name or number, anything else through Convert. Null and DBNull give null
        /// (the type's default for value types).
        /// </summary>
        internal static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            value = KeyOf(value);
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (IsNullOrDBNull(value))
            {
                // A plain value type gets its zero value, such as 0 for int. For a nullable or
                // reference type the result stays null. Both count as success.
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                {
                    result = Activator.CreateInstance(type);
                }
                return true;
            }
            // A value already of the target type is passed through unchanged.
            if (target.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                if (target == typeof(string))
                {
                    result = ValueToString(value);
                }
                else if (target.IsEnum)
                {
                    if (value is string)
                    {
                        // Names match without regard to case, and Enum.Parse also accepts numeric
                        // text such as "2". An unknown name throws, and the catch returns false.
                        result = Enum.Parse(target, ((string)value).Trim(), true);
                    }
                    else
                    {
                        result = Enum.ToObject(target, ValueAsLong(value));
                    }
                }
                else if (target == typeof(bool))
                {
                    // The two defaults tell a real false from unreadable text. "no" gives false
                    // both times and converts to false. "maybe" gives false, then true, so parsed
                    // stays null and the call fails.
                    object parsed = ValueAsBool(value, false) ? (object)true : (ValueAsBool(value, true) ? null : (object)false);
                    if (parsed == null)
                    {
                        return false;
                    }
                    result = parsed;
                }
                else if (target == typeof(DateTime))
                {
                    DateTime date = ValueAsDateTime(value, DateTime.MinValue);
                    // The same two-default test: only a value that returns each default unchanged
                    // is unreadable, so text that truly parses to MinValue still converts.
                    if (date == DateTime.MinValue && ValueAsDateTime(value, DateTime.MaxValue) == DateTime.MaxValue)
                    {
                        return false;
                    }
                    result = date;
                }
                else if (value is string && (target == typeof(int) || target == typeof(long) || target == typeof(short) || target == typeof(byte)
                    || target == typeof(decimal) || target == typeof(double) || target == typeof(float)))
                {
                    // TryParseDecimal lets text such as "1 234,5" be read. Convert.ChangeType then
                    // rounds for integer types, so 2.5 to int gives 2, and it throws on overflow,
                    // which the catch turns into false.
                    if (!TryParseDecimal(CleanNumber((string)value), out decimal number))
                    {
                        return false;
                    }
                    result = Convert.ChangeType(number, target, CultureInfo.InvariantCulture);
                }
                else if (target == typeof(Guid))
                {
                    result = value is string ? new Guid((string)value) : value;
                }
                else
                {
                    // Any other case, such as one number type into another, uses Convert in the
                    // invariant culture. A pair Convert cannot handle throws, and the catch
                    // returns false.
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        private static object KeyOf(object value)
        {
            // Only one level is unwrapped: a key that is itself a CompaundItem is returned as is.
            CompaundItem item = value as CompaundItem;
            if (item != null)
            {
                return item.Key;
            }
            return value;
        }

        private static string CleanNumber(string text)
        {
            // Trims the text, then removes ordinary and no-break spaces anywhere, such as the
            // group separators in "1 234".
            return text.Trim().Replace(" ", string.Empty).Replace("\u00A0", string.Empty);
        }

        /// <summary>
        /// Accepts both a comma and a point as the decimal separator.
        /// </summary>
        private static bool TryParseDecimal(string text, out decimal value)
        {
            string invariant = text;
            // A comma is read as the decimal point only when there is no point. "1,5" becomes
            // "1.5", but "1,234" likewise becomes 1.234, not 1234.
            if (invariant.IndexOf(',') >= 0 && invariant.IndexOf('.') < 0)
            {
                invariant = invariant.Replace(',', '.');
            }
            // NumberStyles.Float allows a sign, an exponent and outer whitespace but no group
            // separators, so "1e3" gives 1000 while "1,234.5" fails here.
            if (decimal.TryParse(invariant, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }
            // The unaltered text is retried in the current culture with group separators allowed.
            // Under a culture that uses a point for decimals, "1,234.5" gives 1234.5.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
        }
    }
}
