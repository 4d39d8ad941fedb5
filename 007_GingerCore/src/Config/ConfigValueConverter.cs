/*
 * Converts configuration values between objects and text, and between column types and property
 * types. ToText writes strings unchanged, types by assembly-qualified name, enums by field name
 * and formattable values in the current culture. FromText reverses this for a target type, trying
 * the current culture and then the invariant culture for fractional numbers and dates.
 * ConvertValue and ToColumnValue route through both methods. A failed parse falls back to
 * DefaultOf rather than throwing.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// Turns configuration values into text and back. Text follows the current culture, as the
    /// editors write it; numbers in the invariant form are read too. Enums are written by name
    /// and read by name or number.
    /// </summary>
    internal static class ConfigValueConverter
    {
        public static string ToText(object value)
        {
            // DBNull from a data row is treated like null.
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is Type)
            {
                // The assembly-qualified name is read back through ConfigTypeResolver in FromText.
                return ((Type)value).AssemblyQualifiedName;
            }
            if (value is Enum)
            {
                return EnumName(value);
            }
            if (value is IFormattable)
            {
                // 1.5 under a culture with a comma separator is written "1,5", which FromText
                // reads back in that same culture first.
                return ((IFormattable)value).ToString(null, CultureInfo.CurrentCulture);
            }
            return value.ToString();
        }

        public static object FromText(string text, Type type)
        {
            // int? is handled as int. String and object targets get the text unchanged, even when
            // it is null or blank.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(string) || target == typeof(object))
            {
                return text;
            }
            // DefaultOf gets the original type, so blank text gives 0 for int but null for int?.
            if (string.IsNullOrWhiteSpace(text))
            {
                return DefaultOf(type);
            }
            text = text.Trim();
            try
            {
                if (target.IsEnum)
                {
                    // Matching is case-insensitive, and Enum.Parse also accepts a numeric string
                    // such as "2", even one that no member has.
                    return Enum.Parse(target, text, true);
                }
                if (target == typeof(bool))
                {
                    if (bool.TryParse(text, out bool b))
                    {
                        return b;
                    }
                    // Text that bool.TryParse rejects counts as true only when it is exactly "1";
                    // "0", "yes" and anything else give false.
                    return text == "1";
                }
                if (target == typeof(Type))
                {
                    return ConfigTypeResolver.Resolve(text);
                }
                if (target == typeof(double) || target == typeof(float) || target == typeof(decimal))
                {
                    // Double and float values are parsed as decimal, so "1e30", which is beyond
                    // decimal's range, fails both cultures and yields the default 0.
                    if (!decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal d) &&
                        !decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    {
                        return DefaultOf(type);
                    }
                    // The parsed decimal is converted to the target, so a float can round.
                    return Convert.ChangeType(d, target, CultureInfo.InvariantCulture);
                }
                if (target == typeof(DateTime))
                {
                    // The current culture is tried first, so an ambiguous date such as "03/04"
                    // follows the user's format.
                    if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dt) ||
                        DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        return dt;
                    }
                    return DefaultOf(type);
                }
                // Other targets such as int parse with the invariant culture only; "1,5" or an
                // out-of-range value throws and is caught below.
                return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }
            catch
            {
                // A parse or conversion error gives 0 or null, the same default as blank text.
                return DefaultOf(type);
            }
        }

        /// <summary>
        /// Converts a value read from a row, a context or an editor to the type of a property.
        /// </summary>
        public static object ConvertValue(object value, Type type)
        {
            // Null becomes the type's default: 0 for int, null for int? or string.
            if (value == null || value == DBNull.Value)
            {
                return DefaultOf(type);
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            // A value already of the target type is returned as is.
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string)
            {
                return FromText((string)value, type);
            }
            // Non-string values bound for a string go through ToText, so enums become names.
            if (target == typeof(string))
            {
                return ToText(value);
            }
            try
            {
                if (target.IsEnum)
                {
                    // A number becomes the enum member with that value; a failed conversion is
                    // caught below.
                    return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                }
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Retries through text; if that parse fails too, FromText returns the default.
                return FromText(ToText(value), type);
            }
        }

        /// <summary>
        /// The value a column of the given type holds for a property value.
        /// </summary>
        public static object ToColumnValue(object value, Type columnType)
        {
            if (value == null)
            {
                // Null is stored as DBNull in the column.
                return DBNull.Value;
            }
            if (columnType == typeof(string))
            {
                return ToText(value);
            }
            if (value is Enum)
            {
                // An enum member with value 3 stores 3 in a non-string column, while a string
                // column already got its name above.
                value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            object converted = ConvertValue(value, columnType);
            // ConvertValue gives null for reference-type defaults, which the column needs as
            // DBNull.
            return converted ?? DBNull.Value;
        }

        /// <summary>
        /// The first declared name of an enum value: an enum with aliases gives its main
        /// spelling, not whichever alias the runtime picks.
        /// </summary>
        public static string EnumName(object value)
        {
            Type type = value.GetType();
            // Returns the name of the first public static field whose value equals this one; a
            // combined flags value that matches no field falls back to ToString.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Equals(field.GetValue(null), value))
                {
                    return field.Name;
                }
            }
            return value.ToString();
        }

        public static object DefaultOf(Type type)
        {
            // Nullable types are excluded, so int gives 0 while int? and every reference type give
            // null.
            if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        public static bool IsInteger(Type type)
        {
            // Nullable integers count too; char, float, double and decimal do not.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return target == typeof(int) || target == typeof(long) || target == typeof(short) || target == typeof(byte)
                || target == typeof(uint) || target == typeof(ulong) || target == typeof(ushort) || target == typeof(sbyte);
        }
    }
}
