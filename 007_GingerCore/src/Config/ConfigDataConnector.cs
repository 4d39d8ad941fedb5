/*
 * Configures a data connector as a ConfigItem: ConnectorType names the connector class, and
 * ConnectionProperties holds the values of that class's properties. The two overrides tell the
 * base class which properties carry the extended type and its property set. CopyTo duplicates the
 * item's configured values by reflection.
 */
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// A data connector: the connector type the program creates and the values of its
    /// connection properties.
    /// </summary>
    public class ConfigDataConnector : ConfigItem
    {
        /// <summary>
        /// The type is chosen among IDataConnector implementations, and changing it invokes
        /// CleanExtendedProperties.
        /// </summary>
        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IDataConnector)), ConfigImportant]
        [PropertyDisplayName("Тип подключения")]
        public string ConnectorType { get; set; }

        /// <summary>
        /// Hidden in the UI; ContextConfig("[ConnectorType]") ties this properties set to the
        /// connector type chosen above.
        /// </summary>
        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ConnectorType]"), ConfigOptional]
        [PropertyDisplayName("Параметры подключения")]
        public string ConnectionProperties { get; set; }

        /// <summary>
        /// 0 means no tester component; ConfigDisposable(0) lets the value be reset to 0, and also
        /// keeps it from being required.
        /// </summary>
        [Configurable(typeof(ConfigGingerComponent)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Тестер базы данных")]
        [PropertyDescription("Компонент, проверяющий и создающий таблицы базы этого подключения")]
        public int DatabaseTesterComponentID { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ConnectorType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ConnectionProperties); }
        }

        /// <summary>
        /// Copies every configured value into another connector configuration.
        /// </summary>
        public void CopyTo(ConfigDataConnector target)
        {
            if (target == null)
            {
                return;
            }
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                // Target properties are matched by name, and only those with a public setter are
                // written. Values are assigned as they are, so reference-typed values end up
                // shared by both items.
                PropertyInfo targetProperty = target.GetType().GetProperty(property.Name);
                if (targetProperty != null && targetProperty.GetSetMethod() != null)
                {
                    targetProperty.SetValue(target, property.GetValue(this));
                }
            }
            // ConfigManager and CanWrite are not among the configurable properties, so they are
            // copied separately after the loop.
            target.ConfigManager = ConfigManager;
            target.CanWrite = CanWrite;
        }
    }
}
