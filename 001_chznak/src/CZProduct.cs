/*
 * Holds one marked product's text attributes, each flagged visible and not editable, and builds a
 * label for it. ParseJsomObject copies JSON values into the public string properties whose names
 * exactly match the keys, so property names must match the JSON field names. GetDisplayName picks
 * the label, and ToString returns the same text.
 */
using System;
using Ginger.Reports;
using GingerCore;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace chznak
{
    public class CZProduct : CZObject
    {

        [PropertyVisible(true)]
        [PropertyDisplayName("Ошибка")]
        [PropertyEditable(false)]
        public string Error { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Имя")]
        [PropertyEditable(false)]
        public string name { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Бренд")]
        [PropertyEditable(false)]
        public string brand { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Модель")]
        [PropertyEditable(false)]
        public string model { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Ед. изм.")]
        [PropertyEditable(false)]
        public string measure { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Код идентификации")]
        [PropertyEditable(false)]
        public string cis { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("GTIN")]
        [PropertyEditable(false)]
        public string gtin { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("SGTIN")]
        [PropertyEditable(false)]
        public string sgtin { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("ТНВД")]
        [PropertyEditable(false)]
        public string tnvd { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Группа ТНВД")]
        [PropertyEditable(false)]
        public string tnvedGroup { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Наименование")]
        [PropertyEditable(false)]
        public string productName { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Выпущен")]
        [PropertyEditable(false)]
        public string producerName { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("ИНН выпускающего")]
        [PropertyEditable(false)]
        public string producerInn { get; set; }

        [PropertyVisible(true)]
        [PropertyDisplayName("Упаковка")]
        [PropertyEditable(false)]
        public string packageType { get; set; }

        public override string GetDisplayName()
        {
            // A null packageType or any value other than "UNIT" takes the else branch, so only
            // units can show a name; e.g. "BOX" with cis "X" gives "Упаковка (X)".
            if (packageType == "UNIT")
            {
                if (!string.IsNullOrEmpty(productName))
                    return productName;

                if (!string.IsNullOrEmpty(name))
                    return name;
            }
            else
            {
                return "Упаковка (" + cis + ")";
            }

            // Reached only for a unit whose productName and name are both null or empty.
            if (string.IsNullOrEmpty(Error))
            {
                return cis;
            }
            else
            {
                // E.g. Error "not found" and cis "X" give "not found (X)"; a null cis concatenates
                // as empty.
                return Error + " (" + cis + ")";
            }            
        }

        public void ParseJsomObject(JObject jo)
        {
            // Public properties include those inherited from CZObject, so its string properties
            // are filled too when a key matches.
            PropertyInfo[] properties = (this.GetType()).GetProperties();

            for (int i = 0; i < properties.Length; i++)
            {
                // Non-string properties are skipped; JObject key lookup is case-sensitive, so
                // "Name" would not fill name.
                if (properties[i].PropertyType.Equals(typeof(string)) && (jo.ContainsKey(properties[i].Name)))
                {
                    // A JSON string is copied without quotes, a nested object or array becomes its
                    // JSON text, and a JSON null becomes an empty string.
                    properties[i].SetValue(this, jo[properties[i].Name].ToString());
                }

            }           
        }

        public override string ToString()
        {
            return GetDisplayName();
        }
    }
}
