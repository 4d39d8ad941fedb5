/*
 * An integer field whose value picks the row's image from the configured Images dictionary.
 * GetConfigImageResourceID reduces that lookup to an image ID, giving 0 when there is no image.
 */
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An integer field shown as the row's image: Images maps each value to a configured image.
    /// </summary>
    [ConfigDisplayName("Картинка строки (по значению)")]
    [ConfigDescription("Картинка в начале строки по значению поля из словаря картинок")]
    public class DataFieldRowImageDict : DataField, IDataFieldRowImage, IDataFieldRowImageConfigurated
    {
        public DataFieldRowImageDict()
        {
            ValueType = GingerValueType.Int;
            IsQuickFiltering = false;
        }

        [Configurable]
        public ConfigItemsDictionary<ConfigImageResource> Images { get; set; }

        public ConfigItemsDictionary<ConfigImageResource> GetDictionary()
        {
            return Images;
        }

        public ConfigImageResource GetImageResourceConfigItem(object value)
        {
            // With no dictionary configured, or for a null or DBNull value, there is no image.
            if (Images == null || ValueUtils.IsNullOrDBNull(value))
            {
                return null;
            }
            // The value is read as an integer with 0 as the fallback. The keys are scanned for a
            // match before indexing, so a value with no entry returns null instead of reaching the
            // indexer.
            int key = ValueUtils.ValueAsInteger(value, 0);
            foreach (int existing in Images.Keys)
            {
                if (existing == key)
                {
                    return Images[key];
                }
            }
            return null;
        }

        public int GetConfigImageResourceID(object value)
        {
            ConfigImageResource resource = GetImageResourceConfigItem(value);
            return resource == null ? 0 : resource.ID;
        }
    }
}
