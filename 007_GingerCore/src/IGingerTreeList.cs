namespace GingerCore
{
    /// <summary>
    /// A list whose rows are the open nodes of a tree.
    /// </summary>
    public interface IGingerTreeList
    {
        int GetLevel(int index);

        /// <summary>
        /// Row index of the parent node, or -1 for a root.
        /// </summary>
        int GetParentIndex(int index);

        bool HasChilds(int index);

        bool IsExpanded(int index);

        void SetExpanded(int index);

        void SetCollapsed(int index);
    }
}
