/*
 * A field whose value is a member of an enum type. The type comes from a constructor, from a
 * property with Nullable unwrapped, or from a stored name, and a non-enum type always leaves it
 * null. Display converts the value to the enum and shows the member's name. Parsing converts the
 * text and accepts it only when Enum.IsDefined holds, while blank text gives null.
 */
using System;
using System.Reflection;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field whose value is a member of an enum, shown by its name; input forms edit it as the
    /// name in text (their Enum value type is the serialized-object editor).
    /// </summary>
    [ConfigDisplayName("Перечисление")]
    [ConfigDescription("Поле со значением из перечисления")]
    public class DataFieldEnum : DataField
    {
        private Type _enumType;

        public DataFieldEnum()
        {
            ValueType = GingerValueType.Text;
        }

        public DataFieldEnum(Type enumType) : this()
        {
            EnumType = enumType;
        }

        public DataFieldEnum(PropertyInfo property) : base(property)
        {
            ValueType = GingerValueType.Text;
            // For a property of type SomeEnum? the underlying enum is used; a property whose type
            // is not an enum leaves EnumType null through the setter's check.
            EnumType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        }

        /// <summary>
        /// The enum's full or assembly-qualified name.
        /// </summary>
        [Configurable]
        public string EnumTypeName
        {
            get { return _enumType == null ? string.Empty : _enumType.AssemblyQualifiedName; }
            set
            {
                // A name that is not found, or that names a type which is not an enum, clears the
                // enum type, so DataType falls back to int.
                Type type = ReflectionUtils.FindTypeInDomain(value, true, true);
                _enumType = type != null && type.IsEnum ? type : null;
            }
        }

        public Type EnumType
        {
            get { return _enumType; }
            set { _enumType = value != null && value.IsEnum ? value : null; }
        }

        public override Type DataType
        {
            get { return _enumType ?? typeof(int); }
        }

        public override string GetDisplayValue(object value)
        {
            // Without an enum type, for null or DBNull, or for formatable fields, the base display
            // is used; a value that does not convert or has no member name also falls back below.
            if (_enumType == null || ValueUtils.IsNullOrDBNull(value) || IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            if (ValueUtils.TryConvert(value, _enumType, out object member))
            {
                string name = ReflectionUtils.GetEnumName(_enumType, member);
                if (name != null)
                {
                    return name;
                }
            }
            return base.GetDisplayValue(value);
        }

        public override bool ParseStringValue(string text, out object value)
        {
            value = null;
            // Blank text is a valid empty value (null), checked before the enum type so it holds
            // in every configuration.
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (_enumType == null)
            {
                return base.ParseStringValue(text, out value);
            }
            // Conversion alone is not enough: if the text converts to the number 7 and the enum
            // has no member 7, IsDefined fails and parsing returns false.
            return ValueUtils.TryConvert(text, _enumType, out value) && Enum.IsDefined(_enumType, value);
        }
    }
}
