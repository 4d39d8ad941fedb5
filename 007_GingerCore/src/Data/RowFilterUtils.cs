using System;
using System.Globalization;
using System.Text;

namespace GingerCore.Data
{
    /// <summary>
    /// Names and literals written into DataView.RowFilter expressions.
    /// </summary>
    internal static class RowFilterUtils
    {
        /// <summary>
        /// [name] with "\" and "]" escaped by a backslash, as DataColumn.Expression requires.
        /// </summary>
        public static string Column(string name)
        {
            return "[" + name.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
        }

        /// <summary>
        /// The column as text, empty for DBNull, so LIKE works on any column type.
        /// </summary>
        public static string ColumnAsText(string name)
        {
            return "ISNULL(CONVERT(" + Column(name) + ", 'System.String'), '')";
        }

        public static string Text(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// A LIKE pattern: the wildcards * and % and the brackets of the value are put in
        /// brackets, so they match themselves; % is added on the open sides.
        /// </summary>
        public static string Like(string value, bool anyBefore, bool anyAfter)
        {
            StringBuilder sb = new StringBuilder();
            if (anyBefore)
            {
                sb.Append('%');
            }
            foreach (char c in value ?? string.Empty)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (anyAfter)
            {
                sb.Append('%');
            }
            return Text(sb.ToString());
        }

        public static string Number(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string Date(DateTime value)
        {
            return "#" + value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
        }

        /// <summary>
        /// A literal of the value's own type: numbers as they are, dates in #, booleans as
        /// true/false, anything else as quoted text.
        /// </summary>
        public static string Value(object value)
        {
            if (value == null || value is DBNull)
            {
                return "NULL";
            }
            if (value is bool b)
            {
                return b ? "true" : "false";
            }
            if (value is DateTime dt)
            {
                return Date(dt);
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return Text(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
