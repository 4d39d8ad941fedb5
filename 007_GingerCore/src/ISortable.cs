namespace GingerCore
{
    /// <summary>
    /// A list that sorts itself by a field; sorting again by the same field reverses the order.
    /// </summary>
    public interface ISortable
    {
        bool DisallowSort { get; }

        string SortFieldName { get; }

        bool SortDescendant { get; }

        void ApplySort(string fieldName);
    }
}
