/*
 * Drives one document's header row. SetAppManager applies the configuration, checks the key field
 * and the select command, and resolves the four commands. Open or CreateNew fixes the key and
 * builds the select context. LoadData then reads the row into a ValueControllerSet, whose fields
 * are built on the first successful read. Each edited value raises ControllerValueChanged, which
 * calls Save; Save runs the update command with the header values and rereads the row, while the
 * _loading flag keeps that reread from saving again. The loaded values also feed the child
 * controllers, the delete command and the title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// The document the program opens for a ConfigDocument. The header is one row read by the
    /// select command with the key as parameter; its values are edited through a ValueControllerSet
    /// and each change is written at once by the update command. Child tabs come from the
    /// configured table controllers and presentations.
    /// </summary>
    [ConfigDisplayName("Документ")]
    [ConfigDescription("Документ: заголовок из команды выборки по ключу, дочерние таблицы и представления")]
    public class DocumentController : IGingerDocument, IDataSingleController
    {
        /// <summary>
        /// Matches "{Field}" or "{Field:format}"; for "{DocDate:dd.MM.yyyy}" group 1 is "DocDate"
        /// and group 2 is "dd.MM.yyyy", and group 2 fails when there is no colon.
        /// </summary>
        private static readonly Regex TITLE_TOKEN = new Regex(@"\{(\w+)(?::([^}]*))?\}");

        /// <summary>
        /// Set by SetAppManager only when the item given is a ConfigDocument, so every member that
        /// reads it copes with null.
        /// </summary>
        private ConfigDocument _config;
        /// <summary>
        /// Empty until Open replaces it with a context holding only the key field and the document
        /// number.
        /// </summary>
        private GingerContext _selectContext = new GingerContext();
        private ConfigCommandSet _commandsSet = new ConfigCommandSet();
        /// <summary>
        /// The number passed to Open, used as the key until a loaded header row supplies a non-null
        /// key value.
        /// </summary>
        private object _documentID;
        /// <summary>
        /// True only while LoadData copies a row into the values, so those assignments do not
        /// trigger Save.
        /// </summary>
        private bool _loading;

        [Configurable(typeof(ConfigCommand))]
        [ConfigImportant]
        [PropertyDisplayName("Команда чтения")]
        [PropertyDescription("Возвращает строку заголовка документа по ключу")]
        public int CommandSelectRowID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigOptional]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Команда создания")]
        [PropertyDescription("Создает документ и возвращает его ключ")]
        public int CommandInsertID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigOptional]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Команда записи")]
        [PropertyDescription("Записывает значения заголовка документа")]
        public int CommandUpdateID { get; set; }

        [Configurable(typeof(ConfigCommand))]
        [ConfigOptional]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Команда удаления")]
        public int CommandDeleteID { get; set; }

        [Configurable]
        [ConfigImportant]
        [PropertyDisplayName("Поле ключа")]
        [PropertyDescription("Поле заголовка с номером документа; под этим именем ключ передается командам")]
        public string KeyFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле даты")]
        [PropertyDescription("Поле заголовка с датой документа; если не задано, берется первое поле с датой")]
        public string DateFieldName { get; set; }

        [Configurable]
        [PropertyDisplayName("Заголовок")]
        [PropertyDescription("Формат заголовка с полями в скобках, например: Накладная № {Number} от {DocDate:dd.MM.yyyy}")]
        public string TitleFormat { get; set; }

        [Configurable(typeof(ConfigDataField))]
        [ConfigOptional]
        [PropertyDisplayName("Поля заголовка")]
        [PropertyDescription("Поля заголовка с подписями, форматом и выбором значения; прочие колонки команды чтения показываются как есть")]
        public string HeaderDataFields { get; set; }

        [Configurable(typeof(ConfigDataTableController))]
        [ConfigOptional]
        [PropertyDisplayName("Дочерние таблицы")]
        [PropertyDescription("Контроллеры таблиц, которые выбираются с контекстом заголовка документа")]
        public string ChildTableControllers { get; set; }

        [Configurable(typeof(ConfigDataPresentation))]
        [ConfigOptional]
        [PropertyDisplayName("Дочерние представления")]
        public string ChildPresentations { get; set; }

        public GingerAppManager AppManager { get; private set; }

        public ConfigDocument Configuration
        {
            get { return _config; }
        }

        public int ConfigID
        {
            get { return _config == null ? 0 : _config.ID; }
        }

        public int DocumentTypeID
        {
            get { return ConfigID; }
        }

        public object DocumentID
        {
            get { return GetDocumentID(); }
        }

        public object PrimaryKeyValue
        {
            get { return GetDocumentID(); }
        }

        public DateTime DocumentDate
        {
            get { return GetDocumentDate(); }
        }

        public DataFieldSet DataFields { get; private set; }

        public ValueControllerSet ValuesController { get; private set; }

        public ConfigCommandSet CommandsSet
        {
            get { return _commandsSet; }
        }

        public GingerContext SelectContext
        {
            get { return _selectContext; }
        }

        public virtual bool AllowDelete
        {
            get { return _config != null && _config.AllowDelete() && CommandAvailable(CommandDeleteID); }
        }

        public bool AllowUpdate
        {
            get { return CommandAvailable(CommandUpdateID); }
        }

        public event EventHandler<DataControllerEventArgs> DataSourceChanged;
        public event EventHandler DocumentContentChanged;

        /// <summary>
        /// A command counts only with a positive ID, a manager present and the manager reporting it
        /// available, so an unset ID of 0 is never available.
        /// </summary>
        private bool CommandAvailable(int commandID)
        {
            return commandID > 0 && AppManager != null && AppManager.CheckCommandAvailable(commandID);
        }

        /// <summary>
        /// Prefers the key read from the header row, because it is what the server returned, and
        /// falls back to the number given to Open when the values are not loaded or the key is null
        /// or DBNull.
        /// </summary>
        private object GetDocumentID()
        {
            if (ValuesController != null && !string.IsNullOrEmpty(KeyFieldName) && ValuesController.Contains(KeyFieldName))
            {
                object value = ValuesController.GetValue(KeyFieldName);
                if (!ValueUtils.IsNullOrDBNull(value))
                {
                    return value;
                }
            }
            return _documentID;
        }

        /// <summary>
        /// Picks the date in this order: the configured DateFieldName, then the first DateTime
        /// field in DataFields order, and DateTime.MinValue when neither exists. DateTime.MinValue
        /// also stands for no values loaded, and GetTitleString treats it as no date.
        /// </summary>
        private DateTime GetDocumentDate()
        {
            if (ValuesController == null)
            {
                return DateTime.MinValue;
            }
            if (!string.IsNullOrEmpty(DateFieldName))
            {
                return ValueUtils.ValueAsDateTime(ValuesController.GetValue(DateFieldName), DateTime.MinValue);
            }
            // DataFields is not null here, since CreateValuesController always builds it before
            // the ValuesController checked above.
            for (int i = 0; i < DataFields.Count; i++)
            {
                if (typeof(DateTime).Equals(DataFields[i].DataType))
                {
                    return ValueUtils.ValueAsDateTime(ValuesController.GetValue(DataFields[i].FieldName), DateTime.MinValue);
                }
            }
            return DateTime.MinValue;
        }

        private ConfigCommand FindCommand(int commandID)
        {
            // Optional command IDs default to 0, so they resolve to null in the command set rather
            // than to a lookup.
            if (commandID <= 0)
            {
                return null;
            }
            return AppManager.ConfigManager.Commands.Find(commandID);
        }

        private IEnumerable<int> ParseIDs(string serialized)
        {
            // A blank setting yields no IDs instead of reaching the parser.
            if (string.IsNullOrWhiteSpace(serialized))
            {
                return new int[0];
            }
            return ConfigIDCollection.ParseSerializeString(serialized);
        }

        /// <summary>
        /// Fields are editable only while the document can be written and is not read-only; the
        /// key never is.
        /// </summary>
        private void ResetFieldsEditable()
        {
            bool editable = AllowUpdate && !IsReadOnly();
            for (int i = 0; i < DataFields.Count; i++)
            {
                // The key is matched without regard to case, so with KeyFieldName "ID" a field
                // named "id" also stays read-only.
                bool fieldEditable = editable && !string.Equals(DataFields[i].FieldName, KeyFieldName, StringComparison.OrdinalIgnoreCase);
                DataFields[i].Editable = fieldEditable;
                DataFields[i].EditableInList = fieldEditable;
            }
        }

        /// <summary>
        /// Runs only on the first successful read: configured header fields are looked up by ID,
        /// IDs that resolve to nothing are skipped, and the field set is then built from the table
        /// together with them.
        /// </summary>
        private void CreateValuesController(DataTable table)
        {
            DataFields = new DataFieldSet(AppManager);
            List<ConfigDataField> configured = new List<ConfigDataField>();
            foreach (int id in ParseIDs(HeaderDataFields))
            {
                ConfigDataField field = AppManager.ConfigManager.DataFields.Find(id);
                if (field != null)
                {
                    configured.Add(field);
                }
            }
            DataUtils.RetrieveDataFieldSet(DataFields, table, configured, true);
            ValuesController = new ValueControllerSet(DataFields);
            // Every value change later calls Save through this handler until Release detaches it.
            ValuesController.ControllerValueChanged += ValuesController_ControllerValueChanged;
        }

        private void ValuesController_ControllerValueChanged(object sender, ValueControllerEventArgs e)
        {
            // Skipping here keeps Save, which itself reloads, from running again for each value
            // copied in by LoadData.
            if (_loading)
            {
                return;
            }
            Save();
        }

        private string FormatTitleToken(Match m)
        {
            string fieldName = m.Groups[1].Value;
            // An unknown field name leaves the whole token unchanged, so "{Foo}" stays "{Foo}" in
            // the title.
            if (!ValuesController.Contains(fieldName))
            {
                return m.Value;
            }
            object value = ValuesController.GetValue(fieldName);
            if (ValueUtils.IsNullOrDBNull(value))
            {
                return string.Empty;
            }
            // A format after the colon is used only for values that implement IFormattable; any
            // other value falls through to the field's display value.
            if (m.Groups[2].Success && value is IFormattable)
            {
                return ((IFormattable)value).ToString(m.Groups[2].Value, null);
            }
            DataField field = DataFields.Find(fieldName);
            if (field != null)
            {
                return field.GetDisplayValue(value);
            }
            return ValueUtils.ValueToString(value);
        }

        /// <summary>
        /// Called at the start of every LoadData, even when the read then fails.
        /// </summary>
        protected virtual void LoadDataBefore()
        {
        }

        /// <summary>
        /// Called only after a successful read, once the values and editability are set and before
        /// DataSourceChanged is raised.
        /// </summary>
        protected virtual void LoadDataAfter()
        {
        }

        protected void RaiseDocumentContentChanged()
        {
            DocumentContentChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseDataSourceChanged()
        {
            DataSourceChanged?.Invoke(this, new DataControllerEventArgs(this));
        }

        public string GetDisplayName()
        {
            return _config == null ? string.Empty : _config.DisplayName;
        }

        public string GetDescription()
        {
            return _config == null ? string.Empty : _config.Description;
        }

        public virtual bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }
            _config = config as ConfigDocument;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            // Copies the configured property values onto this object, so KeyFieldName and the
            // command IDs are known only after this line.
            _config.GetExtendedConfigProperties().Apply(this);

            if (string.IsNullOrWhiteSpace(KeyFieldName))
            {
                AppManager.SendConfigurationError("Не задано поле ключа документа " + GetDisplayName());
                return false;
            }
            // The select command is the one required command: without it the header can never be
            // read.
            if (!AppManager.CheckCommandAvailable(CommandSelectRowID))
            {
                AppManager.SendConfigurationError("Не задана команда чтения документа " + GetDisplayName());
                return false;
            }
            // Each slot gets null when its ID is 0, so optional commands that are not set stay
            // empty.
            _commandsSet.SelectRowCommand = FindCommand(CommandSelectRowID);
            _commandsSet.InsertCommand = FindCommand(CommandInsertID);
            _commandsSet.UpdateCommand = FindCommand(CommandUpdateID);
            _commandsSet.DeleteCommand = FindCommand(CommandDeleteID);
            return true;
        }

        public bool Open(object documentID)
        {
            // Both null and DBNull are refused, and the previous key and context are kept.
            if (ValueUtils.IsNullOrDBNull(documentID))
            {
                AppManager.SendMessage("Не задан номер документа", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            _documentID = documentID;
            // Replaces the previous context, so a LoadData that follows reads this document even
            // if it is not found.
            _selectContext = new GingerContext(KeyFieldName, documentID);
            return LoadData();
        }

        /// <summary>
        /// The insert command returns the key of the new document, which is then opened.
        /// </summary>
        public bool CreateNew(GingerContext context)
        {
            if (_config == null || !_config.AllowAdd() || !CommandAvailable(CommandInsertID))
            {
                AppManager.SendMessage("Создание документа не допускается", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            // With no context given, the insert command runs with an empty one; its scalar result
            // must be the new key.
            object newID = AppManager.ExecuteScalar(CommandInsertID, context ?? new GingerContext());
            if (ValueUtils.IsNullOrDBNull(newID))
            {
                AppManager.SendMessage("Не получен номер нового документа", GetDisplayName(), MessageLevel.Error);
                return false;
            }
            return Open(newID);
        }

        /// <summary>
        /// Reads the header again. The fields are built from the first result; the values of
        /// every later read replace the previous ones.
        /// </summary>
        public bool LoadData()
        {
            LoadDataBefore();
            // A null table returns false with no message from this method.
            DataTable table = AppManager.ExecuteSelectCommand(CommandSelectRowID, _selectContext);
            if (table == null)
            {
                return false;
            }
            if (table.Rows.Count == 0)
            {
                AppManager.SendMessage("Документ " + ValueUtils.ValueToString(_documentID) + " не найден", GetDisplayName(), MessageLevel.Warning);
                // A missing row leaves the previous values and fields untouched, so the document
                // still shows what was loaded before.
                DataUtils.EmptyDataTable(table);
                table.Dispose();
                return false;
            }
            _loading = true;
            try
            {
                if (ValuesController == null)
                {
                    CreateValuesController(table);
                }
                // Only the first row is used; the fields built on the first read decide which of
                // its columns become values.
                ValuesController.SetContextValues(new GingerContext(table.Rows[0]));
            }
            finally
            {
                // The finally block always clears the flag and releases the table, even when
                // setting the values throws, so later edits still save.
                _loading = false;
                DataUtils.EmptyDataTable(table);
                table.Dispose();
            }
            // Editability is recomputed on every load, because IsReadOnly may depend on the values
            // just read.
            ResetFieldsEditable();
            LoadDataAfter();
            RaiseDataSourceChanged();
            return true;
        }

        public void Reload()
        {
            LoadData();
        }

        /// <summary>
        /// Writes the header values with the update command and reads them back, so values the
        /// server computes show at once and a refused change is undone.
        /// </summary>
        public bool Save()
        {
            if (!AllowUpdate || IsReadOnly())
            {
                return false;
            }
            // The context is built from all current header values, the key included.
            bool result = AppManager.ExecuteCommand(CommandUpdateID, ValuesController.GetContext());
            // The row is reread whether or not the update succeeded; the returned result is still
            // that of the update.
            LoadData();
            return result;
        }

        public bool Delete()
        {
            if (!AllowDelete)
            {
                AppManager.SendMessage("Удаление документа не допускается", GetDisplayName(), MessageLevel.Warning);
                return false;
            }
            // Before any row is loaded, the command gets a context holding only the key and the
            // number given to Open.
            GingerContext context = ValuesController == null ? new GingerContext(KeyFieldName, _documentID) : ValuesController.GetContext();
            return AppManager.ExecuteCommand(CommandDeleteID, context);
        }

        /// <summary>
        /// A document without an update command cannot be changed.
        /// </summary>
        public virtual bool IsReadOnly()
        {
            return !AllowUpdate;
        }

        public string GetTitleString()
        {
            if (ValuesController == null)
            {
                return GetDisplayName();
            }
            if (!string.IsNullOrWhiteSpace(TitleFormat))
            {
                // Each token is replaced by FormatTitleToken; for "Invoice {Number}" with Number
                // 15, the title becomes "Invoice 15".
                return TITLE_TOKEN.Replace(TitleFormat, FormatTitleToken);
            }
            // Without a format the title is the display name, " № ", the key and, when a date is
            // found, " от " with it, for example "Накладная № 15 от 01.02.2024".
            string title = GetDisplayName() + " № " + ValueUtils.ValueToString(DocumentID);
            DateTime date = DocumentDate;
            if (date != DateTime.MinValue)
            {
                title += " от " + date.ToString("dd.MM.yyyy");
            }
            return title;
        }

        /// <summary>
        /// Each call produces the child controllers anew, selected with the header's values.
        /// </summary>
        public IChildDataController[] GetChildDataControllers()
        {
            List<IChildDataController> result = new List<IChildDataController>();
            // Child tables need the header's values as their context, so none are produced before
            // the first load.
            if (ValuesController == null)
            {
                return result.ToArray();
            }
            foreach (int id in ParseIDs(ChildTableControllers))
            {
                // Each controller gets the current header values as its context, so it selects the
                // rows of this document.
                object controller = AppManager.GetDataController(id, ValuesController.GetContext());
                if (controller is IChildDataController)
                {
                    result.Add((IChildDataController)controller);
                }
                else if (controller != null)
                {
                    AppManager.SendConfigurationError("Контроллер " + id + " не может быть дочерней таблицей документа " + GetDisplayName());
                }
            }
            return result.ToArray();
        }

        public ConfigDataPresentation[] GetChildTablePresentations()
        {
            List<ConfigDataPresentation> result = new List<ConfigDataPresentation>();
            foreach (int id in ParseIDs(ChildPresentations))
            {
                // Presentation IDs that resolve to nothing are skipped.
                ConfigDataPresentation presentation = AppManager.ConfigManager.DataPresentations.Find(id);
                if (presentation != null)
                {
                    result.Add(presentation);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Detaching the handler first means value changes during or after the release no longer
        /// call Save.
        /// </summary>
        public virtual void Release()
        {
            if (ValuesController != null)
            {
                ValuesController.ControllerValueChanged -= ValuesController_ControllerValueChanged;
            }
            if (DataFields != null)
            {
                DataFields.Release();
            }
            ValuesController = null;
            DataFields = null;
            // After this, members that call AppManager, such as Open or Save, cannot be used
            // without a new SetAppManager.
            AppManager = null;
        }

        public void Dispose()
        {
            Release();
        }
    }
}
