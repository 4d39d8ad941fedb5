namespace GingerCore.Config
{
    /// <summary>
    /// An object whose [Configurable] properties are kept as one string.
    /// </summary>
    public interface IConfigurableObject
    {
        string SerializeString { get; set; }
    }
}
