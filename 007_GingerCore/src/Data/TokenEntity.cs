/*
 * Keeps a list of key values chosen for a reference field and turns them into a DataView row
 * filter with IN or NOT IN, or an IS NULL test. Keys and their display texts live in two parallel
 * lists that AddKey, RemoveKey and ClearKeys change together, so one index always refers to the
 * same pair. Saving writes each key with its type name, and reading rebuilds the key in that type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// A condition on the key values of a reference field: Equal keeps rows holding one of Keys,
    /// NotEqual the others. DisplayValues hold the texts shown for the keys.
    /// </summary>
    public class TokenEntity : TokenBase
    {
        private static readonly TokenMethod[] _methods =
        {
            TokenMethod.Equal, TokenMethod.NotEqual, TokenMethod.IsEmpty, TokenMethod.NotEmpty
        };

        /// <summary>
        /// _keys and _displayValues share indexes; every change to one must make the same change to
        /// the other.
        /// </summary>
        private List<object> _keys = new List<object>();
        private List<string> _displayValues = new List<string>();

        public TokenEntity(DataField field)
            : base(field, TokenMethod.Equal)
        {
        }

        public object[] Keys
        {
            // A copy is returned, so keys can only change through the methods below.
            get { return _keys.ToArray(); }
        }

        public string[] DisplayValues
        {
            get { return _displayValues.ToArray(); }
        }

        /// <summary>
        /// A key already present only gets the new display text.
        /// </summary>
        public void AddKey(object key, string displayValue)
        {
            if (key == null || key is DBNull)
            {
                return;
            }
            // IndexOf uses Equals, so a boxed int 5 finds an existing int 5 but not a long 5.
            int index = _keys.IndexOf(key);
            if (index >= 0)
            {
                // A null display text falls back to the key's own text.
                _displayValues[index] = displayValue ?? Convert.ToString(key);
                return;
            }
            _keys.Add(key);
            _displayValues.Add(displayValue ?? Convert.ToString(key));
        }

        public void RemoveKey(object key)
        {
            int index = _keys.IndexOf(key);
            if (index >= 0)
            {
                _keys.RemoveAt(index);
                _displayValues.RemoveAt(index);
            }
        }

        public void ClearKeys()
        {
            _keys.Clear();
            _displayValues.Clear();
        }

        public override TokenMethod[] GetAvailableMethods()
        {
            return (TokenMethod[])_methods.Clone();
        }

        public override bool IsComplete
        {
            get
            {
                // Equal and NotEqual need at least one key; with none the token counts as
                // incomplete.
                return Method == TokenMethod.IsEmpty || Method == TokenMethod.NotEmpty || _keys.Count > 0;
            }
        }

        public override string GetFilterString()
        {
            string column = RowFilterUtils.Column(Field.FieldName);
            switch (Method)
            {
                case TokenMethod.Equal:
                    return column + " IN (" + GetKeysList() + ")";
                case TokenMethod.NotEqual:
                    // NotEqual also keeps rows whose field is empty, since they hold none of the
                    // keys.
                    return "(" + column + " IS NULL OR " + column + " NOT IN (" + GetKeysList() + "))";
                case TokenMethod.IsEmpty:
                    return column + " IS NULL";
                default:
                    return column + " IS NOT NULL";
            }
        }

        private string GetKeysList()
        {
            StringBuilder sb = new StringBuilder();
            foreach (object key in _keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                // Each key becomes a literal of its own type, with numbers bare and text quoted,
                // so it compares with the column's values.
                sb.Append(RowFilterUtils.Value(key));
            }
            return sb.ToString();
        }

        public override string GetValueDisplayString()
        {
            return string.Join(", ", _displayValues);
        }

        protected override void OnCloned()
        {
            // MemberwiseClone leaves the clone sharing both lists with the original; new lists
            // keep edits of the clone apart from the original.
            _keys = new List<object>(_keys);
            _displayValues = new List<string>(_displayValues);
        }

        protected override void WriteValues(XElement e)
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                e.Add(new XElement("Key",
                    new XAttribute("Type", _keys[i].GetType().FullName),
                    new XAttribute("Display", _displayValues[i] ?? string.Empty),
                    KeyToString(_keys[i])));
            }
        }

        protected override void ReadValues(XElement e)
        {
            ClearKeys();
            foreach (XElement k in e.Elements("Key"))
            {
                AddKey(KeyFromString((string)k.Attribute("Type"), k.Value), (string)k.Attribute("Display"));
            }
        }

        private static string KeyToString(object key)
        {
            if (key is DateTime dt)
            {
                return dt.ToString("o", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(key, CultureInfo.InvariantCulture);
        }

        private static object KeyFromString(string typeName, string value)
        {
            // An unknown or missing type name gives null here, and the key is read back as text.
            Type type = Type.GetType(typeName ?? string.Empty, false);
            if (type == null || type == typeof(string))
            {
                return value;
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(value);
            }
            if (type == typeof(DateTime))
            {
                // RoundtripKind reads back the "o" text written by KeyToString with its kind kept.
                return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            // A value that doesn't fit the type throws FormatException, InvalidCastException or
            // OverflowException, which Deserialize turns into a dropped token.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
