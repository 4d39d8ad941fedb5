/*
 * Reads an object's own value for one data field.
 */
namespace GingerCore
{
    public interface IGingerData
    {
        object GetValue(DataField field);
    }
}
