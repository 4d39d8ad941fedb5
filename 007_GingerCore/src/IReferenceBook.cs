namespace GingerCore
{
    /// <summary>
    /// A list of items, each with a key and a text shown for it, from which values are picked.
    /// </summary>
    public interface IReferenceBook : IGingerDataObjectsCollection, IGingerComponent
    {
        IReferenceItem this[int index] { get; }

        /// <summary>
        /// The field whose value is shown for an item.
        /// </summary>
        string DisplayMember { get; }

        /// <summary>
        /// The field holding an item's key.
        /// </summary>
        string KeyMember { get; }

        bool IsTree { get; }

        bool IsChild { get; }

        bool FilterAllowed { get; }

        /// <summary>
        /// Index of the first item whose text begins with the pattern, or, with contains, holds
        /// it; -1 when there is none.
        /// </summary>
        int FindIndex(string pattern, bool contains = false, bool allFields = false);

        bool ContainsString(int index, string pattern, bool allFields = false);

        bool ExecuteRefresh(GingerContext context);

        /// <summary>
        /// Fields the list can show besides the displayed one.
        /// </summary>
        string[] GetAddedPropertyNames();

        DataField GetDataField(string dataProperty);

        /// <summary>
        /// Index in the list's image list, or -1 for no image.
        /// </summary>
        int GetReferenceItemImageIndex(IReferenceItem item);

        bool KeyValueToDisplayName(object keyValue, out string displayName);
    }
}
