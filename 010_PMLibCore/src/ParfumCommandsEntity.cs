using GingerCore;
using GingerCore.Config;
using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Сущность, основанная на командных источниках групп с набором полей объекта-значения
    /// </summary>
    /// <typeparam name="T">Тип объекта-значения</typeparam>
    [ConfigHiddenAttribute]
    public class ParfumPropertyCommandsEntity<T> : CommandEntityManager<T>
        where T : class, IPriceMasterGingerItem, new()
    {
        #region Parfum service

        /// <summary>
        /// Resolved lazily from AppManager on first access, not in the constructor, so it is looked
        /// up only once a caller needs it.
        /// </summary>
        private ParfumService _parfumService;

        /// <summary>
        /// Получить сервис со ссылкой на настройки парфюмерии
        /// </summary>
        private ParfumService getParfumService()
        {
            // A failed lookup leaves the field null, so the next access asks AppManager again
            // instead of caching the miss.
            if (_parfumService == null)
                _parfumService = AppManager.GetService(typeof(ParfumService)) as ParfumService;
            return _parfumService;
        }

        /// <summary>
        /// Сервис со ссылкой на настройки парфюмерии
        /// </summary>
        public ParfumService ParfumService => getParfumService();

        #endregion

        #region Override of DataEntityManager

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="item">Значение для добавления</param>
        public void Append(IPriceMasterGingerItem item)
        {
            // An item that is not a T reaches the base as null, because "as" never throws; the
            // other wrappers below behave the same way.
            base.Append(item as T);
        }

        /// <summary>
        /// Обновить значение
        /// </summary>
        /// <param name="item">Значение для обновления</param>
        public void Update(IPriceMasterGingerItem item)
        {
            // This overload takes the interface type so callers that only hold
            // IPriceMasterGingerItem can update without knowing T.
            base.Update(item as T);
        }

        /// <summary>
        /// Удалить значение
        /// </summary>
        /// <param name="item">Значение для удаления</param>
        public void Delete(IPriceMasterGingerItem item)
        {
            // A mismatched item type turns into a null delete request rather than an exception.
            base.Delete(item as T);
        }

        /// <summary>
        /// Сбросить текущее значение сущности
        /// </summary>
        /// <param name="item">Значение для сброса</param>
        public void Reset(IPriceMasterGingerItem item)
        {
            // Reset forwards the same "as T" cast as Append, Update and Delete.
            base.Reset(item as T);
        }

        #endregion
    }

    /// <summary>
    /// Сущность, основанная на таблице с набором полей объекта-значения
    /// </summary>
    /// <typeparam name="T">Тип объекта-значения</typeparam>
    [ConfigHiddenAttribute]
    public class ParfumPropertyTableEntity<T> : TableEntityManager<T>
        where T : class, IPriceMasterGingerItem, new()
    {
        #region Parfum service

        /// <summary>
        /// Kept separate from the commands-based entity's field; each entity instance resolves the
        /// service on its own.
        /// </summary>
        private ParfumService _parfumService;

        /// <summary>
        /// Получить сервис со ссылкой на настройки парфюмерии
        /// </summary>
        private ParfumService getParfumService()
        {
            // Stays null and is retried on every access while the service is not registered.
            if (_parfumService == null)
                _parfumService = AppManager.GetService(typeof(ParfumService)) as ParfumService;
            return _parfumService;
        }

        /// <summary>
        /// Сервис со ссылкой на настройки парфюмерии
        /// </summary>
        public ParfumService ParfumService => getParfumService();

        #endregion

        #region Override of DataEntityManager

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="item">Значение для добавления</param>
        public void Append(IPriceMasterGingerItem item)
        {
            // Only Append is exposed for the interface type here; updates and deletes go through
            // the base members typed by T.
            base.Append(item as T);
        }

        #endregion
    }

    /// <summary>
    /// Сущность локального кеша брендов PM, основанная на командах и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Бренд PM")]
    [ConfigDescription("Бренд PM на локальном кеше через команды")]
    public class ParfumBrandCommandsEntity : ParfumPropertyCommandsEntity<BrandPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.brand;

        /// <summary>
        /// Проверить существование бренда по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // The check only sees the in-memory cache, so an ID that exists in storage but is not
            // loaded yet reports false.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша брендов PM, основанная на таблице и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Бренд PM")]
    [ConfigDescription("Бренд PM на локальном кеше в таблице БД")]
    public class ParfumBrandTableEntity : ParfumPropertyTableEntity<BrandPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.brand;

        /// <summary>
        /// Проверить существование бренда по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Answers from the process-memory cache only, not from the database table.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша гендеров PM, основанная на командах и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Гендер PM")]
    [ConfigDescription("Гендер PM на локальном кеше через команды")]
    public class ParfumGenderCommandsEntity : ParfumPropertyCommandsEntity<GenderPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.gender;

        /// <summary>
        /// Проверить существование гендера по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Looks up the local gender ID in the in-memory dictionary only.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша гендеров PM, основанная на таблице и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Гендер PM")]
    [ConfigDescription("Гендер PM на локальном кеше в таблице БД")]
    public class ParfumGenderTableEntity : ParfumPropertyTableEntity<GenderPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.gender;

        /// <summary>
        /// Проверить существование гендера по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Reflects the loaded cache only; IDs added to the table later are not seen until it
            // is reloaded.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша концентраций PM, основанная на командах и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Концентрация PM")]
    [ConfigDescription("Концентрация PM на локальном кеше через команды")]
    public class ParfumConcentreeCommandsEntity : ParfumPropertyCommandsEntity<ConcPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.conc;

        /// <summary>
        /// Проверить существование концентрации по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Concentration lookup by local ID against the in-memory cache only.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша концентраций PM, основанная на таблице и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Концентрация PM")]
    [ConfigDescription("Концентрация PM на локальном кеше в таблице БД")]
    public class ParfumConcentreeTableEntity : ParfumPropertyTableEntity<ConcPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.conc;

        /// <summary>
        /// Проверить существование концентрации по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Concentration lookup against the cached table rows only.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша упаковок PM, основанная на командах и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Упаковка PM")]
    [ConfigDescription("Упаковка PM на локальном кеше через команды")]
    public class ParfumPackCommandsEntity : ParfumPropertyCommandsEntity<PackPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.pack;

        /// <summary>
        /// Проверить существование упаковки по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // The check only tests the local ID key.
            return _dict.ContainsKey(id);
        }
    }

    /// <summary>
    /// Сущность локального кеша упаковок PM, основанная на таблице и использующая кеширование в память процесса
    /// </summary>
    [ConfigHidden(false)]
    [ConfigDisplayName("Упаковка PM")]
    [ConfigDescription("Упаковка PM на локальном кеше в таблице БД")]
    public class ParfumPackTableEntity : ParfumPropertyTableEntity<PackPM>, IParfumDataEntity
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        public PriceMasterItemType EntityType => PriceMasterItemType.pack;

        /// <summary>
        /// Проверить существование упаковки по локальному ID
        /// </summary>
        /// <param name="id">ID</param>
        public bool Exist(long id)
        {
            // Local pack ID lookup against the cache of table rows.
            return _dict.ContainsKey(id);
        }
    }
}
