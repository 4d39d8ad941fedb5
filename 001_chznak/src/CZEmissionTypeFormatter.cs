using System;
using GingerCore;

namespace chznak
{
    /// <summary>
    /// Форматтер для элемента типа эмиссии.
    /// </summary>
    public class CZEmissionTypeFormatter : IGingerFormatter
    {
        /// <summary>
        /// Имя на основании кода эмиссии.
        /// </summary>
        /// <param name="emissionType"></param>
        /// <returns></returns>
        private string GetEmssionName(string emissionType)
        {
            // The emission type code is currently shown unchanged.
            return emissionType;
        }

        #region IGingerFormatter

        /// <summary>
        /// признак, что возможно создание.
        /// </summary>
        public bool AllowCreate => false;

        /// <summary>
        /// признак, что возможно удаление.
        /// </summary>
        public bool AllowDismiss => false;

        /// <summary>
        /// переопределение строкового значения.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Null becomes an empty string; any other value is shown as its ToString().
            if (arg == null)
                return string.Empty;

            return this.GetEmssionName(arg.ToString());
        }

        /// <summary>
        /// Для отображения в зависимости от контекста.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetDisplayValue(object value)
        {
            if (value == null)
                return string.Empty;

            return this.GetEmssionName(value.ToString());
        }

        /// <summary>
        /// получение формата.
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            // The formatter answers only for ICustomFormatter and returns null for every other
            // format type.
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        #endregion
    }
}
