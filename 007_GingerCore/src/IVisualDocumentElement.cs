namespace GingerCore
{
    /// <summary>
    /// A screen element that shows a document; it is shown and closed like any other element.
    /// </summary>
    public interface IVisualDocumentElement : IVisualGingerElement
    {
        IGingerDocument Document { get; }
    }
}
