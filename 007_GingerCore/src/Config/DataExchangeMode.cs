namespace GingerCore.Config
{
    /// <summary>
    /// Whether a controller only loads its table or also writes changes back.
    /// </summary>
    public enum DataExchangeMode
    {
        Load = 0,
        InOut = 1
    }
}
