namespace GingerCore.Config
{
    /// <summary>
    /// A column a table check requires, with the script adding it.
    /// </summary>
    public class ConfigColumnCheck : ConfigItem
    {
        [Configurable(typeof(ConfigTableCheck)), ConfigImportant]
        [PropertyDisplayName("Проверка таблицы")]
        public int TableCheckID { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Колонка")]
        public string ColumnName { get; set; }

        [Configurable]
        [PropertyDisplayName("Скрипт добавления")]
        public string CreateScript { get; set; }
    }
}
