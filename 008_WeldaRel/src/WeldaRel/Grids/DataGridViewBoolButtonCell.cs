using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel.Grids
{
    /// <summary>
    /// A yes/no value shown as the face of a button, so the value is changed only through the
    /// button (CellContentClick) and never by a stray click on a check box.
    /// </summary>
    public class DataGridViewBoolButtonCell : DataGridViewButtonCell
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
