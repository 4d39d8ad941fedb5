namespace GingerCore
{
    /// <summary>
    /// Where a visual element is shown. The main form maps only the lowercase names, so each
    /// capitalised name is an alias of its lowercase value. Tab means a tab of the main area,
    /// Operations and DataBrowserChild the right panel, and info (helpers) a separate window.
    /// </summary>
    public enum VisualElementLocation
    {
        main = 0,
        Main = main,
        Tab = main,
        left = 1,
        Left = left,
        right = 2,
        Right = right,
        Operations = right,
        bottom = 3,
        Bottom = bottom,
        Separate = 4,
        info = Separate,
        Dialog = 5,
        Top = 6,
        DataBrowserChild = right,
        all = 8
    }
}
