/*
 * A string data field whose formatter and display value both come from one CisFormatter instance.
 * CIS values are therefore shown through CZService.FormattedCIS, and null or DBNull is shown as
 * empty.
 */
using GingerCore;
using GingerCore.Config;

namespace chznak
{
    /// <summary>
    /// Поле для ввода КИЗ.
    /// </summary>
    [GingerCore.Config.ConfigDisplayName("КИЗ")]
    [GingerCore.Config.ConfigDescription("Текстовое поле для идентификатора товара системы Честный Знак")]
    public class DataFieldCIS : DataFieldString
    {
        private CisFormatter _formatter = new CisFormatter();

        protected override IGingerFormatter GetFormatter()
        {
            return _formatter;
        }

        public override string GetDisplayValue(object val)
        {
            return _formatter.GetDisplayValue(val);
        }
    }
}
