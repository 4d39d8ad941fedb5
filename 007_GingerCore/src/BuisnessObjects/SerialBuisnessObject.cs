using System.Reflection;
using System.Xml;

namespace GingerCore.BuisnessObjects
{
    /// <summary>
    /// Requisites kept in one text field as XML: one element per property that has a display
    /// name (&lt;Adress&gt;&lt;City&gt;...&lt;/City&gt;...&lt;/Adress&gt;).
    /// </summary>
    public abstract class SerialBuisnessObject : IGingerSerialObject
    {
        public string GetSerializeString()
        {
            return ReflectionUtils.GetPropertiesXML(this, typeof(PropertyDisplayNameAttribute)).OuterXml;
        }

        /// <summary>
        /// Every property takes its element's value; a property without an element is cleared.
        /// Blank text clears them all; text that is not XML throws XmlException.
        /// </summary>
        public void SetSerializeString(string value)
        {
            XmlDocument document = null;
            if (!string.IsNullOrWhiteSpace(value))
            {
                document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(value);
            }
            foreach (PropertyInfo property in ReflectionUtils.ExtractPropertiesByAttribute(GetType(), typeof(PropertyDisplayNameAttribute)))
            {
                if (property.CanWrite)
                {
                    property.SetValue(this, null);
                }
            }
            ReflectionUtils.SetPropertiesFromXML(this, document, typeof(PropertyDisplayNameAttribute));
        }

        /// <summary>
        /// The values named as the properties (PostalCode, City, BIK, ...).
        /// </summary>
        public GingerContext GetContext()
        {
            return new GingerContext(this, typeof(PropertyDisplayNameAttribute));
        }

        public abstract string ToDisplayString();

        public abstract bool Validate();

        protected static bool IsDigits(string value, params int[] lengths)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return true;
            }
            foreach (char c in value)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return System.Array.IndexOf(lengths, value.Length) >= 0;
        }

        public override string ToString()
        {
            return ToDisplayString();
        }
    }
}
