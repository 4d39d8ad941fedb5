/*
 * The aggregate a field asks for over its values; None asks for none.
 */
namespace GingerCore.Data
{
    public enum TotalType
    {
        None = 0,
        Sum = 1,
        Avg = 2,
        Min = 3,
        Max = 4
    }
}
