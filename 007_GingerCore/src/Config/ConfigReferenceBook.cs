/*
 * Describes a reference book item: ReferenceType holds the chosen IReferenceBook type, and
 * ReferenceProperties holds that type's own properties set, hidden from the editors. The two
 * overrides tell the base ConfigItem which properties play those roles. The card, component and
 * entity are referred to by integer ID. Images holds a serialized ID collection that
 * GetConfigImageResources resolves through the manager's image resources; HasImageResource builds
 * that same array only to test its length.
 */
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// A reference book: its type and [Configurable] properties, the document its card opens,
    /// the component showing it, the entity it lists and its row images.
    /// </summary>
    public class ConfigReferenceBook : ConfigItem
    {
        /// <summary>
        /// Per InvokeOnChange, changing the type calls CleanExtendedProperties on this item.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IReferenceBook)), ConfigImportant]
        [PropertyDisplayName("Тип справочника")]
        public string ReferenceType { get; set; }

        /// <summary>
        /// The ContextConfig text names ReferenceType in brackets, which ties this properties set
        /// to the selected type.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ReferenceType]"), ConfigOptional]
        [PropertyDisplayName("Свойства справочника")]
        public string ReferenceProperties { get; set; }

        [Configurable(typeof(ConfigDocument)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Карточка")]
        public int CardID { get; set; }

        [Configurable(typeof(ConfigGingerComponent)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Компонент")]
        public int ComponentID { get; set; }

        [Configurable(typeof(ConfigEntityInfo)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Сущность")]
        public int EntityInfoID { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Поле отображения")]
        public string DisplayDataPropertyName { get; set; }

        [Configurable(typeof(ConfigImageResource)), ConfigOptional]
        [PropertyDisplayName("Изображения строк")]
        public string Images { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ReferenceType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ReferenceProperties); }
        }

        public bool HasImageResource()
        {
            // The whole resolved array is built, so a book whose image IDs all point at missing
            // resources counts as having none.
            return GetConfigImageResources().Length > 0;
        }

        public ConfigImageResource[] GetConfigImageResources()
        {
            List<ConfigImageResource> result = new List<ConfigImageResource>();
            // With no manager there is nothing to look IDs up in, so an empty array comes back
            // instead of a failure.
            if (ConfigManager == null)
            {
                return result.ToArray();
            }
            // An ID with no matching resource is dropped, so the result can be shorter than the
            // stored list.
            foreach (int id in ConfigIDCollection.ParseSerializeString(Images))
            {
                ConfigImageResource image = ConfigManager.ImageResources.Find(id);
                if (image != null)
                {
                    result.Add(image);
                }
            }
            return result.ToArray();
        }
    }
}
