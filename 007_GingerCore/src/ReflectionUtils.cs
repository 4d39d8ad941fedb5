/*
 * Reflection helpers for configuration screens and storage: type tests, looking types up by name,
 * listing configurable types, reading display texts from attributes, and copying property values
 * to and from XML. Listing goes through SelectConfigTypes, which loads the DLLs of the base folder
 * once, guarded by a static flag, then scans every non-dynamic loaded assembly. FindTypeInDomain
 * widens its search in steps: Type.GetType, then each loaded assembly, then loading an assembly by
 * name. GetPropertiesXML writes values as invariant text through TypeConverter, and
 * SetPropertiesFromXML reads them back the same way, matching elements to properties by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using GingerCore.Config;

namespace GingerCore
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Raised before the folder is even checked, so later calls skip the scan, even when the
        /// folder was missing.
        /// </summary>
        private static bool _binAssembliesLoaded;

        /// <summary>
        /// True when the type implements the interface, directly or through a base type.
        /// </summary>
        public static bool InterfaceImplemented(this Type type, Type interfaceType)
        {
            if (type == null || interfaceType == null)
            {
                return false;
            }
            // IsAssignableFrom also sees interfaces taken from base classes or from other
            // interfaces; a class passed as interfaceType gives false even when type derives from
            // it.
            return interfaceType.IsInterface && interfaceType.IsAssignableFrom(type);
        }

        /// <summary>
        /// True when the type is the base type, derives from it or, for an interface, implements
        /// it.
        /// </summary>
        public static bool IsTypeOrSubClass(this Type type, Type baseType)
        {
            if (type == null || baseType == null)
            {
                return false;
            }
            // Covers the type itself, its base classes and its interfaces: List<int> against IList
            // gives true, and a type against itself gives true.
            return baseType.IsAssignableFrom(type);
        }

        /// <summary>
        /// The same test against the base type or, when given, a second accepted type.
        /// </summary>
        public static bool IsTypeOrSubClass(this Type type, Type baseType, Type alsoAcceptedType)
        {
            // A null second type only makes that test false, so the first test alone decides.
            return IsTypeOrSubClass(type, baseType) || IsTypeOrSubClass(type, alsoAcceptedType);
        }

        public static bool IsIntegerDataType(Type type)
        {
            // Nullable types are unwrapped first, so int? counts; char and bool fall in neither
            // numeric group.
            type = UnderlyingType(type);
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(sbyte);
        }

        public static bool IsFloatDataType(Type type)
        {
            type = UnderlyingType(type);
            // decimal is grouped here with the binary floating types.
            return type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        public static bool IsNumericDataType(Type type)
        {
            return IsIntegerDataType(type) || IsFloatDataType(type);
        }

        public static PropertyInfo[] ExtractPropertiesByAttribute(Type type, Type attributeType)
        {
            List<PropertyInfo> result = new List<PropertyInfo>();
            if (type == null)
            {
                return result.ToArray();
            }
            // Public instance properties only, inherited ones included; a null attribute type
            // takes them all, and inherit true also counts attributes on overridden base
            // declarations.
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (attributeType == null || Attribute.IsDefined(property, attributeType, true))
                {
                    result.Add(property);
                }
            }
            return result.ToArray();
        }

        public static MethodInfo[] ExtractMethodsByAttribute(Type type, Type attributeType)
        {
            List<MethodInfo> result = new List<MethodInfo>();
            if (type == null)
            {
                return result.ToArray();
            }
            // Public instance and static methods, inherited ones included; with a null attribute
            // type this also returns object's methods such as ToString and the property accessors.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                if (attributeType == null || Attribute.IsDefined(method, attributeType, true))
                {
                    result.Add(method);
                }
            }
            return result.ToArray();
        }

        public static bool AttributeExists(PropertyInfo property, Type attributeType)
        {
            return property != null && attributeType != null && Attribute.IsDefined(property, attributeType, true);
        }

        /// <summary>
        /// The public property of that name, matched exactly first and then without case.
        /// </summary>
        public static PropertyInfo FindProperty(object source, string propertyName)
        {
            if (source == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            Type type = source.GetType();
            PropertyInfo property;
            try
            {
                // GetProperty throws AmbiguousMatchException when several public properties share
                // the name, as when a derived class hides a base one with new; that case falls
                // through to the loop below.
                property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            }
            catch (AmbiguousMatchException)
            {
                property = null;
            }
            if (property != null)
            {
                return property;
            }
            // Case-insensitive fallback: "title" finds Title; with several matches, the first one
            // GetProperties returns wins.
            foreach (PropertyInfo candidate in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (candidate.Name.Equals(propertyName, StringComparison.OrdinalIgnoreCase))
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a type by full or assembly-qualified name among the loaded assemblies. With
        /// loadAssembly, an assembly named after the first segment of the name ("chznak" for
        /// "chznak.CZService") is loaded when the type is not found.
        /// </summary>
        public static Type FindTypeInDomain(string typeName, bool ignoreCase, bool loadAssembly)
        {
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return null;
            }
            typeName = typeName.Trim();
            // Type.GetType resolves a bare full name only in the calling assembly and the core
            // library, so a plain name from another assembly goes on to the scan below.
            Type type = GetTypeSafe(typeName, ignoreCase);
            if (type != null)
            {
                return type;
            }
            string fullName = typeName;
            string assemblyName = null;
            int comma = typeName.IndexOf(',');
            if (comma > 0)
            {
                // For "A.B, MyLib, Culture=neutral", fullName becomes "A.B" and assemblyName
                // "MyLib"; the remaining parts are dropped.
                fullName = typeName.Substring(0, comma).Trim();
                string rest = typeName.Substring(comma + 1);
                int nextComma = rest.IndexOf(',');
                assemblyName = (nextComma >= 0 ? rest.Substring(0, nextComma) : rest).Trim();
            }
            // Loaded assemblies are searched by full name alone, so a type of the same full name
            // in an earlier listed assembly is returned first.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = GetTypeSafe(assembly, fullName, ignoreCase);
                if (type != null)
                {
                    return type;
                }
            }
            if (!loadAssembly)
            {
                return null;
            }
            // With no assembly part, the text up to the first dot is taken: "Foo.Bar.Baz" gives
            // "Foo", and a name without a dot is used whole.
            if (string.IsNullOrEmpty(assemblyName))
            {
                int dot = fullName.IndexOf('.');
                assemblyName = dot > 0 ? fullName.Substring(0, dot) : fullName;
            }
            Assembly loaded = LoadAssembly(assemblyName);
            // The type is then looked up only in the assembly just loaded.
            return loaded == null ? null : GetTypeSafe(loaded, fullName, ignoreCase);
        }

        /// <summary>
        /// Every public class of the program's assemblies that can be created and is, derives
        /// from or implements the base type. Types marked ConfigHidden are left out unless asked.
        /// </summary>
        public static Type[] GetTypesForConfig(Type baseType, bool showHidden)
        {
            return SelectConfigTypes(baseType, showHidden, false);
        }

        /// <summary>
        /// Like GetTypesForConfig, but only the direct subclasses (or direct implementers) of the
        /// type.
        /// </summary>
        public static Type[] GetChildTypesForConfig(Type baseType, bool showHidden)
        {
            return SelectConfigTypes(baseType, showHidden, true);
        }

        public static string TypeConfigDisplayName(Type type)
        {
            if (type == null)
            {
                return string.Empty;
            }
            // Reads System.ComponentModel.DisplayNameAttribute, inherited from bases; a missing or
            // empty name falls back to the short type name without namespace.
            DisplayNameAttribute attribute = type.GetCustomAttribute<DisplayNameAttribute>(true);
            if (attribute != null && !string.IsNullOrEmpty(attribute.DisplayName))
            {
                return attribute.DisplayName;
            }
            return type.Name;
        }

        public static string TypeConfigDescription(Type type)
        {
            if (type == null)
            {
                return string.Empty;
            }
            DescriptionAttribute attribute = type.GetCustomAttribute<DescriptionAttribute>(true);
            // A missing attribute and a null description both give an empty string.
            return attribute == null ? string.Empty : attribute.Description ?? string.Empty;
        }

        /// <summary>
        /// The name given by PropertyDisplayName (or DisplayName), else the property's name.
        /// </summary>
        public static string PropertyDisplayName(PropertyInfo property)
        {
            // The project's own attribute wins over the framework one; an empty name on either is
            // passed over.
            PropertyDisplayNameAttribute own = property.GetCustomAttribute<PropertyDisplayNameAttribute>(true);
            if (own != null && !string.IsNullOrEmpty(own.DisplayName))
            {
                return own.DisplayName;
            }
            DisplayNameAttribute attribute = property.GetCustomAttribute<DisplayNameAttribute>(true);
            if (attribute != null && !string.IsNullOrEmpty(attribute.DisplayName))
            {
                return attribute.DisplayName;
            }
            return property.Name;
        }

        internal static string PropertyDescription(PropertyInfo property)
        {
            PropertyDescriptionAttribute own = property.GetCustomAttribute<PropertyDescriptionAttribute>(true);
            if (own != null && !string.IsNullOrEmpty(own.Description))
            {
                return own.Description;
            }
            DescriptionAttribute attribute = property.GetCustomAttribute<DescriptionAttribute>(true);
            return attribute == null ? string.Empty : attribute.Description ?? string.Empty;
        }

        /// <summary>
        /// A new formatter of the type named by the property's PropertyValueFormatterType, or null.
        /// </summary>
        public static IGingerFormatter PropertyFormatter(PropertyInfo property)
        {
            PropertyValueFormatterTypeAttribute attribute = property.GetCustomAttribute<PropertyValueFormatterTypeAttribute>(true);
            if (attribute == null || attribute.FormatterType == null)
            {
                return null;
            }
            // Activator.CreateInstance needs a public parameterless constructor and throws without
            // one; a type that is not an IGingerFormatter yields null.
            return Activator.CreateInstance(attribute.FormatterType) as IGingerFormatter;
        }

        /// <summary>
        /// The column name of the property in the database: the name given to DBReflected, or the
        /// property name.
        /// </summary>
        public static string GetPropertyDBReflectedName(PropertyInfo property)
        {
            // An empty FieldName counts as none.
            DBReflectedAttribute attribute = property.GetCustomAttribute<DBReflectedAttribute>(true);
            if (attribute != null && !string.IsNullOrEmpty(attribute.FieldName))
            {
                return attribute.FieldName;
            }
            return property.Name;
        }

        /// <summary>
        /// The display text of the serial object the property's attribute names, read from the
        /// serialized text; the text itself when the property has no such attribute.
        /// </summary>
        public static string GetPropertyGingerSerialObjectFormattedValue(PropertyInfo property, string serializedValue)
        {
            PropertyGingerSerialObjectAttribute attribute = property.GetCustomAttribute<PropertyGingerSerialObjectAttribute>(true);
            if (attribute == null || attribute.SerialObjectType == null)
            {
                return serializedValue;
            }
            // The same constructor rule holds here; a type that is not an IGingerSerialObject
            // leaves the text to be shown as it is.
            IGingerSerialObject serialObject = Activator.CreateInstance(attribute.SerialObjectType) as IGingerSerialObject;
            if (serialObject == null)
            {
                return serializedValue;
            }
            // Null text is parsed as empty.
            serialObject.SetSerializeString(serializedValue ?? string.Empty);
            return serialObject.ToDisplayString();
        }

        /// <summary>
        /// Sets the writable property of that name, converting the value to its type. False when
        /// there is no such property or the value does not convert.
        /// </summary>
        public static bool TrySetPropertyValue(object target, string propertyName, object value)
        {
            PropertyInfo property = FindProperty(target, propertyName);
            // Indexers are refused because the value is set without index arguments; the name
            // lookup falls back to ignoring case.
            if (property == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
            {
                return false;
            }
            // A value that fails to convert leaves the property untouched.
            if (!ValueUtils.TryConvert(value, property.PropertyType, out object converted))
            {
                return false;
            }
            try
            {
                property.SetValue(target, converted);
                return true;
            }
            catch (Exception)
            {
                // An exception from the setter is reported as false rather than passed on.
                return false;
            }
        }

        /// <summary>
        /// True when the object has a property for every name in the context and each holds the
        /// context's value (compared as text, without case).
        /// </summary>
        public static bool PropertiesMatch(this object source, GingerContext context)
        {
            if (source == null)
            {
                return false;
            }
            // A null context matches any non-null object, and so does an empty one, as the loop
            // then checks nothing.
            if (context == null)
            {
                return true;
            }
            foreach (string name in context.Keys)
            {
                PropertyInfo property = FindProperty(source, name);
                if (property == null || !property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    // A name with no readable, non-indexed property fails the whole match.
                    return false;
                }
                object value = property.GetValue(source);
                object expected = context[name];
                // Equals also accepts two nulls; otherwise the texts are compared, so values of
                // different types can match when their texts agree.
                if (Equals(value, expected))
                {
                    continue;
                }
                if (!string.Equals(ValueUtils.ValueToString(value), ValueUtils.ValueToString(expected), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An XML document with one element per readable and writable property carrying the
        /// attribute, holding the value's invariant text.
        /// </summary>
        public static XmlDocument GetPropertiesXML(object source, Type attributeType)
        {
            XmlDocument document = new XmlDocument();
            // source must not be null. EncodeLocalName escapes characters not allowed in XML
            // names, such as the backquote in a generic type name like List`1.
            XmlElement root = document.CreateElement(XmlConvert.EncodeLocalName(source.GetType().Name));
            document.AppendChild(root);
            foreach (PropertyInfo property in ExtractPropertiesByAttribute(source.GetType(), attributeType))
            {
                // Only read-write properties are written, since only those can be set back.
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value = property.GetValue(source);
                if (value == null)
                {
                    // Null values get no element, so reading the document back leaves those
                    // properties as they are.
                    continue;
                }
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                // The converter must work both ways so that SetPropertiesFromXML can rebuild the
                // value.
                if (!converter.CanConvertTo(typeof(string)) || !converter.CanConvertFrom(typeof(string)))
                {
                    continue;
                }
                XmlElement element = document.CreateElement(XmlConvert.EncodeLocalName(property.Name));
                // Invariant text keeps values free of culture: 1.5 is written with a dot whatever
                // the current culture.
                element.InnerText = converter.ConvertToInvariantString(value);
                root.AppendChild(element);
            }
            return document;
        }

        /// <summary>
        /// Sets the properties named by the document's elements (written by GetPropertiesXML).
        /// With an attribute type, only properties carrying it are set; a value that does not
        /// convert leaves its property unchanged.
        /// </summary>
        public static void SetPropertiesFromXML(object target, XmlDocument document, Type attributeType)
        {
            if (target == null || document == null || document.DocumentElement == null)
            {
                return;
            }
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    // Text, comment and other non-element nodes are skipped.
                    continue;
                }
                // DecodeName reverses the escaping GetPropertiesXML applied; the root's name is
                // not checked, so a document written from another type is applied by matching
                // property names.
                PropertyInfo property = FindProperty(target, XmlConvert.DecodeName(element.LocalName));
                if (property == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (attributeType != null && !Attribute.IsDefined(property, attributeType, true))
                {
                    continue;
                }
                try
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                    // Conversion and setter errors are swallowed, so one bad element does not stop
                    // the rest.
                    property.SetValue(target, converter.ConvertFromInvariantString(element.InnerText));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The first declared name of the enum value (of its aliases, the main spelling), or null.
        /// </summary>
        internal static string GetEnumName(Type enumType, object value)
        {
            long number;
            try
            {
                // Enum values and numeric texts convert; anything else, or a value above
                // long.MaxValue, gives null.
                number = Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
            // Public static fields are the enum's members, without the instance value__ field; for
            // MessageLevel value 1 the names Warning, WARNING, Warn and warning all match, and the
            // first one returned is given.
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Convert.ToInt64(field.GetRawConstantValue(), System.Globalization.CultureInfo.InvariantCulture) == number)
                {
                    return field.Name;
                }
            }
            return null;
        }

        private static Type[] SelectConfigTypes(Type baseType, bool showHidden, bool directOnly)
        {
            List<Type> result = new List<Type>();
            if (baseType == null)
            {
                return result.ToArray();
            }
            // Must run before GetAssemblies below, or folder assemblies nothing has used yet would
            // be missed.
            LoadBinAssemblies();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                foreach (Type type in GetLoadableTypes(assembly))
                {
                    // Only classes that can be created are offered; nested classes are left out
                    // too, since IsPublic is false for any nested type.
                    if (!type.IsPublic || !type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    if (!IsTypeOrSubClass(type, baseType))
                    {
                        continue;
                    }
                    if (directOnly && !IsDirectChild(type, baseType))
                    {
                        continue;
                    }
                    if (!showHidden && IsConfigHidden(type))
                    {
                        continue;
                    }
                    result.Add(type);
                }
            }
            // Sorting by full name gives the same order whatever order the assemblies were loaded
            // in.
            result.Sort((a, b) => string.Compare(a.FullName, b.FullName, StringComparison.Ordinal));
            return result.ToArray();
        }

        /// <summary>
        /// The nearest ConfigHidden of the type or its bases decides: a base marked hidden hides
        /// its subclasses unless they say ConfigHidden(false).
        /// </summary>
        private static bool IsConfigHidden(Type type)
        {
            ConfigHiddenAttribute attribute = type.GetCustomAttribute<ConfigHiddenAttribute>(true);
            return attribute != null && attribute.Hidden;
        }

        private static bool IsDirectChild(Type type, Type baseType)
        {
            if (type == baseType)
            {
                return true;
            }
            if (baseType.IsInterface)
            {
                return type.BaseType == null || !baseType.IsAssignableFrom(type.BaseType);
            }
            // For a class, only the immediate base counts.
            return type.BaseType == baseType;
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                // When some types fail to load, the exception still carries the ones that did,
                // with nulls in place of the others; those nulls are dropped.
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                List<Type> types = new List<Type>();
                foreach (Type type in e.Types)
                {
                    if (type != null)
                    {
                        types.Add(type);
                    }
                }
                return types;
            }
            catch (Exception)
            {
                // Any other failure makes the assembly contribute no types.
                return new Type[0];
            }
        }

        /// <summary>
        /// Loads the program's own assemblies from its folder, so that their types can be offered
        /// before anything has used them.
        /// </summary>
        private static void LoadBinAssemblies()
        {
            if (_binAssembliesLoaded)
            {
                return;
            }
            _binAssembliesLoaded = true;
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }
            // Names of assemblies already loaded, compared without case, so a DLL whose assembly
            // name is already present is not loaded again.
            HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                loaded.Add(assembly.GetName().Name);
            }
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    // GetAssemblyName throws for files that are not .NET assemblies; those are
                    // skipped, and so is any load error.
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (loaded.Add(name.Name))
                    {
                        // Loaded by name, so the runtime's normal probing picks the file.
                        Assembly.Load(name);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static Assembly LoadAssembly(string assemblyName)
        {
            if (string.IsNullOrWhiteSpace(assemblyName))
            {
                return null;
            }
            try
            {
                // Loading by name goes through normal probing; when that fails, a file of that
                // name in the base folder is tried by path.
                return Assembly.Load(new AssemblyName(assemblyName));
            }
            catch (Exception)
            {
            }
            // A null base directory leaves a path relative to the current directory.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? string.Empty, assemblyName + ".dll");
            if (File.Exists(file))
            {
                try
                {
                    return Assembly.LoadFrom(file);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private static Type GetTypeSafe(string typeName, bool ignoreCase)
        {
            try
            {
                // Even with throwOnError false, some malformed names still throw; they are treated
                // as not found.
                return Type.GetType(typeName, false, ignoreCase);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Type GetTypeSafe(Assembly assembly, string typeName, bool ignoreCase)
        {
            try
            {
                return assembly.GetType(typeName, false, ignoreCase);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Type UnderlyingType(Type type)
        {
            if (type == null)
            {
                return null;
            }
            // Types that are not Nullable pass through unchanged.
            return Nullable.GetUnderlyingType(type) ?? type;
        }
    }
}
