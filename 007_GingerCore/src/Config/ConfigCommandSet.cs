namespace GingerCore.Config
{
    /// <summary>
    /// The commands a table controller reads and writes its table with.
    /// </summary>
    public class ConfigCommandSet
    {
        public ConfigCommand SelectCommand { get; set; }
        public ConfigCommand SelectRowCommand { get; set; }
        public ConfigCommand InsertCommand { get; set; }
        public ConfigCommand UpdateCommand { get; set; }
        public ConfigCommand DeleteCommand { get; set; }
    }
}
