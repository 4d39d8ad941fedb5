/*
 * A list controller that creates a view and exposes its configuration.
 */
using GingerCore.Config;

namespace GingerCore
{
    public interface IDataListController : IDataArrayController, IGingerComponent
    {
        ConfigDataListController Configuration { get; }
    }
}
