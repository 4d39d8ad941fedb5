namespace GingerCore.Config
{
    /// <summary>
    /// One item of the configuration: a row of its type's table.
    /// </summary>
    public class ConfigItem
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int ConfigImageID { get; set; }
    }
}
