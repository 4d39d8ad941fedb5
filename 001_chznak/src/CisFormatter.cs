/*
 * Formats a CIS value for display by passing its string form to CZService.FormattedCIS. Null and
 * DBNull give an empty string.
 */
using GingerCore;
using System;

namespace chznak
{
    /// <summary>
    /// Форматтер для поля ввода КИЗ.
    /// </summary>
    public class CisFormatter : BaseFormatter
    {
        public override string GetDisplayValue(object value)
        {
            if (value == null || value is DBNull)
                return string.Empty;

            return CZService.FormattedCIS(value.ToString());
        }
    }
}
