namespace GingerCore.Config
{
    /// <summary>
    /// How an item's own property is captioned in the item editor.
    /// </summary>
    public class ConfigPropertyFormatter
    {
        public ConfigPropertyFormatter(string displayName, bool requied)
        {
            DisplayName = displayName;
            Requied = requied;
        }

        public string DisplayName { get; }
        public bool Requied { get; }
    }
}
