/*
 * Describes one command parameter and works out its names and default value. ContextName falls
 * back to ParameterName without its leading '@', ':' or '?', and ColumnSourceName falls back to
 * ContextName, so a parameter with neither set gets both from the same chain. GetDefaultValue
 * prefers running a command over the stored text.
 */
namespace GingerCore.Config
{
    /// <summary>
    /// A parameter of a command: its SQL name, the context value it takes (ContextName), the
    /// column it is bound to when a table is posted, and its default.
    /// </summary>
    public class ConfigParameter : ConfigItem
    {
        /// <summary>
        /// Backing fields; null or empty means the getter works the value out instead.
        /// </summary>
        private string _contextName;
        private string _columnSourceName;

        [Configurable(typeof(ConfigCommand)), ConfigImportant]
        [PropertyDisplayName("Команда")]
        public int CommandID { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Имя параметра")]
        public string ParameterName { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Имя в контексте")]
        [PropertyDescription("Имя значения контекста, которое получает параметр; пусто - как имя параметра без @")]
        public string ContextName
        {
            // TrimStart drops every leading prefix character, so "@CustomerId" and "@@CustomerId"
            // both give "CustomerId" and ":id" gives "id"; a null ParameterName gives an empty
            // string.
            get { return string.IsNullOrEmpty(_contextName) ? (ParameterName ?? string.Empty).TrimStart('@', ':', '?') : _contextName; }
            set { _contextName = value; }
        }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Колонка")]
        [PropertyDescription("Колонка таблицы, из которой берется значение при записи таблицы; пусто - как имя в контексте")]
        public string ColumnSourceName
        {
            // The fallback goes through ContextName, so a parameter "@Qty" with nothing set reads
            // from column "Qty".
            get { return string.IsNullOrEmpty(_columnSourceName) ? ContextName : _columnSourceName; }
            set { _columnSourceName = value; }
        }

        [Configurable]
        [PropertyDisplayName("Направление")]
        public ParameterDirectionConfig Direction { get; set; }

        [Configurable(typeof(ConfigEntityInfo)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Сущность")]
        [PropertyDescription("Сущность, значение которой параметр берет из общего контекста")]
        public int ConfigEntityID { get; set; }

        [Configurable(typeof(ConfigCommand)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Команда значения по умолчанию")]
        public int GetDefaultValueCommandID { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Значение по умолчанию")]
        public string DefaultValue { get; set; }

        [Configurable]
        [PropertyDisplayName("Порядок")]
        public int ParameterOrder { get; set; }

        /// <summary>
        /// The value of the default command when one is set, else the default value text (null
        /// when empty).
        /// </summary>
        public object GetDefaultValue(GingerAppManager appManager)
        {
            // The command is used only when its ID is set and an app manager is given. It runs
            // with a new, empty context and never sees the caller's values. Without a manager, the
            // stored text is used even when a command is set.
            if (GetDefaultValueCommandID != 0 && appManager != null)
            {
                return appManager.ExecuteScalar(GetDefaultValueCommandID, new GingerContext());
            }
            // Empty text becomes null, so callers never see an empty default string.
            return string.IsNullOrEmpty(DefaultValue) ? null : DefaultValue;
        }
    }
}
