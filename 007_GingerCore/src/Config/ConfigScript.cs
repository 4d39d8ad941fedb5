namespace GingerCore.Config
{
    /// <summary>
    /// A script the program runs (at start, from the welcome screen).
    /// </summary>
    public class ConfigScript : ConfigItem
    {
        [Configurable]
        [PropertyDisplayName("Текст скрипта")]
        public string ScriptText { get; set; }
    }
}
