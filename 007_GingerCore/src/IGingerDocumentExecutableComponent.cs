namespace GingerCore
{
    /// <summary>
    /// A component run from a document's toolbar on that document.
    /// </summary>
    public interface IGingerDocumentExecutableComponent : IGingerDocumentComponent, IGingerExecutableComponent
    {
        /// <summary>
        /// True when the component must not run on a registered document.
        /// </summary>
        bool LockOnRegistered { get; }
    }
}
