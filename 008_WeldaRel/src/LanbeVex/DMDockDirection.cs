namespace LanbeVex
{
    /// <summary>
    /// none is the first member and so the default value.
    /// </summary>
    public enum DMDockDirection
    {
        none,
        main,
        left,
        right,
        top,
        bottom
    }
}
