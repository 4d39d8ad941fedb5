namespace WeldaRel
{
    /// <summary>
    /// How a list of items is offered for checking: the window caption, the description above the
    /// list and the item property shown for each item (empty: the item's ToString).
    /// </summary>
    public class SelectingViewModel
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public string DisplayMember { get; set; }
    }
}
