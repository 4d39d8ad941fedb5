using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A controller of a document's child rows, shown as a tab of the document.
    /// </summary>
    public interface IChildDataController : IGingerComponent
    {
        bool Visible { get; }

        ConfigItem GetConfiguration();
    }
}
