using System;
using System.Data;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A line of the welcome screen: a menu item to run (MENUITEM) or a message about a
    /// configuration object (CONFIG).
    /// </summary>
    public class StartupItem
    {
        public StartupItemMethod Method { get; }
        public int ConfigID { get; }
        public string Title { get; }
        public string Message { get; }

        public StartupItem(StartupItemMethod method, int configID, string title, string message)
        {
            Method = method;
            ConfigID = configID;
            Title = title ?? string.Empty;
            Message = message ?? string.Empty;
        }

        /// <summary>
        /// A row with the columns Method (name or number), ConfigID, Title and Message; a missing
        /// column gives an empty value.
        /// </summary>
        internal static StartupItem FromRow(DataRow row)
        {
            StartupItemMethod method = StartupItemMethod.CONFIG;
            string methodText = Convert.ToString(row["Method"]);
            if (!Enum.TryParse(methodText, true, out method))
            {
                method = StartupItemMethod.CONFIG;
            }
            int configID = 0;
            if (row.Table.Columns.Contains("ConfigID") && !row.IsNull("ConfigID"))
            {
                int.TryParse(Convert.ToString(row["ConfigID"]), out configID);
            }
            string message = row.Table.Columns.Contains("Message") ? Convert.ToString(row["Message"]) : string.Empty;
            return new StartupItem(method, configID, Convert.ToString(row["Title"]), message);
        }
    }
}
