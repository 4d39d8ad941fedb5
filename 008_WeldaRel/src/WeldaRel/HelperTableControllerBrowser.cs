/*
 * Shows a table of data as a helper panel whose query parameters come from the surrounding
 * context. SetAppManager must succeed first: it applies the configuration, finds the select
 * command of the configured data table controller, and keeps that command's parameter list. It
 * then builds a starting context from global values or defaults and loads TableController with it.
 * Values then arrive in one of two ways: through SetParameterValue while context listening is on,
 * or from a parent data browser once SetDataBrowser has switched listening off. Every refresh
 * writes values into TableController.SelectContext, raises OnParametersChanged, and then calls the
 * base Reload.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using GingerGlobals;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>Компонент подсказки для документа просмотра данных в табличном виде</summary>
    [ConfigDescription("Подсказка с данными из таблицы")]
    public class HelperTableControllerBrowser : TableControllerBrowser, IVisualGingerComponent, IHelper, IVisualGingerDataBrowserHelper
    {
        /// <summary>Экземпляр конфигурации компонента</summary>
        private ConfigGingerComponent _config;


        /// <summary>Идентификатор в конфигурации</summary>
        public int ConfigID { get { return _config.ID; } }

        /// <summary>Менеджер приложения</summary>
        public GingerAppManager AppManager { get; private set; }

        /// <summary>Перечень имен параметров, которые нужно таскать из контекста</summary>
        public string[] ContextParameterNames { get; private set; }


        /// <summary>Возвратить подробное описание компонента документа</summary>
        public string GetDescription() { return _config.Description; }

        /// <summary>Возвратить отображаемое имя компонента документа</summary>
        public string GetDisplayName() { return _config.DisplayName; }

        /// <summary>
        /// Builds a title from "DisplayName: value" pairs for every parameter that is not Output.
        /// For example, input parameters A and C around an Output B give "A: x, C: y". The result
        /// is an empty string when there are no such parameters. It reads _paramList, so it needs
        /// SetAppManager to have found the parameters.
        /// </summary>
        public string GetParametersTitle()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _paramList.Count; i++)
            {
                if (_paramList[i].Direction != ParameterDirectionConfig.Output)
                {
                    // The separator goes only before the second and later entries, so the title
                    // never starts with a comma.
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.Append(_paramList[i].DisplayName);
                    sb.Append(": ");
                    // The value comes from the controller's current select context by the
                    // parameter's context name, so the title shows the last applied values rather
                    // than the global ones.
                    sb.Append(TableController.SelectContext.GetStringOrEmpty(_paramList[i].ContextName));
                }
            }
            return sb.ToString();
        }
        /// <summary>Идентификатор контроллера данных</summary>
        [Configurable(typeof(ConfigDataTableController))]
        public int ConfigTableControllerID { get; set; }

        /// <summary>Событие изменения параметров контроллера</summary>
        public event EventHandler OnParametersChanged;

        /// <summary>Сведения о положении элемента отметки на форме</summary>
        [Configurable]
        [PropertyDefaultValue(VisualElementLocation.Top)]
        public VisualElementLocation LocationInContainer { get; set; } = VisualElementLocation.Top;

        /// <summary>Событие установки значения параметра "прослушивания контекста"</summary>
        public event EventHandler OnListenContextEnableChanged;

        /// <summary>Установка значения параметра "прослушивания контекста"</summary>
        private void SetListenContextEnabled(bool value)
        {
            // The event is raised only on a real change; assigning the same value again raises
            // nothing.
            if (_contextListenEnable != value)
            {
                _contextListenEnable = value;
                OnListenContextEnableChanged?.Invoke(this, new EventArgs());
            }
        }

        // Вызывается после инициализации компонента выборку и до окончательного отображения
        protected override void ExtraInit()
        {
            // Writes the field directly instead of going through SetListenContextEnabled, so this
            // initial true raises no OnListenContextEnableChanged.
            _contextListenEnable = true;
        }


        /// <summary>Сущности контекста, на которые нужно подписаться для перечитывания</summary>
        public IEntityManager[] ContextEntityListening { get; private set; } = new IEntityManager[0];

        /// <summary>Параметры команды заполнения, нужно выяснить чтоб инициализировать контекст</summary>
        private ConfigParametersList _paramList;

        /// <summary>Определить контекстные параметры</summary>
        private void DetectSelectParameters()
        {
            // ConfigTableControllerID must already be set from the extended configuration. If the
            // controller or its select command is not found, _paramList keeps its previous value
            // (null on the first call), and SetAppManager then returns false.
            ConfigDataTableController tc = AppManager.ConfigManager.DataTableControllers.Find(ConfigTableControllerID);
            if (tc == null)
            {
                return;
            }

            // Контекстные параметры задаются, как правило, в команде Select
            ConfigCommand cc = tc.DetectSelectCommand();
            if (cc == null)
            {
                return;
            }

            // The listened entities are taken from the same parameter list, so the two always
            // describe the same command.
            _paramList = cc.GetConfigParametersList();
            ContextEntityListening = _paramList.ExtractEntities(AppManager);
        }


        /// <summary>Получить контекст для вычитки</summary>
        private GingerContext GetSelectContext()
        {
            // Without a parameter list the controller is loaded with an empty context.
            if (_paramList == null)
            {
                return new GingerContext();
            }
            GingerContext context = new GingerContext();
            foreach (ConfigParameter pc in _paramList)
            {
                // Output parameters get no context entry; only the other directions are given
                // starting values.
                if (pc.Direction != ParameterDirectionConfig.Output)
                {
                    // A global context value for the parameter's entity takes priority; otherwise
                    // the parameter's configured default is used.
                    if (AppManager.GlobalContextEntityExist(pc.ConfigEntityID))
                    {
                        context.Add(pc.ContextName, AppManager.GlobalContextValueGet(pc.ConfigEntityID));
                    }
                    else
                    {
                        context.Add(pc.ContextName, pc.GetDefaultValue(AppManager));
                    }
                }
            }
            return context;
        }


        // Активность прослушивания контекста, для изменения значений параметров
        private bool _contextListenEnable;

        /// <summary>
        /// The setter goes through SetListenContextEnabled, so external changes raise
        /// OnListenContextEnableChanged.
        /// </summary>
        public bool ListenContextEnabled
        {
            get
            {
                return _contextListenEnable;
            }
            set
            {
                SetListenContextEnabled(value);
            }
        }


        /// <summary>Событие инициализации компонента</summary>
        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            // AppManager is assigned before the null check, so a null argument also clears an
            // earlier manager.
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }

            // A config of any other type is reported as a configuration error and stops
            // initialisation.
            _config = config as ConfigGingerComponent;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            // Получить свойства расширения
            _config.GetExtendedConfigProperties().Apply(this);

            // Must run after the extended properties are applied, because it reads
            // ConfigTableControllerID from them.
            DetectSelectParameters();
            if (_paramList == null)
            {
                return false;
            }
            // Подготовить конекст
            GingerContext context = GetSelectContext();
            // The names are the context's keys, that is, the context names of all non-Output
            // parameters.
            ContextParameterNames = context.Keys;

            // Загрузить контроллер данных
            TableController = AppManager.GetDataController(ConfigTableControllerID, context) as IDataTableController;
            // The result is false when the loaded controller is not an IDataTableController.
            if (TableController == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>Применить изменения параметров подсказки</summary>
        public void SetParameterValue(string parameterName, object value)
        {
            // The call is ignored while listening is off, which is the case after SetDataBrowser
            // has attached a parent browser.
            if (ListenContextEnabled)
            {
                TableController.SelectContext.Add(parameterName, value);
                RaiseParametersChanged();
            }
        }

        /// <summary>Возыниквоение события при изменении параметра</summary>
        public void RaiseParametersChanged()
        {
            OnParametersChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>Принудительное обновление просмотра</summary>
        public override void Reload()
        {
            // Обновить параметры из глобального контекста
            foreach (var cp in _paramList)
            {
                // Only parameters that have a global value under their context name are
                // overwritten; the others keep their current values in SelectContext. The
                // parameters are written before base.Reload is called.
                if (AppManager.GlobalContextValueExists(cp.ContextName))
                {
                    TableController.SelectContext.Add(cp.ContextName, AppManager.GlobalContextValueGet(cp.ContextName));
                }
            }
            RaiseParametersChanged();
            base.Reload();
        }

        /// <summary>Принудительное обновление просмотра от контекста</summary>
        private void Reload(IGingerValuesContext context)
        {
            // Обновить параметры из переданного контекста
            foreach (var cp in _paramList)
            {
                // Same steps as the public Reload, but the values come from the given context,
                // keyed by each parameter's context name.
                if (context.Contains(cp.ContextName))
                {
                    TableController.SelectContext.Add(cp.ContextName, context[cp.ContextName]);
                }
            }
            RaiseParametersChanged();
            base.Reload();
        }


        // Родительский владелец
        private IVisualGingerDataBrowser _parentBrowser;

        /// <summary>Установка дата-браузера</summary>
        public bool SetDataBrowser(IVisualGingerDataBrowser browser)
        {
            // A null browser only detaches the parent; the listening flag and the parameters stay
            // as they are.
            _parentBrowser = browser;
            if (_parentBrowser != null)
            {
                // With listening off, SetParameterValue no longer changes anything, so the parent
                // browser alone drives the parameters.
                ListenContextEnabled = false;
                // Обновить сразу-же параметры из общего контекста
                Reload(_parentBrowser.CurrentContext);
            }
            return true;
        }

        /// <summary>Позиционирование в родительском браузере, обновление</summary>
        public void BrowserPositionChanged(int rowIndex)
        {
            if (_parentBrowser != null)
            {
                // The parent collection supplies the context of the row at rowIndex, and the
                // helper is reloaded from that context.
                var context = _parentBrowser.Collection.GetContext(rowIndex);
                Reload(context);
            }
        }


        public void SetFocusToFirst()
        {
            Grid.Focus();
        }
    }
}
