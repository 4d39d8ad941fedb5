using System;

namespace GingerCore
{
    /// <summary>
    /// Marks rows of its owner list; the marks are kept as row keys so that they survive sorting
    /// and rereading.
    /// </summary>
    public interface IGingerDataArraySelector
    {
        IGingerDataObjectsCollection OwnerDataList { get; }

        int GetSelectionCount();

        /// <summary>
        /// The keys of the marked rows in marking order.
        /// </summary>
        object[] GetSelectionArray();

        /// <summary>
        /// Row index of a marked key in the owner list, or -1.
        /// </summary>
        int GetSelectionIndex(object selectionItem);

        bool IsSelected(int index);

        void AddSelection(int index);

        void RemoveSelection(int index);

        event EventHandler SelectionArrayChanged;
    }
}
