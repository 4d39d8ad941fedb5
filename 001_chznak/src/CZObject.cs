using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using GingerCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace chznak
{
    /// <summary>
    /// An object of the marking system read from its JSON answer: each key fills the property of
    /// the same name, converted to the property's type; the object itself is kept for the keys
    /// that have no property.
    /// </summary>
    public class CZObject
    {
        protected JObject _jobject;

        public CZObject()
        {
        }

        /// <summary>
        /// The error the marking system gave for this object, if any.
        /// </summary>
        [PropertyVisible(true)]
        [PropertyDisplayName("Сообщение об ошибке")]
        [PropertyEditable(false)]
        public string errorMessage { get; set; }

        public virtual string GetDisplayName()
        {
            return GetType().Name;
        }

        public virtual string GetCategoryName()
        {
            return GetDisplayName();
        }

        /// <summary>
        /// Text that is not a JSON object is reported in a message box unless silentErrorMode is set.
        /// </summary>
        public virtual bool ParseJsonObject(string jsonText, bool silentErrorMode = false)
        {
            JObject obj;
            try
            {
                obj = JObject.Parse(jsonText);
            }
            catch (JsonReaderException ex)
            {
                if (!silentErrorMode)
                {
                    MessageBox.Show("Ответ не является объектом JSON: " + ex.Message, GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return ParseJsonObject(obj);
        }

        public virtual bool ParseJsonObject(JObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            _jobject = obj;
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                JToken token = obj.GetValue(property.Name, StringComparison.Ordinal);
                if (token == null || token.Type == JTokenType.Null)
                {
                    continue;
                }
                object value;
                if (TryConvert(token, property.PropertyType, out value))
                {
                    property.SetValue(this, value);
                }
            }
            return true;
        }

        private static bool TryConvert(JToken token, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = token is JValue ? Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
                return true;
            }
            if (!(token is JValue))
            {
                return false;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target.IsEnum)
                {
                    value = Enum.Parse(target, token.ToString(), true);
                }
                else
                {
                    value = Convert.ChangeType(((JValue)token).Value, target, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Every key of the object read, with its path and value ("a.b[0].c = value").
        /// </summary>
        public string[] GetAllTokenNamesArray()
        {
            List<string> result = new List<string>();
            if (_jobject == null)
            {
                return result.ToArray();
            }
            foreach (JToken token in _jobject.Descendants())
            {
                if (token is JValue value && token.Parent != null)
                {
                    result.Add(token.Path + " = " + Convert.ToString(value.Value, CultureInfo.InvariantCulture));
                }
            }
            return result.ToArray();
        }

        public override string ToString()
        {
            return GetDisplayName();
        }
    }
}
