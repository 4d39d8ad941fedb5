using GingerCore;
using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Справочник в целом по каждой парфюмерной страничке
    /// </summary>
    public class ParfumReferenceBook
    {
    }
}
