using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An object the configuration creates by type name: the program hands it itself and its
    /// configuration item right after creating it.
    /// </summary>
    public interface IGingerComponent : IGingerElement, IDisposable
    {
        int ConfigID { get; }

        GingerAppManager AppManager { get; }

        string GetDisplayName();

        string GetDescription();

        bool SetAppManager(GingerAppManager value, ConfigItem config);
    }
}
