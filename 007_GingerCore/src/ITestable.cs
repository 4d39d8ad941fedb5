using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An object that checks the configuration it is given.
    /// </summary>
    public interface ITestable
    {
        ConfigTestingResult[] TestConfig(GingerAppManager appManager, ConfigItem config);
    }
}
