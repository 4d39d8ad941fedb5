/*
 * Lists documents as a table journal and opens, creates or deletes the document behind the current
 * row. SetAppManager applies the configuration and restores the user properties. It resolves a
 * fixed document type when no type column is configured, prepares a Begin/End context for
 * periodical journals, loads the data controller, and then sets the buttons, permissions and
 * icons. A row is mapped to a document by the type column or the fixed type, and by the ID column
 * or the table's first primary key column. The base class's add, edit and delete actions are
 * routed to these document operations.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using GingerGlobals;
using System;
using System.Data;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>Компонент для документа просмотра данных в табличном виде</summary>
    public class JournalTableControllerBrowserComponent : TableControllerBrowser, IVisualGingerComponent
    {
        /// <summary>Экземпляр конфигурации компонента</summary>
        private ConfigGingerComponent _config;

        /// <summary>Экземпляр конфигурации документа</summary>
        private ConfigDocument _documentConfig;


        /// <summary>Идентификатор в конфигурации</summary>
        public int ConfigID { get { return _config.ID; } }

        /// <summary>Менеджер приложения</summary>
        public GingerAppManager AppManager { get; private set; }


        /// <summary>Возвратить подробное описание компонента документа</summary>
        public string GetDescription() { return _config.Description; }

        /// <summary>Возвратить отображаемое имя компонента документа</summary>
        public string GetDisplayName() { return _config.DisplayName; }


        /// <summary>Идентификатор контроллера данных</summary>
        [Configurable(typeof(ConfigDataTableController))]
        public int TableControllerID { get; set; }

        /// <summary>Идентификатор типа документа</summary>
        [Configurable(typeof(ConfigDocument))]
        [ConfigDisposable(0)]
        public int DocumentTypeID { get; set; }

        /// <summary>Признак периодического журнала (выводить календарь)</summary>
        [Configurable]
        public bool Periodical { get; set; }

        /// <summary>Имя поля с идентификатором документа в наборе данных журнала</summary>
        [Configurable]
        public string DocumentIDFieldName { get; set; }

        /// <summary>Имя поля с названием типа документа в наборе данных журнала</summary>
        [Configurable]
        [ConfigDisposable("")]
        public string DocumentTypeFieldName { get; set; }

        /// <summary>Идентификатор быстрого компонента создания документа</summary>
        [Configurable(typeof(ConfigGingerComponent))]
        public int CreateDocumentComponentID { get; set; }

        /// <summary>Разрешено удаление</summary>
        [Configurable]
        [PropertyDisplayName("Активировать удаление")]
        [PropertyDescription("Активирует кнопку удаления если документ это позволяет")]
        public bool EnableDeleteDialog { get; set; }

        /// <summary>Период в днях за который выводятся документы</summary>
        [Configurable]
        [UserProperty(true)]
        [PropertyDisplayName("Период по умолчанию")]
        [PropertyDescription("Период в днях по умолчанию (для периодических журналов)")]
        [PropertyDefaultValue(30)]
        public int DefaultPeriod { get; set; }


        /// <summary>Событие инициализации компонента</summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // AppManager is assigned before the null check, so a null argument also clears the old
            // manager.
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }

            // Any other config type is reported as a configuration error and initialisation
            // returns false.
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
            // Runs after the extended configuration is applied, so what it sets is not overwritten
            // by that configuration.
            AppManager.Settings.RestoreGingerComponentUserProperties(this);

            // Загрузить тип документа
            if (string.IsNullOrEmpty(DocumentTypeFieldName))
            {
                // A fixed type is looked up only when there is no type column. With a type column
                // each row carries its own type, and _documentConfig stays null.
                _documentConfig = AppManager.ConfigManager.Documents.Find(DocumentTypeID);
                if (_documentConfig == null)
                {
                    AppManager.SendConfigurationError("Unkown document type " + DocumentTypeID.ToString());
                    return false;
                }
            }
            // Подготовить конекст
            GingerContext context = new GingerContext();
            // With DefaultPeriod = 30, Begin is the current time minus 30 days and End is the
            // current time plus one day.
            if (Periodical)
            {
                // Для периодических журналов 
                context.Add("Begin", DateTime.Now.AddDays(-1 * DefaultPeriod));
                context.Add("End", DateTime.Now.AddDays(1));
            }
            // Загрузить контроллер данных
            TableController = AppManager.GetDataController(TableControllerID, context) as IDataTableController;

            // Окно календаря для периодов
            if (TableController is PeriodicalTableControllerCommands)
            {
                // The period button is added only for a PeriodicalTableControllerCommands
                // controller and is placed first on the tool strip.
                ToolStripButton tsbPeriodSelect = new ToolStripButton("Период", Properties.Resources.calendar);
                tsbPeriodSelect.DisplayStyle = ToolStripItemDisplayStyle.Image;
                toolStrip1.Items.Insert(0, tsbPeriodSelect);
                tsbPeriodSelect.Click += BtnSelectPeriod_Click;
            }
            else if (Periodical)
            {
                // A mismatch is only reported; initialisation continues without the period button.
                AppManager.SendConfigurationError("Журнал указан как периодический, но контроллер данных таким не является!");
            }

            // Добавлять документы
            if (CreateDocumentComponentID == 0)
            {
                // When there is no create component and no document config, AllowAdd is left
                // unchanged.
                if (_documentConfig != null)
                {
                    AllowAdd = _documentConfig.AllowAdd();
                }
            }
            else
            {
                // The EnableDeleteDialog block below sets AllowDelete again in every case.
                AllowAdd = true;
                AllowDelete = false;
            }
            // Удалять документы
            if (EnableDeleteDialog)
            {
                // Deleting needs both the setting and a document config that allows it, so
                // journals with a type column never get delete.
                AllowDelete = _documentConfig != null && _documentConfig.AllowDelete();
            }
            else
            {
                AllowDelete = false;
            }

            // Остальные кнопки
            AllowEdit = true;
            // Editing is always on, because it only opens the selected document.
            AllowImport = false;

            // Событие двойного клика
            Grid.MouseDoubleClick += Grid_MouseDoubleClick;

            // Иконки для кнопок
            BtnAdd.Image = Properties.Resources.document_new;
            // The same resource text and image are used for the button tooltip and the matching
            // menu item.
            BtnAdd.ToolTipText = Properties.Resources.strNewDocument;
            SetMenuAddText(Properties.Resources.strNewDocument, BtnAdd.Image);

            BtnEdit.Image = Properties.Resources.document;
            BtnEdit.ToolTipText = Properties.Resources.strOpenDocument;
            SetMenuUpdateText(Properties.Resources.strOpenDocument, BtnEdit.Image);

            BtnDelete.Image = Properties.Resources.document_delete;
            BtnDelete.ToolTipText = Properties.Resources.strDeleteDocument;
            SetMenuDeleteText(Properties.Resources.strDeleteDocument, BtnDelete.Image);

            return true;
        }


        /// <summary>
        /// Lets the user change the journal period. In calendar mode the user picks a range of up
        /// to 365 days, starting from the controller's current Begin and End. Otherwise the user
        /// enters a number of days. After confirmation the period is set, the data reloaded and the
        /// grid view reset; a cancel changes nothing.
        /// </summary>
        private void BtnSelectPeriod_Click(object sender, EventArgs e)
        {
            PeriodicalTableControllerCommands controller = TableController as PeriodicalTableControllerCommands;
            if (controller == null)
            {
                return;
            }

            if (controller.UseCalendar)
            {
                // печать из календаря
                FormCalendar fc = new FormCalendar();
                fc.Calendar.MaxSelectionCount = 365;
                fc.Calendar.SelectionRange = new SelectionRange(controller.Begin, controller.End);

                if (fc.ShowDialog() == DialogResult.OK)
                {
                    controller.SetPeriod(fc.Calendar.SelectionStart, fc.Calendar.SelectionEnd);
                    controller.LoadData();
                    GridView.ResetView();
                }
            }
            else
            {
                int value;
                // The input starts from the controller's current period in days.
                if (InputUtils.EditInteger(controller.GetCurrentPeriod(), "Период", "Введите количество дней", out value))
                {
                    controller.SetPeriod(value);
                    controller.LoadData();
                    GridView.ResetView();
                }
            }
        }


        /// <summary>
        /// Only the current row is used. The type is the fixed DocumentTypeID or the row's type
        /// column read with ValueAsInteger and -1 as its fallback. The ID comes from
        /// DocumentIDFieldName or, when that is empty, from the table's first primary key column.
        /// </summary>
        private void OpenDocument()
        {
            // Сообщения об ошибке выводит главное приложение !!!!!!!!
            DataRow row = GetCurrentRow();
            if (row == null)
            {
                return;
            }

            int docType;
            if (string.IsNullOrEmpty(DocumentTypeFieldName))
            {
                docType = DocumentTypeID;
            }
            else
            {
                docType = row[DocumentTypeFieldName].ValueAsInteger(-1);
            }

            if (string.IsNullOrEmpty(DocumentIDFieldName))
            {
                AppManager.OpenDocument(docType, row[TableController.Table.PrimaryKey[0]]);
            }
            else
            {
                AppManager.OpenDocument(docType, row[DocumentIDFieldName]);
            }
        }


        /// <summary>
        /// Refuses more than one selected row with a message, and otherwise resolves the type and
        /// ID of the current row the same way as OpenDocument.
        /// </summary>
        private void DeleteDocument()
        {
            // Сообщения об ошибке выводит главное приложение !!!!!!!!
            if (Grid.SelectedRows.Count > 1)
            {
                AppManager.SendMessage("Нельзя удалить больше одного документа за один раз", GetDisplayName());
                return;
            }
            DataRow row = GetCurrentRow();
            if (row == null)
            {
                return;
            }

            int docType;
            if (string.IsNullOrEmpty(DocumentTypeFieldName))
            {
                docType = DocumentTypeID;
            }
            else
            {
                docType = row[DocumentTypeFieldName].ValueAsInteger(-1);
            }

            if (string.IsNullOrEmpty(DocumentIDFieldName))
            {
                AppManager.DeleteDocument(docType, row[TableController.Table.PrimaryKey[0]]);
            }
            else
            {
                AppManager.DeleteDocument(docType, row[DocumentIDFieldName]);
            }
        }


        private void Grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click on the grid opens the document, the same as the edit button.
            OpenDocument();
        }


        /// <summary>
        /// A positive CreateDocumentComponentID runs that component. The data is reloaded only if
        /// the component reports a result, but the view is refreshed either way. Otherwise a
        /// document of DocumentTypeID is created through a dialog.
        /// </summary>
        protected override void ExecuteAddDialog()
        {
            if (CreateDocumentComponentID > 0)
            {
                // Выполнить компонент
                IGingerExecutableComponent e = AppManager.CreateComponent(CreateDocumentComponentID) as IGingerExecutableComponent;
                if (e == null)
                {
                    AppManager.SendConfigurationError("Executable component requied");
                    return;
                }

                e.Execute();
                if (e.ExecuteResult)
                {
                    TableController.LoadData();
                }
                RefreshView();
            }
            else
            {
                // Without a fixed document config, as with a type column, the dialog path adds
                // nothing.
                if (_documentConfig == null)
                {
                    return;
                }
                // Создать новый документ из диалога
                IGingerDocument doc = AppManager.DocumentProduceWithDialog(DocumentTypeID, null);
                if (doc == null)
                {
                    return;
                }
                // Сразу-же перечитать контроллер чтоб вновь созданный документ появился в этом-же окне
                TableController.LoadData();
                RefreshView();
                // Сразу открыть окно с вновь созданным документом
                AppManager.ShowDocument(doc);
            }
        }


        protected override void ExecuteEditDialog()
        {
            // Edit opens the selected document instead of editing the row.
            OpenDocument();
        }


        protected override void ExecuteDeleteDialog()
        {
            // The data is reloaded and the view refreshed after every delete attempt, even when
            // DeleteDocument stopped early.
            DeleteDocument();
            TableController.LoadData();
            RefreshView();
        }
    }
}
