using System;

namespace chznak
{
    /// <summary>
    /// Форматтер для корневого класса для представления в компонентах.
    /// </summary>
    public class CZObjectFormatter : GingerCore.IGingerFormatter
    {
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
            return GetDisplayValue(arg);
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

            // Only subclasses of CZObject use GetDisplayName; CZObject itself and all other types
            // fall back to ToString().
            if(value.GetType().IsSubclassOf(typeof(CZObject)))
                return ((CZObject)value).GetDisplayName();

            return value.ToString();
        }

        /// <summary>
        /// получение формата.
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }
        #endregion
    }
}
