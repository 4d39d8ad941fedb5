using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using GingerCore.Config;
using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// One field of a list, table or dialog: its name, caption, kind of value and how it is
    /// shown and edited. Subclasses add the ways a value is chosen (entity, reference book,
    /// enum, file name ...). The configuration creates fields by type name and sets their
    /// [Configurable] properties.
    /// </summary>
    [ConfigDisplayName("Поле")]
    [ConfigDescription("Поле данных со значением указанного типа")]
    public class DataField
    {
        private string _caption = string.Empty;
        private string _fieldName = string.Empty;
        private Func<GingerAppManager, object> _defaultValueProvider;

        public DataField()
        {
            Width = 100;
            Visible = true;
            Editable = true;
            IsQuickFiltering = true;
            Description = string.Empty;
            Format = string.Empty;
        }

        /// <summary>
        /// A field for the column: its name, caption and type; editable unless the column is
        /// read-only or filled by the database.
        /// </summary>
        public DataField(DataColumn column) : this()
        {
            FieldName = column.ColumnName;
            Caption = column.Caption;
            Column = column;
            DefinitionType = DataFieldDefineType.Column;
            ValueType = GetValueTypeByDataType(column.DataType);
            Editable = !column.ReadOnly && !column.AutoIncrement;
            IsCheckBox = ValueType == GingerValueType.Bool;
            Width = GetDefaultWidth(ValueType);
        }

        /// <summary>
        /// A field for the property: caption and description from its attributes, editable when
        /// the property can be written.
        /// </summary>
        public DataField(PropertyInfo property) : this()
        {
            FieldName = property.Name;
            Caption = ReflectionUtils.PropertyDisplayName(property);
            Description = ReflectionUtils.PropertyDescription(property);
            ValueType = GetValueTypeByDataType(property.PropertyType);
            Editable = property.CanWrite;
            IsCheckBox = ValueType == GingerValueType.Bool;
            Width = GetDefaultWidth(ValueType);
        }

        #region Definition

        [Configurable]
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value ?? string.Empty; }
        }

        /// <summary>
        /// The caption shown for the field; the field name when none is given.
        /// </summary>
        [Configurable]
        public string Caption
        {
            get { return string.IsNullOrEmpty(_caption) ? _fieldName : _caption; }
            set { _caption = value ?? string.Empty; }
        }

        [Configurable]
        public string Description { get; set; }

        [Configurable]
        public string Format { get; set; }

        [Configurable]
        public GingerValueType ValueType { get; set; }

        [Configurable]
        public DataFieldEditRule EditRule { get; set; }

        [Configurable]
        public DataFieldGetValueOutput ValueOutput { get; set; }

        public DataFieldDefineType DefinitionType { get; set; }

        /// <summary>
        /// The name of the command parameter the field's value goes to, when it differs from the
        /// field name ("@Name").
        /// </summary>
        [Configurable]
        public string ParameterName { get; set; }

        public IdentificatorType IdentificatorType { get; set; }

        [Configurable]
        public TotalType Total { get; set; }

        /// <summary>
        /// An expression over the row's values (DataColumn.Expression syntax, such as
        /// "Price * Quantity"); a field with one is calculated and has no column of its own.
        /// </summary>
        [Configurable]
        public string Expression { get; set; }

        /// <summary>
        /// The value a new record starts with, as text; "now" and "today" for dates.
        /// </summary>
        [Configurable]
        public string DefaultValue { get; set; }

        /// <summary>
        /// The document type opened by "go to" with the field's value as the document ID.
        /// </summary>
        [Configurable(typeof(ConfigDocument))]
        public int JumpDocumentTypeID { get; set; }

        /// <summary>
        /// The command that writes a new value of the field from the list.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        public int IneditCommandID { get; set; }

        [Configurable]
        public string IneditKeyFieldName { get; set; }

        /// <summary>
        /// The IGingerSerialObject class the field's text is read into (Serial value type).
        /// </summary>
        [Configurable]
        public string SerialObjectTypeName { get; set; }

        public DataFieldSet FieldSet { get; internal set; }

        /// <summary>
        /// The table column the field is mapped to, if any.
        /// </summary>
        public DataColumn Column { get; internal set; }

        public IInplaceEditor Editor { get; set; }

        #endregion

        #region Presentation and editing flags

        [Configurable]
        public int Width { get; set; }

        [Configurable]
        public bool Visible { get; set; }

        [Configurable]
        public bool Editable { get; set; }

        [Configurable]
        public bool EditableInList { get; set; }

        [Configurable]
        public bool Frosen { get; set; }

        [Configurable]
        public bool LockSorting { get; set; }

        [Configurable]
        public bool Requied { get; set; }

        [Configurable]
        public bool AllowCreate { get; set; }

        [Configurable]
        public bool AllowDismiss { get; set; }

        [Configurable]
        public bool IsAppContextSender { get; set; }

        [Configurable]
        public bool IsFinderInList { get; set; }

        [Configurable]
        public bool IsQuickFiltering { get; set; }

        [Configurable]
        public bool IsHelperSuggestAcceptable { get; set; }

        /// <summary>
        /// The field that names a record, shown alone in one-field lists and trees.
        /// </summary>
        [Configurable]
        public bool IsMain { get; set; }

        /// <summary>
        /// The value is a colour as a signed ARGB integer.
        /// </summary>
        [Configurable]
        public bool IsColor { get; set; }

        /// <summary>
        /// A boolean shown as a check box the user can click; otherwise it changes only through
        /// its button.
        /// </summary>
        [Configurable]
        public bool IsCheckBox { get; set; }

        /// <summary>
        /// The field is edited in a place of its own (such as a long text tab) rather than among
        /// the other fields of a document head.
        /// </summary>
        [Configurable]
        public bool Separate { get; set; }

        public virtual bool IsAction
        {
            get { return false; }
        }

        public virtual bool IsCompaund
        {
            get { return false; }
        }

        public virtual bool IsEntity
        {
            get { return false; }
        }

        public bool IsCalculating
        {
            get { return !string.IsNullOrWhiteSpace(Expression); }
        }

        /// <summary>
        /// The field has no column of its own; its value is worked out for each row.
        /// </summary>
        public virtual bool IsVirtual
        {
            get { return IsCalculating; }
        }

        /// <summary>
        /// The value can only be worked out from the whole row.
        /// </summary>
        public virtual bool IsContextRequied
        {
            get { return IsCalculating; }
        }

        public virtual bool IsSimpleListValues
        {
            get { return false; }
        }

        public bool IsNumeric
        {
            get { return ValueType == GingerValueType.Int || ValueType == GingerValueType.Decimal; }
        }

        public bool IsRowImageResource
        {
            get { return this is IDataFieldRowImage; }
        }

        public bool IsInEdit
        {
            get { return EditableInList; }
        }

        public bool IsFormatable
        {
            get { return Formatter != null; }
        }

        public IGingerFormatter Formatter
        {
            get { return GetFormatter(); }
        }

        public bool CanJump
        {
            get { return JumpDocumentTypeID > 0; }
        }

        /// <summary>
        /// The name the field's grid column is bound to.
        /// </summary>
        public virtual string DataPropertyName
        {
            get { return FieldName; }
        }

        /// <summary>
        /// The CLR type of the value: the mapped column's type or the one the value type stands
        /// for.
        /// </summary>
        public virtual Type DataType
        {
            get
            {
                if (Column != null)
                {
                    return Column.DataType;
                }
                return GetDataTypeByValueType(ValueType);
            }
        }

        /// <summary>
        /// The value that clears the field.
        /// </summary>
        public virtual object DismissValue
        {
            get { return DBNull.Value; }
        }

        #endregion

        #region Values

        /// <summary>
        /// The field's value in the row; DBNull when the row has no such column.
        /// </summary>
        public virtual object GetValue(DataRow row)
        {
            if (row == null)
            {
                return DBNull.Value;
            }
            if (IsCalculating)
            {
                return GetCalculatedValue(new GingerContext(row));
            }
            int index = row.Table.Columns.IndexOf(FieldName);
            if (index < 0)
            {
                return DBNull.Value;
            }
            DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
            return row[index, version];
        }

        /// <summary>
        /// The field's value among the context's values; DBNull when the context has none.
        /// </summary>
        public virtual object GetValue(IGingerValuesContext context)
        {
            if (context == null)
            {
                return DBNull.Value;
            }
            if (IsCalculating)
            {
                return GetCalculatedValue(context);
            }
            if (!context.Contains(FieldName))
            {
                return DBNull.Value;
            }
            return context[FieldName] ?? DBNull.Value;
        }

        /// <summary>
        /// Evaluates Expression over the context's values; DBNull when it cannot be evaluated.
        /// </summary>
        public object GetCalculatedValue(IGingerValuesContext context)
        {
            if (!IsCalculating || context == null)
            {
                return DBNull.Value;
            }
            using (DataTable table = new DataTable())
            {
                table.Locale = CultureInfo.InvariantCulture;
                string[] keys = context.Keys;
                object[] values = new object[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    object value = context[keys[i]];
                    if (value is CompaundItem)
                    {
                        value = ((CompaundItem)value).Key;
                    }
                    values[i] = value ?? DBNull.Value;
                    Type type = ValueUtils.IsNullOrDBNull(values[i]) ? typeof(string) : values[i].GetType();
                    table.Columns.Add(keys[i], type);
                }
                try
                {
                    DataColumn result = table.Columns.Add("\u0001result", typeof(object), Expression);
                    DataRow row = table.NewRow();
                    for (int i = 0; i < keys.Length; i++)
                    {
                        row[i] = values[i];
                    }
                    table.Rows.Add(row);
                    return row[result];
                }
                catch (Exception)
                {
                    return DBNull.Value;
                }
            }
        }

        /// <summary>
        /// The stored key of a value: the key of a compound item, the value itself otherwise.
        /// </summary>
        public virtual object GetKeyValue(object value)
        {
            CompaundItem item = value as CompaundItem;
            if (item != null)
            {
                return item.Key;
            }
            return value;
        }

        /// <summary>
        /// The text shown for a value: the formatter's, the value formatted with Format, Да/Нет
        /// for a boolean, the display text of a compound item.
        /// </summary>
        public virtual string GetDisplayValue(object value)
        {
            if (ValueUtils.IsNullOrDBNull(value))
            {
                return string.Empty;
            }
            CompaundItem item = value as CompaundItem;
            if (item != null)
            {
                return item.Display;
            }
            IGingerFormatter formatter = Formatter;
            if (formatter != null)
            {
                return formatter.GetDisplayValue(value);
            }
            if (ValueType == GingerValueType.Serial)
            {
                IGingerSerialObject serialObject = GetObject(value) as IGingerSerialObject;
                if (serialObject != null)
                {
                    return serialObject.ToDisplayString();
                }
            }
            if (ValueType == GingerValueType.Bool && !(value is bool) && ReflectionUtils.IsNumericDataType(value.GetType()))
            {
                value = Convert.ToDecimal(value) != 0;
            }
            if (value is bool)
            {
                return (bool)value ? "Да" : "Нет";
            }
            return ValueUtils.ValueToString(value, Format);
        }

        public virtual string GetDisplayValueFromContext(IGingerValuesContext context)
        {
            return GetDisplayValue(GetValue(context));
        }

        /// <summary>
        /// The object a serial field's text stands for: a new SerialObjectTypeName instance read
        /// from the text. Null when the type is unknown.
        /// </summary>
        public virtual object GetObject(object value)
        {
            if (value is IGingerSerialObject)
            {
                return value;
            }
            Type type = ReflectionUtils.FindTypeInDomain(SerialObjectTypeName, true, true);
            if (type == null)
            {
                return null;
            }
            object result = Activator.CreateInstance(type);
            IGingerSerialObject serialObject = result as IGingerSerialObject;
            if (serialObject != null)
            {
                serialObject.SetSerializeString(ValueUtils.ValueToString(value));
            }
            return result;
        }

        /// <summary>
        /// The value a new record starts with: the one given by the configured parameter, or
        /// DefaultValue read as the field's type; DBNull when there is none.
        /// </summary>
        public virtual object GetDefaultValue(GingerAppManager appManager)
        {
            if (_defaultValueProvider != null)
            {
                return _defaultValueProvider(appManager) ?? DBNull.Value;
            }
            if (string.IsNullOrWhiteSpace(DefaultValue))
            {
                return DBNull.Value;
            }
            if (DataType == typeof(DateTime))
            {
                string text = DefaultValue.Trim().ToLowerInvariant();
                if (text == "now")
                {
                    return DateTime.Now;
                }
                if (text == "today")
                {
                    return DateTime.Today;
                }
            }
            return ParseStringValue(DefaultValue, out object value) ? value : DBNull.Value;
        }

        /// <summary>
        /// Reads text typed by the user as a value of the field's type. Empty text is no value
        /// (null). False when the text is not a value of that type.
        /// </summary>
        public virtual bool ParseStringValue(string text, out object value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            Type type = DataType;
            if (type == typeof(object) || type == typeof(string))
            {
                value = text;
                return true;
            }
            return ValueUtils.TryConvert(text, type, out value);
        }

        /// <summary>
        /// Checks a value before it is stored: a required field must have one, and it must be of
        /// the field's type.
        /// </summary>
        public virtual bool ValidateValue(object value, out string message)
        {
            message = string.Empty;
            if (ValueUtils.IsNullOrEmpty(value))
            {
                if (Requied)
                {
                    message = "Поле «" + Caption + "» должно быть заполнено";
                    return false;
                }
                return true;
            }
            if (value is CompaundItem)
            {
                return true;
            }
            Type type = DataType;
            if (type == typeof(object) || type == typeof(string) || type.IsInstanceOfType(value))
            {
                return true;
            }
            if (!ValueUtils.TryConvert(value, type, out object converted))
            {
                message = "Значение «" + ValueUtils.ValueToString(value) + "» не подходит для поля «" + Caption + "»";
                return false;
            }
            return true;
        }

        #endregion

        #region Selectors and commands

        public virtual CompaundSelectType GetCompaundSelectorType()
        {
            return CompaundSelectType.Undefined;
        }

        /// <summary>
        /// The entity the field's value is chosen from; 0 for none.
        /// </summary>
        public virtual int GetSelectorEntityID()
        {
            return 0;
        }

        /// <summary>
        /// The reference book the field's value is chosen from; 0 for none.
        /// </summary>
        public virtual int GetSelectorReferenceID()
        {
            return 0;
        }

        /// <summary>
        /// The command that writes the field from the list: its editor's, or its own; null for none.
        /// </summary>
        public ConfigCommand GetIneditCommandConfig()
        {
            if (Editor != null)
            {
                return Editor.CommandConfig;
            }
            if (IneditCommandID <= 0 || FieldSet == null || FieldSet.AppManager == null)
            {
                return null;
            }
            return FieldSet.AppManager.ConfigManager.Commands.Find(IneditCommandID);
        }

        /// <summary>
        /// Opens the document the value points to ("go to"). False when the field cannot jump or
        /// there is no value.
        /// </summary>
        public virtual bool ExecuteJump(GingerAppManager appManager, object value, IGingerValuesContext context)
        {
            if (!CanJump || appManager == null)
            {
                return false;
            }
            object key = GetKeyValue(value);
            if (ValueUtils.IsNullOrDBNull(key))
            {
                return false;
            }
            appManager.OpenDocument(JumpDocumentTypeID, key);
            return true;
        }

        #endregion

        public DataField Clone()
        {
            DataField clone = (DataField)MemberwiseClone();
            clone.FieldSet = null;
            return clone;
        }

        public override string ToString()
        {
            return Caption;
        }

        protected virtual IGingerFormatter GetFormatter()
        {
            return null;
        }

        /// <summary>
        /// The field of the right class for a column: a date field for dates, a text field for
        /// strings, a plain field otherwise.
        /// </summary>
        public static DataField Create(DataColumn column)
        {
            if (column.DataType == typeof(DateTime))
            {
                return new DataFieldDateTime(column);
            }
            if (column.DataType == typeof(string))
            {
                return new DataFieldString(column);
            }
            return new DataField(column);
        }

        /// <summary>
        /// The field of the right class for a property: an enum field for enums, a date field for
        /// dates, a text field for strings, a plain field otherwise.
        /// </summary>
        public static DataField Create(PropertyInfo property)
        {
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type.IsEnum)
            {
                return new DataFieldEnum(property);
            }
            if (type == typeof(DateTime))
            {
                return new DataFieldDateTime(property);
            }
            if (type == typeof(string))
            {
                return new DataFieldString(property);
            }
            return new DataField(property);
        }

        /// <summary>
        /// A field for a configured command parameter, named by its context name; an entity
        /// parameter gives an entity field. Its default value is the parameter's.
        /// </summary>
        internal static DataField Create(ConfigParameter parameter)
        {
            DataField field;
            if (parameter.ConfigEntityID > 0)
            {
                field = new DataFieldEntity { EntityID = parameter.ConfigEntityID };
            }
            else
            {
                field = new DataFieldString();
            }
            field.FieldName = string.IsNullOrEmpty(parameter.ContextName) ? parameter.ParameterName : parameter.ContextName;
            field.ParameterName = parameter.ParameterName;
            field.Caption = parameter.DisplayName;
            field._defaultValueProvider = parameter.GetDefaultValue;
            return field;
        }

        public static GingerValueType GetValueTypeByDataType(Type type)
        {
            if (type == null)
            {
                return GingerValueType.Text;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
            {
                return GingerValueType.Bool;
            }
            if (type.IsEnum)
            {
                return GingerValueType.Enum;
            }
            if (ReflectionUtils.IsIntegerDataType(type))
            {
                return GingerValueType.Int;
            }
            if (ReflectionUtils.IsFloatDataType(type))
            {
                return GingerValueType.Decimal;
            }
            if (type == typeof(DateTime))
            {
                return GingerValueType.DateTime;
            }
            if (type == typeof(CompaundItem))
            {
                return GingerValueType.Compaund;
            }
            if (type == typeof(byte[]) || typeof(System.Drawing.Image).IsAssignableFrom(type))
            {
                return GingerValueType.Image;
            }
            if (typeof(IGingerSerialObject).IsAssignableFrom(type))
            {
                return GingerValueType.Serial;
            }
            return GingerValueType.Text;
        }

        public static Type GetDataTypeByValueType(GingerValueType valueType)
        {
            switch (valueType)
            {
                case GingerValueType.Bool:
                    return typeof(bool);
                case GingerValueType.Int:
                case GingerValueType.Entity:
                case GingerValueType.Enum:
                    return typeof(int);
                case GingerValueType.Decimal:
                    return typeof(decimal);
                case GingerValueType.DateTime:
                case GingerValueType.Date:
                case GingerValueType.Time:
                    return typeof(DateTime);
                case GingerValueType.Compaund:
                    return typeof(object);
                case GingerValueType.Image:
                    return typeof(byte[]);
                default:
                    return typeof(string);
            }
        }

        private static int GetDefaultWidth(GingerValueType valueType)
        {
            switch (valueType)
            {
                case GingerValueType.Bool:
                    return 75;
                case GingerValueType.Int:
                case GingerValueType.Decimal:
                    return 100;
                case GingerValueType.DateTime:
                    return 150;
                default:
                    return 200;
            }
        }
    }
}
