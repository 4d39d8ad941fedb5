/*
 * Turns a numeric condition on one field into filter expression text, a display string and XML.
 * GetFilterString picks the comparison from Method and the decimal Value, plus ValueTo for
 * Between. Display text uses the current culture. WriteValues and ReadValues use the invariant
 * culture, so stored XML reads back the same under any machine locale.
 */
using System.Globalization;
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// A numeric condition; Between takes Value to ValueTo, both included.
    /// </summary>
    public class TokenNumeric : TokenBase
    {
        /// <summary>
        /// Shared by all instances; GetAvailableMethods hands out a copy, so a caller that changes
        /// the array cannot change the choices of other tokens.
        /// </summary>
        private static readonly TokenMethod[] _methods =
        {
            TokenMethod.Equal, TokenMethod.NotEqual, TokenMethod.Greater, TokenMethod.GreaterOrEqual,
            TokenMethod.Less, TokenMethod.LessOrEqual, TokenMethod.Between, TokenMethod.IsEmpty, TokenMethod.NotEmpty
        };

        /// <summary>
        /// A new token starts as Equal, with Value and ValueTo both 0.
        /// </summary>
        public TokenNumeric(DataField field)
            : base(field, TokenMethod.Equal)
        {
        }

        public decimal Value { get; set; }

        public decimal ValueTo { get; set; }

        public override TokenMethod[] GetAvailableMethods()
        {
            return (TokenMethod[])_methods.Clone();
        }

        public override string GetFilterString()
        {
            string column = RowFilterUtils.Column(Field.FieldName);
            // Formatted once for the single-value methods; Between formats its two ordered bounds
            // itself, and IsEmpty and NotEmpty do not use it.
            string value = RowFilterUtils.Number(Value);
            switch (Method)
            {
                case TokenMethod.Equal:
                    return column + " = " + value;
                case TokenMethod.NotEqual:
                    // Rows with no value are matched explicitly as well, so the inequality does
                    // not drop them.
                    return "(" + column + " IS NULL OR " + column + " <> " + value + ")";
                case TokenMethod.Greater:
                    return column + " > " + value;
                case TokenMethod.GreaterOrEqual:
                    return column + " >= " + value;
                case TokenMethod.Less:
                    return column + " < " + value;
                case TokenMethod.LessOrEqual:
                    return column + " <= " + value;
                case TokenMethod.Between:
                    // The bounds are put in order, so Value 10 with ValueTo 5 gives the range 5 to
                    // 10 rather than an empty one.
                    decimal from = Value <= ValueTo ? Value : ValueTo;
                    decimal to = Value <= ValueTo ? ValueTo : Value;
                    return "(" + column + " >= " + RowFilterUtils.Number(from) + " AND " + column + " <= " + RowFilterUtils.Number(to) + ")";
                case TokenMethod.IsEmpty:
                    return column + " IS NULL";
                // Reached by NotEmpty and by any method outside the numeric list; all of them
                // filter for a present value.
                default:
                    return column + " IS NOT NULL";
            }
        }

        public override string GetValueDisplayString()
        {
            // The bounds are shown as stored, not swapped: Value 10 and ValueTo 5 display as "10 …
            // 5", though the filter covers 5 to 10.
            if (Method == TokenMethod.Between)
            {
                return Value.ToString(CultureInfo.CurrentCulture) + " … " + ValueTo.ToString(CultureInfo.CurrentCulture);
            }
            return Value.ToString(CultureInfo.CurrentCulture);
        }

        protected override void WriteValues(XElement e)
        {
            // Both values are written whatever the method, so switching a stored token to Between
            // keeps its second bound.
            e.Add(new XElement("Value", Value.ToString(CultureInfo.InvariantCulture)),
                new XElement("ValueTo", ValueTo.ToString(CultureInfo.InvariantCulture)));
        }

        protected override void ReadValues(XElement e)
        {
            // A missing element reads as 0; text that is not an invariant-culture decimal makes
            // decimal.Parse throw.
            Value = decimal.Parse((string)e.Element("Value") ?? "0", CultureInfo.InvariantCulture);
            ValueTo = decimal.Parse((string)e.Element("ValueTo") ?? "0", CultureInfo.InvariantCulture);
        }
    }
}
