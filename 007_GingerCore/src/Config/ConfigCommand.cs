/*
 * Describes one command of a data connector and gathers its related records through the
 * configuration manager. Its parameters are the CommandParameters entries whose CommandID equals
 * this ID, sorted by order and then by ID. Its output parameters are the ones among them whose
 * direction is Out or InOut. Its check commands come from an ID list string, resolved through the
 * manager's Commands. CreateParametersFromText adds parameters for @names used in the text.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GingerCore.Config
{
    /// <summary>
    /// A command of a data connector: its text (SQL, a procedure name, a table, a file), what it
    /// does, its parameters (rows of CommandParameters) and the check commands that must return
    /// zero before it runs.
    /// </summary>
    public class ConfigCommand : ConfigItem
    {
        [Configurable(typeof(ConfigDataConnector)), ConfigImportant]
        [PropertyDisplayName("Подключение")]
        public int DataConnectorID { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Метод")]
        [PropertyDescription("Что делает команда: выборка, вставка, изменение, удаление, выполнение, выборка строки, значение")]
        public CommandMethod Method { get; set; }

        [Configurable]
        [PropertyDisplayName("Синтаксис")]
        public CommandSyntaxType Syntax { get; set; }

        [Configurable]
        [PropertyDisplayName("Текст команды")]
        public string CommandText { get; set; }

        [Configurable(typeof(ConfigCommand)), ConfigOptional]
        [PropertyDisplayName("Проверки")]
        [PropertyDescription("Команды, каждая из которых должна вернуть 0, чтобы команда выполнилась")]
        public string CheckCommands { get; set; }

        public override string GetDevelopmentName()
        {
            // For DisplayName "Orders" and ID 12 this yields "Orders [12, X]", where X is what
            // EnumName returns for Method.
            return string.Format("{0} [{1}, {2}]", DisplayName, ID, ConfigValueConverter.EnumName(Method));
        }

        /// <summary>
        /// The parameters, in their order.
        /// </summary>
        public ConfigParameter[] GetConfigParameters()
        {
            List<ConfigParameter> result = new List<ConfigParameter>();
            // Without a manager there is nothing to search, so an empty array is returned.
            if (ConfigManager == null)
            {
                return result.ToArray();
            }
            foreach (ConfigParameter parameter in ConfigManager.CommandParameters)
            {
                if (parameter.CommandID == ID)
                {
                    result.Add(parameter);
                }
            }
            // Ties on ParameterOrder fall back to ID, so orders 1, 1, 2 with IDs 7, 3, 5 sort as
            // IDs 3, 7, 5.
            result.Sort((x, y) => x.ParameterOrder != y.ParameterOrder ? x.ParameterOrder.CompareTo(y.ParameterOrder) : x.ID.CompareTo(y.ID));
            return result.ToArray();
        }

        public ConfigParametersList GetConfigParametersList()
        {
            return new ConfigParametersList(GetConfigParameters());
        }

        public bool ParametersExists()
        {
            return GetConfigParameters().Length > 0;
        }

        public ConfigParameter[] GetOutputParameters()
        {
            List<ConfigParameter> result = new List<ConfigParameter>();
            foreach (ConfigParameter parameter in GetConfigParameters())
            {
                if (parameter.Direction == ParameterDirectionConfig.Out || parameter.Direction == ParameterDirectionConfig.InOut)
                {
                    result.Add(parameter);
                }
            }
            return result.ToArray();
        }

        public ConfigCommand[] GetCheckCommands()
        {
            List<ConfigCommand> result = new List<ConfigCommand>();
            if (ConfigManager == null)
            {
                return result.ToArray();
            }
            // CheckCommands holds IDs as a ConfigIDCollection serialize string; IDs that Find
            // can't resolve are dropped, so the result may be shorter than the list.
            foreach (int id in ConfigIDCollection.ParseSerializeString(CheckCommands))
            {
                ConfigCommand command = ConfigManager.Commands.Find(id);
                if (command != null)
                {
                    result.Add(command);
                }
            }
            return result.ToArray();
        }

        public bool CheckCommandsExists()
        {
            return GetCheckCommands().Length > 0;
        }

        /// <summary>
        /// Adds a parameter for each @name of the command text that has none yet.
        /// </summary>
        public void CreateParametersFromText()
        {
            // Nothing is added when there is no manager to create the parameters in, no text, or
            // the item can't be written.
            if (ConfigManager == null || string.IsNullOrEmpty(CommandText) || !CanWrite)
            {
                return;
            }
            List<string> existing = new List<string>();
            int order = 0;
            foreach (ConfigParameter parameter in GetConfigParameters())
            {
                // Existing names are compared without their @ or : prefix and without case, so a
                // parameter named ":ID" already covers "@id" in the text.
                existing.Add(parameter.ParameterName.TrimStart('@', ':').ToLowerInvariant());
                order = System.Math.Max(order, parameter.ParameterOrder);
            }
            // The lookbehind skips an @ preceded by another @ or a word character, so "@@ROWCOUNT"
            // and "a@b" add nothing; each name is added once however often it appears.
            foreach (Match match in Regex.Matches(CommandText, @"(?<![@\w])@(\w+)"))
            {
                string name = match.Groups[1].Value;
                if (existing.Contains(name.ToLowerInvariant()))
                {
                    continue;
                }
                existing.Add(name.ToLowerInvariant());
                GingerContext context = new GingerContext();
                context.Add("DisplayName", name);
                context.Add("CommandID", ID);
                context.Add("ParameterName", "@" + name);
                context.Add("ContextName", name);
                // New parameters are numbered after the highest existing order: with orders 1 and
                // 4, "@a @b" get 5 and 6.
                context.Add("ParameterOrder", ++order);
                ConfigManager.NewItem(typeof(ConfigParameter), context);
            }
        }
    }
}
