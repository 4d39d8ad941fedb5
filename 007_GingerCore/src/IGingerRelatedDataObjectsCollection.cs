namespace GingerCore
{
    /// <summary>
    /// A collection that rereads itself for the context of a parent row.
    /// </summary>
    public interface IGingerRelatedDataObjectsCollection : IGingerDataObjectsCollection
    {
        void SetParent(IGingerValuesContext parentContext);
    }
}
