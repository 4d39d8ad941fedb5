/*
 * Holds an address as separate string parts, joins the filled-in parts into one display line, and
 * checks the postal and region codes for their digit counts.
 */
using System.Collections.Generic;

namespace GingerCore.BuisnessObjects
{
    /// <summary>
    /// A Russian address by its parts, as the e-documents write it.
    /// </summary>
    public class Adress : SerialBuisnessObject
    {
        [PropertyDisplayName("Индекс")]
        public string PostalCode { get; set; }

        [PropertyDisplayName("Код региона")]
        [PropertyDescription("Код субъекта РФ, например 77 для Москвы")]
        public string CodeRegion { get; set; }

        [PropertyDisplayName("Регион")]
        public string RegionName { get; set; }

        [PropertyDisplayName("Район")]
        public string Area { get; set; }

        [PropertyDisplayName("Город")]
        public string City { get; set; }

        [PropertyDisplayName("Населенный пункт")]
        public string Village { get; set; }

        [PropertyDisplayName("Улица")]
        public string Street { get; set; }

        [PropertyDisplayName("Дом")]
        public string Building { get; set; }

        [PropertyDisplayName("Корпус")]
        public string Housing { get; set; }

        [PropertyDisplayName("Квартира")]
        public string Room { get; set; }

        public override string ToDisplayString()
        {
            // Parts go in a fixed order, from the postal code down to the room, and CodeRegion is
            // never shown. For example, PostalCode "101000", City "Москва", Building "5" and Room
            // "12" give "101000, Москва, д. 5, кв. 12".
            List<string> parts = new List<string>();
            Append(parts, string.Empty, PostalCode);
            Append(parts, string.Empty, RegionName);
            Append(parts, string.Empty, Area);
            Append(parts, string.Empty, City);
            Append(parts, string.Empty, Village);
            Append(parts, string.Empty, Street);
            Append(parts, "д. ", Building);
            Append(parts, "корп. ", Housing);
            Append(parts, "кв. ", Room);
            return string.Join(", ", parts);
        }

        /// <summary>
        /// The postal code has 6 digits and the region code 2, when given.
        /// </summary>
        public override bool Validate()
        {
            // Both checks must pass, and && skips the region check once the postal code fails.
            return IsDigits(PostalCode, 6) && IsDigits(CodeRegion, 2);
        }

        private static void Append(List<string> parts, string prefix, string value)
        {
            // Null, empty or whitespace-only parts add nothing, not even their prefix, so no stray
            // commas or labels appear.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // The value is trimmed before its prefix is added, so "  7 " with "кв. " becomes
                // "кв. 7".
                parts.Add(prefix + value.Trim());
            }
        }
    }
}
