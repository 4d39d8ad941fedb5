using System;

namespace GingerCore.Config
{
    /// <summary>
    /// The items of one configuration table.
    /// </summary>
    public interface IConfigItemCollection
    {
        Type StoredType { get; }
        string TableName { get; }
        int Count { get; }
        ConfigItem FindItem(int id);
        ConfigItem[] GetConfigItems();
        ConfigItem ImportItem(GingerContext context);
    }
}
