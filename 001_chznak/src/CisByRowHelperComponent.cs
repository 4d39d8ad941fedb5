/*
 * Shows the codes tied to one parent row and takes that row's key from the application's global
 * context. SetAppManagerExt checks that the title command exists, resolves the row entity from
 * EntityID, reads the current key and calls Requery, and only then turns on context listening. The
 * key lives in _currentParentRowID, which SetAppManagerExt, Reload and SetParameterValue set.
 * GetParentRowID turns it into an int, with -1 as the fallback. SetProductLabelCaption runs the
 * title command for that key to fill the product and quantity labels.
 */
using System;
using GingerCore;
using GingerCore.Config;

namespace chznak
{
    /// <summary>
    /// Вывод данных для проверки эмитированных кодов.
    /// </summary>
    public class CisByRowHelperComponent : CisByRowComponent, IHelper, IVisualGingerComponent, IVisualGingerTabElement
    {
        //Region: поля компонентов
        /// <summary>
        /// запрос сущности строки.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigEntityInfo))]
        [PropertyDisplayName("Сущность строки")]
        [PropertyDescription("Сущность строки в контексте приложения")]
        public int EntityID { get; set; }

        /// <summary>
        /// команда получения заголовка.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.SelectSingle)]
        [PropertyDisplayName("Команда - получение заголовка")]
        public int SelectTitleCommand { get; set; }

        /// <summary>
        /// Флаг, разрешающий обработку контекста.
        /// </summary>
        private bool _isListen;

        /// <summary>
        /// Сущность контекста.
        /// </summary>
        private IEntityManager _rowEntity;

        /// <summary>
        /// Первичный ключ записи.
        /// </summary>
        private object _currentParentRowID;

        //Region: Методы

        private void SetContextListenEnable(bool value)
        {
            // Only a real change stores the flag and raises OnListenContextEnableChanged, so
            // setting the same value twice fires no event.
            if (_isListen != value)
            {
                _isListen = value;
                OnListenContextEnableChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Возвращает первичный ключ родительской записи.
        /// </summary>
        /// <returns></returns>
        protected override int GetParentRowID()
        {
            // A null key returns -1 directly. Any other value is converted with -1 as the
            // fallback, so Requery and the title command get -1 when no usable key exists.
            if (_currentParentRowID == null)
                return -1;
            else
                return ValueUtils.ValueAsInteger(_currentParentRowID, -1);
        }

        /// <summary>
        /// Установка заголовков продукта и его количества.
        /// </summary>
        protected override void SetProductLabelCaption()
        {
            // The title command runs with a context that holds RowContextName set to the current
            // key. For example, key 42 runs it with RowContextName = 42.
            var ctx = this.AppManager.ExecuteContext(SelectTitleCommand, new GingerContext(RowContextName, GetParentRowID()));

            // A missing field blanks the label, so text from a previous row is not left behind.
            if(ctx.Contains(ProductNameFieldName))
                this.lblProduct.Text = ctx[ProductNameFieldName].ToString();
            else
                this.lblProduct.Text = string.Empty;

            // FORMAT_QUANT gets the count of codes in _presentation as its first argument and the
            // quantity from the title row as its second. For example, 3 loaded codes against a
            // quantity of 5.
            if (ctx.Contains(QuantFieldName))
                this.lblQuant.Text = string.Format(FORMAT_QUANT, this._presentation.Count, ctx[QuantFieldName]);
            else
                this.lblQuant.Text = string.Empty;
        }

        /// <summary>
        /// установка родителя.
        /// </summary>
        /// <returns></returns>
        protected override bool SetAppManagerExt()
        {
            // SetProductLabelCaption depends on this command. Without it, setup stops with a
            // configuration error and returns false, and listening stays off.
            if (AppManager.ConfigManager.Commands.Exists(SelectTitleCommand) == false)
            {
                AppManager.SendConfigurationError("Не задана команда заголовка");
                return false;
            }

            // EntityID 0 means no entity is configured. _rowEntity then stays null, and the key
            // comes from the named context value instead.
            if (this.EntityID != 0)
                this._rowEntity = AppManager.GetEntityManager(this.EntityID);

            if (this._rowEntity != null)
            {
                // The entity's current global value becomes both the stored key and the argument
                // to Requery.
                var v = AppManager.GlobalContextValueGet(this._rowEntity);
                this._currentParentRowID = v;
                Requery(ValueUtils.ValueAsInteger(v, -1));
            }
            else
            {
                // The named value goes through SetParameterValue, which stores it only when the
                // name matches RowContextName. Here the name always matches, so the next line
                // queries with that value.
                SetParameterValue(this.RowContextName, AppManager.GlobalContextValueGet(this.RowContextName));
                Requery(ValueUtils.ValueAsInteger(this._currentParentRowID, -1));
            }

            // Listening is switched on directly, without raising OnListenContextEnableChanged, and
            // only after the first Requery.
            this._isListen = true;
            return true;
        }

        //Region: Параметры
        /// <summary>
        /// Событие изменения списка параметров компонента.
        /// </summary>
        public event EventHandler OnParametersChanged;
        /// <summary>
        /// Событие изменения отслеживания контекста сущностей.
        /// </summary>
        public event EventHandler OnListenContextEnableChanged;
        #region IGingerContextParameteredConsumer
        /// <summary>
        /// список имен параметров.
        /// </summary>
        public string[] ContextParameterNames { get => new string[] { this.RowContextName }; }

        /// <summary>
        /// Отслеживание контекста сущностей.
        /// </summary>
        public bool ListenContextEnabled
        {
            get => this._isListen;
            set => SetContextListenEnable(value);
        }

        /// <summary>
        /// Набор сущностей для отслеживания.
        /// </summary>
        /// <returns></returns>
        private IEntityManager[] GetEntityContextListening()
        {
            // Without an entity the component listens to nothing and returns an empty array rather
            // than null.
            if (_rowEntity == null)
                return new IEntityManager[0];

            return new IEntityManager[] { this._rowEntity };
        }

        public IEntityManager[] ContextEntityListening { get => GetEntityContextListening(); }

        /// <summary>
        /// задать значение параметра.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="value"></param>
        public void SetParameterValue(string parameterName, object value)
        {
            // The name match ignores case under the current culture. Values for any other
            // parameter name are dropped.
            if (parameterName.Equals(this.RowContextName, StringComparison.CurrentCultureIgnoreCase))
                _currentParentRowID = value;
        }
        #endregion IGingerContextParameteredConsumer

        #region IVisualHelper
        /// <summary>
        /// Обновление данных.
        /// </summary>
        public void Reload()
        {
            // With an entity, Reload reads the entity's global value again each time. Without one,
            // it reuses the key last stored by SetParameterValue.
            if (_rowEntity != null)
            {
                var id = this.AppManager.GlobalContextValueGet(_rowEntity);
                this._currentParentRowID = id;
                Requery(ValueUtils.ValueAsInteger(id, -1));
            }
            else
            {
                Requery(this.GetParentRowID());
            }
        }

        /// <summary>
        /// Вызов события изменения параметров.
        /// </summary>
        public void RaiseParametersChanged()
        {
            // Only notifies subscribers and changes no state here.
            this.OnParametersChanged?.Invoke(this, new EventArgs());
        }
        #endregion IVisualHelper
    }
}
