/*
 * Maps a field value to its configured image resource item.
 */
using GingerCore.Config;

namespace GingerCore
{
    public interface IDataFieldRowImageConfigurated
    {
        ConfigImageResource GetImageResourceConfigItem(object value);
    }
}
