using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// Writes one edited value of a grid cell through its command; the context carries the key
    /// and the new value.
    /// </summary>
    public interface IInplaceEditor : IGingerComponent
    {
        ConfigCommand CommandConfig { get; }

        bool Execute(GingerContext context);
    }
}
