namespace GingerCore
{
    /// <summary>
    /// An object that works on the document it is given.
    /// </summary>
    public interface IGingerDocumentComponent
    {
        void SetDocument(IGingerDocument value);
    }
}
