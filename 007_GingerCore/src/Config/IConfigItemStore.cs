namespace GingerCore.Config
{
    /// <summary>
    /// What the configuration manager changes in an item collection.
    /// </summary>
    internal interface IConfigItemStore : IConfigItemCollection
    {
        void Put(ConfigItem item);
        void Remove(ConfigItem item);
        void Clear();
    }
}
