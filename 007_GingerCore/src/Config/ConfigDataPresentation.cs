/*
 * Configures a data presentation the same way as the controllers: PresentationType picks an
 * IDataPresentation type, and PresentationProperties stores its settings. The two overrides name
 * these properties for the base ConfigItem.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// A data presentation: its type and the values of its [Configurable] properties.
    /// </summary>
    public class ConfigDataPresentation : ConfigItem
    {
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IDataPresentation)), ConfigImportant]
        [PropertyDisplayName("Тип представления")]
        public string PresentationType { get; set; }

        /// <summary>
        /// Hidden in the UI and bound by ContextConfig to the chosen presentation type.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[PresentationType]"), ConfigOptional]
        [PropertyDisplayName("Свойства представления")]
        public string PresentationProperties { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(PresentationType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(PresentationProperties); }
        }
    }
}
