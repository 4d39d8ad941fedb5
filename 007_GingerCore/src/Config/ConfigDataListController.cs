/*
 * Configures a list controller. ControllerType picks an IDataListController type,
 * ControllerProperties holds that type's property values, and the two overrides point the base
 * ConfigItem at these properties. LoadModel chooses how data is loaded.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// A list controller: its type and the values of its [Configurable] properties.
    /// </summary>
    public class ConfigDataListController : ConfigItem, IConfigController
    {
        /// <summary>
        /// Changing the type invokes CleanExtendedProperties on the stored controller properties.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IDataListController)), ConfigImportant]
        [PropertyDisplayName("Тип списка")]
        public string ControllerType { get; set; }

        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ControllerType]"), ConfigOptional]
        [PropertyDisplayName("Свойства списка")]
        public string ControllerProperties { get; set; }

        [Configurable]
        [PropertyDisplayName("Загрузка данных")]
        public DataLoadModel LoadModel { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ControllerType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ControllerProperties); }
        }
    }
}
