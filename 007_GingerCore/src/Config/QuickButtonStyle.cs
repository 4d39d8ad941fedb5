namespace GingerCore.Config
{
    /// <summary>
    /// How a menu item appears as a quick button: not at all, as text, as an image, or as an
    /// image with a grid column of its own.
    /// </summary>
    public enum QuickButtonStyle
    {
        none = 0,
        Text = 1,
        TEXT_ONLY = Text,
        Icon = 2,
        IMAGE_ONLY = Icon,
        imageNoText = Icon,
        IconGrid = 3
    }
}
