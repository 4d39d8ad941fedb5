namespace GingerCore
{
    /// <summary>
    /// A collection shown for the row chosen in its parent collection.
    /// </summary>
    public interface IGingerChildDataObjectsCollection : IGingerDataObjectsCollection
    {
        /// <summary>
        /// True when the collection can also show the records of every parent at once.
        /// </summary>
        bool AllowSelectAll { get; }

        string ParentDisplayDataProperty { get; }

        IGingerDataObjectsCollection GetParentCollection();

        void SelectAll();
    }
}
