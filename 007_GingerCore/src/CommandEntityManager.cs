/*
 * Backs a cached entity with configured commands. InitStore requires a usable select command, and
 * ReadStore runs that command with an empty context to load every record. The append, update and
 * delete overrides each look up their command by ID and run it with the record's values. A command
 * that is unset or can't be found reports a configuration error naming the entity, and the
 * operation returns false.
 */
using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An entity cached in memory whose store is reached through commands: a select of all
    /// records, and the insert, update and delete commands the changes need.
    /// </summary>
    [ConfigHidden]
    public class CommandEntityManager<T> : DataEntityManager<T> where T : class, new()
    {
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Select)]
        [PropertyDisplayName("Команда выборки")]
        public int SelectCommandID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Insert)]
        [ConfigOptional]
        [PropertyDisplayName("Команда добавления")]
        public int InsertCommandID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Update)]
        [ConfigOptional]
        [PropertyDisplayName("Команда изменения")]
        public int UpdateCommandID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.Delete)]
        [ConfigOptional]
        [PropertyDisplayName("Команда удаления")]
        public int DeleteCommandID { get; set; }

        protected override bool InitStore()
        {
            // Initialisation fails, after reporting an error, only when the select command can't
            // be used; the insert, update and delete commands are optional and are checked only
            // when used.
            if (!AppManager.CheckCommandAvailable(SelectCommandID))
            {
                AppManager.SendConfigurationError("Не задана команда выборки значений", GetDisplayName());
                return false;
            }
            return true;
        }

        protected override DataTable ReadStore()
        {
            return AppManager.ExecuteSelectCommand(SelectCommandID, new GingerContext());
        }

        protected override bool StoreAppend(GingerContext values, out object key)
        {
            // key stays null when the insert command is missing, because the && short-circuits
            // before the insert runs; otherwise the insert call sets it.
            key = null;
            ConfigCommand command;
            return TryGetCommand(InsertCommandID, "добавления", out command)
                && AppManager.ExecuteInsertCommandReturnID(command, values, out key);
        }

        protected override bool StoreUpdate(GingerContext values)
        {
            ConfigCommand command;
            return TryGetCommand(UpdateCommandID, "изменения", out command) && AppManager.ExecuteCommand(command, values);
        }

        protected override bool StoreDelete(GingerContext values)
        {
            ConfigCommand command;
            return TryGetCommand(DeleteCommandID, "удаления", out command) && AppManager.ExecuteCommand(command, values);
        }

        private bool TryGetCommand(int commandID, string kind, out ConfigCommand command)
        {
            // An ID of zero or less counts as unset and skips the lookup; an ID that Find can't
            // match also leaves command null and gives the same error.
            command = commandID > 0 ? AppManager.ConfigManager.Commands.Find(commandID) : null;
            if (command == null)
            {
                AppManager.SendConfigurationError("Не задана команда " + kind + " значений", GetDisplayName());
                return false;
            }
            return true;
        }
    }
}
