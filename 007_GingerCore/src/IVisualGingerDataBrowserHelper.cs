namespace GingerCore
{
    /// <summary>
    /// A configured helper component that attaches itself to a data browser.
    /// </summary>
    public interface IVisualGingerDataBrowserHelper : IVisualDataBrowserHelper
    {
        int ConfigID { get; }

        /// <summary>
        /// False when the helper cannot work with this browser; it is then not shown.
        /// </summary>
        bool SetDataBrowser(IVisualGingerDataBrowser browser);
    }
}
