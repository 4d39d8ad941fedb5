/*
 * Collects the [Configurable] properties of a type by reflection and reads the attributes that
 * name, describe and type them. GetConfigurableProperties builds an ordered list once per type and
 * caches it. FindProperty searches that list, or all public properties, first by stored name and
 * then by CLR name. The remaining helpers each take the first attribute present in a fixed order
 * and fall back to a name taken from the property or type; GetColumnType maps a property type to
 * the type of its storage column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// Reads the [Configurable] properties of a type and the attributes that describe them.
    /// </summary>
    internal static class ConfigPropertyUtils
    {
        /// <summary>
        /// Results per type, shared by all threads and guarded by locking on the dictionary itself;
        /// entries are never removed.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo[]> _cache = new Dictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// Public readable and writable properties marked [Configurable], those of base classes
        /// first, each class in declaration order.
        /// </summary>
        public static PropertyInfo[] GetConfigurableProperties(Type type)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue(type, out PropertyInfo[] cached))
                {
                    return cached;
                }
            }

            // The list is built outside the lock, so two threads may both build it for one type;
            // the last write wins, and both arrays hold the same properties.
            List<Type> hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                // Inserting at 0 puts the most basic class first, so base-class properties come
                // before derived ones.
                hierarchy.Insert(0, t);
            }

            List<PropertyInfo> result = new List<PropertyInfo>();
            HashSet<string> names = new HashSet<string>();
            foreach (Type t in hierarchy)
            {
                PropertyInfo[] declared = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                // GetProperties returns properties in no promised order; metadata token order
                // stands in for declaration order within one class.
                Array.Sort(declared, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                foreach (PropertyInfo pi in declared)
                {
                    // Indexers and properties without a getter or without a public setter are left
                    // out.
                    if (pi.GetIndexParameters().Length > 0 || !pi.CanRead || pi.GetSetMethod() == null)
                    {
                        continue;
                    }
                    // A name already taken by a base declaration is skipped, so an override keeps
                    // the position of the base property in the list.
                    if (GetAttribute<ConfigurableAttribute>(pi) == null || names.Contains(pi.Name))
                    {
                        continue;
                    }
                    names.Add(pi.Name);
                    // An override declared lower in the hierarchy replaces the base declaration.
                    result.Add(type.GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Instance) ?? pi);
                }
            }

            PropertyInfo[] array = result.ToArray();
            lock (_cache)
            {
                _cache[type] = array;
            }
            return array;
        }

        public static T GetAttribute<T>(MemberInfo member) where T : Attribute
        {
            // With inherit set to true, Attribute.GetCustomAttribute also looks at the overridden
            // base property, so attributes on a base member still apply to an override.
            return (T)Attribute.GetCustomAttribute(member, typeof(T), true);
        }

        public static string GetConfigName(PropertyInfo property)
        {
            ConfigPropertyNameAttribute attr = GetAttribute<ConfigPropertyNameAttribute>(property);
            return attr == null || string.IsNullOrEmpty(attr.Name) ? property.Name : attr.Name;
        }

        /// <summary>
        /// The property whose stored name or own name is the given one.
        /// </summary>
        public static PropertyInfo FindProperty(Type type, string name, bool configurableOnly)
        {
            PropertyInfo[] properties = configurableOnly ? GetConfigurableProperties(type) : type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Two passes, so a stored name set by ConfigPropertyName beats a CLR name: if property
            // A is stored as "B" and a property B exists, looking up "B" returns A. Only
            // non-indexed properties with a public setter match, and no match gives null.
            foreach (PropertyInfo pi in properties)
            {
                if (pi.GetIndexParameters().Length == 0 && pi.GetSetMethod() != null && GetConfigName(pi) == name)
                {
                    return pi;
                }
            }
            foreach (PropertyInfo pi in properties)
            {
                if (pi.GetIndexParameters().Length == 0 && pi.GetSetMethod() != null && pi.Name == name)
                {
                    return pi;
                }
            }
            return null;
        }

        public static Type GetConfigType(PropertyInfo property)
        {
            ConfigurableAttribute attr = GetAttribute<ConfigurableAttribute>(property);
            // An explicit item type in [Configurable] makes an int ID property report the type of
            // item it refers to instead of int.
            if (attr != null && attr.ConfigItemType != null)
            {
                return attr.ConfigItemType;
            }
            return property.PropertyType;
        }

        public static string GetDisplayName(PropertyInfo property)
        {
            // The order is PropertyDisplayName, then DisplayNameAttribute, then the stored name;
            // an empty name at either attribute step moves on to the next.
            PropertyDisplayNameAttribute own = GetAttribute<PropertyDisplayNameAttribute>(property);
            if (own != null && !string.IsNullOrEmpty(own.DisplayName))
            {
                return own.DisplayName;
            }
            DisplayNameAttribute dn = GetAttribute<DisplayNameAttribute>(property);
            if (dn != null && !string.IsNullOrEmpty(dn.DisplayName))
            {
                return dn.DisplayName;
            }
            return GetConfigName(property);
        }

        public static string GetDescription(PropertyInfo property)
        {
            PropertyDescriptionAttribute own = GetAttribute<PropertyDescriptionAttribute>(property);
            if (own != null && !string.IsNullOrEmpty(own.Description))
            {
                return own.Description;
            }
            DescriptionAttribute d = GetAttribute<DescriptionAttribute>(property);
            // Unlike the first step, an empty DescriptionAttribute text is returned as it is.
            if (d != null)
            {
                return d.Description;
            }
            return string.Empty;
        }

        public static string GetTypeDisplayName(Type type)
        {
            DisplayNameAttribute dn = GetAttribute<DisplayNameAttribute>(type);
            return dn == null || string.IsNullOrEmpty(dn.DisplayName) ? type.Name : dn.DisplayName;
        }

        /// <summary>
        /// The column type a property is stored in: enums as int, numbers and bool as themselves,
        /// everything else as text.
        /// </summary>
        public static Type GetColumnType(PropertyInfo property)
        {
            // A Nullable type maps like its underlying type. An enum, short, byte, int or int?
            // gives int; float gives double; long, bool, double, decimal and DateTime keep their
            // own type; string, Guid, uint and any other type give string.
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type.IsEnum || type == typeof(int) || type == typeof(short) || type == typeof(byte))
            {
                return typeof(int);
            }
            if (type == typeof(long) || type == typeof(bool) || type == typeof(double) || type == typeof(decimal) || type == typeof(DateTime))
            {
                return type;
            }
            if (type == typeof(float))
            {
                return typeof(double);
            }
            return typeof(string);
        }
    }
}
