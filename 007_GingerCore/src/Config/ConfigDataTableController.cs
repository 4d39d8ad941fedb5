/*
 * Configures a table controller: its type and extended properties, a connector, the primary key,
 * edit permissions, the load model, and lists of data-field and in-place-editor IDs stored as
 * serialized strings. ConfigFieldSet and ConfigInEditSet turn those strings into items through the
 * ConfigManager and drop IDs it cannot resolve. CommandInsertID and DetectSelectCommand read the
 * controller type's extended properties rather than properties of this class. Their results
 * therefore depend on what that type declares.
 */
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// A table controller: the controller type, its [Configurable] properties (connector and
    /// commands), the data fields of its table and the in-place editors of its fields.
    /// </summary>
    public class ConfigDataTableController : ConfigItem, IConfigController
    {
        public ConfigDataTableController()
        {
            // The three permissions start true, agreeing with their PropertyDefaultValue(true)
            // attributes.
            EnableAdd = true;
            EnableUpdate = true;
            EnableDelete = true;
        }

        [Configurable(InvokeOnChange = nameof(CleanExtendedProperties)), SelectType(typeof(IDataTableController)), ConfigImportant]
        [PropertyDisplayName("Тип таблицы")]
        public string ControllerType { get; set; }

        [Configurable(typeof(ConfigComponentPropertiesSet), Access = AccessMode.HideInUi), ContextConfig("[ControllerType]"), ConfigOptional]
        [PropertyDisplayName("Свойства таблицы")]
        public string ControllerProperties { get; set; }

        /// <summary>
        /// 0 means no connector; ConfigDisposable(0) lets the link be reset to 0.
        /// </summary>
        [Configurable(typeof(ConfigDataConnector)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Подключение")]
        public int DataConnectorID { get; set; }

        [Configurable]
        [PropertyDisplayName("Первичный ключ")]
        [PropertyDescription("Поле, однозначно определяющее строку таблицы")]
        public string PrimaryKey { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить добавление")]
        [PropertyDefaultValue(true)]
        public bool EnableAdd { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить изменение")]
        [PropertyDefaultValue(true)]
        public bool EnableUpdate { get; set; }

        [Configurable]
        [PropertyDisplayName("Разрешить удаление")]
        [PropertyDefaultValue(true)]
        public bool EnableDelete { get; set; }

        [Configurable]
        [PropertyDisplayName("Загрузка данных")]
        public DataLoadModel LoadModel { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Тип представления")]
        [PropertyDescription("Тип коллекции, которой показывается таблица; пусто - стандартная")]
        public string ViewCollectionType { get; set; }

        /// <summary>
        /// String of data-field IDs that ConfigFieldSet parses with
        /// ConfigIDCollection.ParseSerializeString; the order of the IDs gives the field order.
        /// </summary>
        [Configurable(typeof(ConfigDataField)), ConfigOptional]
        [PropertyDisplayName("Поля")]
        public string DataFields { get; set; }

        /// <summary>
        /// String of in-place-editor IDs, resolved through ConfigManager.InPlaceEditors by
        /// ConfigInEditSet.
        /// </summary>
        [Configurable(typeof(ConfigInEditItem)), ConfigOptional]
        [PropertyDisplayName("Редакторы ячеек")]
        public string InEditItems { get; set; }

        protected override string ExtendedTypePropertyName
        {
            get { return nameof(ControllerType); }
        }

        protected override string ExtendedPropertiesPropertyName
        {
            get { return nameof(ControllerProperties); }
        }

        public bool AllowAdd()
        {
            // The permission methods return the flags directly; no other state is consulted.
            return EnableAdd;
        }

        public bool AllowUpdate()
        {
            return EnableUpdate;
        }

        public bool AllowDelete()
        {
            return EnableDelete;
        }

        /// <summary>
        /// The configured data fields, in the order listed.
        /// </summary>
        public List<ConfigDataField> ConfigFieldSet
        {
            get
            {
                List<ConfigDataField> result = new List<ConfigDataField>();
                // Without a ConfigManager no ID can be resolved, so the list is empty, never null.
                if (ConfigManager == null)
                {
                    return result;
                }
                foreach (int id in ConfigIDCollection.ParseSerializeString(DataFields))
                {
                    // IDs with no matching field are skipped, so the list can be shorter than the
                    // stored ID list.
                    ConfigDataField dataField = ConfigManager.DataFields.Find(id);
                    if (dataField != null)
                    {
                        result.Add(dataField);
                    }
                }
                return result;
            }
        }

        public ConfigInEditSet ConfigInEditSet
        {
            get
            {
                // Unlike ConfigFieldSet, this always builds a new ConfigInEditSet, which is empty
                // when there is no ConfigManager.
                List<ConfigInEditItem> items = new List<ConfigInEditItem>();
                if (ConfigManager != null)
                {
                    foreach (int id in ConfigIDCollection.ParseSerializeString(InEditItems))
                    {
                        ConfigInEditItem item = ConfigManager.InPlaceEditors.Find(id);
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }
                }
                return new ConfigInEditSet(items);
            }
        }

        /// <summary>
        /// The insert command the controller type configures (its CommandInsertID property).
        /// </summary>
        public int CommandInsertID
        {
            get
            {
                // Found by name in the controller type's property set. When that type has no such
                // property, or its text is blank or not a number, the result is 0.
                ConfigComponentProperty property = GetExtendedConfigProperties().Find("CommandInsertID");
                return property == null ? 0 : property.ValueAsID();
            }
        }

        /// <summary>
        /// The command the controller selects its rows with: its CommandSelectID property, or
        /// the first command property whose command is a select.
        /// </summary>
        public ConfigCommand DetectSelectCommand()
        {
            if (ConfigManager == null)
            {
                return null;
            }
            ConfigComponentPropertiesSet set = GetExtendedConfigProperties();
            // A CommandSelectID property wins if its ID resolves to a command, whatever that
            // command's method is.
            ConfigComponentProperty named = set.Find("CommandSelectID");
            if (named != null && ConfigManager.Commands.Find(named.ValueAsID()) != null)
            {
                return ConfigManager.Commands.Find(named.ValueAsID());
            }
            // Fallback: scans the extended properties in set order and returns the first linked
            // command whose Method is Select, or null if none is. Example: if CommandSelectID is 0
            // and an insert link comes before a select link, the select link's command is
            // returned.
            foreach (ConfigComponentProperty property in set)
            {
                // IsLink requires an integer ID property, and IsCommand requires a ConfigType
                // assignable to ConfigCommand.
                if (property.IsLink() && property.IsCommand())
                {
                    ConfigCommand command = ConfigManager.Commands.Find(property.ValueAsID());
                    if (command != null && command.Method == CommandMethod.Select)
                    {
                        return command;
                    }
                }
            }
            return null;
        }
    }
}
