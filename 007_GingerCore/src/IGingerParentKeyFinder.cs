/*
 * Returns the parent key that belongs to a given key.
 */
namespace GingerCore
{
    public interface IGingerParentKeyFinder
    {
        object GetParentKey(object key);
    }
}
