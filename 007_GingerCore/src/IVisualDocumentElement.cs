namespace GingerCore
{
    /// <summary>
    /// A screen element that shows a document; it is shown and closed like any other element, and
    /// hands a reference item chosen elsewhere on to its current child.
    /// </summary>
    public interface IVisualDocumentElement : IVisualGingerElement, IReferenceItemAcceptor
    {
        IGingerDocument Document { get; }
    }
}
