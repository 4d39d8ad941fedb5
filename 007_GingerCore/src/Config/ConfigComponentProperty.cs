/*
 * Describes one configurable property of a properties set and holds its value as text. The
 * reflection constructor reads the property's attributes once, through ConfigPropertyUtils, into
 * read-only settings: access, order, default and reset values, optionality, selection context and
 * filters, and the suggestion source. The name-only constructor instead makes an optional
 * plain-text property. The Is… predicates classify the property from ConfigType and DataType. The
 * value methods convert PropertyValue through ConfigValueConverter. GetSuggestStrings reads a
 * sibling property of the same set to find a command, then lists that command's parameter context
 * names or result columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// One configurable property in a properties set: its description, taken from the
    /// attributes of the property, and its value as text.
    /// </summary>
    public class ConfigComponentProperty
    {
        /// <summary>
        /// Value that SetDisposeValue writes back; it is assigned only when the property carries
        /// ConfigDisposable.
        /// </summary>
        private readonly object _disposeValue;
        /// <summary>
        /// Null when the property has no ConfigGetSuggestListMethod attribute; HaveSuggestStrings
        /// and GetSuggestStrings check for that.
        /// </summary>
        private readonly ConfigGetSuggestListMethodAttribute _suggest;
        /// <summary>
        /// When true, Requied is false whether or not the property is a link or named DisplayName.
        /// </summary>
        private readonly bool _optional;

        internal ConfigComponentProperty(ConfigComponentPropertiesSet set, PropertyInfo property, Type configType)
        {
            PropertiesSet = set;
            PropertyName = ConfigPropertyUtils.GetConfigName(property);
            DisplayName = ConfigPropertyUtils.GetDisplayName(property);
            Description = ConfigPropertyUtils.GetDescription(property);
            DataType = property.PropertyType;
            // A configType passed by the caller wins over the one ConfigPropertyUtils reads from
            // the property's attributes.
            ConfigType = configType ?? ConfigPropertyUtils.GetConfigType(property);

            ConfigurableAttribute configurable = ConfigPropertyUtils.GetAttribute<ConfigurableAttribute>(property);
            // Without a Configurable attribute, Access keeps its enum default, Order stays 0 and
            // the method and store names stay null.
            if (configurable != null)
            {
                Access = configurable.Access;
                Order = configurable.Order;
                GetValuesMethodName = configurable.GetValuesMethod;
                GetValuesMethodNameExactly = configurable.GetValuesExactly;
                InvokeMethodOnChange = configurable.InvokeOnChange;
                TypeNameStorePropertyName = configurable.TypeNameStore;
            }

            PropertyDefaultValueAttribute defaultValue = ConfigPropertyUtils.GetAttribute<PropertyDefaultValueAttribute>(property);
            if (defaultValue != null)
            {
                PropertyValueDefault = defaultValue.Value;
            }
            ConfigDisposableAttribute disposable = ConfigPropertyUtils.GetAttribute<ConfigDisposableAttribute>(property);
            if (disposable != null)
            {
                Disposable = true;
                _disposeValue = disposable.Value;
            }
            _optional = ConfigPropertyUtils.GetAttribute<ConfigOptionalAttribute>(property) != null;

            ContextConfigAttribute context = ConfigPropertyUtils.GetAttribute<ContextConfigAttribute>(property);
            ConfigCommandMethodAttribute method = ConfigPropertyUtils.GetAttribute<ConfigCommandMethodAttribute>(property);
            // A ContextConfig attribute takes precedence. A ConfigCommandMethod attribute sets
            // SelectContext only when there is no ContextConfig, as text built from the enum's
            // numeric value, e.g. "Method = 2".
            if (context != null)
            {
                SelectContext = context.Context;
            }
            else if (method != null)
            {
                SelectContext = "Method = " + (int)method.Method;
            }

            SelectTypeAttribute select = ConfigPropertyUtils.GetAttribute<SelectTypeAttribute>(property);
            if (select != null)
            {
                SelectTypeFilter = select.Type;
                SelectFileFilter = select.FileFilter;
            }
            _suggest = ConfigPropertyUtils.GetAttribute<ConfigGetSuggestListMethodAttribute>(property);
        }

        /// <summary>
        /// A property known only by name, as a stored string names it: plain text.
        /// </summary>
        internal ConfigComponentProperty(ConfigComponentPropertiesSet set, string propertyName)
        {
            // Everything here is text and _optional is true, so such a property is never required
            // and has no attribute-driven settings such as default, access or suggestions.
            PropertiesSet = set;
            PropertyName = propertyName;
            DisplayName = propertyName;
            Description = string.Empty;
            DataType = typeof(string);
            ConfigType = typeof(string);
            _optional = true;
        }

        public ConfigComponentPropertiesSet PropertiesSet { get; }
        public string PropertyName { get; }
        public string DisplayName { get; }
        public string Description { get; }

        /// <summary>
        /// The type of the property itself.
        /// </summary>
        public Type DataType { get; }

        /// <summary>
        /// The type its value refers to or holds: a configuration item type for IDs, an enum, a
        /// serial object, a properties set; the property type when the attribute names none.
        /// </summary>
        public Type ConfigType { get; }

        /// <summary>
        /// Stored text of the value; null or empty means no value, which GetValue replaces with
        /// PropertyValueDefault when one exists.
        /// </summary>
        public string PropertyValue { get; set; }
        public object PropertyValueDefault { get; }
        public AccessMode Access { get; }
        public int Order { get; }
        public bool Disposable { get; }
        public string SelectContext { get; }
        public Type SelectTypeFilter { get; }
        public string SelectFileFilter { get; }
        public string GetValuesMethodName { get; }
        public bool GetValuesMethodNameExactly { get; }
        public string InvokeMethodOnChange { get; }
        public string TypeNameStorePropertyName { get; }

        public bool Locked
        {
            // Only ReadOnly access locks the property; HideInUi and other modes do not.
            get { return Access == AccessMode.ReadOnly; }
        }

        /// <summary>
        /// Links and the name must be set unless the property is optional or may be reset.
        /// </summary>
        public bool Requied
        {
            get
            {
                // Optional or disposable properties are never required. Otherwise only links
                // (integer IDs of config items) and a property named DisplayName are required.
                if (_optional || Disposable)
                {
                    return false;
                }
                return IsLink() || PropertyName == "DisplayName";
            }
        }

        public object MissingValueText
        {
            // Chooses between two placeholder texts for an empty value, depending on Requied.
            get { return Requied ? "<не задано>" : "<нет>"; }
        }

        /// <summary>
        /// Enum values are shown by name rather than by the stored text.
        /// </summary>
        public bool HaveDisplayMethod
        {
            // True when either the property's own type or its ConfigType is an enum, so an integer
            // or string property whose attribute names an enum qualifies too.
            get { return DataType.IsEnum || (ConfigType != null && ConfigType.IsEnum); }
        }

        public bool HaveSuggestStrings
        {
            // An attribute with no arguments names no source property, so it counts as having no
            // suggestions.
            get { return _suggest != null && _suggest.Arguments.Length > 0; }
        }

        public bool IsLink()
        {
            // A link is an integer-typed property, as ConfigValueConverter.IsInteger decides,
            // whose ConfigType derives from ConfigItem; its text is the item's ID.
            return ConfigType != null && ConfigType.IsSubclassOf(typeof(ConfigItem)) && ConfigValueConverter.IsInteger(DataType);
        }

        public bool IsConfigIDCollection()
        {
            // Same ConfigType test as IsLink, but on a string property holding several IDs, like
            // DataFields in ConfigDataTableController, which
            // ConfigIDCollection.ParseSerializeString reads.
            return ConfigType != null && ConfigType.IsSubclassOf(typeof(ConfigItem)) && DataType == typeof(string);
        }

        public bool IsConfigItemDictionary()
        {
            // Matches any closed ConfigItemsDictionary<T> by comparing generic type definitions.
            return ConfigType != null && ConfigType.IsGenericType && ConfigType.GetGenericTypeDefinition() == typeof(ConfigItemsDictionary<>);
        }

        public bool IsImageResource()
        {
            return ConfigType == typeof(ConfigImageResource);
        }

        public bool IsCommand()
        {
            // IsAssignableFrom also accepts ConfigCommand itself, unlike the IsSubclassOf tests
            // above.
            return ConfigType != null && typeof(ConfigCommand).IsAssignableFrom(ConfigType);
        }

        /// <summary>
        /// The text of a command, edited in the command editor.
        /// </summary>
        public bool IsCommandText()
        {
            // Decided from the owning set, not from the property's own type: the name must be
            // CommandText and the set's OwnerConfigType must be ConfigCommand or derive from it.
            return PropertyName == "CommandText" && PropertiesSet != null && PropertiesSet.OwnerConfigType != null
                && typeof(ConfigCommand).IsAssignableFrom(PropertiesSet.OwnerConfigType);
        }

        /// <summary>
        /// The value in the property's type; the default value when nothing is stored.
        /// </summary>
        public object GetValue()
        {
            // The default is used only when the text is null or empty and a default exists;
            // whitespace-only text still goes to FromText. Example: a bool with
            // PropertyDefaultValue(true) and empty text gives true.
            if (string.IsNullOrEmpty(PropertyValue) && PropertyValueDefault != null)
            {
                return ConfigValueConverter.ConvertValue(PropertyValueDefault, DataType);
            }
            return ConfigValueConverter.FromText(PropertyValue, DataType);
        }

        public int ValueAsID()
        {
            // Blank text and non-integer text both give 0, so 0 doubles as "no item". Example: "
            // 15 " gives 15, while "abc" gives 0.
            if (string.IsNullOrWhiteSpace(PropertyValue))
            {
                return 0;
            }
            return int.TryParse(PropertyValue.Trim(), out int id) ? id : 0;
        }

        /// <summary>
        /// Resets the value to the one ConfigDisposable gives.
        /// </summary>
        public void SetDisposeValue()
        {
            // Non-disposable properties keep their value unchanged. A null result from ToText is
            // stored as the empty string.
            if (Disposable)
            {
                PropertyValue = ConfigValueConverter.ToText(_disposeValue) ?? string.Empty;
            }
        }

        /// <summary>
        /// Values offered for the property: the result columns or the parameter context names of
        /// the command that the property named by ConfigGetSuggestListMethod holds.
        /// </summary>
        public string[] GetSuggestStrings(GingerAppManager appManager)
        {
            List<string> result = new List<string>();
            // Each early exit returns an empty array, never null.
            if (!HaveSuggestStrings || PropertiesSet == null)
            {
                return result.ToArray();
            }
            // The attribute's first argument names the sibling property in the same set that holds
            // the command's ID.
            ConfigComponentProperty source = PropertiesSet.Find(_suggest.Arguments[0]);
            ConfigurationManager manager = PropertiesSet.Manager;
            if (source == null || manager == null)
            {
                return result.ToArray();
            }
            // A blank or unparsable ID becomes 0 through ValueAsID and is looked up like any other
            // ID.
            ConfigCommand command = manager.Commands.Find(source.ValueAsID());
            if (command == null)
            {
                return result.ToArray();
            }
            // ParameterFromParameter lists each distinct parameter context name, in first-seen
            // order. Every other method needs appManager and lists result columns; without
            // appManager it returns an empty array.
            if (_suggest.Method == ConfigGetSuggestListMethodAttribute.SuggestListMethod.ParameterFromParameter)
            {
                foreach (ConfigParameter parameter in command.GetConfigParameters())
                {
                    if (!result.Contains(parameter.ContextName))
                    {
                        result.Add(parameter.ContextName);
                    }
                }
            }
            else if (appManager != null)
            {
                // Actually runs the select command, with the parameters' default values as
                // context, just to read the returned table's columns; a null table yields no
                // names.
                GingerContext context = command.GetConfigParametersList().GetParametersDefaultValueContext(appManager, true);
                DataTable table = appManager.ExecuteSelectCommand(command.ID, context);
                if (table != null)
                {
                    foreach (DataColumn column in table.Columns)
                    {
                        // Column names are added as they come, without the duplicate check used
                        // for parameter names.
                        result.Add(column.ColumnName);
                    }
                }
            }
            return result.ToArray();
        }

        public override string ToString()
        {
            return PropertyName + " = " + PropertyValue;
        }
    }
}
