/*
 * Keeps the chosen class as a Type, exposes it both as an assembly-qualified name for
 * configuration and as a Type, and shows a stored class name by that class's configured display
 * name.
 */
using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field holding the assembly-qualified name of a class chosen among the subclasses (or
    /// implementers) of SelectType.
    /// </summary>
    [ConfigDisplayName("Имя класса")]
    [ConfigDescription("Поле с именем класса, выбираемого из доступных типов")]
    public class DataFieldTypeName : DataField
    {
        /// <summary>
        /// Never null, because both setters fall back to object, so SelectTypeName always yields a
        /// name.
        /// </summary>
        private Type _selectType = typeof(object);

        public DataFieldTypeName()
        {
            ValueType = GingerValueType.Text;
        }

        [Configurable]
        public string SelectTypeName
        {
            get { return _selectType.AssemblyQualifiedName; }
            set { _selectType = ReflectionUtils.FindTypeInDomain(value, true, true) ?? typeof(object); }
        }

        public Type SelectType
        {
            get { return _selectType; }
            set { _selectType = value ?? typeof(object); }
        }

        public override string GetDisplayValue(object value)
        {
            if (IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            // A stored name that cannot be resolved to a type falls back to the base display text.
            Type type = ReflectionUtils.FindTypeInDomain(ValueUtils.ValueToString(value), true, false);
            if (type == null)
            {
                return base.GetDisplayValue(value);
            }
            return ReflectionUtils.TypeConfigDisplayName(type);
        }
    }
}
