using System;

namespace GingerCore
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// True when the type implements the interface, directly or through a base type.
        /// </summary>
        public static bool InterfaceImplemented(this Type type, Type interfaceType)
        {
            if (type == null || interfaceType == null)
            {
                return false;
            }
            return interfaceType.IsInterface && interfaceType.IsAssignableFrom(type);
        }
    }
}
