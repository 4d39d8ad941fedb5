using System;
using System.Linq;
using System.Reflection;

namespace GingerCore
{
    /// <summary>
    /// A method of an object offered to the user by its display name and description (from the
    /// method's attributes, else its name); ExecuteInvoke calls it, optional parameters taking
    /// their defaults.
    /// </summary>
    public class MethodInvokeHelper
    {
        private readonly MethodInfo _method;
        private readonly object _target;

        public MethodInvokeHelper(MethodInfo method, object target)
        {
            _method = method;
            _target = target;
            DisplayName = ReadAttributeText(method, "DisplayName") ?? method.Name;
            Description = ReadAttributeText(method, "Description") ?? string.Empty;
        }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>
        /// The first text an attribute of the method holds in a property of that name
        /// (DisplayNameAttribute.DisplayName, DescriptionAttribute.Description and the like).
        /// </summary>
        private static string ReadAttributeText(MethodInfo method, string propertyName)
        {
            foreach (object attribute in method.GetCustomAttributes(true))
            {
                PropertyInfo property = attribute.GetType().GetProperty(propertyName, typeof(string));
                string text = property?.GetValue(attribute) as string;
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }
            }
            return null;
        }

        public object ExecuteInvoke()
        {
            object[] arguments = _method.GetParameters()
                .Select(p => p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null))
                .ToArray();
            return _method.Invoke(_target, arguments);
        }
    }
}
