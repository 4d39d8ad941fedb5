using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GingerCore;
using GingerCore.Config;
using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Сервис парфюмерии: держит кеши справочников PriceMaster (бренды, гендеры, концентрации,
    /// упаковки - сущности конфигурации), переводит PMID в локальные ID и определяет по названию
    /// товара его упаковку, тип продукта и объём
    /// </summary>
    [ConfigDisplayName("Сервис парфюмерии PM")]
    [ConfigDescription("Кеши справочников PriceMaster и определение упаковки, типа и объёма товара по названию")]
    public class ParfumService : IGingerService
    {
        /// <summary>
        /// Matches a number with an optional decimal part after a dot or comma, followed by ml or
        /// мл. The lookbehind keeps a match from starting inside a word or number, and the
        /// lookahead rejects a unit that runs into more letters. For example, "Eau de Parfum 2,5
        /// мл" gives 2,5, and "50 mlx" gives nothing.
        /// </summary>
        private static readonly Regex VolumeRegex = new Regex(@"(?<![\p{L}\p{N}.,])(\d+(?:[.,]\d+)?)\s*(?:ml|мл)(?![\p{L}\p{N}])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private ConfigService _config;
        private DataEntityManager<BrandPM> _brands;
        private DataEntityManager<GenderPM> _genders;
        private DataEntityManager<ConcPM> _concs;
        private DataEntityManager<PackPM> _packs;

        #region Configuration

        [Configurable(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Бренды PM")]
        [PropertyDescription("Сущность кеша брендов PM")]
        public int BrandEntityID { get; set; }

        [Configurable(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Гендеры PM")]
        [PropertyDescription("Сущность кеша гендеров PM")]
        public int GenderEntityID { get; set; }

        [Configurable(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Концентрации PM")]
        [PropertyDescription("Сущность кеша концентраций (типов продукта) PM")]
        public int ConcEntityID { get; set; }

        [Configurable(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Упаковки PM")]
        [PropertyDescription("Сущность кеша упаковок PM")]
        public int PackEntityID { get; set; }

        [Configurable]
        [PropertyDisplayName("Ссылка на бренд")]
        [PropertyDescription("Адрес страницы бренда в каталоге PM: {0} - PMID бренда, {1} - название")]
        public string BrandLinkFormat { get; set; }

        #endregion

        #region IGingerComponent

        public int ConfigID => _config?.ID ?? 0;

        public GingerAppManager AppManager { get; private set; }

        public string GetDisplayName() => _config?.DisplayName ?? string.Empty;

        public string GetDescription() => _config?.Description ?? string.Empty;

        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            _config = config as ConfigService;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            _config.GetExtendedConfigProperties().Apply(this);
            // Caches are resolved in order: brand, gender, conc, pack. && stops at the first
            // failure, and the caches after it are not assigned.
            return GetEntity(BrandEntityID, PriceMasterItemType.brand, out _brands)
                && GetEntity(GenderEntityID, PriceMasterItemType.gender, out _genders)
                && GetEntity(ConcEntityID, PriceMasterItemType.conc, out _concs)
                && GetEntity(PackEntityID, PriceMasterItemType.pack, out _packs);
        }

        /// <summary>
        /// Сущность кеша из конфигурации; не заданная сущность оставляет кеш пустым
        /// </summary>
        private bool GetEntity<T>(int entityID, PriceMasterItemType type, out DataEntityManager<T> entity) where T : class, IPriceMasterGingerItem, new()
        {
            entity = null;
            // An ID of zero or less means the cache is not configured. It stays null, GetItems
            // returns an empty array, and this is not an error.
            if (entityID <= 0)
            {
                return true;
            }
            IEntityManager manager = AppManager.GetEntityManager(entityID);
            if (manager == null)
            {
                // An entity ID with no manager fails without a configuration message.
                return false;
            }
            IParfumDataEntity parfumEntity = manager as IParfumDataEntity;
            entity = manager as DataEntityManager<T>;
            // The entity must be a parfum entity of the requested type and also hold T; for
            // example, a gender cache configured as brands is rejected.
            if (parfumEntity == null || entity == null || parfumEntity.EntityType != type)
            {
                AppManager.SendConfigurationError("Сущность '" + manager.GetDisplayName() + "' не является кешем PM типа " + type, GetDisplayName());
                // Reset so a manager that only partly matches is not kept.
                entity = null;
                return false;
            }
            return true;
        }

        public void Release()
        {
            _brands = null;
            _genders = null;
            _concs = null;
            _packs = null;
            AppManager = null;
        }

        public void Dispose()
        {
            Release();
        }

        #endregion

        #region IGingerService

        /// <summary>
        /// Предупреждает о пустых кешах: по ним ничего не определится
        /// </summary>
        public void RunStartWorkMethods()
        {
            foreach (PriceMasterItemType type in new[] { PriceMasterItemType.brand, PriceMasterItemType.gender, PriceMasterItemType.conc, PriceMasterItemType.pack })
            {
                // Only configured caches are checked; an unconfigured one is empty by design.
                if (GetEntityID(type) > 0 && GetItems(type).Length == 0)
                {
                    AppManager.SendMessage("Кеш PM '" + type + "' пуст", GetDisplayName(), MessageLevel.Warning);
                }
            }
        }

        /// <summary>
        /// Кеши пишутся в хранилище при каждом изменении: сохранять при завершении нечего
        /// </summary>
        public void RunEndWorkMethods()
        {
        }

        #endregion

        #region Caches

        private int GetEntityID(PriceMasterItemType type)
        {
            switch (type)
            {
                case PriceMasterItemType.brand:
                    return BrandEntityID;
                case PriceMasterItemType.gender:
                    return GenderEntityID;
                case PriceMasterItemType.conc:
                    return ConcEntityID;
                // Pack and any other type value map to PackEntityID, as in GetItems.
                default:
                    return PackEntityID;
            }
        }

        /// <summary>
        /// Значения кеша справочника
        /// </summary>
        public IPriceMasterGingerItem[] GetItems(PriceMasterItemType type)
        {
            switch (type)
            {
                case PriceMasterItemType.brand:
                    return GetValues(_brands);
                case PriceMasterItemType.gender:
                    return GetValues(_genders);
                case PriceMasterItemType.conc:
                    return GetValues(_concs);
                default:
                    return GetValues(_packs);
            }
        }

        private static IPriceMasterGingerItem[] GetValues<T>(DataEntityManager<T> entity) where T : class, IPriceMasterGingerItem, new()
        {
            // A null cache gives an empty array, so callers can enumerate it without a null check.
            return entity == null ? new IPriceMasterGingerItem[0] : entity.GetValues().Cast<IPriceMasterGingerItem>().ToArray();
        }

        /// <summary>
        /// Бренды PM из кеша
        /// </summary>
        public BrandPM[] GetBrands()
        {
            return _brands == null ? new BrandPM[0] : _brands.GetValues();
        }

        /// <summary>
        /// Перевести PMID в локальный ID
        /// </summary>
        /// <returns>Локальный ID или -1 - не найдено</returns>
        public long GetLocalID(PriceMasterItemType type, int pmid)
        {
            // When several items share a PMID, the first one in cache order wins.
            IPriceMasterGingerItem item = GetItems(type).FirstOrDefault(i => i.PMID == pmid);
            return item == null ? -1 : item.ID;
        }

        /// <summary>
        /// Ссылка на страницу бренда в каталоге PM: с названием, готовым для адреса, или с
        /// исходным названием; пусто, если формат ссылки не задан
        /// </summary>
        public string GetBrandLink(BrandPM brand, bool original)
        {
            if (brand == null || string.IsNullOrWhiteSpace(BrandLinkFormat))
            {
                return string.Empty;
            }
            string name = brand.name ?? string.Empty;
            // {0} gets the PMID and {1} the name, formatted with the invariant culture. With
            // format "b/{0}/{1}", PMID 12 and name "A B", this gives "b/12/A%20B", or "b/12/A B"
            // when original is true.
            return string.Format(CultureInfo.InvariantCulture, BrandLinkFormat, brand.PMID, original ? name : Uri.EscapeDataString(name));
        }

        #endregion

        #region Define info

        /// <summary>
        /// Заново определить по названию упаковку, тип продукта (концентрацию) и объём строки.
        /// Упаковка и концентрация - те, чьё название или краткое название встречается в названии
        /// отдельным словом (при нескольких - самое длинное), объём - число перед "мл"/"ml".
        /// Если не определилось ничего, об этом сообщается.
        /// </summary>
        /// <param name="name">Название товара</param>
        /// <param name="target">Строка для описания</param>
        /// <returns>Определено хоть что-то</returns>
        public bool ResetDefineInfoSpecification(string name, DefineInfoDataRow target)
        {
            // Reset first, so every path starts from an empty specification and IsDefined reflects
            // only this call.
            target.ResetSpecification();
            name = name?.Trim() ?? string.Empty;
            // A row with the same name defined earlier is copied instead of parsed again. An empty
            // name skips both the lookup and the parsing, and is then reported below.
            DefineInfoDataRow same = name.Length == 0 ? null : target.FindDefinedBefore(name);
            if (same != null)
            {
                target.CopySpecification(same);
            }
            else if (name.Length > 0)
            {
                // A PMID of 0 means no pack or product type was found in the name.
                target.PackPMID = FindMentioned(GetItems(PriceMasterItemType.pack), name)?.PMID ?? 0;
                target.ProductTypePMID = FindMentioned(GetItems(PriceMasterItemType.conc), name)?.PMID ?? 0;
                target.Volume = ParseVolume(name);
            }
            if (!target.IsDefined)
            {
                AppManager.SendMessage("Не удалось разобрать название '" + name + "': упаковка, тип и объём не найдены, строка не изменена", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            return true;
        }

        private static IPriceMasterGingerItem FindMentioned(IPriceMasterGingerItem[] items, string text)
        {
            IPriceMasterGingerItem found = null;
            int foundLength = 0;
            foreach (IPriceMasterGingerItem item in items)
            {
                foreach (string word in GetWords(item))
                {
                    // Only a strictly longer word replaces a match. In "Tester box 100 ml",
                    // "Tester box" beats "Tester". On equal length, the item found first in cache
                    // order stays.
                    if (word.Length > foundLength && IsMentioned(text, word))
                    {
                        found = item;
                        foundLength = word.Length;
                    }
                }
            }
            return found;
        }

        private static IEnumerable<string> GetWords(IPriceMasterGingerItem item)
        {
            string shortName = item is ConcPM conc ? conc.shortName : item is PackPM pack ? pack.shortName : null;
            // Blank names are skipped. Names are trimmed so surrounding spaces do not break the
            // word-boundary match.
            return new[] { item.name, shortName }.Where(w => !string.IsNullOrWhiteSpace(w)).Select(w => w.Trim());
        }

        private static bool IsMentioned(string text, string word)
        {
            // The word is escaped, so dots or brackets match literally. It must not touch a letter
            // or digit: "EDT" matches in "Dior EDT 100ml" but not in "EDTX".
            return Regex.IsMatch(text, @"(?<![\p{L}\p{N}])" + Regex.Escape(word) + @"(?![\p{L}\p{N}])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        private static decimal ParseVolume(string text)
        {
            Match match = VolumeRegex.Match(text);
            decimal volume;
            // A comma becomes a dot so invariant parsing accepts both, and "2,5" gives 2.5. Only
            // the first match is used; no match or a failed parse gives 0.
            if (match.Success && decimal.TryParse(match.Groups[1].Value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out volume))
            {
                return volume;
            }
            return 0;
        }

        #endregion
    }
}
