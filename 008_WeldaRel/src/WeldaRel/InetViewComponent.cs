/*
 * Shows in an embedded web browser the address stored in one field of the owning document, and
 * lets that address be edited. SetAppManager takes the component configuration, applies its
 * extended properties, clears the address label, and enables the edit button only when the edit
 * command is available. SetDocument stores the document, shows its page, and subscribes to content
 * changes, so every change re-runs UpdateView. UpdateView uses the label text as a record of the
 * page already shown, so it navigates only when the address differs. The edit button opens a value
 * dialog, runs the in-place edit command, and then reloads the document and the view.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using GingerCore.Settings;
using GingerGlobals;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>Дочерний компонент документа для чтения ссылок</summary>
    [ConfigDescription("Дочерний компонент документа для просмотра ссылок в интернете")]
    public partial class InetViewComponent : UserControl, IGingerDocumentVisualComponent
    {
        /// <summary>Экземпляр конфигурации компонента</summary>
        private ConfigGingerComponent _config;


        /// <summary>Конструктор</summary>
        public InetViewComponent()
        {
            InitializeComponent();
        }


        // Поле с адресом документа
        [Configurable]
        public string LinkField { get; set; }

        /// <summary>Документ владелец</summary>
        public IGingerDocument Document { get; private set; }


        /// <summary>Идентификатор в конфигурации</summary>
        public int ConfigID { get { return _config.ID; } }

        /// <summary>Менеджер приложения</summary>
        public GingerAppManager AppManager { get; private set; }


        /// <summary>Возвратить подробное описание компонента документа</summary>
        public string GetDescription() { return _config.Description; }

        /// <summary>Возвратить отображаемое имя компонента документа</summary>
        public string GetDisplayName() { return _config.DisplayName; }


        /// <summary>Освободить все связанные объекты</summary>
        public void Release()
        {
            // Clears both references; after that UpdateView returns at once because Document is
            // null.
            if (Document != null)
            {
                Document = null;
            }
            if (AppManager != null)
            {
                AppManager = null;
            }
        }
        /// <summary>Установить менеджер приложения</summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // A null manager is rejected before anything is assigned, so an earlier AppManager is
            // kept.
            if (value == null)
            {
                return false;
            }
            AppManager = value;

            // Any other config type is reported as a configuration error and ends initialisation
            // with false.
            if (config is ConfigGingerComponent)
            {
                _config = (ConfigGingerComponent)config;
            }
            else
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            // Получить свойства расширения
            _config.GetExtendedConfigProperties().Apply(this);

            // Очистить
            labelUrl.Text = string.Empty;

            // Разрешение на прямое редактирование
            tsbInEdit.Enabled = AppManager.CheckCommandAvailable(InEditCommandID, false);
            return true;
        }


        /// <summary>Поле с именем команды редактирования адреса ссылки</summary>
        [Configurable(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.ExecuteScalarOutput)]
        public int InEditCommandID { get; set; }


        /// <summary>Установить документ владелец</summary>
        public void SetDocument(IGingerDocument value)
        {
            // A null document is ignored, and any earlier document stays in place.
            if (value == null)
            {
                return;
            }

            // The page is shown first, and only then does the control subscribe to later content
            // changes.
            Document = value;
            UpdateView();
            Document.DocumentContentChanged += Document_DocumentContentChanged;
        }


        /// <summary>Перечитать содержимое</summary>
        private void UpdateView()
        {
            if (Document == null)
            {
                return;
            }

            string url;
            // The address is read from the document's values through the configured LinkField
            // name.
            object o = Document.ValuesController.GetValue(LinkField);
            // A null or DBNull value blanks the browser and the label, and url stays an empty
            // string.
            if (ValueUtils.IsNullOrDBNull(o))
            {
                url = string.Empty;
                // Очистить браузер
                webBrowser1.Navigate("about:blank");
                labelUrl.Text = string.Empty;
            }
            else
            {
                url = o.ToString();
                // If the label already shows the same text, the page is not loaded again. This
                // stops each content change from reloading an unchanged address.
                if (labelUrl.Text.Equals(url))
                {
                    return;
                }
                // Очистить браузер
                webBrowser1.Navigate("about:blank");
                labelUrl.Text = url;
            }

            // Перейти по ссылке
            webBrowser1.Navigate(url);
        }

        /// <summary>Содержимое документа изменилось</summary>
        private void Document_DocumentContentChanged(object sender, EventArgs e)
        {
            UpdateView();
        }


        /// <summary>Редактирование ссылки</summary>
        private void tsbInEdit_Click(object sender, EventArgs e)
        {
            // The dialog works on the object returned by Clone, with Editable forced to true, and
            // its starting value is the current link value.
            DataField field = Document.DataFields.Find(LinkField).Clone();
            field.Editable = true;
            ValueController vc = new ValueController(field);
            vc.Value = Document.ValuesController.GetValue(LinkField);
            // Two steps must both succeed: the user confirms the dialog, and the in-place edit
            // command accepts the document ID and the new value. Only then are the document data
            // and the view reloaded.
            if (AppManager.ExecuteValueControllerDialog(vc))
            {
                if (AppManager.ExecuteInplaceEdit(InEditCommandID, Document.DocumentID, vc.Value))
                {
                    Document.LoadData();
                    UpdateView();
                }
            }
        }
    }
}
