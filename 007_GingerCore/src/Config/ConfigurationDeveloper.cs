using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

namespace GingerCore.Config
{
    /// <summary>
    /// Developer mode: edits the configuration DataSet the manager was filled from, and saves it
    /// to the project source (an XML file, or a database through ConfigDataAdapter). The visual
    /// side answers its events: ItemPropertiesNeed (edit a new item, accept it),
    /// CommandDefinitionNeed (edit a new command's text), ItemRefreshNeed (an item was saved),
    /// ItemReferenceCheck (may an item be deleted).
    /// </summary>
    public class ConfigurationDeveloper
    {
        private static readonly ConditionalWeakTable<DataSet, ConfigurationDeveloper> _developers = new ConditionalWeakTable<DataSet, ConfigurationDeveloper>();

        public ConfigurationDeveloper(ConfigurationManager configManager, DataSet configDataSet, ConfigSourceType projectSourceType, string projectSourceAdress, IConfigDataAdapter configDataAdapter)
        {
            ConfigManager = configManager;
            ConfigDataSet = configDataSet ?? configManager.ConfigDataSet ?? configManager.ProduceConfigDataSet();
            ProjectSourceType = projectSourceType;
            ProjectSourceAdress = projectSourceAdress;
            ConfigDataAdapter = configDataAdapter;
            Localization = new ConfigLocalization();

            lock (_developers)
            {
                _developers.Remove(ConfigDataSet);
                _developers.Add(ConfigDataSet, this);
            }
            configManager.Developer = this;
            if (!ReferenceEquals(configManager.ConfigDataSet, ConfigDataSet))
            {
                configManager.Fill(ConfigDataSet);
            }
        }

        public ConfigurationManager ConfigManager { get; }
        public DataSet ConfigDataSet { get; }
        public ConfigSourceType ProjectSourceType { get; }
        public string ProjectSourceAdress { get; }
        public IConfigDataAdapter ConfigDataAdapter { get; }
        public ConfigLocalization Localization { get; }

        public event EventHandler<GingerConfigEventArgs> ItemPropertiesNeed;
        public event EventHandler<GingerConfigEventArgs> CommandDefinitionNeed;
        public event EventHandler<GingerConfigEventArgs> ItemRefreshNeed;
        public event EventHandler<GingerConfigEventArgs> ItemReferenceCheck;

        public ConfigItem GetItem(DataRow row)
        {
            if (row == null || row.Table == null)
            {
                return null;
            }
            return ConfigManager.GetItem(row, GetTargetType(row.Table));
        }

        /// <summary>
        /// Creates an item; when the visual side edits new items, it is kept only if accepted.
        /// A new command of a configured connector is then handed over for its text.
        /// </summary>
        public ConfigItem NewItem(Type configType, GingerContext context)
        {
            ConfigItem item = ConfigManager.NewItem(configType, context);
            if (item == null)
            {
                return null;
            }
            if (ItemPropertiesNeed != null)
            {
                GingerConfigEventArgs args = new GingerConfigEventArgs(item);
                ItemPropertiesNeed(this, args);
                if (!args.Accepted)
                {
                    ConfigManager.DeleteItem(item);
                    return null;
                }
            }
            if (!ConfigManager.SaveItem(item, out string error))
            {
                ConfigManager.ReportError(error, item.DisplayName);
                ConfigManager.DeleteItem(item);
                return null;
            }
            if (item is ConfigCommand && ConfigManager.DataConnectors.Exists(((ConfigCommand)item).DataConnectorID))
            {
                CommandDefinitionNeed?.Invoke(this, new GingerConfigEventArgs(item));
            }
            return item;
        }

        /// <summary>
        /// Deletes an item unless a reference check refuses it.
        /// </summary>
        public bool DeleteItem(ConfigItem item)
        {
            if (item == null)
            {
                return false;
            }
            if (ItemReferenceCheck != null)
            {
                GingerConfigEventArgs args = new GingerConfigEventArgs(item);
                ItemReferenceCheck(this, args);
                if (!args.Accepted)
                {
                    return false;
                }
            }
            return ConfigManager.DeleteItem(item);
        }

        public bool SaveItemChanges(ConfigItem item, out string error)
        {
            if (item == null)
            {
                error = "Объект не задан";
                return false;
            }
            return ConfigManager.SaveItem(item, out error);
        }

        public void RejectItemChanges(ConfigItem item)
        {
            if (item == null)
            {
                return;
            }
            ConfigManager.RejectItem(item);
            ItemRefreshNeed?.Invoke(this, new GingerConfigEventArgs(item));
        }

        internal void OnItemSaved(ConfigItem item)
        {
            ItemRefreshNeed?.Invoke(this, new GingerConfigEventArgs(item));
        }

        /// <summary>
        /// Writes the manager's configuration properties into the DataSet.
        /// </summary>
        public void RetriveConfigurationProperties()
        {
            ConfigManager.WriteConfigurationProperties();
        }

        public void SetConfigurationUser(string user)
        {
            ConfigManager.ConfigurationUser = user;
            ConfigManager.WriteConfigurationProperties();
        }

        public void SetConfigurationPass(string pass)
        {
            ConfigManager.ConfigurationPass = pass;
            ConfigManager.WriteConfigurationProperties();
        }

        public void SetRequiedApplicationVersion(string version)
        {
            ConfigManager.RequiedApplicationVersion = version;
            ConfigManager.WriteConfigurationProperties();
        }

        /// <summary>
        /// Adds the rows of another configuration; rows with an existing ID replace it.
        /// </summary>
        public void MergeConfigurations(DataSet source)
        {
            if (source != null)
            {
                ConfigurationManager.ImportRows(ConfigDataSet, source);
            }
        }

        /// <summary>
        /// Rebuilds the manager's items from the DataSet.
        /// </summary>
        public void FillConfiguration()
        {
            ConfigManager.Fill(ConfigDataSet);
        }

        public ConfigItem[] GetConfigItemsByConfigType(Type configType)
        {
            return ConfigManager.GetConfigItemsOfType(configType, true);
        }

        /// <summary>
        /// True when a table of the DataSet stores items of the type.
        /// </summary>
        public bool IsConfigTypeTableBased(Type configType)
        {
            return FindConfigTable(ConfigDataSet, configType) != null;
        }

        public static ConfigurationDeveloper GetDeveloper(DataSet configDataSet)
        {
            if (configDataSet == null)
            {
                return null;
            }
            lock (_developers)
            {
                return _developers.TryGetValue(configDataSet, out ConfigurationDeveloper developer) ? developer : null;
            }
        }

        /// <summary>
        /// The item type a configuration table stores; null for other tables.
        /// </summary>
        public static Type GetTargetType(DataTable table)
        {
            if (table == null)
            {
                return null;
            }
            Type type = ConfigTypeResolver.Resolve(table.ExtendedProperties[ConfigurationManager.ConfigTypeKey] as string);
            return type ?? ConfigurationManager.GetStandardTableType(table.TableName);
        }

        /// <summary>
        /// The type a column's values stand for (an item type for IDs, an enum for ints, a
        /// properties set for serialized properties), else its data type.
        /// </summary>
        public static Type GetTargetType(DataColumn column)
        {
            Type type = ConfigTypeResolver.Resolve(column.ExtendedProperties[ConfigurationManager.ConfigTypeKey] as string);
            return type ?? column.DataType;
        }

        public static DataTable FindConfigTable(DataSet configDataSet, Type configType)
        {
            if (configDataSet == null || configType == null)
            {
                return null;
            }
            List<DataTable> derived = new List<DataTable>();
            foreach (DataTable table in configDataSet.Tables)
            {
                Type tableType = GetTargetType(table);
                if (tableType == configType)
                {
                    return table;
                }
                if (tableType != null && tableType.IsAssignableFrom(configType))
                {
                    derived.Add(table);
                }
            }
            return derived.Count > 0 ? derived[0] : null;
        }

        public static bool ContainsSelectingType(DataColumn column)
        {
            return column != null && column.ExtendedProperties.ContainsKey(ConfigurationManager.SelectTypeKey);
        }

        public static bool ContainsSelectingFile(DataColumn column)
        {
            return column != null && column.ExtendedProperties.ContainsKey(ConfigurationManager.SelectFileKey);
        }

        /// <summary>
        /// The rows of the type's table the select context lets through, by name; null when the
        /// DataSet has no such table.
        /// </summary>
        public static DataView GetDataViewForSelect(Type configType, DataSet configDataSet, string selectContext, GingerContext context)
        {
            DataTable table = FindConfigTable(configDataSet, configType);
            if (table == null)
            {
                return null;
            }
            DataView view = new DataView(table);
            if (table.Columns.Contains("DisplayName"))
            {
                view.Sort = "DisplayName";
            }
            if (!string.IsNullOrWhiteSpace(selectContext))
            {
                try
                {
                    view.RowFilter = ConfigurationManager.ReplaceContextValues(selectContext, context);
                }
                catch (Exception)
                {
                    view.RowFilter = string.Empty;
                }
            }
            return view;
        }
    }
}
