/*
 * Configures an entity as an item whose EntityType names a manager type. EntityProperties holds
 * the serialized values of that type's properties, and the ConfigItem base finds both through the
 * overridden name properties.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// An entity (a kind of business object chosen by ID): its manager type and properties.
    /// </summary>
    public class ConfigEntityInfo : ConfigItem
    {
        [Configurable, ConfigImportant]
        [PropertyDisplayName("Имя сущности")]
        public string EntityName { get; set; }

        /// <summary>
        /// Changing the type names CleanExtendedProperties as the method to invoke, so values the
        /// new type lacks can be dropped.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IEntityManager))]
        [PropertyDisplayName("Тип сущности")]
        public string EntityType { get; set; }

        /// <summary>
        /// The serialized values of the entity type's properties.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[EntityType]"), ConfigOptional]
        [PropertyDisplayName("Свойства сущности")]
        public string EntityProperties { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить добавление")]
        public bool AllowAdd { get; set; }

        /// <summary>
        /// These two overrides are what switch on the base class's extended-property handling for
        /// this item.
        /// </summary>
        protected override string ExtendedTypePropertyName
        {
            get { return nameof(EntityType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(EntityProperties); }
        }
    }
}
