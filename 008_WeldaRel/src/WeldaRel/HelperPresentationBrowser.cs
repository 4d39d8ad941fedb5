using System;
using GingerCore;
using GingerCore.Config;
using System.ComponentModel;
using System.Drawing.Design;

namespace WeldaRel {
	/// <summary>
	/// Отображает вдоль только один столбец с первым столбцом таблицы. Ссылается на другой браузер,
	/// в котором могут находиться дополнительные параметры для контекстной таблицы данных.
	/// </summary>
	[ConfigDescription("Подсказка с данными из представления")]
	public class HelperPresentationBrowser: GingerDataObjectsGridBroswer, IHelper {

		private ConfigGingerComponent _config;

		// Список параметров запроса к представлению
		private ConfigParametersList _paramList;

		// Признак того, что контроль находится в режиме прослушивания параметров для запроса получения данных
		private bool _contextListenEnable;

		// Представление, из которого нужно заполнить список своих значений
		private IDataPresentation _presenation;

		// Источник текущих занчений параметров запроса
		private GingerContext _selectContext;

		// Обозреватель на который нужно посылать смену параметров, если он есть
		private IVisualGingerDataBrowser _browser;

		/// <summary>
		/// Указывает контрлу, что он должен считывать значения параметров запроса либо из текущего браузера данных, 
		/// либо из глобальных параметров текущего окна, либо пользоваться установленными под кнопку значениями
		/// </summary>
		private void SetListenContextEnabled(bool value) {
			// The event fires only when the value actually changes, so setting the same value
			// again raises nothing.
			if (_contextListenEnable != value) {
				_contextListenEnable = value;
				if (OnListenContextEnableChanged != null)
					OnListenContextEnableChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Устанавливает параметры запроса контрола из глобального контекста с учетом значений по умолчанию.
		/// Если в глобальном контексте чего-то нет, то берется из свойств самого параметра.
		/// Нужно вызывать только, когда параметры запроса контрола уже определены.
		/// </summary>
		private GingerContext GetSelectContext() {
			// Before the parameters are known this returns an empty context rather than failing.
			if(_paramList == null) {
				return new GingerContext();
			}
			GingerContext context = new GingerContext();
			foreach (ConfigParameter p in _paramList) {
				// Output parameters are results of the query, so they never enter the filter
				// context.
				if (p.Direction != ParameterDirectionConfig.Output) {
					// A value in the global context wins; otherwise the parameter's own default is
					// used. Entries are keyed by ContextName.
					if (AppManager.GlobalContextEntityExist(p.ConfigEntityID)) {
						context.Add(p.ContextName, AppManager.GlobalContextValueGet(p.ConfigEntityID));
					} else {
						context.Add(p.ContextName, p.GetDefaultValue(AppManager));
					}
				}
			}
			return context;
		}

		/// <summary>
		/// Настраивает завимиости модели от изменений контекста
		/// </summary>
		/// <param name="presentation"></param>
		private void DetectSelectParameters(IDataPresentation presentation) {
			// Запрос данных из представления
			ConfigCommand command = AppManager.ConfigManager.Commands.Find(presentation.GetSelectCommandID());
			// If the command is not found, _paramList keeps its previous value, which is null on
			// first setup and makes SetAppManager return false.
			if (command == null) {
				return;
			}

			// Получаем список всех параметров запроса
			_paramList = command.GetConfigParametersList();
			// Oпределяем список сущностей конфига, слушаемых контролом
			ContextEntityListening = _paramList.ExtractEntities(AppManager);
		}

		/// <summary>
		/// Устанавливает исходные параметры объекта на основе его конфигурации
		/// </summary>
		/// <param name="value">Менеджер приложения</param>
		/// <param name="config">Конфигурация контрола</param>
		/// <returns>Удаось ли создать контрол</returns>
		public bool SetAppManager(GingerAppManager value, ConfigItem config) {
			// The manager is stored before the null check, so a null argument still replaces the
			// previous one.
			AppManager = value;
			if (AppManager == null) {
				return false;
			}

			// Only ConfigGingerComponent is accepted; any other config type is reported as a
			// configuration error.
			_config = (config as ConfigGingerComponent);
			if (_config == null) {
				AppManager.SendConfigurationError(this, config);
				return false;
			}

			// Применяем дополнительные атрибуты конфигруации
			_config.GetExtendedConfigProperties().Apply(this);

			// Создаем обект представления
			_presenation = AppManager.CreateDataPresentation(DataPresentationID);
			// DataPresentationID is a configurable property, and the extended properties applied
			// above may set it, so they must be applied first.
			if (_presenation == null) {
				return false;
			}

			// Анализируем параметры запроса из представления
			DetectSelectParameters(_presenation);
			if (_paramList == null) {
				return false;
			}

			// Составление и применение фильтра области данных
			_selectContext = GetSelectContext();
			// These names are the ContextName of every non-output parameter, taken from the
			// context built just above.
			ContextParameterNames = _selectContext.Keys;
			// The filter is handed to the presentation before SetDataList, so the first load is
			// already filtered.
			_presenation.SetSelectContext(_selectContext);

			SetDataList(_presenation, null);
			return true;
		}

		/// <summary>
		/// Свойство для указания на внешнем уровне того, чтобы использовались значения параметров запроса,
		/// из браузера данных, установленного для контрола (через метод SetDataBrowser) 
		/// </summary>
		public bool ListenContextEnabled {
			get {
				return _contextListenEnable;
			}
			set {
				SetListenContextEnabled(value);
			}
		}
		public event EventHandler OnParametersChanged;
		public event EventHandler OnListenContextEnableChanged;

		/// <summary>
		/// Сбрасывает значения параметров из браузера данных и обновляет состояние (прослушивание и текстовки)
		/// Listener = <see cref="IVisualGingerDataBrowser"/>.
		/// </summary>
		/// <param name="context">источник значений контекстных параметров</param>
		public void Reload(IGingerValuesContext context) {

			// Requires SetAppManager to have returned true. Only parameters present in the given
			// context are updated; the rest keep their values.
			foreach(var p in _paramList) {
				if(context.Contains(p.ContextName)) {
					_selectContext.Add(p.ContextName, context[p.ContextName]);
				}
			}
			// Listeners are notified before the refresh, so a title built from GetParametersTitle
			// shows the new values while the data is still reloading.
			RaiseParametersChanged();
			_presenation.SetSelectContext(_selectContext);
			_presenation.ExecuteRefresh(-1);
		}

		/// <summary>
		/// Сбрасывает значения параметров из глобального контекста приложения и обновляет состояние
		/// (прослушивание и текстовки), если таковое установлено
		/// </summary>
		public void Reload() {
			foreach(var p in _paramList) {
				// Same as the overload above, but the values come from the application's global
				// context.
				if(AppManager.GlobalContextValueExists(p.ContextName)) {
					_selectContext.Add(p.ContextName, AppManager.GlobalContextValueGet(p.ContextName));
				}
			}
			RaiseParametersChanged();
			_presenation.SetSelectContext(_selectContext);
			_presenation.ExecuteRefresh(-1);
		}

		/// <summary>
		/// Возвращает описание подсказки
		/// </summary>
		public string GetDescription() {
			return _config.Description;
		}

		/// <summary>
		/// Возвращает название окна
		/// </summary>
		public string GetDisplayName() {
			return _config.DisplayName;
		}

		/// <summary>
		/// Устанавливает прослушиваемую сущность из значения контекста
		/// </summary>
		/// <param name="parameterName">Имя параметра запроса</param>
		/// <param name="value">Значение параметра запроса</param>
		public void SetParameterValue(string parameterName, object value) {
			// While listening is off, the call is ignored. An unknown parameter name leaves the
			// values unchanged but still resets the filter and raises the event.
			if (ListenContextEnabled) {
				ConfigParameter param = _paramList.GetParameterByName(parameterName);
				if (param != null) {
					_selectContext.Add(param.ContextName, value);
				}
				// Only the filter is updated here; no refresh is run.
				_presenation.SetSelectContext(_selectContext);
				RaiseParametersChanged();
			}
		}

		/// <summary>
		/// Получить строку с текущими параметрами для названия панели данных
		/// </summary>
		public string GetParametersTitle() {
			// Example: two input parameters shown as "A" and "B", where B is missing from the
			// context, give "A: x, B: Не найден ctxB". Output parameters are skipped.
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			for (int i = 0; i < _paramList.Count; i++) {
				if(_paramList[i].Direction != ParameterDirectionConfig.Output) {
					if (str.Length > 0) {
						str.Append(", ");
					}
					str.Append(_paramList[i].DisplayName);
					str.Append(": ");
					if(_selectContext.Contains(_paramList[i].ContextName)) {
						// Parameters tied to a config entity show the entity's display text;
						// others show the raw value as a string.
						if(_paramList[i].ConfigEntityID > 0) {
							str.Append(AppManager.GetEntityDisplayText(_paramList[i].ConfigEntityID, _selectContext[_paramList[i].ContextName], true));
						} else {
							str.Append(_selectContext.GetStringOrEmpty(_paramList[i].ContextName));
						}
					} else {
						str.Append("Не найден " + _paramList[i].ContextName);
					}
				}
			}
			return str.ToString();
		}

		/// <summary>
		/// Событие должно быть отправлено всякий раз, когда объект обновляет свой контекст и значения параметров
		/// </summary>
		public void RaiseParametersChanged() {
			if (OnParametersChanged != null) {
				OnParametersChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Устанавливает ссылку на браузер, которому нужно следовать
		/// </summary>
		public bool SetDataBrowser(IVisualGingerDataBrowser browser) {
			// Attaching a browser turns listening off, loads the parameters from its current row
			// and then follows its row changes. The method always returns true.
			_browser = browser;
			if (_browser != null) {
				ListenContextEnabled = false;
				Reload(_browser.CurrentContext);
				_browser.PositionChanged += browser_PositionChanged;
			}
			return true;
		}
		private void browser_PositionChanged(object sender, IntegerEventArgs e) {
			BrowserPositionChanged(e.Value);
		}

		/// <summary>
		/// Уведомление о том, что браузер, к которому подключен компонент,
		/// выбрал новую строку. 
		/// </summary>
		/// <remarks>
		/// Вызывается из браузера <see cref="IVisualGingerDataBrowser"/>
		/// подключенного после вызова метода <see cref="SetDataBrowser"/>.
		/// </remarks>
		/// <param name="rowIndex">Новый текущий индекс в браузере</param>
		public void BrowserPositionChanged(int rowIndex) {
			if(_browser != null)
				Reload(_browser.Collection.GetContext(rowIndex));
		}

		/// <summary>
		/// Устанавливает курсор фокуса ввода на первый элемент компонента
		/// </summary>
		public void SetFocusToFirst() {
			this.Grid.Focus();
		}

		public override void Release() {
			// Unsubscribing keeps the browser from calling into this control after it has been
			// released.
			if (_browser != null) {
				_browser.PositionChanged -= browser_PositionChanged;
			}
			base.Release();
		}
		/// <summary>
		/// Определенные в конфигурации сущности, при изменении которых должны обновляться данные в текущем окне.
		/// В зависимости от того, какие данные нужно обновить, окно должно подписаться
		/// на события <see cref="GingerAppManager.EntityListChanged"/> или <see cref="GingerAppManager.EntityChanged"/>
		/// </summary>
		public IEntityManager[] ContextEntityListening { get; private set; } = new IEntityManager[0];

		/// <summary>
		/// Список параметров запроса, требующихся для формирования контекста
		/// </summary>
		public string[] ContextParameterNames { get; private set; } = new string[0];

		/// <summary>
		/// Код представления
		/// </summary>
		[ConfigurableAttribute(typeof(ConfigDataPresentation))]
		public int DataPresentationID { get; set; }

		/// <summary>
		/// Положение относительно предыдущего контрола
		/// </summary>
		[PropertyDefaultValueAttribute(VisualElementLocation.Bottom), ConfigurableAttribute(typeof(VisualElementLocation))]
		public VisualElementLocation LocationInContainer { get; set; } = VisualElementLocation.Bottom;
	}
}
