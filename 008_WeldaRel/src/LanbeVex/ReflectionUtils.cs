using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;


namespace LanbeVex
{
    public static class ReflectionUtils
    {
        //Number

        ///<summary>
        ///Checks if the type represents any kind of numeric type
        ///</summary>
        ///<param name="type">Type to check for</param>
        ///<returns>True if the type is numeric</returns>
        public static bool IsNumericType(Type type)
        {
            if (type == typeof(short))
                return true;
            if (type == typeof(int))
                return true;
            if (type == typeof(long))
                return true;

            if (type == typeof(float))
                return true;
            if (type == typeof(double))
                return true;
            if (type == typeof(decimal))
                return true;

            return false;
        }


        ///<summary>
        ///Checks if the type represents any kind of INTEGER type
        ///</summary>
        ///<param name="type">Type to check for</param>
        ///<returns>True if the type is int</returns>
        public static bool IsIntegerType(Type type)
        {
            if (type == typeof(short))
                return true;
            if (type == typeof(int))
                return true;
            if (type == typeof(long))
                return true;

            return false;
        }

        ///<summary>
        ///Checks what is the value of one of the original properties of a variables' and what is their string representation.
        ///This is NOT a value serialization method
        ///</summary>
        ///<param name="exploredClass">Class that will be serialized</param>

        public static string SerializeInString(object exploredClass)
        {
            // Output is "Name(value);" per non-null property, e.g. "Width(12);Text(abc);", which
            // DeserializeFromString reads back.
            StringBuilder sb = new StringBuilder();
            PropertyInfo[] props = exploredClass.GetType().GetProperties();

            foreach (PropertyInfo prop in props)
            {
                // Indexed properties or throwing getters make GetValue throw, and the whole call
                // fails.
                object obj = prop.GetValue(exploredClass, null);
                if (obj != null)
                {
                    sb.Append(prop.Name);
                    sb.Append("(");
                    sb.Append(obj.ToString());
                    sb.Append(");");
                }
            }
            return sb.ToString();

        }
        // expression should be in the form "propName(value)"

        public static void SetPropertyFromExpression(object exploredClass, PropertyInfo[] props, string expression)
        {
            // The property name must be at least one character, so an expression starting with '('
            // or lacking one is ignored.
            int p = expression.IndexOf('(');
            if (p < 1)
                return;
            string name = expression.Substring(0, p);
            // A missing ')' makes IndexOf return -1, the length goes negative and Substring
            // throws; "Width(12)" gives name "Width" and value "12".
            string value = expression.Substring(p + 1, expression.IndexOf(')', p) - p - 1);
            // An empty value such as "Width()" leaves the property unchanged.
            if (value.Length == 0)
                return;
            for (int i = 0; i < props.Length; i++)
            {
                // The match ignores case, and every property whose name matches is set, not just
                // the first.
                if (props[i].Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Conversion or setter failures are swallowed, so one bad entry never stops
                    // the others in the string.
                    try
                    {
                        props[i].SetValue(exploredClass, Convert.ChangeType(value, props[i].PropertyType), null);
                    }
                    catch
                    {
                    }
                }
            }

        }

        public static void DeserializeFromString(object exploredClass, string value)
        {
            PropertyInfo[] props = exploredClass.GetType().GetProperties();
            // A value containing ';' is split here too, so text written by SerializeInString only
            // round-trips when no value holds ';' or ')'.
            string[] temp = value.Split(new char[] { ';' });
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].Length == 0)
                    continue;

                SetPropertyFromExpression(exploredClass, props, temp[i]);

            }

        }


        ///<summary>
        ///Serialize the non-null properties of object 'exploredClass'
        ///</summary>
        ///<param name="exploredClass">Class whose properties will be serialized</param>
        ///<returns>Array of strings with 'Property=Value' per entry</returns>
        public static string[] SerializeToIni(object exploredClass)
        {
            PropertyInfo[] props = exploredClass.GetType().GetProperties();
            List<string> outVal = new List<string>();

            foreach (PropertyInfo prop in props)
            {
                object obj = prop.GetValue(exploredClass, null);
                if (obj != null)
                {
                    // Values are written with ToString in the current culture, so a double like
                    // 1.5 may come out as "1,5" and must be read back under the same culture.
                    outVal.Add(prop.Name + '=' + obj.ToString());
                }
            }
            return outVal.ToArray();
        }
        ///<summary>
        ///Serialize the non-null properties of object 'exploredClass' to a file
        ///</summary>
        ///<param name="exploredClass">Class whose properties will be serialized</param>
        ///<param name="fileName">Name of the output file</param>
        public static void SerializeToIni(object exploredClass, string fileName)
        {
            string[] val = SerializeToIni(exploredClass);

            System.IO.File.WriteAllLines(fileName, val);
        }

        ///<summary>
        ///Deserialize properties from lines in the form Name=Value.
        ///</summary>
        ///<param name="exploredClass">Class whose properties will be deserialized</param>
        ///<param name="lines">Array of strings with (Name=Value) structures</param>
        public static void DeserializeFromIni(object exploredClass, string[] lines)
        {
            PropertyInfo[] props = exploredClass.GetType().GetProperties();
            for (int i = 0; i < lines.Length; i++)
            {
                SetPropertyFromIniLine(exploredClass, props, lines[i]);

            }
        }

        ///<summary>
        ///Deserialize properties from a file with lines in the form Name=Value.
        ///</summary>
        ///<param name="exploredClass">Class whose properties will be deserialized</param>
        ///<param name="fileName">Name of the input file</param>
        public static void DeserializeFromIni(object exploredClass, string fileName)
        {
            string[] val = System.IO.File.ReadAllLines(fileName);
            DeserializeFromIni(exploredClass, val);
        }


        ///<summary>
        ///Sets the matching property using line from INI file. Provides the "=" in the 'line' as part of the value (string)
        ///</summary>
        ///<param name="exploredClass">Class whose property will be set</param>
        ///<param name="props">Properties of the class</param>
        ///<param name="line">String in the form Variable=Value</param>
        public static void SetPropertyFromIniLine(object exploredClass, PropertyInfo[] props, string line)
        {
            int p = line.IndexOf('=');
            // Lines without '=' or starting with '=' are skipped, which also drops blank lines.
            if (p < 1)
                return;
            string name = line.Substring(0, p);
            // Only the first '=' separates name from value, so "Filter=a=b" sets Filter to "a=b".
            string value = line.Substring(p + 1);
            for (int i = 0; i < props.Length; i++)
            {
                if (props[i].Name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Unlike SetPropertyFromExpression, a conversion failure here propagates and
                    // stops the remaining lines.
                    Type targetType = Nullable.GetUnderlyingType(props[i].PropertyType) ?? props[i].PropertyType;
                    object converted = targetType.IsEnum ? Enum.Parse(targetType, value) : Convert.ChangeType(value, targetType);
                    props[i].SetValue(exploredClass, converted, null);
                }
            }

        }

        ///<summary>
        ///Check if any loaded user assembly, or the assembly named after the namespace, contains
        ///a public exported class "className" which is fully qualivied
        ///</summary>
        ///<param name="expression">Full type name of the class and method separated by dot</param>
        ///<param name="className">The full type name of the class</param>
        ///<param name="methodName">Just the method name</param>
        ///<returns>Bool whether the qualified class and method name are found</returns>
        public static bool CheckMethod(string expression, ref string className, ref string methodName)
        {
            // Scanning from the end splits at the last dot, so "Ns.Cls.Run()" gives class "Ns.Cls"
            // and method "Run".
            for (int i = expression.Length - 1; i >= 0; i--)
            {
                if (expression[i].Equals('.'))
                {
                    className = expression.Substring(0, i);
                    methodName = expression.Substring(i + 1, expression.Length - i - 1);
                    if (methodName.Contains("("))
                    {
                        methodName = methodName.Substring(0, methodName.IndexOf("(")).Trim();
                    }
                    Type type = FindUserType(className);
                    if (type == null)
                    {
                        try
                        {
                            // The assembly name is taken as the text before the first dot, so
                            // "Ns.Sub.Cls" loads assembly "Ns"; a class name with no dot makes
                            // Substring throw, which the catch reports.
                            type = Assembly.Load(className.Substring(0, className.IndexOf("."))).GetType(className, true, true);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message);
                            className = string.Empty;
                            methodName = string.Empty;
                            return false;
                        }
                    }
                    if (type == null)
                    {
                        className = string.Empty;
                        methodName = string.Empty;
                        return false;
                    }
                    try
                    {
                        // A missing method returns false; an ambiguous overload match reaches
                        // the catch.
                        if (type.GetMethod(methodName) == null)
                        {
                            className = string.Empty;
                            methodName = string.Empty;
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                        className = string.Empty;
                        methodName = string.Empty;
                        return false;
                    }
                    return true;
                }
            }
            className = string.Empty;
            methodName = string.Empty;
            return false;
        }

        ///<summary>
        ///Check the specified "loadedAssembly" to be sure that they contain
        ///a public exported class "className" which is fully qualivied
        ///</summary>
        ///<param name="expression">Full type name of the class and method separated by dot</param>
        ///<param name="className">The full type name of the class</param>
        ///<param name="methodName">Just the method name</param>
        ///<param name="loadedAssembly">Assembly instance</param>
        ///<returns>Bool whether the qualified class and method name are found</returns>
        public static bool CheckMethod(string expression, ref string className, ref string methodName, Assembly loadedAssembly)
        {
            for (int i = expression.Length - 1; i >= 0; i--)
            {
                if (expression[i].Equals('.'))
                {
                    className = expression.Substring(0, i);
                    methodName = expression.Substring(i + 1, expression.Length - i - 1);
                    if (methodName.Contains("("))
                    {
                        methodName = methodName.Substring(0, methodName.IndexOf("(")).Trim();
                    }
                    // The assembly named after the namespace is loaded only when none is passed.
                    if (loadedAssembly == null)
                        loadedAssembly = Assembly.Load(className.Substring(0, className.IndexOf(".")));
                    // With throwOnError false a missing type returns null.
                    Type type = loadedAssembly.GetType(className, false, true);
                    if (type == null)
                    {
                        className = string.Empty;
                        methodName = string.Empty;
                        return false;
                    }
                    try
                    {
                        if (type.GetMethod(methodName) == null)
                        {
                            className = string.Empty;
                            methodName = string.Empty;
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        className = string.Empty;
                        methodName = string.Empty;
                        return false;
                    }
                    return true;
                }
            }
            className = string.Empty;
            methodName = string.Empty;
            return false;
        }

        ///<summary>
        ///Create new instance of a type using assembly name
        ///</summary>
        ///<param name="assemblyName">Full name of assembly</param>
        ///<param name="className">The full type name of the class</param>
        public static object ProduceInstance(string assemblyName, string className)
        {
            try
            {
                // Failures are shown to the user and turned into null, so callers only see null.
                return Activator.CreateInstance(assemblyName, className).Unwrap();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        public static string ExtractNamespace(string fullTypeName)
        {
            string cs = string.Empty;
            // Everything before the last dot is returned; a name without a dot gives an empty
            // string.
            for (int i = fullTypeName.Length - 1; i >= 0; i--)
            {
                if (fullTypeName[i].Equals('.'))
                {
                    cs = fullTypeName.Substring(0, i);
                    break;
                }
            }
            return cs;
        }

        public static string ExtractMethodName(string fullTypeMethodName)
        {
            string ms = string.Empty;
            for (int i = fullTypeMethodName.Length - 1; i >= 0; i--)
            {
                if (fullTypeMethodName[i].Equals('.'))
                {
                    ms = fullTypeMethodName.Substring(i + 1);
                    break;
                }
            }
            return ms;
        }

        /// <summary>
        /// Loaded user assemblies are tried first; otherwise the text before the last dot is used
        /// as the assembly name, e.g. "Ns.Cls" loads assembly "Ns".
        /// </summary>
        public static object ProduceInstance(string fullTypeName)
        {
            Type type = FindUserType(fullTypeName);
            if (type != null)
                return Activator.CreateInstance(type);
            for (int i = fullTypeName.Length - 1; i >= 0; i--)
            {
                if (fullTypeName[i].Equals('.'))
                {
                    object o = ProduceInstance(fullTypeName.Substring(0, i), fullTypeName);
                    if (o == null)
                        break;
                    return o;
                }
            }
            return null;
        }

        ///<summary>
        ///Scan the user assemblies for the specified type
        ///</summary>
        ///<param name="fullTypeName">Full type (dot separated) </param>
        public static Type FindUserType(string fullTypeName)
        {
            Assembly[] aa = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < aa.Length; i++)
            {
                // Assemblies whose full name starts with "System" are skipped to keep the scan
                // short; types in them are never found here.
                if (!aa[i].FullName.StartsWith("System"))
                {
                    // Only exported (public) types are matched, and dynamic assemblies make
                    // GetExportedTypes throw.
                    Type[] tt = aa[i].GetExportedTypes();
                    for (int j = 0; j < tt.Length; j++)
                    {
                        // The first case-insensitive match wins, in the order the AppDomain lists
                        // its assemblies.
                        if (tt[j].FullName.Equals(fullTypeName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return tt[j];
                        }
                    }
                }
            }
            return null;
        }



        ///<summary>
        ///Scan the user assemblies for the specified type
        ///</summary>
        ///<param name="fullTypeName">Full type (dot separated) </param>
        public static Assembly FindUserAssembly(string fullTypeName)
        {
            Type tt = FindUserType(fullTypeName);
            if (tt == null)
                return null;
            return tt.Assembly;
        }

        ///<summary>
        /// Browse all interfaces implemented by the 'exploredClass' and find the required interface
        ///</summary>
        ///<param name="interf">Interface type to check for </param>
        ///<param name="exploredClass">Checked class </param>
        public static bool InterfaceImplemented(Type interf, object exploredClass)
        {
            if (exploredClass == null)
                return false;
            Type[] tes = exploredClass.GetType().GetInterfaces();
            foreach (Type tt in tes)
            {
                if (tt == interf)
                    return true;
            }
            return false;
        }

        ///<summary>
        ///Activates a subclass of the 'Control' control and returns it as such
        ///</summary>
        ///<param name="controlType">The Control type that will be instantiated</param>
        public static Control ProduceControl(Type controlType)
        {
            // GetConstructor returns null for a type without a public parameterless constructor,
            // which throws here.
            object obj = controlType.GetConstructor(new Type[0]).Invoke(null);
            if (obj == null)
                return null;
            // A created object that is not a Control yields null.
            return obj as Control;
        }

        ///<summary>
        ///Copy all PUBLIC properties, that have non-null value from "source" to same-named properties in "target"
        ///</summary>
        ///<param name="source">The object source </param>
        ///<param name="target">The object target </param>
        public static void CopyProperties(object source, object target)
        {
            PropertyInfo[] pp = source.GetType().GetProperties();
            foreach (PropertyInfo pi in pp)
            {
                object obj = pi.GetValue(source, null);
                if (obj != null)
                {
                    // The target must have a writable property of each copied name and a
                    // compatible type; otherwise this throws.
                    target.GetType().GetProperty(pi.Name).SetValue(target, obj, null);
                }
            }
        }

        ///<summary>
        ///Get all properties that can be edited in the Property Grid
        ///</summary>
        ///<param name="typeOfObject">Type of object that will provide properties</param>
        public static string[] ExtractEditableProperties(Type typeOfObject)
        {
            List<string> vs = new List<string>();
            foreach (PropertyInfo pi in typeOfObject.GetProperties())
            {
                if (pi.CanRead && pi.CanWrite)
                {
                    vs.Add(pi.Name);
                }
            }
            return vs.ToArray();
        }


        ///<summary>
        ///Get all properties that have the specified attribute attached
        ///</summary>
        ///<param name="typeOfObject">Type of object that will provide properties</param>
        ///<param name="typeOFPropertyAttribute">Type of the attribute</param>
        public static string[] ExtractPropertiesByAttribute(Type typeOfObject, Type typeOFPropertyAttribute)
        {
            List<string> vs = new List<string>();
            foreach (PropertyInfo pi in typeOfObject.GetProperties())
            {

                if (pi.GetCustomAttributes(typeOFPropertyAttribute, true).Length > 0)
                {
                    vs.Add(pi.Name);
                }
            }
            return vs.ToArray();
        }

        ///<summary>
        ///Get the attached Description (usually in the Property Grid) to the specified property
        ///</summary>
        ///<param name="typeOfObject">Type of object that will provide properties</param>
        ///<param name="propertyName">Name of the property</param>
        public static string GetPropertyDescription(Type typeOfObject, string propertyName)
        {
            PropertyInfo pi = typeOfObject.GetProperty(propertyName);
            if (pi == null)
                return string.Empty;
            object[] dd = pi.GetCustomAttributes(typeof(DescriptionAttribute), true);
            if (dd.Length > 0)
            {
                return (dd[0] as DescriptionAttribute).Description;
            }
            return string.Empty;
        }


        ///<summary>
        ///Apply new property value to the property with specifed name
        ///</summary>
        ///<param name="propertyName">Name of the property</param>
        ///<param name="exploredClass">Object that contains the property</param>
        ///<param name="newValue">Value to set</param>
        public static void ApplyProperty(string propertyName, object exploredClass, object newValue)
        {
            // Null is never applied; a property can only be cleared by passing DBNull.Value.
            if (newValue == null)
                return;

            PropertyInfo[] props = exploredClass.GetType().GetProperties();

            for (int i = 0; i < props.Length; i++)
            {
                // The name match here is case-sensitive, unlike GetPropertyValue.
                if (props[i].CanWrite && props[i].Name.Equals(propertyName))
                {
                    if (props[i].PropertyType.Equals(newValue.GetType()))
                    {
                        props[i].SetValue(exploredClass, newValue, null);

                        return;
                    }
                    else
                    {
                        try
                        {
                            props[i].SetValue(exploredClass, Convert.ChangeType(newValue, props[i].PropertyType), null);
                        }
                        catch (Exception e)
                        {
                            // DBNull cannot be converted, so it is mapped to null; this fails for
                            // non-nullable value types.
                            if (newValue.Equals(DBNull.Value))
                            {
                                props[i].SetValue(exploredClass, null, null);
                            }
                            else
                            {
                                MessageBox.Show(@"Unable to set value for property " + "'" + props[i].Name + "'" + ". Error: " + e.Message);
                            }
                        }
                        return;
                    }
                }
            }

        }


        ///<summary>
        ///Retrieves the value of the specified property from the specifed object
        ///</summary>
        ///<param name="propertyName">Name of the property</param>
        ///<param name="exploredClass">Object that contains the property</param>
        public static object GetPropertyValue(string propertyName, object exploredClass)
        {
            PropertyInfo[] props = exploredClass.GetType().GetProperties();

            for (int i = 0; i < props.Length; i++)
            {
                if (props[i].Name.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (props[i].CanRead)
                        return props[i].GetValue(exploredClass, null);
                    else
                        return null;
                }

            }
            return null;
        }

        ///<summary>
        ///Checks if type is one of the system pre-defined types to determine the default value
        ///</summary>
        public static object DefaultValueByType(Type type)
        {
            // DateTime and Guid defaults are fresh values on each call, not constants.
            if (type.Equals(typeof(DateTime)))
                return DateTime.Now;
            if (type.Equals(typeof(Guid)))
                return Guid.NewGuid();
            // The numeric default is a boxed int 0 whatever the numeric type asked for.
            if (IsNumericType(type))
                return 0;
            if (type.Equals(typeof(string)))
                return string.Empty;
            if (type.Equals(typeof(bool)))
                return false;
            // Any other type gets DBNull.Value, so the result suits DataTable cells.
            return System.DBNull.Value;
        }

        ///<summary>
        ///Try to create a Type from a string storing an data type. On error, it returns type of the Object
        ///</summary>
        public static Type TypeFromString(string typeName)
        {
            try
            {
                // An unknown name throws as a malformed one does, so both give the object type.
                return Type.GetType(typeName, true);
            }
            catch
            {
                return typeof(object);
            }
        }

        ///<summary>
        ///Browse the "Parent" property of the explored control to detect it's parent that has the specified type
        ///</summary>
        public static Control FindParentOfType(Control exploredClass, Type searchedType)
        {
            // The control itself is never tested; only its ancestors are, and the type must match
            // exactly, not by inheritance.
            for (Control tracked = exploredClass; tracked.Parent != null; tracked = tracked.Parent)
            {
                if (tracked.Parent.GetType().Equals(searchedType))
                    return tracked.Parent;
            }
            return null;
        }

        ///<summary>
        ///Check if we can use "Format" property to adjust the data output
        ///</summary>
        public static bool TypeUseFormat(Type type)
        {
            if (type == null)
                return false;
            if (type.Equals(typeof(DateTime)))
                return true;
            // Only floating and decimal types take a format string; integers are excluded.
            if (IsNumericType(type))
            {
                if (IsIntegerType(type))
                    return false;
                return true;
            }
            return false;
        }

        ///<summary>
        ///Check if "item" is derived from class "type"
        ///</summary>
        public static bool IsSubclass(object item, Type type)
        {
            // IsSubclassOf is false when the item is exactly of that type and for interfaces.
            return item.GetType().IsSubclassOf(type);
        }
    }
}
