/*
 * Lets String.Format show an item ID as the item's name. Format parses the argument as an ID and
 * looks it up in the developer's ConfigManager under the given configuration type. It falls back
 * to the ID or the raw text when nothing is found.
 */
using System;

namespace GingerCore.Config
{
    /// <summary>
    /// Shows an item ID as the item's name (with the ID in brackets when withID).
    /// </summary>
    public class ConfigIDFormatter : IFormatProvider, ICustomFormatter
    {
        private readonly ConfigurationDeveloper _developer;
        private readonly Type _configType;
        private readonly bool _withID;

        public ConfigIDFormatter(ConfigurationDeveloper developer, Type configType, bool withID)
        {
            _developer = developer;
            _configType = configType;
            _withID = withID;
        }

        public object GetFormat(Type formatType)
        {
            // String.Format asks for ICustomFormatter, so returning this sends every argument
            // through Format.
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Null and database nulls show as empty text.
            if (arg == null || arg == DBNull.Value)
            {
                return string.Empty;
            }
            int id;
            if (arg is int)
            {
                id = (int)arg;
            }
            else if (!int.TryParse(arg.ToString(), out id))
            {
                // Text that is not an integer, such as "abc", is returned as it stands.
                return arg.ToString();
            }
            // Zero means no item, so it shows as empty.
            if (id == 0)
            {
                return string.Empty;
            }
            // With no developer or manager the lookup is skipped and the number itself is shown.
            ConfigItem item = _developer == null || _developer.ConfigManager == null ? null : _developer.ConfigManager.Find(_configType, id);
            if (item == null)
            {
                return id.ToString();
            }
            // With withID, an item named "Main" with ID 7 shows as "Main [7]"; without it, just
            // "Main".
            return _withID ? item.GetDevelopmentName() : item.DisplayName;
        }
    }
}
