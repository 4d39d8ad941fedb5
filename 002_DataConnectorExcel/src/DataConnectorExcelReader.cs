/*
 * Exposes ExcelDataReader as a data connector that supports only whole-workbook reads.
 * SelectDataSet with commands reads FileName through ExcelDataReaderWrapper, and most other
 * operations throw NotSupportedException. The connection test and command validation always
 * succeed without touching the file, so a bad FileName only shows up when SelectDataSet runs.
 * SetAppManager and SetConfig supply the ConfigDataConnector that ConfigID, GetDisplayName and
 * GetDescription read from.
 */
using GingerCore;
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Data;

namespace DataConnectorExcel
{
    public class DataConnectorExcelReader : IDataConnectorDataSets
    {
        public ConfigDataConnector Config { get; private set; }

        /// <summary>
        /// The manager is only stored and returned through AppManager. Nothing in this class sends
        /// messages to it.
        /// </summary>
        GingerAppManager _appManager = null;

        public int ConfigID
        {
            get
            {
                return GetConfigID();
            }
        }

        /// <summary>
        /// ConfigID is 0 until a ConfigDataConnector is supplied through SetAppManager or
        /// SetConfig.
        /// </summary>
        private int GetConfigID()
        {
            return (Config == null ? 0 : Config.ID);
        }

        /// <summary>
        /// FileName must be set before SelectDataSet. It is passed straight to File.Open, so a
        /// missing file throws instead of returning null.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// This is false because SelectTable throws; callers should use SelectDataSet instead.
        /// </summary>
        public bool TableSelectSupported
        {
            get { return false; }
        }

        public bool TableUpdateSupposted
        {
            get { return false; }
        }

        public bool DataSetSelectSupported
        {
            get { return true; }
        }

        public GingerCore.GingerAppManager AppManager
        {
            get
            {
                return _appManager;
            }
        }

        public DataTable AddData(ConfigCommandSet cmdSet, GingerCore.GingerContext context)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }

        public bool ExecuteCommand(ConfigCommand command, GingerCore.GingerContext context)
        {
            throw new NotSupportedException();
        }

        public bool FillTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            throw new NotSupportedException();
        }

        public DataTable GetStructureTable(ConfigCommand command)
        {
            throw new NotSupportedException();
        }

        public string[] GetTableNames()
        {
            throw new NotSupportedException();
        }

        public void InitConnectionString()
        {
            throw new NotSupportedException();
        }

        public bool LoadTable(ConfigCommand selectCommand, DataTable table, GingerContext context)
        {
            throw new NotSupportedException();
        }

        public bool PostTable(ConfigCommandSet cmdSet, DataTable table, GingerContext selectContext)
        {
            throw new NotSupportedException();
        }

        public bool RefreshRow(DataRow row, ConfigCommand commnad)
        {
            throw new NotSupportedException();
        }

        public void Release()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The commands and context are ignored. Every sheet is read with the default fallback
        /// encoding, and each worksheet becomes one DataTable.
        /// </summary>
        public DataSet SelectDataSet(ConfigCommand[] selectCommands, GingerContext selectContext)
        {
            return ExcelDataReaderWrapper.ReadFile(FileName);
        }


        public DataTable SelectTable(ConfigCommand selectCommand, GingerContext selectContext)
        {
            throw new NotSupportedException();
        }

        public DataTable SelectTableEmpty(ConfigCommand selectCommand)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null manager returns false and changes nothing. A config item of any other type keeps
        /// the new manager but returns false.
        /// </summary>
        public bool SetAppManager(GingerCore.GingerAppManager value, ConfigItem configItem)
        {
            if (value == null)
                return false;
            _appManager = value;
            if (configItem is ConfigDataConnector)
                Config = (ConfigDataConnector)configItem;
            else
                return false;
            return true;
        }

        public void SetConfig(ConfigItem configItem)
        {
            if (configItem is ConfigDataConnector)
                Config = (ConfigDataConnector)configItem;
        }

        /// <summary>
        /// Both overloads report success without opening FileName, and errorMessage is always
        /// empty.
        /// </summary>
        public bool TestConnection()
        {
            return true;
        }

        public bool TestConnection(out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Every command is accepted because SelectDataSet never reads the commands.
        /// </summary>
        public bool ValidateConfigCommand(ConfigCommand cmdInfo)
        {
            return true;
        }

        public DataSet SelectDataSet()
        {
            throw new NotSupportedException();
        }

        public string GetDisplayName()
        {
            return Config == null ? string.Empty : Config.DisplayName;
        }
        public string GetDescription()
        {
            return Config == null ? string.Empty : Config.Description;
        }
    }
}
