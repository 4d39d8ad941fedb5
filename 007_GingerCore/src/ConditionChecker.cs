using System;
using System.Globalization;
using System.Xml.Linq;
using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// A condition on the value of one field and the colours of the cells it holds for: the
    /// field's own cell, or every cell of the row when WholeRow is set. A colour of -1 is not
    /// set and leaves the grid's colour.
    /// </summary>
    public class ConditionChecker
    {
        public const int NO_COLOR = -1;

        public string FieldName { get; set; } = string.Empty;

        public bool WholeRow { get; set; }

        public TokenMethod Method { get; set; } = TokenMethod.Equal;

        /// <summary>
        /// The value compared with, as typed by the user; it is read in the type of the field's
        /// value, so "5" compares as a number with a number and as text with text.
        /// </summary>
        public string Value { get; set; } = string.Empty;

        /// <summary>
        /// The upper bound for Between.
        /// </summary>
        public string ValueTo { get; set; } = string.Empty;

        public int BackColorValue { get; set; } = NO_COLOR;

        public int ForeColorValue { get; set; } = NO_COLOR;

        public StyleFont Style { get; set; } = StyleFont.None;

        public bool IsFor(string fieldName)
        {
            return WholeRow || string.Equals(FieldName, fieldName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Text methods compare without case; an empty value satisfies only IsEmpty and NotEqual.
        /// </summary>
        public bool Check(object value)
        {
            bool empty = TextValueParser.IsEmpty(value);
            switch (Method)
            {
                case TokenMethod.IsEmpty:
                    return empty;
                case TokenMethod.NotEmpty:
                    return !empty;
            }
            if (empty)
            {
                return Method == TokenMethod.NotEqual || Method == TokenMethod.NotContains;
            }
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
            switch (Method)
            {
                case TokenMethod.Contains:
                    return ci.IndexOf(text, Value ?? string.Empty, CompareOptions.IgnoreCase) >= 0;
                case TokenMethod.NotContains:
                    return ci.IndexOf(text, Value ?? string.Empty, CompareOptions.IgnoreCase) < 0;
                case TokenMethod.StartsWith:
                    return ci.IsPrefix(text.Trim(), Value ?? string.Empty, CompareOptions.IgnoreCase);
                case TokenMethod.EndsWith:
                    return ci.IsSuffix(text.Trim(), Value ?? string.Empty, CompareOptions.IgnoreCase);
                case TokenMethod.Equal:
                    return TextValueParser.ValuesEqual(Value, value);
                case TokenMethod.NotEqual:
                    return !TextValueParser.ValuesEqual(Value, value);
                case TokenMethod.Between:
                    return CompareTo(value, Value, out int low) && low >= 0
                        && CompareTo(value, ValueTo, out int high) && high <= 0;
            }
            if (!CompareTo(value, Value, out int cmp))
            {
                return false;
            }
            switch (Method)
            {
                case TokenMethod.Greater:
                    return cmp > 0;
                case TokenMethod.GreaterOrEqual:
                    return cmp >= 0;
                case TokenMethod.Less:
                    return cmp < 0;
                case TokenMethod.LessOrEqual:
                    return cmp <= 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Orders the field's value against a bound typed by the user.
        /// </summary>
        private static bool CompareTo(object value, string bound, out int result)
        {
            result = 0;
            if (TextValueParser.IsEmpty(bound) || !TextValueParser.Compare(bound, value, out int cmp))
            {
                return false;
            }
            result = -cmp;
            return true;
        }

        internal XElement Serialize()
        {
            return new XElement("Condition",
                new XAttribute("Field", FieldName ?? string.Empty),
                new XAttribute("WholeRow", WholeRow),
                new XAttribute("Method", Method.ToString()),
                new XAttribute("Value", Value ?? string.Empty),
                new XAttribute("ValueTo", ValueTo ?? string.Empty),
                new XAttribute("BackColor", BackColorValue),
                new XAttribute("ForeColor", ForeColorValue),
                new XAttribute("Style", Style.ToString()));
        }

        internal static ConditionChecker Deserialize(XElement e)
        {
            ConditionChecker checker = new ConditionChecker();
            checker.FieldName = (string)e.Attribute("Field") ?? string.Empty;
            checker.WholeRow = (bool?)e.Attribute("WholeRow") ?? false;
            if (Enum.TryParse((string)e.Attribute("Method"), out TokenMethod method))
            {
                checker.Method = method;
            }
            checker.Value = (string)e.Attribute("Value") ?? string.Empty;
            checker.ValueTo = (string)e.Attribute("ValueTo") ?? string.Empty;
            checker.BackColorValue = (int?)e.Attribute("BackColor") ?? NO_COLOR;
            checker.ForeColorValue = (int?)e.Attribute("ForeColor") ?? NO_COLOR;
            if (Enum.TryParse((string)e.Attribute("Style"), out StyleFont style))
            {
                checker.Style = style;
            }
            return checker;
        }

        /// <summary>
        /// The default colours with this condition's colours and style laid over them.
        /// </summary>
        public ColorsValue ApplyTo(ColorsValue defaultColors)
        {
            ColorsValue result = new ColorsValue();
            result.ForeColorValue = ForeColorValue != NO_COLOR || defaultColors == null ? ForeColorValue : defaultColors.ForeColorValue;
            result.BackColorValue = BackColorValue != NO_COLOR || defaultColors == null ? BackColorValue : defaultColors.BackColorValue;
            result.Style = Style;
            return result;
        }
    }
}
