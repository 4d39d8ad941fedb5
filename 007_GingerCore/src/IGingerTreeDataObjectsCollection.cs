namespace GingerCore
{
    public interface IGingerTreeDataObjectsCollection : IGingerDataObjectsCollection, IGingerTreeList
    {
        string DisplayFieldName { get; }

        /// <summary>
        /// The one field a compact tree shows; null to show every field.
        /// </summary>
        DataField SingleField { get; }

        /// <summary>
        /// Opens the parents of the key so that its row is shown; false when the key is not in the
        /// collection.
        /// </summary>
        bool InsureChildKey(object key, out int index);
    }
}
