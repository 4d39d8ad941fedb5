using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// One record (a document header): its commands, the context that selects it and the editors
    /// of its values.
    /// </summary>
    public interface IDataSingleController
    {
        ConfigCommandSet CommandsSet { get; }

        GingerContext SelectContext { get; }

        ValueControllerSet ValuesController { get; }
    }
}
