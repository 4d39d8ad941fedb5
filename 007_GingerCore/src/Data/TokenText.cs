/*
 * Turns a text condition on one field into filter expression text, a quoted display string and
 * XML. The column is taken in its text form, and the pattern or literal is built from Text
 * according to Method. IsComplete tells whether the token has what its method needs.
 */
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// A text condition; the field's value is compared as text, so it suits any column type.
    /// </summary>
    public class TokenText : TokenBase
    {
        /// <summary>
        /// Only text matching and the two emptiness checks; there are no ordering or range methods.
        /// </summary>
        private static readonly TokenMethod[] _methods =
        {
            TokenMethod.Contains, TokenMethod.NotContains, TokenMethod.StartsWith, TokenMethod.EndsWith,
            TokenMethod.Equal, TokenMethod.NotEqual, TokenMethod.IsEmpty, TokenMethod.NotEmpty
        };

        /// <summary>
        /// A new token starts as Contains with empty Text, so it is incomplete until text is given.
        /// </summary>
        public TokenText(DataField field)
            : base(field, TokenMethod.Contains)
        {
        }

        public string Text { get; set; } = string.Empty;

        public override TokenMethod[] GetAvailableMethods()
        {
            return (TokenMethod[])_methods.Clone();
        }

        public override bool IsComplete
        {
            get
            {
                // IsEmpty and NotEmpty need no text; any other method needs a non-empty Text, and
                // whitespace alone counts as text.
                return Method == TokenMethod.IsEmpty || Method == TokenMethod.NotEmpty || !string.IsNullOrEmpty(Text);
            }
        }

        public override string GetFilterString()
        {
            string column = RowFilterUtils.ColumnAsText(Field.FieldName);
            switch (Method)
            {
                case TokenMethod.Contains:
                    return column + " LIKE " + RowFilterUtils.Like(Text, true, true);
                case TokenMethod.NotContains:
                    return "NOT (" + column + " LIKE " + RowFilterUtils.Like(Text, true, true) + ")";
                case TokenMethod.StartsWith:
                    return column + " LIKE " + RowFilterUtils.Like(Text, false, true);
                case TokenMethod.EndsWith:
                    return column + " LIKE " + RowFilterUtils.Like(Text, true, false);
                case TokenMethod.Equal:
                    return column + " = " + RowFilterUtils.Text(Text);
                case TokenMethod.NotEqual:
                    return column + " <> " + RowFilterUtils.Text(Text);
                case TokenMethod.IsEmpty:
                    // Emptiness here means equality with the empty string on the column's text
                    // form.
                    return column + " = ''";
                // Reached by NotEmpty and by any method outside the text list.
                default:
                    return column + " <> ''";
            }
        }

        public override string GetValueDisplayString()
        {
            return "«" + Text + "»";
        }

        protected override void WriteValues(XElement e)
        {
            // Null Text is stored as an empty element, and a missing element reads back as empty,
            // so Text is never null after ReadValues.
            e.Add(new XElement("Text", Text ?? string.Empty));
        }

        protected override void ReadValues(XElement e)
        {
            Text = (string)e.Element("Text") ?? string.Empty;
        }
    }
}
