/*
 * An item with a key, a name and values by property.
 */
namespace GingerCore
{
    public interface IGingerItem
    {
        object ItemID { get; }

        string ItemName { get; }

        object GetValue(string propertyName);
    }
}
