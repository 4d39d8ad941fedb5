namespace GingerCore.BuisnessObjects
{
    /// <summary>
    /// A party's requisites: name, INN and KPP.
    /// </summary>
    public class Contragent : SerialBuisnessObject
    {
        [PropertyDisplayName("Наименование")]
        public string Name { get; set; }

        [PropertyDisplayName("ИНН")]
        public string INN { get; set; }

        [PropertyDisplayName("КПП")]
        public string KPP { get; set; }

        public override string ToDisplayString()
        {
            if (string.IsNullOrWhiteSpace(INN))
            {
                return Name ?? string.Empty;
            }
            return (Name + " ИНН " + INN).Trim();
        }

        /// <summary>
        /// The INN has 10 digits (an organisation) or 12 (a person), the KPP 9, when given.
        /// </summary>
        public override bool Validate()
        {
            return IsDigits(INN, 10, 12) && IsDigits(KPP, 9);
        }
    }
}
