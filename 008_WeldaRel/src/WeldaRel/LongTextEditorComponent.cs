/*
 * Loads a long text through one configured scalar command and saves it through another command.
 * SetAppManager must succeed first: it keeps the manager and config and applies the configured
 * properties to this object. SetDocument then runs the get command with the document's context,
 * shows the result and allows editing only when a save command id greater than zero is configured.
 * Save sends the key field's value and the edited text to the save command.
 */
using System.Data;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using DataServices;

namespace WeldaRel
{
    [ConfigDescription("Дочерний компонент документа для редактирования длииного текста через команды")]
    public class LongTextEditorComponent : LongTextEditor, IGingerDocumentVisualComponent
    {
        /// <summary>
        /// Command id run with ExecuteScalar in SetDocument to fetch the text.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteScalar)]
        public int CommmandGetContent { get; set; }

        /// <summary>
        /// A value of zero or less leaves the editor read-only.
        /// </summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteCommand)]
        public int CommandSaveContent { get; set; }

        /// <summary>
        /// The key is read from the document's values and passed to the save command under the same
        /// name.
        /// </summary>
        [Configurable]
        public string KeyFieldName { get; set; }

        [Configurable]
        public string ContentFieldName { get; set; }

        public IGingerDocument Document { get; private set; }

        ConfigGingerComponent _config = null;

        /// <summary>
        /// Valid only after SetAppManager has accepted a ConfigGingerComponent.
        /// </summary>
        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }

        public GingerAppManager AppManager { get; private set; }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        /// <summary>
        /// Drops the references to the document and manager but leaves the shown text as it is.
        /// </summary>
        public void Release()
        {
            if (Document != null)
            {
                Document = null;
            }
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        /// <summary>
        /// A null manager returns false and changes nothing. A config of the wrong type is reported
        /// through the manager, which stays assigned, and the method then returns false.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            if (value == null)
            {
                return false;
            }
            AppManager = value;
            if (config is ConfigGingerComponent)
            {
                _config = (ConfigGingerComponent)config;
            }
            else
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            _config.GetExtendedConfigProperties().Apply(this);


            tsbSave.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            return true;
        }

        /// <summary>
        /// A null document clears the text and locks editing. A null or DBNull result from the
        /// command is shown as an empty string.
        /// </summary>
        public void SetDocument(IGingerDocument value)
        {
            Document = value;
            if (Document == null)
            {
                SetText(string.Empty);
                SetEditable(false);
                return;
            }
            object obj = AppManager.ExecuteScalar(CommmandGetContent, Document.ValuesController.GetContext());
            if (ValueUtils.IsNullOrDBNull(obj))
            {
                SetText(string.Empty);
            }
            else
            {
                SetText(obj.ToString());
            }
            SetEditable(CommandSaveContent > 0);

        }

        /// <summary>
        /// Works with the current Document, so it is only meaningful after SetDocument has been
        /// given one. A success message is sent only when ExecuteCommand returns true.
        /// </summary>
        protected override void Save()
        {
            GingerContext context = new GingerContext();
            context.Add(KeyFieldName, Document.ValuesController.GetValue(KeyFieldName));
            context.Add(ContentFieldName, GetText());
            if (AppManager.ExecuteCommand(CommandSaveContent, context))
            {
                AppManager.SendMessage("Данные записаны.", GetDisplayName(), MessageLevel.Information);
            }
        }
        

    }
}
