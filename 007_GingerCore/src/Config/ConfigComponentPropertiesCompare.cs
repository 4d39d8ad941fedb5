/*
 * Orders properties by Order, then by name ignoring case in the current culture, so properties
 * with equal orders come out alphabetically.
 */
using System;

namespace GingerCore.Config
{
    public static class ConfigComponentPropertiesCompare
    {
        public static int ByOrderAndName(ConfigComponentProperty x, ConfigComponentProperty y)
        {
            int result = x.Order.CompareTo(y.Order);
            if (result != 0)
            {
                return result;
            }
            return string.Compare(x.PropertyName, y.PropertyName, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
