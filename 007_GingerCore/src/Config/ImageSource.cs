namespace GingerCore.Config
{
    /// <summary>
    /// Where an image resource comes from: a .resources stream embedded in an assembly.
    /// </summary>
    public enum ImageSource
    {
        resource = 0,
        Embbeded = resource
    }
}
