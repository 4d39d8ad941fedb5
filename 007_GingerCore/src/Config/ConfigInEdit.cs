/*
 * Describes an in-place editor as a configuration item: EditorType names a class implementing
 * IInplaceEditor, and EditorProperties holds that editor's own settings, whose fields follow the
 * chosen type.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// An in-place editor: its type and [Configurable] properties, and the context names of the
    /// edited record's key and new value.
    /// </summary>
    public class ConfigInEdit : ConfigItem
    {
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IInplaceEditor)), ConfigImportant]
        [PropertyDisplayName("Тип редактора")]
        public string EditorType { get; set; }

        /// <summary>
        /// Hidden in the UI; ContextConfig points at EditorType, so the properties set is built for
        /// whichever editor type is chosen.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[EditorType]"), ConfigOptional]
        [PropertyDisplayName("Свойства редактора")]
        public string EditorProperties { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле ключа")]
        public string KeyFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле значения")]
        public string ValueFieldName { get; set; }

        /// <summary>
        /// These overrides give the base class the names of the type property and of its properties
        /// property.
        /// </summary>
        protected override string ExtendedTypePropertyName
        {
            get { return nameof(EditorType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(EditorProperties); }
        }
    }
}
