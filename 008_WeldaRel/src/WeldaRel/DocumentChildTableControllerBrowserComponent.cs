using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;
using DataServices;

namespace WeldaRel
{
	/// <summary>
	/// Shows the child rows of the current document. The rows are loaded with DocumentParameterName
	/// bound to the document's DocumentID.
	/// </summary>
	[ConfigDescriptionAttribute("Дочерняя таблица документа с данными из запроса к источнику")]
	public class DocumentChildTableControllerBrowserComponent : TableControllerBrowser, IGingerDocumentVisualComponent, IReferenceItemAcceptor, ITestable
		// Компонент для отображения табличного контроллера в окне BrowserWindow, получающий запросом у источника записи, отнесенные к документу
	{
		// Свойства
		[ConfigurableAttribute()][ConfigImportantAttribute()][ConfigDescriptionAttribute("Название параметра (без @) в процедуре получения строк контроллера. Ему будет присвоено значение DocumentID")]
		public string DocumentParameterName { get; set; }
		[ConfigurableAttribute(typeof(ConfigDataTableController))][ConfigImportantAttribute()][ConfigDescriptionAttribute("Конфигурация табличного контроллера с записами")]
		public int ConfigDataTableControllerID { get; set; }
		[ConfigurableAttribute(typeof(ConfigReferenceBook))][ConfigDisposableAttribute(0)][ConfigDescriptionAttribute("Справочник для подстановки значений при добавлении записи")]
		public int AcceptableReferenceID { get; set; }
		[ConfigurableAttribute(typeof(ConfigEntityInfo))][ConfigDisposableAttribute(0)][ConfigDescriptionAttribute("Обобщенная сущность со ссылками на справочники для подстановки значений при добавлении записи")]
		public int AcceptableEntityID { get; set; }
		[ConfigurableAttribute()][ConfigDescriptionAttribute("Автоматически перезагружать при изменении содержимого документа")]
		public bool ReloadOnDocumentContentChanged{ get; set; }
		
		// Поля-ссылки
		public IGingerDocument Document { get; private set; } // Документ
		private ConfigGingerComponent _config; // Вид компонента
		
		// Вычисляемые свойства
		public int ConfigID { get { return _config.ID; } } // Исполняемый вид компонента
		public GingerAppManager AppManager { get; private set; } // Основной менеджер приложения

		// Поля
		bool _documentContentChangedMapped=false; // Были ли созданы отображения соответствующих событий к источникам сигналов

		// Методы интерфейса IGingerDocumentVisualComponent
		public virtual void SetDocument(IGingerDocument value) // Задать документ
		{
			// Обработка полей-ссылок
			Document = value;
			if (Document==null)
			{
				return;
			}

			// The controller is built for this one document, so each call to SetDocument loads new
			// rows. The result of the as cast is used without a null check.
			IDataTableController controller = AppManager.GetDataController(ConfigDataTableControllerID, 
				new GingerContext(DocumentParameterName, Document.DocumentID), null, true) as IDataTableController;
			// Проверка прав доступа
			if (Document.IsReadOnly())
			{
				controller.SetReadOnly();
			}
			// Обработка полей-ссылок
			TableController = controller;
			// Установка видимости кнопки "привязать"
			if (AcceptableEntityID > 0 || AcceptableReferenceID > 0)
			{
				// The suggest button is shown only when a reference book or entity is configured
				// and the controller allows adding rows.
				if (TableController.AllowAdd)
				{
					tsbSuggest.Visible = true;
				}
			}

			// Создание отображений
			Document.DocumentContentChanged += Document_DocumentContentChanged;
			_documentContentChangedMapped = true;
		}
		
		// Методы
		private void Document_DocumentContentChanged(object sender, EventArgs e)
			// Обработка события: изменение содержимого документа
		{
			if(ReloadOnDocumentContentChanged)
			{
				ExecuteRefresh();
			}
		}

		// Методы интерфейса IGingerComponent
		public string GetDescription() // Получить развернутое описание компонента
		{
			return _config.Description;
		}
		public string GetDisplayName() // Получить отображаемое имя компонента
		{
			return _config.DisplayName;
		}
		public bool SetAppManager(GingerAppManager value, ConfigItem config) // Задать основной менеджер
		{
			// Обработка полей-ссылок
			AppManager = value;
			if (AppManager==null)
			{
				return false;
			}
			// Обработка настроек
			if (config is ConfigGingerComponent)
			{
				_config = (ConfigGingerComponent)config;
			}
			else
			{
				AppManager.SendConfigurationError(this,config);
				return false;
			}
			// Расширенные параметры
			_config.GetExtendedConfigProperties().Apply(this);
			// Проверка настроек
			if(string.IsNullOrEmpty(DocumentParameterName))
			{
				AppManager.SendConfigurationError("Не задано имя параметра для выборки дочерних строк в"+GetDisplayName());
				return false;
			}
			// Создание отображений
			if(AcceptableEntityID>0 || AcceptableReferenceID>0)
			{
				// The click handler is wired here, once per SetAppManager call, while visibility
				// is decided later in SetDocument.
				tsbSuggest.Click += TsbSuggest_Click;
			}
			// Все хорошо
			return true;
		}

		private void TsbSuggest_Click(object sender, EventArgs e)
		{
			// A configured reference book takes priority over the entity.
			if(AcceptableReferenceID>0)
			{
				AppManager.ShowSuggestReference(AcceptableReferenceID);
			}
			else
			{
				AppManager.ShowSuggestEntities(AcceptableEntityID);
			}
		}
		
		// Методы TableControllerBrowser
		protected override void ExecuteAddDialog()
			// Операция "Добавить"
		{
			// Выполнение добавления записи
			DataRow row=TableController.ExecuteDialogAdd(new GingerContext(DocumentParameterName, Document.DocumentID));
			if (row==null)
			{
				return;
			}
			// Обновление представления
			GridView.ResetView();
			// A negative index means the new row is not in the current view, for example because
			// of a filter, so the cursor is not moved.
			int rowIndex = DataUtils.GetRowIndex(GetDataView(), row);
			if (rowIndex < 0)
			{
				return;
			}
			Grid.GoTo(rowIndex);
		}
		
		// Методы интерфейса IReferenceItemAcceptor
		private void ExecuteAddDialog(IReferenceItem item) // Программно выполнить добавление записи со значениями по умолчанию для создания ссылки на переданный элемент справочника
		{
			// Формирование контекста
			GingerContext context=new GingerContext(item.GetKeyPropertyName(), item.KeyValue);
			context.Add(DocumentParameterName, Document.DocumentID);
			// Выполнение добавления записи
			DataRow row = TableController.ExecuteDialogAdd(context);
			if (row == null)
			{
				return;
			}
			// Обновление представления
			GridView.ResetView();
			int rowIndex = DataUtils.GetRowIndex(GetDataView(), row);
			if (rowIndex < 0)
			{
				return;
			}
			Grid.GoTo(rowIndex);
		}
		private bool IsValidReferenceItem(IReferenceItem item) // Проверить данные на приемлемость для создания ссылки
		{
			if (item.ReferenceBook == null)
			{
				return false;
			}
			// A direct reference-book match is tried first.
			if (AcceptableReferenceID>0 && item.ReferenceBook.ConfigID==AcceptableReferenceID)
			{
				return true;
			}
			// Otherwise the item's book must belong to the configured entity. Find is dereferenced
			// without a null check.
			if (AcceptableEntityID>0 && TableController.AppManager.ConfigManager.ReferenceBooks.Find(item.ReferenceBook.ConfigID).EntityInfoID == AcceptableEntityID)
			{
				return true;
			}
			
			return false;
		}
		
		// Методы TableControllerBrowser
		protected override GingerContext GetImportContext(DataRow row)
		{
			GingerContext valuesContext = base.GetImportContext(row);
			valuesContext.Add(DocumentParameterName, Document.DocumentID);
			return valuesContext;
		}
		protected override GingerContext GetInsertValuesContext(GingerContext valuesContext)
		{
			GingerContext childValuesContext = new GingerContext();
			// Passes true to Join and then adds the document ID to every inserted row.
			childValuesContext.Join(valuesContext, true);
			childValuesContext.Add(DocumentParameterName, Document.DocumentID);
			return childValuesContext;
		}
		public override void Release() // Освободить ссылки на используемые объекты
		{
			// Удаление отображений
			if(Document!=null)
			{
				if(_documentContentChangedMapped)
				{
					Document.DocumentContentChanged -= Document_DocumentContentChanged;
				}
			}
			// Сохранение характеристик
			SaveSettings();
			// Освобождение занятых ресурсов
			if (TableController != null)
			{
				// Clears the loaded rows before FreeLinks drops the references.
				DataUtils.EmptyDataTable(TableController.Table);
			}
			// Базовые действия
			FreeLinks();
		}

		// Методы интерфейса IReferenceItemAcceptor
		public bool SetReferenceItem(IReferenceItem item) // Задать ссылку на элемент справочника
		{
			// A null item is rejected. An item from a book that is not accepted also returns
			// false, and neither case opens the add dialog.
			if (item == null)
			{
				return false;
			}
			if (IsValidReferenceItem(item)) // Проверка приемлемости справочника
			{
				ExecuteAddDialog(item);
				return true;
			}
			return false;
		}

		// Методы интерфейса ITestable
		public ConfigTestingResult[] TestConfig(GingerAppManager appManager, ConfigItem config) // Проверить настройки
		{
			List<ConfigTestingResult> results = new List<ConfigTestingResult>();
			// Производится ли компонент
			bool success = false;
			// Only document configs are searched, and the search stops at the first document whose
			// child components include this config.
			foreach (ConfigDocument doc in appManager.ConfigManager.Documents)
			{
				List<ConfigGingerComponent> configCs = new List<ConfigGingerComponent>();
				configCs.AddRange(doc.GetChildComponentsConfig());
				if (configCs.Contains(config))
				{
					success = true;
					break;
				}
			}
			// Проверка использования
			if (!success)
			{
				results.Add(new ConfigTestingResult(MessageLevel.Warning, config, "Компонент не используется в документах"));
				return results.ToArray();
			}
			// Рекомендация (устаревший компонент)
			results.Add(new ConfigTestingResult(MessageLevel.Info, config, "Рекомендуется заменить на DataPresentation (Представление)"));
			return results.ToArray();
		}
	}
}
