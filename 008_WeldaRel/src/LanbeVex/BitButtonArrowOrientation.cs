namespace LanbeVex
{
    /// <summary>
    /// Direction a BitButtonArrow points; "button" is the downward arrow. None and normal draw no
    /// arrow.
    /// </summary>
    public enum BitButtonArrowOrientation
    {
        none,
        normal = none,
        left,
        right,
        top,
        button
    }
}
