/*
 * Describes a document type as a configuration item. DocumentType names the document class, and
 * DocumentProperties holds that class's configurable values as one serialized string, which the
 * ConfigItem base handles through the two overridden name properties. The add and delete flags are
 * read through AllowAdd and AllowDelete. ChildComponents is an ID list that
 * GetChildComponentsConfig turns into component items through the attached ConfigManager.
 */
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// A document type: the document class, its [Configurable] properties, the rights on its
    /// journal and the components shown with an open document.
    /// </summary>
    public class ConfigDocument : ConfigItem
    {
        /// <summary>
        /// Sets both flags to true so a new item starts with the same values its
        /// PropertyDefaultValue attributes declare.
        /// </summary>
        public ConfigDocument()
        {
            EnableAdd = true;
            EnableDelete = true;
        }

        /// <summary>
        /// Changing the type makes stored property values stale, so the attribute names
        /// CleanExtendedProperties as the method to invoke on change.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IGingerDocument)), ConfigImportant]
        [PropertyDisplayName("Тип документа")]
        public string DocumentType { get; set; }

        /// <summary>
        /// Holds the serialized values of the document class's own properties; the base class finds
        /// it through ExtendedPropertiesPropertyName.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[DocumentType]"), ConfigOptional]
        [PropertyDisplayName("Свойства документа")]
        public string DocumentProperties { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить создание")]
        [PropertyDefaultValue(true)]
        public bool EnableAdd { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить удаление")]
        [PropertyDefaultValue(true)]
        public bool EnableDelete { get; set; }

        [Configurable]
        [PropertyDisplayName("Компоненты первыми")]
        [PropertyDescription("Вкладки компонентов идут перед вкладками таблиц документа")]
        public bool ChildComponentPriority { get; set; }

        /// <summary>
        /// Stored as a text list of component IDs such as "3;7", which GetChildComponentsConfig
        /// parses.
        /// </summary>
        [Configurable(typeof(ConfigGingerComponent)), ConfigOptional]
        [PropertyDisplayName("Компоненты документа")]
        public string ChildComponents { get; set; }

        /// <summary>
        /// Zero means no script; ConfigDisposable(0) makes zero the reset value.
        /// </summary>
        [Configurable(typeof(ConfigScript)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Сценарий при закрытии")]
        public int CloseScriptID { get; set; }

        [Configurable(typeof(ConfigScript)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Сценарий при удалении")]
        public int DeleteScriptID { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(DocumentType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(DocumentProperties); }
        }

        public bool AllowAdd()
        {
            return EnableAdd;
        }

        public bool AllowDelete()
        {
            return EnableDelete;
        }

        /// <summary>
        /// For ChildComponents "3;x;7", where 7 has no component, the result holds only component
        /// 3. Text parts and zeros are skipped, IDs with no component are dropped, order is kept
        /// and repeats are not removed. An item with no ConfigManager gets an empty array.
        /// </summary>
        public ConfigGingerComponent[] GetChildComponentsConfig()
        {
            List<ConfigGingerComponent> result = new List<ConfigGingerComponent>();
            if (ConfigManager == null)
            {
                return result.ToArray();
            }
            foreach (int id in ConfigIDCollection.ParseSerializeString(ChildComponents))
            {
                ConfigGingerComponent component = ConfigManager.Components.Find(id);
                if (component != null)
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }
    }
}
