namespace GingerCore
{
    /// <summary>
    /// A control shown beside a browser that follows the browser's current row.
    /// </summary>
    public interface IVisualDataBrowserHelper
    {
        string Caption { get; }

        VisualElementLocation LocationInContainer { get; }

        void BrowserPositionChanged(int rowIndex);

        void SetFocusToFirst();
    }
}
