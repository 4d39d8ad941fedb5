namespace GingerCore
{
    /// <summary>
    /// An item that holds other items and can be opened.
    /// </summary>
    public interface IGingerItemParent : IGingerItem
    {
    }
}
