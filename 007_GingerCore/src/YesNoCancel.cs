/*
 * A three-way answer; by declaration order Yes is 0, No 1, Cancel 2.
 */
namespace GingerCore
{
    public enum YesNoCancel
    {
        Yes,
        No,
        Cancel
    }
}
