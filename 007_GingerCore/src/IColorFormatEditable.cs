using GingerCore.Data;

namespace GingerCore
{
    /// <summary>
    /// A list whose rows the user can colour by conditions.
    /// </summary>
    public interface IColorFormatEditable
    {
        DataFieldsColorFormatBuilder ColorFormatBuilder { get; set; }
    }
}
