namespace GingerCore.Config
{
    /// <summary>
    /// The configuration of a data controller, which the developer can open on its own.
    /// </summary>
    public interface IConfigController
    {
        DataLoadModel LoadModel { get; }
    }
}
