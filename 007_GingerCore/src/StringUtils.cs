using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GingerCore
{
    public static class StringUtils
    {
        /// <summary>
        /// Joins the items with the separator, with a space after each separator when asked:
        /// ("a", "b") with "," and a space gives "a, b".
        /// </summary>
        public static string ArrayToString(string[] items, string separator, bool spaceAfterSeparator)
        {
            if (items == null || items.Length == 0)
            {
                return string.Empty;
            }
            string glue = spaceAfterSeparator ? separator + " " : separator;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(glue);
                }
                sb.Append(items[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Matches the whole text against a pattern where * stands for any run of characters
        /// and ? for one character; case is ignored. "1_0_3_4" matches "*_*_*_*".
        /// </summary>
        public static bool IsMatch(string text, string pattern)
        {
            if (text == null || pattern == null)
            {
                return false;
            }
            string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// string.Contains with a comparison, which net48 lacks.
        /// </summary>
        public static bool Contains(this string text, string value, StringComparison comparison)
        {
            if (text == null || value == null)
            {
                return false;
            }
            return text.IndexOf(value, comparison) >= 0;
        }
    }
}
