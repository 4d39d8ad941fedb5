/*
 * Writes a SQLite table-creation script for a configured data connector to a file the user picks.
 * InitInstanceProperties resolves DataConnectorID to a DataConnectorLite and fails when it is not
 * one. Execute takes the connector's generated script and appends the free text in RequiedSQL and
 * the text of the command RequiedSQLCommandID, each after a CRLF. It writes the result only once a
 * save path is chosen.
 */
using System.Linq;
using System.Text;
using GingerCore;
using GingerCore.Config;

namespace DataConnectorFile
{
    [ConfigDisplayName("Генератор скрипта SQLite")]
    [ConfigDescription("Создает текстовый файл со скриптом таблиц текущей базы данных")]
    public class GeneratorCreateScriptComponent : GingerComponentBase, IGingerExecutableComponent
    {
        [Configurable(typeof(ConfigDataConnector))]
        [SelectType(typeof(DataConnectorLite))]
        public int DataConnectorID
        {
            get;
            set;
        }

        [Configurable]
        [PropertyDescription("Текст дописываемый в конец скрипта")]
        public string RequiedSQL
        {
            get;
            set;
        }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.GetValue)]
        [PropertyDescription("Команда типа 'text' с текстом дописываемым в конец скрипта")]
        public int RequiedSQLCommandID
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by InitInstanceProperties; Execute dereferences it without a null check, so it
        /// depends on that call having succeeded.
        /// </summary>
        DataConnectorLite _connector;

        public GingerContext ExecuteContext => _execContext;
        GingerContext _execContext = new GingerContext();

        public bool ExecuteResult
        {
            get;
            private set;
        }

        public void Execute()
        {
            ExecuteResult = false;

            StringBuilder sb = new StringBuilder();
            sb.Append(_connector.GenerateCreateScript());

            if(!string.IsNullOrEmpty(RequiedSQL))
            {
                sb.Append("\r\n");
                sb.Append(RequiedSQL);
            }

            // Zero or a negative ID means no command, and an ID with no matching command is
            // skipped without failing.
            if (RequiedSQLCommandID > 0 && AppManager.ConfigManager.Commands.Exists(RequiedSQLCommandID))
            {
                sb.Append("\r\n");
                sb.Append(AppManager.ConfigManager.Commands.Find(RequiedSQLCommandID).CommandText);
            }

            string outFileName;
            // The script is built even if the save dialog is cancelled; only a written file counts
            // as success.
            if (AppManager.SelectFileNameToSave("SQL|*.sql|Text|*.txt|All files|*.*", out outFileName, ".sql", null))
            {
                System.IO.File.WriteAllText(outFileName, sb.ToString());
                ExecuteResult = true;
            }
        }

        protected override bool InitInstanceProperties()
        {
            // The 'as' cast turns a connector of another type into null, so such a connector is
            // rejected the same way as a missing ID.
            _connector = AppManager.GetDataConnector(DataConnectorID) as DataConnectorLite;
            if (_connector == null)
                return false;

            return true;
        }
    }
}
