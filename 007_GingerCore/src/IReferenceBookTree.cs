namespace GingerCore
{
    /// <summary>
    /// A reference book whose items form a tree.
    /// </summary>
    public interface IReferenceBookTree : IReferenceBook
    {
        /// <summary>
        /// The parent value of the top items.
        /// </summary>
        string RootValue { get; }

        IReferenceItem[] GetRootItems();

        IReferenceItem[] GetChildItems(IReferenceItem parent);
    }
}
