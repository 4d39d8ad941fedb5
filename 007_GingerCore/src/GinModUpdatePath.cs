namespace GingerCore
{
    /// <summary>
    /// Where an update file goes. The value is also the image index in the update lists.
    /// </summary>
    public enum GinModUpdatePath
    {
        None = 0,
        Ginger = 1,
        Home = Ginger,
        Bin = 2,
        GingerBin = 3
    }
}
