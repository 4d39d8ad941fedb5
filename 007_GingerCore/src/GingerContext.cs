/*
 * Keeps named values in a dictionary that ignores case, plus a list of the keys in the order they
 * were first added, so Keys and Count follow that order. Every read and write passes the name
 * through KeyOf, which strips IgnoredPrefix when a name starts with it, so prefixed and bare names
 * reach the same entry. A context can be filled from a DataRow, another context or an object's
 * marked properties, and can then be joined with others, used to fill [Name] placeholders in text,
 * or copied into an object's string properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GingerCore
{
    /// <summary>
    /// Named values handed to commands and components. Names are compared without case; with
    /// IgnoredPrefix set ("@"), "@ID" and "ID" name the same value.
    /// </summary>
    public class GingerContext : IGingerValuesContext
    {
        /// <summary>
        /// Names match without case; _keys holds each name in the spelling of its first Add,
        /// because later Adds under another case find the existing entry and only replace the
        /// value.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _keys = new List<string>();
        private string _ignoredPrefix = string.Empty;

        public GingerContext()
        {
        }

        public GingerContext(string ignoredPrefix)
        {
            IgnoredPrefix = ignoredPrefix;
        }

        public GingerContext(string name, object value)
        {
            Add(name, value);
        }

        public GingerContext(DataRow row)
        {
            if (row == null)
            {
                return;
            }
            // Reading the Default version of a deleted row throws in ADO.NET, so a deleted row
            // gives its Original values instead.
            DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
            foreach (DataColumn column in row.Table.Columns)
            {
                Add(column.ColumnName, row[column, version]);
            }
        }

        public GingerContext(IGingerValuesContext context)
        {
            // Values are joined before the prefix is copied; setting IgnoredPrefix then re-keys
            // them under the source's prefix rule.
            Join(context, true);
            GingerContext source = context as GingerContext;
            if (source != null)
            {
                IgnoredPrefix = source.IgnoredPrefix;
            }
        }

        /// <summary>
        /// The values of the object's properties marked with the attribute, named as in the
        /// database when the property says so.
        /// </summary>
        public GingerContext(object source, Type attributeType)
        {
            if (source == null)
            {
                return;
            }
            foreach (PropertyInfo property in ReflectionUtils.ExtractPropertiesByAttribute(source.GetType(), attributeType))
            {
                // Write-only and indexed properties are skipped, since GetValue without index
                // arguments cannot read them.
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    Add(ReflectionUtils.GetPropertyDBReflectedName(property), property.GetValue(source));
                }
            }
        }

        public static GingerContext Empty()
        {
            return new GingerContext();
        }

        public string IgnoredPrefix
        {
            get { return _ignoredPrefix; }
            set
            {
                // Snapshot the stored keys and values before Clear, then add them again so each
                // key is stripped by the new prefix. Example: with no prefix, "@ID" is stored as
                // is; setting "@" re-adds it as "ID". If both "@ID" and "ID" were stored, they
                // merge into one entry, the later value wins, and Count drops by one.
                string[] keys = Keys;
                object[] values = new object[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    values[i] = _values[keys[i]];
                }
                // Null is stored as empty so KeyOf can read the prefix's Length.
                _ignoredPrefix = value ?? string.Empty;
                Clear();
                for (int i = 0; i < keys.Length; i++)
                {
                    Add(keys[i], values[i]);
                }
            }
        }

        public string[] Keys
        {
            get { return _keys.ToArray(); }
        }

        public int Count
        {
            get { return _keys.Count; }
        }

        public bool IsEmpty
        {
            get { return _keys.Count == 0; }
        }

        public object this[string name]
        {
            // A missing name and a stored null both give null; Contains tells them apart.
            get { return _values.TryGetValue(KeyOf(name), out object value) ? value : null; }
            set { Add(name, value); }
        }

        public void Add(string name, object value)
        {
            string key = KeyOf(name);
            // Only a new key is appended to _keys; overwriting keeps the key's first position.
            if (!_values.ContainsKey(key))
            {
                _keys.Add(key);
            }
            _values[key] = value;
        }

        public bool Contains(string name)
        {
            return _values.ContainsKey(KeyOf(name));
        }

        public void Clear()
        {
            _values.Clear();
            _keys.Clear();
        }

        public object GetValueOrDBNull(string name)
        {
            // Both a missing name and a null value become DBNull.Value.
            object value = this[name];
            return value ?? DBNull.Value;
        }

        public string GetStringOrEmpty(string name)
        {
            return ValueUtils.ValueToString(this[name]);
        }

        /// <summary>
        /// The text with each [Name] replaced by the context's value of that name as text.
        /// </summary>
        public string ReplaceContextByValues(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Only names made of word characters match, so "[Order Date]" and "[@ID]" stay in the
            // text. Any matched name, even one the context lacks, is replaced by
            // GetStringOrEmpty's text. Example: with ID = 5, "ID=[ID]" becomes "ID=" plus the text
            // of 5.
            return Regex.Replace(text, @"\[(\w+)\]", match => GetStringOrEmpty(match.Groups[1].Value));
        }

        public void Join(IGingerValuesContext context)
        {
            Join(context, true);
        }

        /// <summary>
        /// Copies every value of the other context; without overwrite, names already here keep
        /// their values.
        /// </summary>
        public void Join(IGingerValuesContext context, bool overwrite)
        {
            if (context == null)
            {
                return;
            }
            // The other context's keys are already stripped by its own prefix; Add then applies
            // this context's prefix.
            foreach (string name in context.Keys)
            {
                if (overwrite || !Contains(name))
                {
                    Add(name, context[name]);
                }
            }
        }

        /// <summary>
        /// Adds the text of the source's sourceName value under name. With ignoreEmpty, a missing
        /// or blank value adds nothing.
        /// </summary>
        public void ImportStringKeyValue(string name, string sourceName, GingerContext source, bool ignoreEmpty)
        {
            if (source == null || string.IsNullOrEmpty(sourceName))
            {
                return;
            }
            string value = source.GetStringOrEmpty(sourceName);
            // Whitespace-only text counts as blank.
            if (ignoreEmpty && string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            Add(name, value);
        }

        /// <summary>
        /// Writes the text of each value into the target's writable string property of the same
        /// name. With ignoreEmpty, blank values leave the property as it is.
        /// </summary>
        public void FillStringProperties(object target, bool ignoreEmpty)
        {
            if (target == null)
            {
                return;
            }
            // Only public instance properties of type string that are writable and not indexed are
            // filled, matched to names without case.
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType != typeof(string) || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                // A property whose name the context lacks is left unchanged, even without
                // ignoreEmpty.
                if (!Contains(property.Name))
                {
                    continue;
                }
                string value = GetStringOrEmpty(property.Name);
                if (ignoreEmpty && string.IsNullOrWhiteSpace(value))
                {
                    continue;
                }
                property.SetValue(target, value);
            }
        }

        private string KeyOf(string name)
        {
            // Every null name maps to the single empty-string key.
            if (name == null)
            {
                return string.Empty;
            }
            // The prefix is matched by ordinal comparison and with case, although names otherwise
            // compare without case, and it is stripped only once: with "@", "@@ID" becomes "@ID".
            if (_ignoredPrefix.Length > 0 && name.StartsWith(_ignoredPrefix, StringComparison.Ordinal))
            {
                return name.Substring(_ignoredPrefix.Length);
            }
            return name;
        }
    }
}
