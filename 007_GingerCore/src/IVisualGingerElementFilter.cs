namespace GingerCore
{
    /// <summary>
    /// A filter panel of a data browser.
    /// </summary>
    public interface IVisualGingerElementFilter : IVisualGingerElement
    {
        IGingerFilterEngine Filter { get; }
    }
}
