using GingerCore;
using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Сущность локального кеша одного справочника PriceMaster
    /// </summary>
    public interface IParfumDataEntity : IEntityManager
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        PriceMasterItemType EntityType { get; }

        /// <summary>
        /// Проверить существование значения по локальному ID
        /// </summary>
        bool Exist(long id);
    }
}
