namespace GingerCore
{
    /// <summary>
    /// A screen element that shows a document.
    /// </summary>
    public interface IVisualDocumentElement
    {
        IGingerDocument Document { get; }
    }
}
