/*
 * Extends the document with register and unregister commands, and reads the registered state from
 * the header field RegisteredFieldName. The base class calls the virtual IsReadOnly in Save and
 * when it resets field editability. As a result a registered document stops saving edits, and its
 * fields turn non-editable after each load. AllowDelete also turns false. Register and Unregister
 * run their command with the header values and reload on success, so the new state shows from the
 * reread row.
 */
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A document that is registered (posted) and unregistered by configured commands. The header
    /// field RegisteredFieldName tells whether it is registered; a registered document is
    /// read-only and cannot be deleted.
    /// </summary>
    [ConfigDisplayName("Документ с проводкой")]
    [ConfigDescription("Документ, который проводится и снимается с проводки командами")]
    public class DocumentControllerWithAccess : DocumentController, IRegisterable
    {
        private const string DEFAULT_REGISTER_CAPTION = "Провести";
        private const string DEFAULT_UNREGISTER_CAPTION = "Снять с проводки";

        [Configurable(typeof(ConfigCommand))]
        [ConfigImportant]
        [PropertyDisplayName("Команда проводки")]
        public int CommandRegisterID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigOptional]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Команда снятия с проводки")]
        public int CommandUnregisterID { get; set; }

        [Configurable]
        [ConfigImportant]
        [PropertyDisplayName("Поле проводки")]
        [PropertyDescription("Поле заголовка, истинное у проведенного документа")]
        public string RegisteredFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Надпись проводки")]
        [PropertyDefaultValue(DEFAULT_REGISTER_CAPTION)]
        public string RegisterCaptionText { get; set; }

        [Configurable]
        [PropertyDisplayName("Надпись снятия с проводки")]
        [PropertyDefaultValue(DEFAULT_UNREGISTER_CAPTION)]
        public string UnregisterCaptionText { get; set; }

        /// <summary>
        /// True when the document is opened again after registering, to show it read-only;
        /// otherwise it is closed.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Открыть после проводки")]
        public bool ReOpenDocument { get; set; }

        public override bool AllowDelete
        {
            // A registered document cannot be deleted even when the configuration and the delete
            // command allow it.
            get { return base.AllowDelete && !IsRegistered(); }
        }

        /// <summary>
        /// A command counts only with a positive ID, a manager present and the manager reporting it
        /// available.
        /// </summary>
        private bool CommandAvailable(int commandID)
        {
            return commandID > 0 && AppManager != null && AppManager.CheckCommandAvailable(commandID);
        }

        private bool ExecuteRegisterCommand(int commandID)
        {
            // On failure the header is not reread, so the values shown stay as they were.
            if (!AppManager.ExecuteCommand(commandID, ValuesController.GetContext()))
            {
                return false;
            }
            // The reread brings the new registered value, and LoadData then resets editability
            // through the overridden IsReadOnly.
            LoadData();
            return true;
        }

        public override bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            if (!base.SetAppManager(value, config))
            {
                return false;
            }
            // Registration state depends on this field, so a blank name fails configuration after
            // the base checks pass.
            if (string.IsNullOrWhiteSpace(RegisteredFieldName))
            {
                AppManager.SendConfigurationError("Не задано поле проводки документа " + GetDisplayName());
                return false;
            }
            return true;
        }

        public bool IsRegistered()
        {
            // A document with no loaded values, or whose header lacks the field, counts as not
            // registered.
            if (ValuesController == null || !ValuesController.Contains(RegisteredFieldName))
            {
                return false;
            }
            // The value is read as a bool, with false as the fallback.
            return ValueUtils.ValueAsBool(ValuesController.GetValue(RegisteredFieldName), false);
        }

        public override bool IsReadOnly()
        {
            return IsRegistered() || base.IsReadOnly();
        }

        public bool CanRegister()
        {
            // Only an unregistered document can be registered, and the register command must be
            // available.
            return !IsRegistered() && CommandAvailable(CommandRegisterID);
        }

        public bool CanUnregister()
        {
            // Unregistering needs a registered document and an unregister command, which is
            // optional and 0 when not set.
            return IsRegistered() && CommandAvailable(CommandUnregisterID);
        }

        public bool Register()
        {
            if (!CanRegister())
            {
                AppManager.SendMessage("Документ не может быть проведен", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            return ExecuteRegisterCommand(CommandRegisterID);
        }

        public bool Unregister()
        {
            if (!CanUnregister())
            {
                AppManager.SendMessage("Документ не может быть снят с проводки", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            return ExecuteRegisterCommand(CommandUnregisterID);
        }

        public string RegisterCaption()
        {
            // A blank caption falls back to the default, so clearing the setting restores
            // "Провести".
            return string.IsNullOrWhiteSpace(RegisterCaptionText) ? DEFAULT_REGISTER_CAPTION : RegisterCaptionText;
        }

        public string UnregisterCaption()
        {
            // A blank caption falls back to "Снять с проводки" in the same way.
            return string.IsNullOrWhiteSpace(UnregisterCaptionText) ? DEFAULT_UNREGISTER_CAPTION : UnregisterCaptionText;
        }
    }
}
