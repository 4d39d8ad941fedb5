namespace GingerCore.Config
{
    /// <summary>
    /// A script the program runs (at start, from the welcome screen).
    /// </summary>
    public class ConfigScript : ConfigItem
    {
        [Configurable(typeof(ConfigCommand))]
        [PropertyDisplayName("Команда")]
        public int CommandID { get; set; }
    }
}
