using System.Collections.Generic;
using System.Linq;

namespace GingerCore
{
    /// <summary>
    /// The column settings of one list (the owner: the configuration item it shows), by field
    /// name.
    /// </summary>
    public class SettingFieldsSet : Dictionary<string, SettingField>
    {
        public SettingFieldsSet(int ownerID)
        {
            OwnerID = ownerID;
        }

        public int OwnerID { get; }

        public List<SettingField> GetOrderedSettingFielList()
        {
            return Values.OrderBy(f => f.Order).ToList();
        }

        /// <summary>
        /// Visibility and order chosen in the display manager replace what the grid had.
        /// </summary>
        public void UpdateFromDataFieldDisplayManager(DataFieldDisplayManager manager)
        {
            for (int i = 0; i < manager.Count; i++)
            {
                DataField field = manager[i].Field;
                SettingField setting;
                if (!TryGetValue(field.FieldName, out setting))
                {
                    setting = new SettingField { OwnerID = OwnerID, FieldName = field.FieldName, Caption = field.Caption };
                    Add(field.FieldName, setting);
                }
                setting.Hidden = !manager[i].Visible;
                setting.Order = i;
            }
        }
    }
}
