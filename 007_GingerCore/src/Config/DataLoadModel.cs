namespace GingerCore.Config
{
    /// <summary>
    /// When a controller loads its data: at once, when first shown, or only on request.
    /// </summary>
    public enum DataLoadModel
    {
        Auto = 0,
        OnDemand = 1,
        Manual = 2
    }
}
