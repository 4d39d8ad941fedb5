/*
 * An enum whose only member, unkown, has the value 0.
 */
namespace LanbeVex
{
    public enum DMControlEditType
    {
        unkown
    }
}
