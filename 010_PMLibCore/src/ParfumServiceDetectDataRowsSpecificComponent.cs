using GingerCore;
using GingerCore.Config;
using System.Data;
using System.Collections.Generic;
using PMLibCore.Models;

namespace PMLibCore
{
    /// <summary>
    /// Компонент для обработки данных в строках таблицы и названии.
    /// Элементы описания строки извлекает из кеша обработки парфюмерной страницы
    /// </summary>
    public class ParfumServiceDetectDataRowsSpecificComponent : IGingerExecutableDataRowsFromCollectionComponent
    {
        #region Context and result

        /// <summary>
        /// Контекст выполнения
        /// </summary>
        private GingerContext _executeContext = new GingerContext();

        #endregion

        /// <summary>
        /// Конфигурация
        /// </summary>
        private ConfigGingerComponent _config;

        // Общие ссылки

        /// <summary>
        /// Ссылка на менеджера парфюмерных сущностей
        /// </summary>
        private ParfumService _parfumService;

        #region Configuration

        /// <summary>
        /// Команда: "Изменить значение ProductPM"
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Edit)]
        public int EditCommandProductType { get; set; }

        /// <summary>
        /// Команда: "Изменить значение упаковки PM"
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Edit)]
        public int EditCommandPack { get; set; }

        /// <summary>
        /// Команда: "Изменить значение VolumePM"
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethodAttribute(CommandMethod.Edit)]
        public int EditCommandVolume { get; set; }

        /// <summary>
        /// Поле названия источника парфюмерного продукта в PM
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDefaultValue("NativeName")]
        public string ParfumSourceNameField { get; set; }

        #endregion

        #region Work data

        /// <summary>
        /// Коллекция обрабатываемых строк
        /// </summary>
        public IGingerDataRowsCollection Collection { get; set; }

        /// <summary>
        /// Строки
        /// </summary>
        public DataRow[] Rows { get; set; }

        #endregion

        #region Results

        /// <summary>
        /// Контекст выполнения обработчика
        /// </summary>
        public GingerContext ExecuteContext => _executeContext;

        /// <summary>
        /// Результат применения
        /// </summary>
        public bool ExecuteResult { get; private set; }

        #endregion

        #region Reference IGingerComponent
        
        /// <summary>
        /// ID конфигурации
        /// </summary>
        public int ConfigID => _config?.ID ?? 0;

        /// <summary>
        /// Основной менеджер приложения
        /// </summary>
        public GingerAppManager AppManager { get; private set; }

        /// <summary>
        /// Освободить все ресурсы, задействованные в работе
        /// </summary>
        public void Dispose()
        {
            // Dispose only drops references through Release and frees no other resources.
            Release();
        }

        #endregion

        #region Reference IGingerExecutableComponent

        /// <summary>
        /// Выполнить
        /// </summary>
        public void Execute()
        {
            // Сброс результата выполнения
            ExecuteResult = false;

            // Проверка наполнения
            if (Collection == null) // не указана коллекция
            {
                // A missing collection is reported as an error, while missing rows below is only a
                // warning; in both cases ExecuteResult stays false.
                AppManager.SendMessage("Не указана коллекция строк для обработки", GingerCore.MessageLevel.Error);
                return;
            }
            if (Rows == null) // не указаны строки для обработки
            {
                // This runs before _parfumService is used, so the null-service case from a failed
                // SetAppManager is not reached through this path.
                AppManager.SendMessage("Не указаны строки для обработки", GingerCore.MessageLevel.Warning);
                return;
            }

            // Выполнение обработки
            List<DefineInfoDataRow> result = new List<DefineInfoDataRow>();
            foreach (DataRow item in Rows)
            {
                // The table must have a primary key, since PrimaryKey[0] throws on a keyless
                // table; the result list so far is passed in so each row can see the rows detected
                // before it.
                DefineInfoDataRow target = new DefineInfoDataRow(_parfumService, item, item.Table.PrimaryKey[0].ColumnName, ParfumSourceNameField, result);
                // The row's name is parsed for type, packaging and volume before it is added to
                // the result list.
                _parfumService.ResetDefineInfoSpecification(target.ItemName, target);
                result.Add(target);
            }

            // Внесение результатов обработки в строки
            foreach (DefineInfoDataRow item in result)
            {
                // Results are written only after every row is detected, so earlier edits cannot
                // change later detection.
                ParfumLocalInfo info = new ParfumLocalInfo(item);
                // Zero or negative IDs mean "not detected" and leave the existing cell value
                // alone; the same rule applies to type and volume.
                if (info.PackID > 0)
                    AppManager.ExecuteInplaceEdit(EditCommandPack, info.RowID, info.PackID);
                if (info.ProductTypeID > 0)
                    AppManager.ExecuteInplaceEdit(EditCommandProductType, info.RowID, info.ProductTypeID);
                if (info.Vol > 0)
                    AppManager.ExecuteInplaceEdit(EditCommandVolume, info.RowID, info.Vol);
            }

            // Обновление данных в строках
            foreach (DataRow item in Rows)
                Collection.ExecuteRefresh(Collection.IndexOf(item));
            ExecuteResult = true;
        }

        #endregion

        #region IGingerElement

        /// <summary>
        /// Получить описание экземпляра
        /// </summary>
        public string GetDescription() => _config?.Description ?? string.Empty;

        /// <summary>
        /// Получить название экземпляра
        /// </summary>
        public string GetDisplayName() => _config?.DisplayName ?? string.Empty;

        #endregion

        #region General

        /// <summary>
        /// Освободить задействованные ресурсы
        /// </summary>
        public void Release()
        {
            // Сброс ссылок
            if (_parfumService != null)
                _parfumService = null;
            // Release only clears references, so SetAppManager must be called again before Execute
            // can run.
            if (AppManager != null)
                AppManager = null;
        }

        /// <summary>
        /// Установить ссылку на главный менеджер приложения
        /// </summary>
        /// <param name="value">Менеджер приложения</param>
        /// <param name="config">Конфигурация</param>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // Проверка наполнения
            AppManager = value;
            // Null manager fails before the configuration is touched, so nothing is reported
            // anywhere.
            if (AppManager == null)
                return false;

            // Проверка конфигурации
            _config = config as ConfigGingerComponent;
            // A configuration of another type is reported through the manager and stops setup
            // before properties are applied.
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            // Обработка аргументов
            _config.GetExtendedConfigProperties().Apply(this);

            // Добавление ссылок на сервисы и команды
            _parfumService = AppManager.GetService(typeof(ParfumService)) as ParfumService;
            // The parfum service must already be running; without it Execute would fail on the
            // null reference.
            if (_parfumService == null)
            {
                AppManager.SendConfigurationError("Не найден запущенный сервис парфюмерии");
                return false;
            }

            // Итог: проверка обязательных условий
            return true;
        }

        #endregion
    }
}
