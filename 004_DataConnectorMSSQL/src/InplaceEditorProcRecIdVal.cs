/*
 * Runs a configured SQL command with a record id and a record value that it reads from a caller's
 * context. SetAppManager stores the manager, takes the editor configuration and resolves the
 * command. Execute then copies the two values into a private context under fixed parameter names
 * and hands that context to the command's SQL data connector. CommandID must be set before
 * SetAppManager, because the command lookup happens there.
 */
using System;

namespace DataConnectorMSSQL
{
    /// <summary>This class is an Inplace Editor that executes a configured command of a SQL data connector with two parameters: the record id and the record value.
    /// Both values are read from the execution context, using the key field name and the value field name of the editor configuration.
    /// </summary>
    public class InplaceEditorProcRecIdVal : GingerCore.IInplaceEditor
    {
        GingerCore.Config.ConfigInEdit _config;
        GingerCore.Config.ConfigCommand _executeCommand;

        /// <summary>
        /// Reused on every Execute call and cleared first, so values from an earlier run are not
        /// kept.
        /// </summary>
        GingerCore.GingerContext _executeContext = new GingerCore.GingerContext();
        GingerCore.GingerAppManager _appManager;
        /// <summary>
        /// Returns true only when the CommandID command exists and its data connector is a
        /// SQLDataConnector.
        /// </summary>
        bool CheckCommand()
        {
            _executeCommand = _appManager.ConfigManager.Commands.Find(CommandID);
            if(_executeCommand == null)
            {
                return false; 
            }
            if(!(_appManager.GetDataConnector(_executeCommand.DataConnectorID) is DataConnectorMSSQL.SQLDataConnector))
            {
                // The command is cleared so that CommandConfig does not expose a command from a
                // connector of another type.
                _executeCommand = null;
                return false;
            }

            return true;
        }

        public int CommandID { get; set; }


        public int ConfigID { get { return _config.ID; } }
        public GingerCore.GingerAppManager AppManager { get { return _appManager; } }
        public GingerCore.Config.ConfigCommand CommandConfig { get { return _executeCommand; } }

        public void Dispose()
        {
            Release();
        }
        public bool Execute(GingerCore.GingerContext context)
        {
            // Both parameters are required; the first one missing reports a configuration error
            // naming the field and stops before any command runs.
            _executeContext.Clear();

            if (context.Contains(_config.KeyFieldName))
            {
                _executeContext.Add(SQLUtils.PARAM_NAME_REC_ID, context[_config.KeyFieldName]);
            }
            else
            {
                _appManager.SendConfigurationError("No " + _config.KeyFieldName + " was found in context");
                return false;
            }

            if (context.Contains(_config.ValueFieldName))
            {
                _executeContext.Add(SQLUtils.PARAM_NAME_REC_VAL, context[_config.ValueFieldName]);
            }
            else
            {
                _appManager.SendConfigurationError("No " + _config.ValueFieldName + " was found in context");
                return false;
            }

            // The cast is expected to hold because CheckCommand already checked the connector
            // type.
            return (_appManager.GetDataConnector(CommandConfig.DataConnectorID) as SQLDataConnector).ExecuteCommandPreparedContext(_executeCommand, _executeContext);
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }
        /// <summary>
        /// Execute and SetAppManager's later steps need the manager, so after Release a new
        /// SetAppManager call is needed.
        /// </summary>
        public void Release()
        {
            _appManager = null;
        }

        public bool SetAppManager(GingerCore.GingerAppManager value,GingerCore.Config.ConfigItem config)
        {
            _appManager = value;

            if (_appManager == null)
            {
                return false;
            }
            //send a configuration error when the configuration object is not of the expected type.
            try
            {
                // A configuration of another type throws here, and the catch reports it instead of
                // letting the exception escape.
                _config = (GingerCore.Config.ConfigInEdit)config;
            }
            catch
            {
                _appManager.SendConfigurationError(this, config);
                return false;
            }

            if(!CheckCommand())
            {
                return false;
            }

            return true;
        }
    }
}
