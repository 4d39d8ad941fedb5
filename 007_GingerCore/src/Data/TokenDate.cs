/*
 * Turns a date condition into a DataView row filter that compares the field with day boundaries,
 * so every method works on whole days. Value and ValueTo are stored as dates without a time, and
 * saving writes them as yyyy-MM-dd so they read back the same in any culture.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// A date condition by whole days: Equal takes the day of Value, Between the days from Value
    /// to ValueTo, both included, whatever time the field's values carry.
    /// </summary>
    public class TokenDate : TokenBase
    {
        private static readonly TokenMethod[] _methods =
        {
            TokenMethod.Equal, TokenMethod.NotEqual, TokenMethod.Greater, TokenMethod.GreaterOrEqual,
            TokenMethod.Less, TokenMethod.LessOrEqual, TokenMethod.Between, TokenMethod.IsEmpty, TokenMethod.NotEmpty
        };

        private DateTime _value = DateTime.Today;
        private DateTime _valueTo = DateTime.Today;

        public TokenDate(DataField field)
            : base(field, TokenMethod.Equal)
        {
        }

        public DateTime Value
        {
            get { return _value; }
            // The time part is dropped, so the boundaries below always start at midnight.
            set { _value = value.Date; }
        }

        public DateTime ValueTo
        {
            get { return _valueTo; }
            set { _valueTo = value.Date; }
        }

        public override TokenMethod[] GetAvailableMethods()
        {
            // A copy is returned, so a caller changing the array can't change the methods of every
            // other date token.
            return (TokenMethod[])_methods.Clone();
        }

        public override string GetMethodCaption(TokenMethod method, bool shortDisplay)
        {
            if (!shortDisplay)
            {
                switch (method)
                {
                    case TokenMethod.Greater:
                        return "позже";
                    case TokenMethod.GreaterOrEqual:
                        return "начиная с";
                    case TokenMethod.Less:
                        return "раньше";
                    case TokenMethod.LessOrEqual:
                        return "по";
                    case TokenMethod.Between:
                        return "в периоде";
                }
            }
            return base.GetMethodCaption(method, shortDisplay);
        }

        public override string GetFilterString()
        {
            string column = RowFilterUtils.Column(Field.FieldName);
            string dayBegin = RowFilterUtils.Date(Value);
            // The midnight after Value ends its day; Equal keeps values from dayBegin up to but
            // not including dayEnd, so a value at any hour of that day matches.
            string dayEnd = RowFilterUtils.Date(Value.AddDays(1));
            switch (Method)
            {
                case TokenMethod.Equal:
                    return "(" + column + " >= " + dayBegin + " AND " + column + " < " + dayEnd + ")";
                case TokenMethod.NotEqual:
                    // IS NULL takes in rows without a date, so NotEqual keeps every row outside
                    // that day, empty ones too.
                    return "(" + column + " IS NULL OR " + column + " < " + dayBegin + " OR " + column + " >= " + dayEnd + ")";
                case TokenMethod.Greater:
                    // Later than the day means from the following midnight, so times within the
                    // same day don't count as later.
                    return column + " >= " + dayEnd;
                case TokenMethod.GreaterOrEqual:
                    return column + " >= " + dayBegin;
                case TokenMethod.Less:
                    return column + " < " + dayBegin;
                case TokenMethod.LessOrEqual:
                    // Up to and including the day means before the following midnight.
                    return column + " < " + dayEnd;
                case TokenMethod.Between:
                    // The two ends are put in order first, so a period entered backwards still
                    // works: ends on day 10 and day 3 give a filter from day 3 to the midnight
                    // after day 10.
                    DateTime from = Value <= ValueTo ? Value : ValueTo;
                    DateTime to = Value <= ValueTo ? ValueTo : Value;
                    return "(" + column + " >= " + RowFilterUtils.Date(from) + " AND " + column + " < " + RowFilterUtils.Date(to.AddDays(1)) + ")";
                case TokenMethod.IsEmpty:
                    return column + " IS NULL";
                default:
                    return column + " IS NOT NULL";
            }
        }

        public override string GetValueDisplayString()
        {
            if (Method == TokenMethod.Between)
            {
                return Value.ToString("dd.MM.yyyy") + " … " + ValueTo.ToString("dd.MM.yyyy");
            }
            return Value.ToString("dd.MM.yyyy");
        }

        protected override void WriteValues(XElement e)
        {
            e.Add(new XElement("Value", Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                new XElement("ValueTo", ValueTo.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
        }

        protected override void ReadValues(XElement e)
        {
            // A missing or malformed value throws here; Deserialize catches FormatException and
            // ArgumentException, so such a token is dropped rather than loaded with a wrong date.
            Value = DateTime.ParseExact((string)e.Element("Value"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            ValueTo = DateTime.ParseExact((string)e.Element("ValueTo"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
