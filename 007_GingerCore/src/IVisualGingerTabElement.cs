namespace GingerCore
{
    /// <summary>
    /// An element shown in a tab: it redraws when its tab is selected and may refuse to close.
    /// </summary>
    public interface IVisualGingerTabElement : IVisualGingerElement
    {
        bool AllowCloseNow();

        void RefreshView();
    }
}
