namespace GingerCore
{
    /// <summary>
    /// A component shown in a tab of a document.
    /// </summary>
    public interface IGingerDocumentVisualComponent : IGingerDocumentComponent, IGingerComponent
    {
    }
}
