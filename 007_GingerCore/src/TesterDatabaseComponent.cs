using GingerCore.Config;
using System;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// Base of a database tester component; CheckTable compares one table checker with the
    /// database. Run from a menu (Execute), it checks the database of ExecutingDataConnectorID.
    /// </summary>
    public abstract class TesterDatabaseComponent : GingerComponentBase, IDatabaseTester, IGingerExecutableComponent
    {
        private readonly GingerContext _executeContext = new GingerContext();

        [Configurable(typeof(ConfigDataConnector))]
        [PropertyDescription("Коннектор БД для запуска пользовательского метода Execute. В иных случаях коннектор сам запускает тестер")]
        public int ExecutingDataConnectorID { get; set; }

        public GingerContext ExecuteContext
        {
            get { return _executeContext; }
        }

        public bool ExecuteResult { get; private set; }

        /// <summary>
        /// A database that cannot be reached is not checked further; one that can is checked and
        /// repaired by the table checkers.
        /// </summary>
        public void Execute()
        {
            ExecuteResult = false;
            ExecuteResult = CheckExistance(ExecutingDataConnectorID) && CheckStructure(AppManager.GetDataConnector(ExecutingDataConnectorID), true);
        }

        public abstract bool CheckExistance(int connectorID);

        public abstract bool CheckStructure(IDataConnector connector, bool repairAuto);

        public abstract bool CreateDatabase(int connectorID, string createDatabaseScript);

        public abstract bool ExecuteScript(int connectorID, string script);

        /// <summary>
        /// True when the table exists with every checked column. Otherwise script holds what
        /// repairs it: the checker's create script for a missing table, the create scripts of the
        /// missing columns for an existing one.
        /// </summary>
        protected bool CheckTable(NativeInfoTable[] tables, ConfigTableCheck checker, IDataConnector connector, out string script)
        {
            foreach (NativeInfoTable table in tables)
            {
                if (table.TableName.Equals(checker.TableName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return CheckColumns(table, checker.GetColumnChecker(), connector, out script);
                }
            }
            script = checker.CreateScript;
            return false;
        }

        private bool CheckColumns(NativeInfoTable table, ConfigColumnCheck[] checkers, IDataConnector connector, out string script)
        {
            NativeInfoColumn[] columns = connector.GetNativeInfoColumns(table);
            StringBuilder sb = new StringBuilder();
            bool result = true;
            foreach (ConfigColumnCheck check in checkers)
            {
                if (ColumnExists(columns, check.ColumnName))
                {
                    continue;
                }
                result = false;
                if (!string.IsNullOrWhiteSpace(check.CreateScript))
                {
                    string columnScript = check.CreateScript.Trim();
                    sb.Append(columnScript);
                    sb.Append(columnScript.EndsWith(";") ? " " : "; ");
                }
            }
            script = sb.ToString();
            return result;
        }

        private static bool ColumnExists(NativeInfoColumn[] columns, string columnName)
        {
            foreach (NativeInfoColumn column in columns)
            {
                if (column.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
