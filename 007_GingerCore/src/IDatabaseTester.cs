namespace GingerCore
{
    /// <summary>
    /// Checks that a connector's database exists and has the structure the configuration's table
    /// checkers describe, and creates or repairs it.
    /// </summary>
    public interface IDatabaseTester
    {
        bool CheckExistance(int connectorID);

        /// <summary>
        /// With repairAuto the scripts of missing tables and columns are run.
        /// </summary>
        bool CheckStructure(IDataConnector connector, bool repairAuto);

        bool CreateDatabase(int connectorID, string createDatabaseScript);

        bool ExecuteScript(int connectorID, string script);
    }
}
