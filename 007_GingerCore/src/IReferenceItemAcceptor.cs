namespace GingerCore
{
    /// <summary>
    /// An element that takes a reference item, for example to add a row referring to it.
    /// </summary>
    public interface IReferenceItemAcceptor
    {
        /// <summary>
        /// False when the item is not accepted.
        /// </summary>
        bool SetReferenceItem(IReferenceItem item);
    }
}
