/*
 * Binds a rich text editor to a single field of the document's values, chosen by the configured
 * FieldName. SetAppManager stores the manager and config and applies the configured properties.
 * SetDocument looks the field up, then shows its value as a string and copies its Editable flag
 * into the editor. No commands are run here, so all data comes from the document's value
 * controller.
 */
using GingerCore;
using DataServices;
using GingerCore.Config;

namespace WeldaRel
{
    public class LongTextValueEditComponent : LongTextEditor, IGingerDocumentVisualComponent
    {
        ConfigGingerComponent _config = null;

        public int ConfigID
        {
            get
            {
                return _config.ID;
            }
        }


        public GingerAppManager AppManager { get; private set; }

        [Configurable]
        public string FieldName { get; set; }

        public string GetDescription()
        {
            return _config.Description;
        }

        /// <summary>
        /// Once a field is bound, its caption is used in place of the configured display name.
        /// </summary>
        public string GetDisplayName()
        {
            if (_valueController == null)
            {
                return _config.DisplayName;
            }
            return _valueController.Field.Caption;
        }

        public void Release()
        {
            if (AppManager != null)
            {
                AppManager = null;
            }
        }

        /// <summary>
        /// The manager is assigned before the null check, so passing null clears any previous
        /// manager and returns false.
        /// </summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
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
            return true;
        }

        public IGingerDocument Document { get; private set; }
        ValueController _valueController;

        /// <summary>
        /// A null controller leaves the text box and editability unchanged.
        /// </summary>
        private void SetValueController(ValueController val)
        {
            _valueController = val;
            if (_valueController == null)
            {
                return;
            }
            richTextBox1.Text = _valueController.ValueAsString();
            Editable = _valueController.Field.Editable;
        }

        /// <summary>
        /// A null document, or a FieldName that is missing from its values, keeps the previous
        /// value controller and text.
        /// </summary>
        public void SetDocument(IGingerDocument value)
        {
            Document = value;
            if (Document == null)
            {
                return;
            }
            if (Document.ValuesController.Contains(FieldName))
            {
                SetValueController(Document.ValuesController[FieldName]);
            }
        }

    }




}
