/*
 * Declares what a workbook-style connector offers: setup through SetAppManager and SetConfig,
 * connection tests, listing table names, reading and posting tables by configured commands, and
 * selecting whole data sets. Three flags report which of table select, table update and data set
 * select it supports.
 */
using GingerCore.Config;
using System;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A connector whose source is a set of tables (a workbook): it lists and selects tables and
    /// whole data sets.
    /// </summary>
    public interface IDataConnectorDataSets : IDisposable
    {
        int ConfigID { get; }
        GingerAppManager AppManager { get; }
        /// <summary>
        /// Each flag says whether the matching operation is available on this connector.
        /// </summary>
        bool TableSelectSupported { get; }
        bool TableUpdateSupposted { get; }
        bool DataSetSelectSupported { get; }
        bool SetAppManager(GingerAppManager value, ConfigItem configItem);
        void SetConfig(ConfigItem configItem);
        void Release();
        void InitConnectionString();
        bool TestConnection();
        bool TestConnection(out string errorMessage);
        bool ValidateConfigCommand(ConfigCommand cmdInfo);
        string GetDisplayName();
        string GetDescription();
        string[] GetTableNames();
        DataTable AddData(ConfigCommandSet cmdSet, GingerContext context);
        bool ExecuteCommand(ConfigCommand command, GingerContext context);
        bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context);
        bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context);
        bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext);
        bool RefreshRow(DataRow row, ConfigCommand commnad);
        DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext);
        DataTable SelectTableEmpty(ConfigCommand selectCommand);
        DataSet SelectDataSet();
        /// <summary>
        /// Runs several select commands at once, all with the same select context.
        /// </summary>
        DataSet SelectDataSet(ConfigCommand[] selectCommands, GingerContext selectContext);
    }
}
