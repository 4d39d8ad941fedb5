/*
 * Turns loosely typed cell or input values into decimals, dates, booleans and other target types,
 * and compares them. Each parser first rejects empty input through IsEmpty. It then converts
 * values that already have a type directly, and only after that falls back to reading text.
 * TryConvert picks a parser by the target type, while Compare picks one by the kind of the sample
 * and converts the other side to match. ValuesEqual wraps Compare with the rule for empty values,
 * and no state is kept besides the cached Russian culture.
 */
using System;
using System.Globalization;

namespace GingerCore
{
    /// <summary>
    /// Reads typed values from text typed or pasted by users: numbers with spaces between
    /// thousands and a comma or a point before the decimals, dates in Russian or invariant form
    /// or as Excel day numbers, and yes/no words.
    /// </summary>
    internal static class TextValueParser
    {
        /// <summary>
        /// Cached culture that is tried first when reading date text, so day-first forms such as
        /// dd.MM.yyyy win over the invariant month-first reading.
        /// </summary>
        private static readonly CultureInfo _russian = CultureInfo.GetCultureInfo("ru-RU");

        public static bool IsEmpty(object value)
        {
            // Whitespace-only strings count as empty along with null and DBNull, so every parser
            // and ValuesEqual treat "  " like a missing value.
            return value == null || value is DBNull || (value is string s && s.Trim().Length == 0);
        }

        public static bool IsNumber(object value)
        {
            // Only boxed numeric primitives and decimal match; bool, char and numeric text do not,
            // so text still goes through the parsing paths.
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }

        public static bool IsNumericType(Type type)
        {
            // Unwraps Nullable so that int? counts as numeric like int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
                || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong)
                || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        /// <summary>
        /// "1 234,50", "1234.5" and "1,234.50" all give 1234.5: when both a comma and a point
        /// occur, the last one separates the decimals.
        /// </summary>
        public static bool TryParseDecimal(object value, out decimal result)
        {
            result = 0;
            if (IsEmpty(value))
            {
                return false;
            }
            if (IsNumber(value))
            {
                try
                {
                    // Boxed numbers skip text parsing; a double beyond decimal's range, or NaN,
                    // throws OverflowException and gives false.
                    result = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            // Rejected here so that their text form is never parsed as a number.
            if (value is bool || value is DateTime)
            {
                return false;
            }
            // Strips spaces, no-break spaces, narrow no-break spaces and apostrophes used as
            // thousands separators: "1 234,50" becomes "1234,50".
            string text = Convert.ToString(value, CultureInfo.InvariantCulture)
                .Replace(" ", string.Empty)
                .Replace("\u00A0", string.Empty)
                .Replace("\u202F", string.Empty)
                .Replace("'", string.Empty);
            int comma = text.LastIndexOf(',');
            int point = text.LastIndexOf('.');
            // With both marks, the later one is the decimal mark and the other is dropped. In
            // "1.234,50" the comma at 5 comes after the point at 1, so the points go and the comma
            // becomes a point, giving "1234.50".
            if (comma >= 0 && point >= 0)
            {
                text = comma > point
                    ? text.Replace(".", string.Empty).Replace(',', '.')
                    : text.Replace(",", string.Empty);
            }
            else if (comma >= 0)
            {
                // A lone comma is taken as the decimal mark: "12,5" becomes "12.5".
                text = text.Replace(',', '.');
            }
            // Invariant rules now see a point as the decimal mark; AllowExponent also accepts
            // forms such as "1.5e3" (1500).
            return decimal.TryParse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// A number is taken as an Excel (OLE Automation) day number.
        /// </summary>
        public static bool TryParseDateTime(object value, out DateTime result)
        {
            result = DateTime.MinValue;
            if (IsEmpty(value))
            {
                return false;
            }
            if (value is DateTime dt)
            {
                result = dt;
                return true;
            }
            if (IsNumber(value))
            {
                try
                {
                    // The whole part counts days from the OLE Automation base day and the fraction
                    // is the time of day; values outside the range FromOADate accepts throw
                    // ArgumentException and give false.
                    result = DateTime.FromOADate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    return true;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            // Russian rules are tried first, then invariant ones; both allow extra white space
            // inside the text.
            return DateTime.TryParse(text, _russian, DateTimeStyles.AllowWhiteSpaces, out result)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result);
        }

        public static bool TryParseBoolean(object value, out bool result)
        {
            result = false;
            if (IsEmpty(value))
            {
                return false;
            }
            if (value is bool b)
            {
                result = b;
                return true;
            }
            if (IsNumber(value))
            {
                // Any nonzero number is true, so 2 and -0.5 give true and 0 gives false.
                result = Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
                return true;
            }
            // Text is trimmed and lowered with invariant rules, which also lower Cyrillic, so "ДА"
            // and " Yes " match; anything not listed fails with result false.
            switch (Convert.ToString(value, CultureInfo.InvariantCulture).Trim().ToLowerInvariant())
            {
                case "1":
                case "+":
                case "true":
                case "yes":
                case "y":
                case "да":
                case "д":
                case "истина":
                    result = true;
                    return true;
                case "0":
                case "-":
                case "false":
                case "no":
                case "n":
                case "нет":
                case "н":
                case "ложь":
                    result = false;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value as the type; an empty value gives DBNull and succeeds.
        /// </summary>
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = DBNull.Value;
            if (IsEmpty(value))
            {
                return true;
            }
            // Nullable targets are handled as their underlying type, so int? takes the numeric
            // path.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object) || type.IsInstanceOfType(value))
            {
                // Values already of the target type are returned as they are, except that strings
                // are trimmed.
                result = value is string s ? s.Trim() : value;
                return true;
            }
            if (type == typeof(string))
            {
                // Non-string values become text with the current culture, unlike the parsers,
                // which read text with invariant rules.
                result = Convert.ToString(value, CultureInfo.CurrentCulture).Trim();
                return true;
            }
            if (IsNumericType(type))
            {
                if (!TryParseDecimal(value, out decimal d))
                {
                    return false;
                }
                try
                {
                    // ChangeType runs before the fraction check so that a value too big for the
                    // type, such as 300 for byte, fails through OverflowException.
                    result = Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    return false;
                }
                // Integer targets refuse fractions instead of keeping ChangeType's rounded result:
                // "2,5" for int fails, while "3,0" gives 3.
                if (type != typeof(decimal) && type != typeof(double) && type != typeof(float) && decimal.Truncate(d) != d)
                {
                    return false;
                }
                return true;
            }
            if (type == typeof(DateTime))
            {
                if (!TryParseDateTime(value, out DateTime dt))
                {
                    return false;
                }
                result = dt;
                return true;
            }
            if (type == typeof(TimeSpan))
            {
                // A DateTime gives its time of day; text must be in a TimeSpan form such as
                // "1:30:00".
                if (value is DateTime time)
                {
                    result = time.TimeOfDay;
                    return true;
                }
                if (TimeSpan.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture, out TimeSpan ts))
                {
                    result = ts;
                    return true;
                }
                return false;
            }
            if (type == typeof(bool))
            {
                if (!TryParseBoolean(value, out bool b))
                {
                    return false;
                }
                result = b;
                return true;
            }
            if (type == typeof(Guid))
            {
                if (!Guid.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), out Guid g))
                {
                    return false;
                }
                result = g;
                return true;
            }
            // Any other type goes through Convert.ChangeType with the current culture; only cast,
            // format and overflow failures become false, and other exceptions still propagate.
            try
            {
                result = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares two values by the type of the second: numbers as numbers, dates as dates
        /// (as days when the first has no time), yes/no as booleans, anything else as text
        /// without case. Two empty values are equal.
        /// </summary>
        public static bool ValuesEqual(object value, object sample)
        {
            bool valueEmpty = IsEmpty(value);
            bool sampleEmpty = IsEmpty(sample);
            if (valueEmpty || sampleEmpty)
            {
                // One empty side never matches a filled one; two empty sides match, even null
                // against a blank string.
                return valueEmpty && sampleEmpty;
            }
            // A failed conversion counts as not equal.
            return Compare(value, sample, out int cmp) && cmp == 0;
        }

        /// <summary>
        /// Orders the first value against the second, converting the first to the second's kind;
        /// false when that is not possible.
        /// </summary>
        public static bool Compare(object value, object sample, out int result)
        {
            result = 0;
            // The sample's kind decides how both sides are read, so a number sample makes "1 000"
            // equal to 1000.
            if (IsNumber(sample))
            {
                if (!TryParseDecimal(value, out decimal a) || !TryParseDecimal(sample, out decimal b))
                {
                    return false;
                }
                result = a.CompareTo(b);
                return true;
            }
            if (sample is DateTime sampleDate)
            {
                if (!TryParseDateTime(value, out DateTime a))
                {
                    return false;
                }
                // Text holding only a date compares by day, so a date typed without a time matches
                // any moment of that day in the sample; an actual DateTime value compares exactly.
                if (!(value is DateTime) && a.TimeOfDay == TimeSpan.Zero)
                {
                    result = a.Date.CompareTo(sampleDate.Date);
                }
                else
                {
                    result = a.CompareTo(sampleDate);
                }
                return true;
            }
            if (sample is bool sampleBool)
            {
                if (!TryParseBoolean(value, out bool a))
                {
                    return false;
                }
                // Booleans order false before true.
                result = a.CompareTo(sampleBool);
                return true;
            }
            // This fallback always succeeds: both sides become trimmed current-culture text
            // compared without case.
            string textA = Convert.ToString(value, CultureInfo.CurrentCulture).Trim();
            string textB = Convert.ToString(sample, CultureInfo.CurrentCulture).Trim();
            result = string.Compare(textA, textB, StringComparison.CurrentCultureIgnoreCase);
            return true;
        }
    }
}
