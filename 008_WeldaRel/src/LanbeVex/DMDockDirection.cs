namespace LanbeVex
{
    public enum DMDockDirection
    {
        none,
        None = none,
        main,
        left,
        right,
        top,
        bottom
    }
}
