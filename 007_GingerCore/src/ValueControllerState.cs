/*
 * Two states by declaration order: Free is 0, ReadOnly is 1.
 */
namespace GingerCore
{
    public enum ValueControllerState
    {
        Free,
        ReadOnly
    }
}
