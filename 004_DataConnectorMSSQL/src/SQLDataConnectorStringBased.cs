/*
 * SQL connector variant that takes its connection string verbatim from the configurable
 * FullConnectionString property, both when asked for it and when initializing the inherited
 * _connectString field.
 */
using GingerCore.Config;

namespace DataConnectorMSSQL
{
    [ConfigDescription("Строка соединения задается полностью. Остальные параметры игнорируются. Для Linux")]
    // ReSharper disable once InconsistentNaming
    public class SQLDataConnectorStringBased : SQLDataConnector
    {
        // Полная строка соединения
        [ConfigurableAttribute]
        public string FullConnectionString { get; set; }

        protected internal override string GetConnectionString()
        {
            return FullConnectionString;
        }

        public override void InitConnectionString()
        {
            // The value is stored as given, with no parsing or check, so a null or empty setting
            // is passed on unchanged.
            _connectString = FullConnectionString;
        }
    }
}
