using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    /// <summary>
    /// Shows a yes/no value as text with the edit button of DataGridViewLabelButtonCell, so the
    /// value is changed only through the button.
    /// </summary>
    public class DataGridViewBoolButtonCell : DataGridViewLabelButtonCell
    {
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            bool flag;
            if (value is bool)
            {
                flag = (bool)value;
            }
            else if (!bool.TryParse(Convert.ToString(value), out flag))
            {
                flag = Convert.ToString(value) == "1";
            }
            return flag ? "да" : "нет";
        }
    }
}
