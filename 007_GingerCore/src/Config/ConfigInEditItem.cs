namespace GingerCore.Config
{
    /// <summary>
    /// An in-place editor of the configuration, bound to the data field it edits.
    /// </summary>
    public class ConfigInEditItem : ConfigInEdit
    {
        [Configurable, ConfigImportant]
        [PropertyDisplayName("Поле")]
        [PropertyDescription("Поле таблицы, значение которого изменяет редактор")]
        public string FieldName { get; set; }
    }
}
