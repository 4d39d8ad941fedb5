namespace GingerCore
{
    /// <summary>
    /// Normal browses; Single picks one record (menu item, double click, Enter); Multi marks
    /// records with check boxes.
    /// </summary>
    public enum DataBrowserSelectionMode
    {
        Normal = 0,
        none = Normal,
        Single = 1,
        Selectable = Single,
        Multi = 2,
        Multiselectable = Multi
    }
}
