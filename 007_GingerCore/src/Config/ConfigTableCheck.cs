/*
 * Describes a table for the database checks; GetColumnChecker collects its column checks from the
 * manager's ColumnCheckers by matching TableCheckID to this item's ID.
 */
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// A database table the database testers check: the script creating it and the checks of
    /// its columns (rows of ColumnChecks).
    /// </summary>
    public class ConfigTableCheck : ConfigItem
    {
        [Configurable, ConfigImportant]
        [PropertyDisplayName("Таблица")]
        public string TableName { get; set; }

        [Configurable]
        [PropertyDisplayName("Порядок проверки")]
        public int CheckOrder { get; set; }

        [Configurable]
        [PropertyDisplayName("Скрипт создания")]
        public string CreateScript { get; set; }

        public ConfigColumnCheck[] GetColumnChecker()
        {
            List<ConfigColumnCheck> result = new List<ConfigColumnCheck>();
            // Without a manager there is nothing to search, so an empty array comes back, not
            // null.
            if (ConfigManager == null)
            {
                return result.ToArray();
            }
            foreach (ConfigColumnCheck check in ConfigManager.ColumnCheckers)
            {
                if (check.TableCheckID == ID)
                {
                    result.Add(check);
                }
            }
            // Sorted by ID so the checks keep a fixed order: IDs 7, 3, 5 come out as 3, 5, 7.
            result.Sort((x, y) => x.ID.CompareTo(y.ID));
            return result.ToArray();
        }
    }
}
