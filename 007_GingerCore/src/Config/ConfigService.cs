/*
 * Describes a service started with the program. ServiceType holds the chosen IGingerService type
 * and ServiceProperties that type's hidden properties set. The two overrides point the base
 * ConfigItem at these properties, the same arrangement the reference book uses.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// A service started with the program: its type and [Configurable] properties.
    /// </summary>
    public class ConfigService : ConfigItem
    {
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IGingerService)), ConfigImportant]
        [PropertyDisplayName("Тип сервиса")]
        public string ServiceType { get; set; }

        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ServiceType]"), ConfigOptional]
        [PropertyDisplayName("Свойства сервиса")]
        public string ServiceProperties { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ServiceType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ServiceProperties); }
        }
    }
}
