namespace GingerCore
{
    /// <summary>
    /// A reference book whose items belong to items of a parent book; Select narrows it to the
    /// items of one parent item.
    /// </summary>
    public interface IReferenceBookChild : IReferenceBook
    {
        IReferenceBook GetParent();

        void Select(IReferenceItem parentItem);

        void SelectAll();
    }
}
