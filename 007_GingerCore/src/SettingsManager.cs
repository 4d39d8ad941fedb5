/*
 * Typed settings are kept as invariant-culture strings in a three-table DataSet: properties keyed
 * by configuration ID, value type and name; window bounds keyed by form name; and list columns
 * keyed by owner ID and field name. Each Read method looks up a row by its primary key and falls
 * back to a default when the row is missing, null or unparsable. Each Save method updates the row
 * if one exists and adds it otherwise. User properties are found by reflection on [UserProperty]
 * and converted through TypeDescriptor in both directions. The schema is always built before any
 * XML is read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The user's settings: values kept per configuration item, window positions and list
    /// columns. They live in one DataSet, which the main form writes to HomePath\Settings.xml on
    /// exit and the program reads back at start.
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// String, PROPERTY and SettingClass share the value 0. Since the key column holds the
        /// value's ToString, all three select the same rows.
        /// </summary>
        public enum SettingPropertyType
        {
            String = 0,
            PROPERTY = String,
            SettingClass = String,
            Integer = 1,
            Float = 2,
            Boolean = 3,
            IntegerArray = 4,
            UserProperty = 5
        }

        /// <summary>
        /// Settings.xml must use these table names: with IgnoreSchema, ReadXml only fills tables
        /// and columns that already exist here and drops other elements.
        /// </summary>
        private const string PROPERTIES_TABLE = "Properties";
        private const string FORMS_TABLE = "Forms";
        private const string FIELDS_TABLE = "Fields";
        /// <summary>
        /// Integer arrays are stored as one string; for example {3, 10, 7} is saved as "3;10;7".
        /// </summary>
        private const char ARRAY_SEPARATOR = ';';

        public SettingsManager()
        {
            // The schema comes first so that typed columns and primary keys exist for Rows.Find
            // and for ReadXml.
            DataSet = ProduceDataSet();
        }

        /// <summary>
        /// Reads the settings a previous run wrote; a missing file gives empty settings.
        /// </summary>
        public SettingsManager(string fileName) : this()
        {
            if (File.Exists(fileName))
            {
                // Values in the XML are converted to the column types set in ProduceDataSet.
                DataSet.ReadXml(fileName, XmlReadMode.IgnoreSchema);
                // Marks the loaded rows as Unchanged, so that later edits are the only pending
                // changes.
                DataSet.AcceptChanges();
            }
        }

        public DataSet DataSet { get; }

        private static DataSet ProduceDataSet()
        {
            DataSet set = new DataSet("Settings");

            DataTable properties = set.Tables.Add(PROPERTIES_TABLE);
            DataColumn configID = properties.Columns.Add("ConfigID", typeof(int));
            DataColumn propertyType = properties.Columns.Add("PropertyType", typeof(string));
            DataColumn name = properties.Columns.Add("Name", typeof(string));
            properties.Columns.Add("Value", typeof(string));
            // Rows.Find needs this composite key. Adding a second row with the same three values
            // throws, which is why SaveProperty looks the row up first.
            properties.PrimaryKey = new[] { configID, propertyType, name };

            DataTable forms = set.Tables.Add(FORMS_TABLE);
            DataColumn formName = forms.Columns.Add("FormName", typeof(string));
            forms.Columns.Add("Left", typeof(int));
            forms.Columns.Add("Top", typeof(int));
            forms.Columns.Add("Width", typeof(int));
            forms.Columns.Add("Height", typeof(int));
            // One row per form name; SettingFormStore relies on this to find and overwrite it.
            forms.PrimaryKey = new[] { formName };

            DataTable fields = set.Tables.Add(FIELDS_TABLE);
            DataColumn ownerID = fields.Columns.Add("OwnerID", typeof(int));
            DataColumn fieldName = fields.Columns.Add("FieldName", typeof(string));
            fields.Columns.Add("Caption", typeof(string));
            fields.Columns.Add("Width", typeof(int));
            fields.Columns.Add("FieldOrder", typeof(int));
            fields.Columns.Add("Hidden", typeof(bool));
            fields.Columns.Add("Format", typeof(string));
            // One row per column of each list owner.
            fields.PrimaryKey = new[] { ownerID, fieldName };
            return set;
        }

        #region Properties

        private DataRow FindProperty(int configID, SettingPropertyType type, string name)
        {
            // The key values must follow the primary key's column order: ID, type name, property
            // name.
            return DataSet.Tables[PROPERTIES_TABLE].Rows.Find(new object[] { configID, type.ToString(), name });
        }

        private string ReadProperty(int configID, SettingPropertyType type, string name)
        {
            DataRow row = FindProperty(configID, type, name);
            // Value is DBNull after a null was saved, so a null string reaches every Read method,
            // which then returns its default.
            if (row == null || row.IsNull("Value"))
            {
                return null;
            }
            return (string)row["Value"];
        }

        private void SaveProperty(int configID, SettingPropertyType type, string name, string value)
        {
            DataRow row = FindProperty(configID, type, name);
            if (row == null)
            {
                DataSet.Tables[PROPERTIES_TABLE].Rows.Add(configID, type.ToString(), name, value);
            }
            else
            {
                // A null is stored as DBNull, so the next read gives the caller's default.
                row["Value"] = (object)value ?? DBNull.Value;
            }
        }

        public string ReadStringProperty(int configID, string name, string defaultValue)
        {
            return ReadProperty(configID, SettingPropertyType.String, name) ?? defaultValue;
        }

        public void SaveStringProperty(int configID, string name, string value)
        {
            SaveProperty(configID, SettingPropertyType.String, name, value);
        }

        public void DeleteStringProperty(int configID, string name)
        {
            DeleteProperty(configID, SettingPropertyType.String, name);
        }

        public int ReadIntegerProperty(int configID, string name, int defaultValue)
        {
            int value;
            string text = ReadProperty(configID, SettingPropertyType.Integer, name);
            // A missing or unparsable text falls back to defaultValue; for example, "abc" returns
            // defaultValue while "42" returns 42 in any user culture.
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SaveIntegerProperty(int configID, string name, int value)
        {
            SaveProperty(configID, SettingPropertyType.Integer, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public float ReadFloatProperty(int configID, string name, float defaultValue)
        {
            float value;
            string text = ReadProperty(configID, SettingPropertyType.Float, name);
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public void SaveFloatProperty(int configID, string name, float value)
        {
            // The "R" round-trip format with the invariant culture writes '.' as the decimal
            // separator and keeps enough digits for ReadFloatProperty to get back the same float.
            SaveProperty(configID, SettingPropertyType.Float, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public bool ReadBooleanProperty(int configID, string name, bool defaultValue)
        {
            bool value;
            // bool.ToString writes "True" or "False", and TryParse ignores case. A null text fails
            // TryParse, so defaultValue is returned.
            return bool.TryParse(ReadProperty(configID, SettingPropertyType.Boolean, name), out value) ? value : defaultValue;
        }

        public void SaveBooleanProperety(int configID, string name, bool value)
        {
            // Uses the same Boolean type tag that ReadBooleanProperty looks up.
            SaveProperty(configID, SettingPropertyType.Boolean, name, value.ToString());
        }

        /// <summary>
        /// Nothing saved gives an empty array; an element that is not a number gives
        /// defaultValue.
        /// </summary>
        public int[] ReadIntegerArray(int configID, string name, int defaultValue)
        {
            string text = ReadProperty(configID, SettingPropertyType.IntegerArray, name);
            if (string.IsNullOrEmpty(text))
            {
                return new int[0];
            }
            // Each element falls back on its own: with defaultValue 0, "3;x;7" gives {3, 0, 7} and
            // "3;;7" gives {3, 0, 7}.
            return text.Split(ARRAY_SEPARATOR).Select(s =>
            {
                int value;
                return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
            }).ToArray();
        }

        public void SaveIntegerArray(int configID, string name, int[] values)
        {
            // An empty array is saved as an empty string, which ReadIntegerArray turns back into
            // an empty array.
            SaveProperty(configID, SettingPropertyType.IntegerArray, name,
                string.Join(ARRAY_SEPARATOR.ToString(), values.Select(v => v.ToString(CultureInfo.InvariantCulture))));
        }

        public string[] GetPropertyNames(SettingPropertyType type, int configID)
        {
            string typeName = type.ToString();
            // Scans every property row. Key columns cannot hold null, so the casts to int and
            // string hold for every row.
            return DataSet.Tables[PROPERTIES_TABLE].Rows.Cast<DataRow>()
                .Where(r => (int)r["ConfigID"] == configID && (string)r["PropertyType"] == typeName)
                .Select(r => (string)r["Name"]).ToArray();
        }

        #endregion

        #region User properties

        /// <summary>
        /// The properties a user may set for himself ([UserProperty]).
        /// </summary>
        internal static PropertyInfo[] GetUserProperties(Type type)
        {
            // Only public instance properties that can be read and written, are not indexers, and
            // carry UserPropertyAttribute (inherited counts) are included.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(UserPropertyAttribute), true))
                .ToArray();
        }

        /// <summary>
        /// Gives the object the user property values saved under the configuration ID; values
        /// that no longer fit the property are skipped.
        /// </summary>
        public void ReadUserProperties(int configID, object target)
        {
            foreach (PropertyInfo property in GetUserProperties(target.GetType()))
            {
                // Rows are keyed by the property's bare name, under the UserProperty type tag.
                string text = ReadProperty(configID, SettingPropertyType.UserProperty, property.Name);
                if (text == null)
                {
                    continue;
                }
                try
                {
                    // Reading back with the invariant culture matches SaveUserProperties, so the
                    // text round-trips whatever the user's culture.
                    property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text));
                }
                catch (Exception)
                {
                    // A conversion or setter failure removes the saved row, so it is not tried
                    // again and the property keeps its current value.
                    DeleteProperty(configID, SettingPropertyType.UserProperty, property.Name);
                }
            }
        }

        internal void SaveUserProperties(int configID, object target)
        {
            foreach (PropertyInfo property in GetUserProperties(target.GetType()))
            {
                object value = property.GetValue(target);
                if (value == null)
                {
                    // A null value removes the row instead of saving it, so a later read leaves
                    // the property at the value the object already has.
                    DeleteProperty(configID, SettingPropertyType.UserProperty, property.Name);
                    continue;
                }
                SaveProperty(configID, SettingPropertyType.UserProperty, property.Name,
                    TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value));
            }
        }

        public void RestoreGingerComponentUserProperties(IGingerComponent component)
        {
            // The component supplies both the configuration ID used as the key and the object that
            // receives the values.
            ReadUserProperties(component.ConfigID, component);
        }

        private void DeleteProperty(int configID, SettingPropertyType type, string name)
        {
            DataRow row = FindProperty(configID, type, name);
            if (row != null)
            {
                // Remove takes the row out of the table at once, so Rows.Find no longer returns
                // it.
                DataSet.Tables[PROPERTIES_TABLE].Rows.Remove(row);
            }
        }

        /// <summary>
        /// A value as the property's type: empty gives the type's default, enums come from a name
        /// or number, other values are converted invariantly.
        /// </summary>
        internal static object ConvertValue(object value, Type type)
        {
            // Nullable types are unwrapped, so int? converts as int.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value == DBNull.Value)
            {
                // Null or DBNull gives the default of a non-nullable value type (int gives 0) and
                // null for Nullable and reference types.
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            // A value already of the target type is returned unchanged; for example, a boxed int
            // for an int? property.
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                // A string is parsed by name or number, ignoring case; any other value, such as
                // the int 2, goes through Enum.ToObject.
                return value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, value);
            }
            if (value is string s)
            {
                return TypeDescriptor.GetConverter(target).ConvertFromInvariantString(s);
            }
            // Handles numeric changes such as long 5 to int 5. Overflow or a value that is not
            // IConvertible throws.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Forms and fields

        public void SettingFormStore(SettingForm form)
        {
            DataTable table = DataSet.Tables[FORMS_TABLE];
            DataRow row = table.Rows.Find(form.FormName);
            if (row == null)
            {
                // Values must follow the column order of the Forms table in ProduceDataSet.
                table.Rows.Add(form.FormName, form.Left, form.Top, form.Width, form.Height);
                return;
            }
            row["Left"] = form.Left;
            row["Top"] = form.Top;
            row["Width"] = form.Width;
            row["Height"] = form.Height;
        }

        /// <summary>
        /// Overwrites the form's values with those saved under its name; without any saved, the
        /// form keeps what it has.
        /// </summary>
        public void SettingFormRestore(SettingForm form)
        {
            // Without a saved row the form keeps its values; with one, all four bounds are
            // replaced together.
            DataRow row = DataSet.Tables[FORMS_TABLE].Rows.Find(form.FormName);
            if (row == null)
            {
                return;
            }
            form.Left = (int)row["Left"];
            form.Top = (int)row["Top"];
            form.Width = (int)row["Width"];
            form.Height = (int)row["Height"];
        }

        /// <summary>
        /// Replaces the saved columns of the set's owner with the set.
        /// </summary>
        public void SettingFieldsStore(SettingFieldsSet fields)
        {
            DataTable table = DataSet.Tables[FIELDS_TABLE];
            // The rows are copied with ToArray before removing, because removing from Rows while
            // enumerating it would throw.
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => (int)r["OwnerID"] == fields.OwnerID).ToArray())
            {
                table.Rows.Remove(row);
            }
            foreach (SettingField field in fields.Values)
            {
                // Order goes to the FieldOrder column, which is the one SettingFieldsRestore
                // reads.
                table.Rows.Add(fields.OwnerID, field.FieldName, field.Caption, field.Width, field.Order, field.Hidden, field.Format);
            }
        }

        public void SettingFieldsRestore(SettingFieldsSet fields)
        {
            // Saved columns are merged into the set: entries with the same field name are
            // replaced, and all others are kept.
            foreach (DataRow row in DataSet.Tables[FIELDS_TABLE].Rows)
            {
                if ((int)row["OwnerID"] != fields.OwnerID)
                {
                    continue;
                }
                // Null cells give defaults: Caption and Format become null, Width and Order 0, and
                // Hidden false.
                SettingField field = new SettingField
                {
                    OwnerID = fields.OwnerID,
                    FieldName = (string)row["FieldName"],
                    Caption = row.IsNull("Caption") ? null : (string)row["Caption"],
                    Width = row.IsNull("Width") ? 0 : (int)row["Width"],
                    Order = row.IsNull("FieldOrder") ? 0 : (int)row["FieldOrder"],
                    Hidden = !row.IsNull("Hidden") && (bool)row["Hidden"],
                    Format = row.IsNull("Format") ? null : (string)row["Format"]
                };
                fields[field.FieldName] = field;
            }
        }

        public SettingFieldsSet GetSettingFields(int ownerID)
        {
            SettingFieldsSet fields = new SettingFieldsSet(ownerID);
            // The set starts empty, so an owner with nothing saved gets an empty set.
            SettingFieldsRestore(fields);
            return fields;
        }

        #endregion
    }
}
