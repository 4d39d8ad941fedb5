using GingerCore;
using GingerCore.Config;
using System;

namespace chznak
{
    /// <summary>
    /// Базовый класс для вывода эмитированных кодов.
    /// </summary>
    public class CisByRowTableHelperComponent : CisByRowComponent, IVisualGingerDataBrowserHelper
    {
        //Region: поля
        /// <summary>
        /// Ссылка на браузер.
        /// </summary>
        private IVisualGingerDataBrowser _dataBrowser;

        /// <summary>
        /// Текущий индекс родительской записи.
        /// </summary>
        private int _parentRowIndex = -1;

        //Region: Методы

        /// <summary>
        /// Установка заголовков продукта и его количества.
        /// </summary>
        protected override void SetProductLabelCaption()
        {
            // An index of -1 or one past the end of the collection means there is no current row,
            // so both labels are cleared.
            if (_parentRowIndex < 0 || _parentRowIndex >= this._dataBrowser.Collection.Count)
            {
                this.lblProduct.Text = string.Empty;
                this.lblQuant.Text = string.Empty;
                return;
            }

            // A field missing from the browser's collection leaves its label empty rather than
            // failing.
            var df = this._dataBrowser.Collection.DataFields.Find(ProductNameFieldName);
            if (df != null)
                this.lblProduct.Text = df.GetDisplayValue(this._dataBrowser.Collection.GetValue(df, this._parentRowIndex));
            else
                this.lblProduct.Text = string.Empty;

            df = this._dataBrowser.Collection.DataFields.Find(QuantFieldName);
            // The quantity goes in raw, not through GetDisplayValue, so FORMAT_QUANT controls how
            // it is formatted.
            if (df != null)
                this.lblQuant.Text = string.Format(FORMAT_QUANT, this._presentation.Count, this._dataBrowser.Collection.GetValue(df, this._parentRowIndex));
            else
                this.lblQuant.Text = string.Empty;
        }

        /// <summary>
        /// Установка AppManager.
        /// </summary>
        /// <returns></returns>
        protected override bool SetAppManagerExt()
        {
            return base.SetAppManagerExt();
        }

        /// <summary>
        /// возвращает первичный ключ родительской записи.
        /// </summary>
        /// <returns></returns>
        protected override int GetParentRowID()
        {
            // Both bounds are checked because the browser may report a position after its
            // collection has shrunk.
            if (this._parentRowIndex < 0 || this._parentRowIndex >= this._dataBrowser.Collection.Count)
                return -1;

            object rowid = null;

            // The parent key comes either from the browser row's primary key or from the row
            // context value named RowContextName, depending on configuration.
            if (UseParentPrimaryKeyForSelect)
                rowid = this._dataBrowser.Collection.GetKey(this._parentRowIndex);
            else
            {
                var ctx = this._dataBrowser.Collection.GetContext(this._parentRowIndex);
                if (ctx.Contains(RowContextName))
                    rowid = ctx[RowContextName];
            }

            // A missing or non-integer key becomes -1, the same "no parent" value used elsewhere.
            return ValueUtils.ValueAsInteger(rowid, -1);
        }

        //Region: Параметры

        /// <summary>
        /// использовать первичный ключ родителя.
        /// </summary>
        [ConfigurableAttribute]
        [PropertyDisplayName("Первичный ключ родителя")]
        [PropertyDescription("Для значения параметра запроса использовать первичный ключ записи в родителе")]
        public bool UseParentPrimaryKeyForSelect { get; set; }

        /// <summary>
        /// команда выборки.
        /// </summary>
        [ConfigurableAttribute(typeof(ConfigCommand))]
        [ConfigCommandMethod(CommandMethod.SelectSet)]
        public int SelectCommandID { get; set; }

        #region IVisualGingerDataBrowserHelper
        /// <summary>
        /// Расположение элемента в панели.
        /// </summary>
        public VisualElementLocation LocationInContainer => VisualElementLocation.DataBrowserChild;

        /// <summary>
        /// Метод изменения текущей записи в браузере.
        /// </summary>
        /// <param name="rowIndex"></param>
        public void BrowserPositionChanged(int rowIndex)
        {
            // Position changes that arrive before a browser is attached are ignored.
            if (this._dataBrowser == null)
                return;

            // Re-selecting the same row does not re-run the query.
            if (this._parentRowIndex == rowIndex)
                return;

            this._parentRowIndex = rowIndex;
            Requery(GetParentRowID());
        }

        /// <summary>
        /// Установка браузера.
        /// </summary>
        /// <param name="browser"></param>
        /// <returns></returns>
        public bool SetDataBrowser(IVisualGingerDataBrowser browser)
        {
            if (browser == null)
                return false;

            // Re-attaching the same browser returns early so the handler is not subscribed twice.
            if (browser.Equals(this._dataBrowser))
                return true;

            // If a different browser was attached before, its handler is not removed here; only
            // Release unsubscribes.
            this._dataBrowser = browser;
            this._dataBrowser.PositionChanged += DataBrowser_PositionChanged;
            return true;
        }
        
        /// <summary>
        /// Обработчик события изменения позиции в браузере.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataBrowser_PositionChanged(object sender, IntegerEventArgs e)
        {
            this.BrowserPositionChanged(e.Value);
        }

        /// <summary>
        /// Установка фокуса ввода в первый элемент.
        /// </summary>
        public void SetFocusToFirst()
        {
            this.TextBoxInput.Focus();
        }
        #endregion IVisualGingerDataBrowserHelper

        /// <summary>
        /// Высвобождение ресурсов.
        /// </summary>
        public override void Release()
        {
            if (this._dataBrowser != null)
            {
                // Unsubscribing before base.Release stops position events from reaching a released
                // component.
                this._dataBrowser.PositionChanged -= DataBrowser_PositionChanged;
                this._dataBrowser = null;
            }
            base.Release();
        }
    }
}
