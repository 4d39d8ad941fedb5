/*
 * Configures one column of a controller's table, with its field class and that class's properties
 * stored like other extended ConfigItems. AttachTo puts the item into a DataColumn's
 * ExtendedProperties under a fixed key. Contains and RetriveFrom read it back, so code holding
 * only the DataTable can reach the column's configuration. GetEntity resolves EntityID through the
 * ConfigManager.
 */
using System.Data;

namespace GingerCore.Config
{
    /// <summary>
    /// A column of a controller's table: name, caption, value type, visibility and entity, and
    /// where needed the field class with its [Configurable] properties (format, total, the
    /// reference book of a compaund field ...). A table built from it keeps it in the column
    /// (AttachTo), so views can read it back.
    /// </summary>
    public class ConfigDataField : ConfigItem
    {
        /// <summary>
        /// Key under which the item is stored in DataColumn.ExtendedProperties; AttachTo, Contains
        /// and RetriveFrom all use it.
        /// </summary>
        private const string COLUMN_KEY = "ConfigDataField";

        public ConfigDataField()
        {
            // Agrees with the PropertyDefaultValue(true) on Visible, so a new field is visible
            // before any value is loaded.
            Visible = true;
        }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Колонка")]
        public string ColumnName { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Заголовок")]
        public string Caption { get; set; }

        [Configurable]
        [PropertyDisplayName("Тип значения")]
        public GingerValueType ValueType { get; set; }

        [Configurable]
        [PropertyDisplayName("Видимое")]
        [PropertyDefaultValue(true)]
        public bool Visible { get; set; }

        [Configurable]
        [PropertyDisplayName("Можно очистить")]
        public bool AllowDismiss { get; set; }

        [Configurable(typeof(ConfigEntityInfo)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Сущность")]
        public int EntityID { get; set; }

        /// <summary>
        /// May be left empty; per its description, the field class then follows the value type.
        /// Changing it invokes CleanExtendedProperties.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(DataField)), ConfigOptional]
        [PropertyDisplayName("Вид поля")]
        [PropertyDescription("Класс поля: составное, строка таблицы, вычисляемое ...; пусто - по типу значения")]
        public string FieldType { get; set; }

        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[FieldType]"), ConfigOptional]
        [PropertyDisplayName("Свойства поля")]
        public string FieldProperties { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(FieldType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(FieldProperties); }
        }

        public bool IsEntity
        {
            get { return GetEntity() != null; }
        }

        public ConfigEntityInfo GetEntity()
        {
            // EntityID 0 means no entity, and without a ConfigManager nothing can be looked up, so
            // both cases give null, which also makes IsEntity false.
            if (EntityID == 0 || ConfigManager == null)
            {
                return null;
            }
            return ConfigManager.Entities.Find(EntityID);
        }

        public void AttachTo(DataColumn column)
        {
            // Replaces any earlier value under the key. Unlike the two static readers, this method
            // does not accept a null column.
            column.ExtendedProperties[COLUMN_KEY] = this;
        }

        public static bool Contains(DataColumn column)
        {
            // The type test also rejects a key that holds some other kind of object.
            return column != null && column.ExtendedProperties[COLUMN_KEY] is ConfigDataField;
        }

        public static ConfigDataField RetriveFrom(DataColumn column)
        {
            // The as cast gives null both for a missing key and for an object of another type.
            return column == null ? null : column.ExtendedProperties[COLUMN_KEY] as ConfigDataField;
        }
    }
}
