namespace GingerCore.Config
{
    public class ConfigDataConnector : ConfigItem
    {
    }
}
