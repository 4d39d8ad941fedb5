/*
 * Parameter direction; Output is another name for Out.
 */
namespace GingerCore.Config
{
    public enum ParameterDirectionConfig
    {
        In = 0,
        Out = 1,
        Output = Out,
        InOut = 2,
        ReturnValue = 3
    }
}
