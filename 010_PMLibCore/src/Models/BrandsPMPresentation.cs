/*
 * Shows the parfum service's cached PriceMaster brands as a read-only, filterable list component.
 * SetAppManager must run first: it stores the configuration, finds the running ParfumService,
 * builds a DataTable of brand fields with a DataView sorted by name and a filter over those
 * fields, and then loads the data. Load fills the table and a brand-by-ID dictionary from the
 * service. Rebuild then walks the view so that Controller holds the brands in view order and under
 * the current filter, and it raises ObjectsListChanged. The index-based accessors read Controller.
 * Every edit call only sends a read-only warning and reports failure. Release drops the table,
 * view, filter and list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;

namespace PMLibCore.Models
{
    /// <summary>
    /// Список брендов PM из кеша сервиса парфюмерии, по названию; только для чтения. Фильтр
    /// отбирает бренды по полям списка.
    /// </summary>
    public class BrandsPMPresentation : IGingerDataObjectsCollection, IGingerComponent
    {
        /// <summary>
        /// These are the table's column names; GetBrandValue also accepts them as field names,
        /// ignoring case.
        /// </summary>
        public const string FIELD_ITEM_ID = "ItemID";
        public const string FIELD_ITEM_NAME = "ItemName";
        public const string FIELD_PMID = "PMID";
        public const string FIELD_LINK = "link";
        public const string FIELD_ORIGINAL_LINK = "originalLink";

        private ConfigItem _config;
        private ParfumService _parfumService;
        private DataTable _table;
        private DataView _view;
        private DataFieldsFilterBuilder _filter;
        /// <summary>
        /// Brands by local ID from the last Load. Rebuild maps view rows back to brand objects
        /// through this dictionary.
        /// </summary>
        private readonly Dictionary<long, BrandPM> _brands = new Dictionary<long, BrandPM>();

        #region IGingerComponent

        /// <summary>
        /// 0 until a configuration has been stored.
        /// </summary>
        public int ConfigID => _config?.ID ?? 0;

        public GingerAppManager AppManager { get; private set; }

        public string GetDisplayName() => _config?.DisplayName ?? string.Empty;

        public string GetDescription() => _config?.Description ?? string.Empty;

        /// <summary>
        /// Returns false and loads nothing when the app manager, the configuration or the running
        /// ParfumService is missing; the latter two cases also send a configuration error. The
        /// manager is stored first, even when it is null.
        /// </summary>
        public virtual bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            _config = config;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            _config.GetExtendedConfigProperties().Apply(this);
            _parfumService = AppManager.GetService(typeof(ParfumService)) as ParfumService;
            if (_parfumService == null)
            {
                AppManager.SendConfigurationError("Не найден запущенный сервис парфюмерии", GetDisplayName());
                return false;
            }
            // The table, view and filter must exist before Load fills them.
            CreateTable();
            return Load();
        }

        /// <summary>
        /// Unsubscribes from the filter before dropping it, then disposes the view and the table.
        /// Clearing Controller makes Count 0. Loading again needs another SetAppManager, because
        /// the table and service are gone.
        /// </summary>
        public virtual void Release()
        {
            if (_filter != null)
            {
                _filter.FilterChanged -= Filter_FilterChanged;
                _filter = null;
            }
            _view?.Dispose();
            _view = null;
            _table?.Dispose();
            _table = null;
            _brands.Clear();
            Controller = null;
            _parfumService = null;
        }

        public void Dispose()
        {
            Release();
        }

        #endregion

        #region List

        /// <summary>
        /// Бренды в порядке списка
        /// </summary>
        public DataListTyped<BrandPM> Controller { get; private set; }

        /// <summary>
        /// Фильтр списка
        /// </summary>
        public IGingerFilterEngine Filter => _filter;

        public DataFieldSet DataFields { get; private set; }

        public int Count => Controller?.Count ?? 0;

        public event EventHandler ObjectsListChanged;

        /// <summary>
        /// Unlike GetValue, this does no range check; the index goes straight to Controller.
        /// </summary>
        public BrandPM GetBrandPM(int index)
        {
            return Controller[index];
        }

        private void CreateTable()
        {
            _table = new DataTable("BrandsPM");
            AddColumn(FIELD_ITEM_ID, typeof(long), "Код");
            AddColumn(FIELD_ITEM_NAME, typeof(string), "Бренд");
            AddColumn(FIELD_PMID, typeof(int), "PMID");
            AddColumn(FIELD_LINK, typeof(string), "Ссылка");
            AddColumn(FIELD_ORIGINAL_LINK, typeof(string), "Исходная ссылка");
            // ItemID is the primary key, so two brands with the same local ID make Rows.Add throw
            // during Load.
            _table.PrimaryKey = new[] { _table.Columns[FIELD_ITEM_ID] };
            // Sorting the view by name gives Controller name order, because Rebuild follows the
            // view.
            _view = new DataView(_table) { Sort = FIELD_ITEM_NAME };
            DataFields = new DataFieldSet(AppManager);
            DataFields.ParseTable(_table);
            // Every field is marked non-editable, which matches the refusal of all edits below.
            foreach (DataField field in DataFields)
            {
                field.Editable = false;
            }
            // The filter's conditions become the view's RowFilter string in Filter_FilterChanged.
            _filter = new DataFieldsFilterBuilder(null);
            _filter.SetDataFields(DataFields);
            _filter.FilterChanged += Filter_FilterChanged;
        }

        private void AddColumn(string name, Type type, string caption)
        {
            _table.Columns.Add(name, type).Caption = caption;
        }

        /// <summary>
        /// Перечитать бренды из кеша сервиса
        /// </summary>
        private bool Load()
        {
            // Both collections are cleared before refilling, so a refresh replaces the rows and
            // does not append to them.
            _brands.Clear();
            _table.Rows.Clear();
            foreach (BrandPM brand in _parfumService.GetBrands())
            {
                _brands[brand.ID] = brand;
                // Values go in column order. A null name becomes empty, the service's link with
                // false goes into link, and the one with true goes into originalLink.
                _table.Rows.Add(brand.ID, brand.name ?? string.Empty, brand.PMID, _parfumService.GetBrandLink(brand, false), _parfumService.GetBrandLink(brand, true));
            }
            _table.AcceptChanges();
            Rebuild();
            // Returns true whenever it finishes; exceptions from the service or the table reach
            // the caller.
            return true;
        }

        /// <summary>
        /// Бренды в порядке и по отбору представления таблицы
        /// </summary>
        private void Rebuild()
        {
            // The list is keyed on the BrandPM.ID property.
            DataListTyped<BrandPM> list = new DataListTyped<BrandPM>(nameof(BrandPM.ID));
            foreach (DataRowView rowView in _view)
            {
                // Each visible row's ItemID is looked up in _brands. For example, a filter that
                // leaves two rows gives a list of those two brands in name order.
                list.Add(_brands[(long)rowView[FIELD_ITEM_ID]]);
            }
            // A new list replaces Controller; the old instance is not changed.
            Controller = list;
            RaiseListChanged();
        }

        private void Filter_FilterChanged(object sender, EventArgs e)
        {
            // With no filter, RowFilter is set to an empty string, which shows every row.
            _view.RowFilter = _filter.FilterExists ? _filter.GetFilterString() : string.Empty;
            Rebuild();
        }

        /// <summary>
        /// Значение поля списка для бренда
        /// </summary>
        public object GetBrandValue(BrandPM brand, string fieldName)
        {
            // A missing brand or field name gives DBNull.Value, as does an unknown field name at
            // the end.
            if (brand == null || fieldName == null)
            {
                return DBNull.Value;
            }
            // The column name and the BrandPM property name are both accepted, ignoring case; for
            // example, "itemid" and "ID" both return brand.ID.
            if (fieldName.Equals(FIELD_ITEM_ID, StringComparison.OrdinalIgnoreCase) || fieldName.Equals(nameof(BrandPM.ID), StringComparison.OrdinalIgnoreCase))
            {
                return brand.ID;
            }
            if (fieldName.Equals(FIELD_ITEM_NAME, StringComparison.OrdinalIgnoreCase) || fieldName.Equals(nameof(BrandPM.name), StringComparison.OrdinalIgnoreCase))
            {
                return brand.name ?? string.Empty;
            }
            if (fieldName.Equals(FIELD_PMID, StringComparison.OrdinalIgnoreCase))
            {
                return brand.PMID;
            }
            // Links are requested from the service on each call; they are not read from the table.
            if (fieldName.Equals(FIELD_LINK, StringComparison.OrdinalIgnoreCase))
            {
                return _parfumService.GetBrandLink(brand, false);
            }
            if (fieldName.Equals(FIELD_ORIGINAL_LINK, StringComparison.OrdinalIgnoreCase))
            {
                return _parfumService.GetBrandLink(brand, true);
            }
            return DBNull.Value;
        }

        public object GetValue(DataField field, int index)
        {
            return field == null ? DBNull.Value : GetValue(field.FieldName, index);
        }

        public object GetValue(string fieldName, int index)
        {
            // An index out of range gives DBNull.Value; for example, with Count 3, both index 3
            // and index -1 do.
            return index < 0 || index >= Count ? DBNull.Value : GetBrandValue(Controller[index], fieldName);
        }

        /// <summary>
        /// An index out of range returns an empty context; otherwise the context holds one entry
        /// per data field.
        /// </summary>
        public IGingerValuesContext GetContext(int index)
        {
            GingerContext context = new GingerContext();
            if (index < 0 || index >= Count)
            {
                return context;
            }
            foreach (DataField field in DataFields)
            {
                context.Add(field.FieldName, GetValue(field.FieldName, index));
            }
            return context;
        }

        public DataFieldSet GetDataFieldSet(GingerAppManager appManager)
        {
            return DataFields;
        }

        public void RaiseListChanged()
        {
            ObjectsListChanged?.Invoke(this, EventArgs.Empty);
        }

        public object GetKey(int index)
        {
            // The key is the brand's local ID, boxed; an index out of range gives null.
            return index < 0 || index >= Count ? null : (object)Controller[index].ID;
        }

        public int IndexOf(object key)
        {
            // Returns -1 when Controller is null or no brand has the ID that ValueAsLong produced
            // from the key.
            long id = key.ValueAsLong(0);
            return Controller == null ? -1 : Controller.FindIndex(brand => brand.ID == id);
        }

        /// <summary>
        /// Перечитывает бренды из кеша сервиса
        /// </summary>
        public bool ExecuteRefresh(int index = -1)
        {
            // The index is ignored and the whole list is reloaded.
            return Load();
        }

        #endregion

        #region Read only

        public bool IsEditable => false;

        public bool IsRefreshable => true;

        public bool AllowAdd => false;

        public bool AllowUpdate => false;

        public bool AllowRemove => false;

        /// <summary>
        /// Итогов у списка брендов нет
        /// </summary>
        public ITotalCalculator TotalCalculator => null;

        /// <summary>
        /// Условий раскраски у списка брендов нет
        /// </summary>
        public DataFieldsColorFormatBuilder ConditionManager => null;

        /// <summary>
        /// Every edit method below sends this warning and returns its failure value: false, or -1
        /// from ExecuteAppend.
        /// </summary>
        private void SendReadOnly()
        {
            AppManager.SendMessage("Список брендов PM только для чтения: бренды меняются в кеше PM", GetDisplayName(), MessageLevel.Warning);
        }

        public bool SetValue(object value, int index, string fieldName)
        {
            SendReadOnly();
            return false;
        }

        public int ExecuteAppend(GingerContext values)
        {
            SendReadOnly();
            return -1;
        }

        public bool ExecuteUpdate(int index, GingerContext values)
        {
            SendReadOnly();
            return false;
        }

        public bool ExecuteRemove(IGingerValuesContext context)
        {
            SendReadOnly();
            return false;
        }

        public bool ExecuteRemove(int index)
        {
            SendReadOnly();
            return false;
        }

        /// <summary>
        /// Добавлять в список нельзя
        /// </summary>
        public ValueControllerSet GetValuesControllerAdd(GingerContext defaultValues)
        {
            return null;
        }

        /// <summary>
        /// Изменять в списке нельзя
        /// </summary>
        public ValueControllerSet GetValuesControllerUpdate(int index)
        {
            return null;
        }

        public ConfigItem GetOwnerConfiguration()
        {
            return _config;
        }

        /// <summary>
        /// Поля списка в глобальный контекст не отправляются
        /// </summary>
        public GingerEntityContext GetGlobalEntityContext(int index)
        {
            return null;
        }

        /// <summary>
        /// Записей других справочников список не принимает
        /// </summary>
        public int[] GetAcceptableReferenceBooksID()
        {
            // Returns an empty array, not null.
            return new int[0];
        }

        #endregion
    }
}
