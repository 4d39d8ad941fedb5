namespace GingerCore.Config
{
    public class ConfigCommand : ConfigItem
    {
        public CommandSyntaxType Syntax { get; set; }
        public string CommandText { get; set; }
    }
}
