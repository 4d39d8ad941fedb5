/*
 * Builds a row filter that compares a field, read as a boolean, with Checked; Equal is the only
 * method.
 */
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// A yes/no condition; an empty value counts as no.
    /// </summary>
    public class TokenCheckBox : TokenBase
    {
        public TokenCheckBox(DataField field)
            : base(field, TokenMethod.Equal)
        {
        }

        public bool Checked { get; set; } = true;

        public override TokenMethod[] GetAvailableMethods()
        {
            return new[] { TokenMethod.Equal };
        }

        public override string GetFilterString()
        {
            // CONVERT turns the field into a boolean and ISNULL makes empty rows false, so they
            // match when Checked is false.
            return "ISNULL(CONVERT(" + RowFilterUtils.Column(Field.FieldName) + ", 'System.Boolean'), false) = " + (Checked ? "true" : "false");
        }

        public override string GetValueDisplayString()
        {
            return Checked ? "да" : "нет";
        }

        protected override void WriteValues(XElement e)
        {
            e.Add(new XElement("Checked", Checked));
        }

        protected override void ReadValues(XElement e)
        {
            // A missing Checked element reads as true, the same as a new token.
            Checked = (bool?)e.Element("Checked") ?? true;
        }
    }
}
