/*
 * Loads a program configuration from an XML file, a binary or encrypted file, or an SQL Server
 * database into a DataSet built from a fixed schema, then turns each table row into a typed item
 * held in one store per item type. The scalar settings of the manager itself come from a
 * name/value properties table. An optional parent configuration is read as well: its items are
 * loaded first and marked read-only, while its settings are applied before the own ones so the own
 * values win. Saving, rejecting, importing and deleting items write through to the own DataSet and
 * the matching store, so both stay in step. Lookups span every store, and a request for a base
 * type or interface covers every table whose item type fits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GingerCore.Config
{
    /// <summary>
    /// The configuration of the program: the items read from the configuration DataSet (one
    /// table per item type, plus ConfigurationProperties holding the scalars below), kept in
    /// one collection per table. Items of a parent configuration (ParentConfigurationAdress) are
    /// read first and are read-only.
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        /// Not referenced anywhere in this class; kept as a public name for other code.
        /// </summary>
        public const string TABLE_HELPERS_PROPERTY_NAME = "TableHelpers";
        public const string PropertiesTableName = "ConfigurationProperties";
        /// <summary>
        /// Keys used in DataTable and DataColumn ExtendedProperties: the item type of a table or
        /// the configured type of a column, the type offered for selection, and a file filter for
        /// file selection.
        /// </summary>
        internal const string ConfigTypeKey = "ConfigType";
        internal const string SelectTypeKey = "SelectType";
        internal const string SelectFileKey = "SelectFile";

        /// <summary>
        /// Maps each DataSet table name to the item type registered for it, compared without case.
        /// It is static, so every manager instance writes into the same map; access is locked, and
        /// a later registration of the same name replaces the earlier type.
        /// </summary>
        private static readonly Dictionary<string, Type> _standardTables = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        private readonly GingerAppManager _appManager;
        /// <summary>
        /// Registration order is kept: it fixes the table order in produced DataSets and which
        /// store GetStore picks first when several store a base type of the requested one.
        /// </summary>
        private readonly List<IConfigItemStore> _stores = new List<IConfigItemStore>();
        /// <summary>
        /// The own configuration DataSet; items that can be written have their rows here. It stays
        /// null until Load, Fill or EnsureDataSet sets it.
        /// </summary>
        private DataSet _dataSet;
        /// <summary>
        /// Set only when the parent file was read; its items are loaded read-only and its rows are
        /// never written.
        /// </summary>
        private DataSet _parentDataSet;
        /// <summary>
        /// Resolved parent path of the last read attempt, compared in LoadParent so Fill does not
        /// re-read the same parent file.
        /// </summary>
        private string _parentFileName;

        public ConfigurationManager(GingerAppManager appManager)
        {
            // Every collection must be registered before ResetConfigurationProperties runs and
            // before any DataSet is produced, because the schema is built from _stores. The table
            // name passed here is the DataSet table name, so ColumnCheckers lives in the table
            // ColumnChecks.
            _appManager = appManager;
            MenuItems = Register(new ConfigItemCollection<ConfigMenuItem>(this, "MenuItems"));
            Components = Register(new ConfigItemCollection<ConfigGingerComponent>(this, "Components"));
            ImageResources = Register(new ConfigItemCollection<ConfigImageResource>(this, "ImageResources"));
            DataConnectors = Register(new ConfigItemCollection<ConfigDataConnector>(this, "DataConnectors"));
            Commands = Register(new ConfigItemCollection<ConfigCommand>(this, "Commands"));
            CommandParameters = Register(new ConfigItemCollection<ConfigParameter>(this, "CommandParameters"));
            DataTableControllers = Register(new ConfigItemCollection<ConfigDataTableController>(this, "DataTableControllers"));
            DataListControllers = Register(new ConfigItemCollection<ConfigDataListController>(this, "DataListControllers"));
            DataPresentations = Register(new ConfigItemCollection<ConfigDataPresentation>(this, "DataPresentations"));
            Documents = Register(new ConfigItemCollection<ConfigDocument>(this, "Documents"));
            ReferenceBooks = Register(new ConfigItemCollection<ConfigReferenceBook>(this, "ReferenceBooks"));
            Services = Register(new ConfigItemCollection<ConfigService>(this, "Services"));
            TableCheckers = Register(new ConfigItemCollection<ConfigTableCheck>(this, "TableCheckers"));
            ColumnCheckers = Register(new ConfigItemCollection<ConfigColumnCheck>(this, "ColumnChecks"));
            InPlaceEditors = Register(new ConfigItemCollection<ConfigInEditItem>(this, "InPlaceEditors"));
            Entities = Register(new ConfigItemCollection<ConfigEntityInfo>(this, "Entities"));
            DataFields = Register(new ConfigItemCollection<ConfigDataField>(this, "DataFields"));
            Scripts = Register(new ConfigItemCollection<ConfigScript>(this, "Scripts"));
            Assemblies = Register(new ConfigItemCollection<ConfigAssembly>(this, "Assemblies"));
            // Starts every scalar setting at its declared default (or the type default), so a
            // fresh manager has the same values as one loaded from an empty properties table.
            ResetConfigurationProperties();
        }

        /// <summary>
        /// Puts the collection in the ordered store list, in the by-type dictionary and in the
        /// shared table-name map. Dictionary.Add throws on a repeated item type, so each item type
        /// can be registered only once per manager.
        /// </summary>
        private ConfigItemCollection<T> Register<T>(ConfigItemCollection<T> collection) where T : ConfigItem
        {
            _stores.Add(collection);
            CollectionWrappersDict.Add(typeof(T), collection);
            lock (_standardTables)
            {
                _standardTables[collection.TableName] = typeof(T);
            }
            return collection;
        }

        #region Collections
        public ConfigItemCollection<ConfigMenuItem> MenuItems { get; }
        public ConfigItemCollection<ConfigGingerComponent> Components { get; }
        public ConfigItemCollection<ConfigImageResource> ImageResources { get; }
        public ConfigItemCollection<ConfigDataConnector> DataConnectors { get; }
        public ConfigItemCollection<ConfigCommand> Commands { get; }
        public ConfigItemCollection<ConfigParameter> CommandParameters { get; }
        public ConfigItemCollection<ConfigDataTableController> DataTableControllers { get; }
        public ConfigItemCollection<ConfigDataListController> DataListControllers { get; }
        public ConfigItemCollection<ConfigDataPresentation> DataPresentations { get; }
        public ConfigItemCollection<ConfigDocument> Documents { get; }
        public ConfigItemCollection<ConfigReferenceBook> ReferenceBooks { get; }
        public ConfigItemCollection<ConfigService> Services { get; }
        public ConfigItemCollection<ConfigTableCheck> TableCheckers { get; }
        public ConfigItemCollection<ConfigColumnCheck> ColumnCheckers { get; }
        public ConfigItemCollection<ConfigInEditItem> InPlaceEditors { get; }
        public ConfigItemCollection<ConfigEntityInfo> Entities { get; }
        public ConfigItemCollection<ConfigDataField> DataFields { get; }
        public ConfigItemCollection<ConfigScript> Scripts { get; }
        public ConfigItemCollection<ConfigAssembly> Assemblies { get; }

        /// <summary>
        /// The item collections by the item type they store.
        /// </summary>
        public Dictionary<Type, IConfigItemCollection> CollectionWrappersDict { get; } = new Dictionary<Type, IConfigItemCollection>();
        #endregion

        #region Configuration properties
        /// <summary>
        /// Each [Configurable] property below is a row of ConfigurationProperties:
        /// ResetConfigurationProperties sets its default, ReadConfigurationProperties reads it back
        /// and WriteConfigurationProperties stores it as text.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Идентификатор конфигурации")]
        [PropertyDescription("Под этим номером хранятся настройки пользователя")]
        public int ConfigurationID { get; set; }

        [Configurable]
        [PropertyDisplayName("Наименование конфигурации")]
        public string ConfigurationName { get; set; }

        [Configurable]
        [PropertyDisplayName("Версия конфигурации")]
        public string ConfigurationVersion { get; set; }

        [Configurable]
        [PropertyDisplayName("Пользователь конфигурации")]
        public string ConfigurationUser { get; set; }

        [Configurable]
        [PropertyDisplayName("Пароль конфигурации")]
        public string ConfigurationPass { get; set; }

        [Configurable]
        [PropertyDisplayName("Требуемая программа")]
        public string RequiedApplicationName { get; set; }

        [Configurable]
        [PropertyDisplayName("Требуемая версия программы")]
        public string RequiedApplicationVersion { get; set; }

        [Configurable]
        [PropertyDisplayName("Не проверять версию")]
        public bool NoCheckVersion { get; set; }

        /// <summary>
        /// The PropertyDefaultValue of true is applied by ResetConfigurationProperties, so a
        /// configuration with no row for this name gets true, not false.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Разрешить смену шрифта")]
        [PropertyDefaultValue(true)]
        public bool AllowChangeFont { get; set; }

        [Configurable]
        [PropertyDisplayName("Стандартное меню помощи")]
        [PropertyDefaultValue(true)]
        public bool BuildDefaultHelpMenu { get; set; }

        [Configurable]
        [PropertyDisplayName("Запретить локальную копию")]
        public bool LockToSaveLocalCopy { get; set; }

        /// <summary>
        /// Holds the ID of a script item; Find returns null for 0, so 0 leaves no start script.
        /// </summary>
        [Configurable(typeof(ConfigScript))]
        [PropertyDisplayName("Стартовый скрипт")]
        public int StartScriptID { get; set; }

        [Configurable]
        [PropertyDisplayName("Адрес обновлений")]
        [PropertyDescription("Папка FTP или HTTP с обновлениями программы, или строка подключения к хранилищу обновлений")]
        public string UpdaterAdress { get; set; }

        [Configurable]
        [PropertyDisplayName("Пользователь обновлений")]
        public string UpdaterUser { get; set; }

        [Configurable]
        [PropertyDisplayName("Пароль обновлений")]
        public string UpdaterPass { get; set; }

        [Configurable]
        [PropertyDisplayName("Файл обновления")]
        public string UpdaterFileName { get; set; }

        [Configurable]
        [PropertyDisplayName("Файл подключения к хранилищу")]
        [PropertyDescription("Файл со строкой подключения для выгрузки обновлений в хранилище")]
        public string FillRepositoryAdress { get; set; }

        [Configurable]
        [PropertyDisplayName("Источник конфигурации")]
        [PropertyDescription("Папка FTP с версиями конфигурации")]
        public string ConfigSource { get; set; }

        [Configurable]
        [PropertyDisplayName("Локальный файл конфигурации")]
        public string ConfigLocalFileName { get; set; }

        /// <summary>
        /// LoadParent reads this value after the own properties are read. A relative path is
        /// resolved against the folder of the source file, and the parent is always read as XML,
        /// whatever its extension.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Родительская конфигурация")]
        [PropertyDescription("Файл XML конфигурации, объекты которой эта конфигурация наследует")]
        public string ParentConfigurationAdress { get; set; }
        #endregion

        /// <summary>
        /// The source the configuration was loaded from.
        /// </summary>
        public ConfigSourceItem ConfigSourceItem { get; set; }

        /// <summary>
        /// The DataSet the configuration was filled from; saved items are written into it.
        /// </summary>
        public DataSet ConfigDataSet
        {
            // Null until a configuration is loaded or filled, or until a save makes EnsureDataSet
            // create an empty one.
            get { return _dataSet; }
        }

        public bool HasParent
        {
            // True only when the parent file named by ParentConfigurationAdress was found and read
            // during the last Fill.
            get { return _parentDataSet != null; }
        }

        /// <summary>
        /// A non-null value switches on developer mode for GetParentMenuItemsOfCategory, and
        /// SaveItem reports each saved item to it.
        /// </summary>
        internal ConfigurationDeveloper Developer { get; set; }

        public GingerAppManager GetAppManager()
        {
            return _appManager;
        }

        #region Load
        /// <summary>
        /// Reads the configuration from its source and fills the collections: an XML project file
        /// (file), a .gcfg, .ecfg or .xml file (ext_file, network), or an SQL Server database. A
        /// missing or unreadable source gives false and the reason.
        /// </summary>
        public bool Load(ConfigSourceItem source, out string errorMessage)
        {
            // Nothing is assigned to the manager until the read succeeds, so a failed Load leaves
            // the previous configuration, source and parent in place.
            errorMessage = null;
            if (source == null || string.IsNullOrWhiteSpace(source.Adress))
            {
                errorMessage = "Не задан источник конфигурации";
                return false;
            }

            // Reading goes into a DataSet that already has the full schema, so every source ends
            // up with the same tables and typed columns whatever it contains.
            DataSet ds = ProduceConfigDataSet();
            try
            {
                switch (source.SourceType)
                {
                    case ConfigSourceType.file:
                        if (!ReadXmlFile(source.Adress, ds, out errorMessage))
                        {
                            return false;
                        }
                        break;
                    case ConfigSourceType.ext_file:
                    case ConfigSourceType.network:
                        if (!ReadRuntimeFile(source, ds, out errorMessage))
                        {
                            return false;
                        }
                        break;
                    case ConfigSourceType.database:
                        if (!ReadDatabase(source.Adress, ds, out errorMessage))
                        {
                            return false;
                        }
                        break;
                    default:
                        errorMessage = "Источник конфигурации \"" + source.SourceType + "\" не поддерживается";
                        return false;
                }
            }
            catch (Exception e)
            {
                errorMessage = "Не удалось прочитать конфигурацию из \"" + source.Adress + "\": " + e.Message;
                return false;
            }

            // AcceptChanges marks every row as Unchanged, so later edits show as Modified or
            // Added; RejectItem relies on that state.
            ds.AcceptChanges();
            ConfigSourceItem = source;
            // Clearing the cached parent forces LoadParent to read the parent again for the new
            // source, even when the path is the same.
            _parentFileName = null;
            _parentDataSet = null;
            Fill(ds);
            return true;
        }

        private bool ReadXmlFile(string fileName, DataSet ds, out string errorMessage)
        {
            errorMessage = null;
            if (!File.Exists(fileName))
            {
                errorMessage = "Файл конфигурации не найден: " + fileName;
                return false;
            }
            // IgnoreSchema reads the data into the existing tables and columns and ignores any
            // schema in the file, so elements for unknown tables or columns are dropped.
            ds.ReadXml(fileName, XmlReadMode.IgnoreSchema);
            return true;
        }

        private bool ReadRuntimeFile(ConfigSourceItem source, DataSet ds, out string errorMessage)
        {
            errorMessage = null;
            string fileName = source.Adress;
            if (!File.Exists(fileName))
            {
                errorMessage = "Файл конфигурации не найден: " + fileName;
                return false;
            }
            // Chooses the reader by extension, compared in lower case: .gcfg is a binary DataSet,
            // .ecfg an encrypted one opened with the source's user and password, and any other
            // extension is read as XML.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension == ".gcfg")
            {
                DataSet binary = DataUtils.ReadDataSetFromBinary(File.ReadAllBytes(fileName));
                if (binary == null)
                {
                    errorMessage = "Файл конфигурации поврежден: " + fileName;
                    return false;
                }
                // The binary DataSet has its own schema, so its rows are copied by table and
                // column name into the prepared DataSet, converting values to the schema's column
                // types.
                ImportRows(ds, binary);
                return true;
            }
            if (extension == ".ecfg")
            {
                DataSet decrypted = new DataSet();
                CryptoUtils.ReadEncryptedDataSet(fileName, source.User, source.Pass, decrypted);
                ImportRows(ds, decrypted);
                return true;
            }
            return ReadXmlFile(fileName, ds, out errorMessage);
        }

        private bool ReadDatabase(string connectionString, DataSet ds, out string errorMessage)
        {
            errorMessage = null;
            // The connection is disposed when the method returns, including the early return after
            // a failed Open.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception e)
                {
                    errorMessage = "Нет подключения к базе конфигурации: " + e.Message;
                    return false;
                }
                // One query per schema table, named as in the schema; a table that exists in the
                // schema but not in the database gives a SqlException and is skipped, leaving that
                // table empty.
                foreach (DataTable table in ds.Tables)
                {
                    DataTable loaded = new DataTable(table.TableName);
                    try
                    {
                        using (SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM [" + table.TableName + "]", connection))
                        {
                            adapter.Fill(loaded);
                        }
                    }
                    catch (SqlException)
                    {
                        // A table the database does not have yet leaves that part empty.
                        continue;
                    }
                    // Rows are merged by key into the prepared table, so the loaded values are
                    // converted to the schema column types.
                    ImportTable(table, loaded);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the collections from a configuration DataSet.
        /// </summary>
        public void Fill(DataSet configDataSet)
        {
            // Properties are read twice when there is a parent: the first pass is needed only to
            // learn ParentConfigurationAdress, then the settings are reset and read parent first,
            // own second, so an own row replaces the parent value and a setting missing in the own
            // set keeps the parent value.
            _dataSet = configDataSet;
            ResetConfigurationProperties();
            ReadConfigurationProperties(configDataSet);
            LoadParent();
            if (_parentDataSet != null)
            {
                ResetConfigurationProperties();
                ReadConfigurationProperties(_parentDataSet);
                ReadConfigurationProperties(configDataSet);
            }

            // Clearing every store first means items of a previous configuration do not survive a
            // refill.
            foreach (IConfigItemStore store in _stores)
            {
                store.Clear();
            }
            // Parent items are put into the stores before the own items and are marked read-only;
            // the own items follow with canWrite true.
            if (_parentDataSet != null)
            {
                FillItems(_parentDataSet, false);
            }
            FillItems(configDataSet, true);
        }

        /// <summary>
        /// Builds one item per row for each store whose table is present in the DataSet and has an
        /// ID column; canWrite becomes the item's CanWrite.
        /// </summary>
        private void FillItems(DataSet ds, bool canWrite)
        {
            foreach (IConfigItemStore store in _stores)
            {
                DataTable table = ds.Tables[store.TableName];
                if (table == null || !table.Columns.Contains("ID"))
                {
                    continue;
                }
                foreach (DataRow row in table.Rows)
                {
                    // Deleted rows cannot be read and rows without an ID cannot be looked up, so
                    // both are skipped instead of producing items.
                    if (row.RowState == DataRowState.Deleted || row.IsNull("ID"))
                    {
                        continue;
                    }
                    // The item is created from the store's own type, which needs a public
                    // parameterless constructor; ConfigManager is set after ReadRow.
                    ConfigItem item = (ConfigItem)Activator.CreateInstance(store.StoredType);
                    item.ReadRow(row);
                    item.ConfigManager = this;
                    item.CanWrite = canWrite;
                    store.Put(item);
                }
            }
        }

        /// <summary>
        /// Reads the parent configuration named by ParentConfigurationAdress (relative to the
        /// configuration file's folder); an unreadable parent is reported and left out.
        /// </summary>
        private void LoadParent()
        {
            if (string.IsNullOrWhiteSpace(ParentConfigurationAdress))
            {
                _parentDataSet = null;
                _parentFileName = null;
                return;
            }
            string fileName = ParentConfigurationAdress;
            // Relative paths are resolved only for file sources; for a database source the Adress
            // is a connection string, not a path. Example: source C:\cfg\app.gcfg with parent
            // base.xml gives C:\cfg\base.xml.
            if (!Path.IsPathRooted(fileName) && ConfigSourceItem != null && ConfigSourceItem.SourceType != ConfigSourceType.database && !string.IsNullOrEmpty(ConfigSourceItem.Adress))
            {
                fileName = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ConfigSourceItem.Adress)), fileName);
            }
            // Skips the read when the same resolved file is already loaded; Load clears the cache,
            // so this only saves work on repeated Fill calls.
            if (_parentDataSet != null && fileName == _parentFileName)
            {
                return;
            }
            // The path is remembered before reading, and the parent set stays null on any failure,
            // so HasParent is false and only the own items load.
            _parentDataSet = null;
            _parentFileName = fileName;
            try
            {
                DataSet parent = ProduceConfigDataSet();
                if (!ReadXmlFile(fileName, parent, out string error))
                {
                    ReportError(error, "Конфигурация");
                    return;
                }
                // The parent rows are accepted so that all of them are Unchanged, like the rows of
                // a loaded own configuration.
                parent.AcceptChanges();
                _parentDataSet = parent;
            }
            catch (Exception e)
            {
                ReportError("Не удалось прочитать родительскую конфигурацию: " + e.Message, "Конфигурация");
            }
        }
        #endregion

        #region Schema
        /// <summary>
        /// An empty configuration DataSet: a table per item type (ID primary key, DisplayName,
        /// Description, ConfigImageID, then a column per [Configurable] property) and
        /// ConfigurationProperties (PropertyName, PropertyValue). Each item table and each column
        /// whose values refer to another type keeps that type in ExtendedProperties.
        /// </summary>
        public DataSet ProduceConfigDataSet()
        {
            // Tables are added in store registration order; the properties table is keyed on
            // PropertyName so WriteConfigurationProperties can find a row by name with Rows.Find.
            DataSet ds = new DataSet("GingerConfiguration");
            foreach (IConfigItemStore store in _stores)
            {
                ds.Tables.Add(CreateItemTable(store.TableName, store.StoredType));
            }
            DataTable properties = new DataTable(PropertiesTableName);
            DataColumn name = properties.Columns.Add("PropertyName", typeof(string));
            name.AllowDBNull = false;
            properties.Columns.Add("PropertyValue", typeof(string));
            properties.PrimaryKey = new[] { name };
            ds.Tables.Add(properties);
            return ds;
        }

        /// <summary>
        /// The columns come from the [Configurable] properties of the item type, named by their
        /// config name and captioned with their display name. The ID column found among them
        /// becomes the single-column primary key.
        /// </summary>
        private static DataTable CreateItemTable(string tableName, Type itemType)
        {
            DataTable table = new DataTable(tableName);
            table.ExtendedProperties[ConfigTypeKey] = itemType.AssemblyQualifiedName;
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(itemType))
            {
                DataColumn column = new DataColumn(ConfigPropertyUtils.GetConfigName(property), ConfigPropertyUtils.GetColumnType(property));
                column.Caption = ConfigPropertyUtils.GetDisplayName(property);
                Type configType = ConfigPropertyUtils.GetConfigType(property);
                // A column records its configured type only when that type differs from the
                // column's data type, for example when an int column holds the ID of an item of
                // another type.
                if (configType != column.DataType)
                {
                    column.ExtendedProperties[ConfigTypeKey] = configType.AssemblyQualifiedName;
                }
                SelectTypeAttribute select = ConfigPropertyUtils.GetAttribute<SelectTypeAttribute>(property);
                if (select != null && select.Type != null)
                {
                    column.ExtendedProperties[SelectTypeKey] = select.Type.AssemblyQualifiedName;
                }
                if (select != null && !string.IsNullOrEmpty(select.FileFilter))
                {
                    column.ExtendedProperties[SelectFileKey] = select.FileFilter;
                }
                PropertyDefaultValueAttribute defaultValue = ConfigPropertyUtils.GetAttribute<PropertyDefaultValueAttribute>(property);
                // A declared default is converted to the column type. Without one, non-string
                // columns get their type default, so a new row never holds DBNull in, say, an int
                // or bool column, while string columns stay DBNull.
                if (defaultValue != null && defaultValue.Value != null)
                {
                    column.DefaultValue = ConfigValueConverter.ToColumnValue(defaultValue.Value, column.DataType);
                }
                else if (column.DataType != typeof(string))
                {
                    column.DefaultValue = ConfigValueConverter.DefaultOf(column.DataType);
                }
                // DisplayName is forced to be non-null with an empty default, so a new row
                // satisfies the constraint before a name is written.
                if (column.ColumnName == "DisplayName")
                {
                    column.AllowDBNull = false;
                    column.DefaultValue = string.Empty;
                }
                table.Columns.Add(column);
            }
            table.PrimaryKey = new[] { table.Columns["ID"] };
            return table;
        }

        internal static Type GetStandardTableType(string tableName)
        {
            lock (_standardTables)
            {
                // A null name returns null instead of throwing from the dictionary; the lookup
                // ignores case.
                return tableName != null && _standardTables.TryGetValue(tableName, out Type type) ? type : null;
            }
        }

        /// <summary>
        /// Copies the rows of the source tables into the tables of the same names, by column
        /// name; a row whose key exists replaces the values of that row.
        /// </summary>
        internal static void ImportRows(DataSet target, DataSet source)
        {
            // Source tables with no table of the same name in the target are ignored.
            foreach (DataTable sourceTable in source.Tables)
            {
                DataTable targetTable = target.Tables[sourceTable.TableName];
                if (targetTable != null)
                {
                    ImportTable(targetTable, sourceTable);
                }
            }
        }

        /// <summary>
        /// Merges row by row: a source row whose key is found in the target overwrites only the
        /// columns both tables share; other target columns keep their values. Example: target row
        /// ID 5 with Name and Order, source row ID 5 with only Name, so Name is replaced and Order
        /// is kept.
        /// </summary>
        internal static void ImportTable(DataTable target, DataTable source)
        {
            foreach (DataRow sourceRow in source.Rows)
            {
                if (sourceRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                DataRow targetRow = FindRowByKey(target, sourceRow);
                bool isNew = targetRow == null;
                if (isNew)
                {
                    targetRow = target.NewRow();
                }
                foreach (DataColumn column in target.Columns)
                {
                    if (!source.Columns.Contains(column.ColumnName))
                    {
                        continue;
                    }
                    object value = sourceRow[column.ColumnName];
                    // A DBNull for a column that refuses nulls is skipped, so the column keeps its
                    // current value or its default instead of throwing.
                    if (value == DBNull.Value && !column.AllowDBNull)
                    {
                        continue;
                    }
                    // A value that cannot be converted to the column type is left out and the
                    // column keeps its previous value or default; the rest of the row is still
                    // copied.
                    try
                    {
                        targetRow[column] = value == DBNull.Value ? value : ConfigValueConverter.ConvertValue(value, column.DataType);
                    }
                    catch
                    {
                    }
                }
                // Adding can fail, for example when the key is null or repeats an existing key;
                // such a row is dropped and the import goes on with the next one.
                if (isNew)
                {
                    try
                    {
                        target.Rows.Add(targetRow);
                    }
                    catch (Exception)
                    {
                        // A row without its key cannot be kept.
                    }
                }
            }
        }

        /// <summary>
        /// Works only for a single-column key. The source key is converted to the target key type
        /// first, so a text key "5" from an untyped source finds the int key 5; a missing, null or
        /// unconvertible key gives null, which makes ImportTable add a new row.
        /// </summary>
        private static DataRow FindRowByKey(DataTable table, DataRow sourceRow)
        {
            if (table.PrimaryKey.Length != 1)
            {
                return null;
            }
            string keyName = table.PrimaryKey[0].ColumnName;
            if (!sourceRow.Table.Columns.Contains(keyName) || sourceRow.IsNull(keyName))
            {
                return null;
            }
            try
            {
                return table.Rows.Find(ConfigValueConverter.ConvertValue(sourceRow[keyName], table.PrimaryKey[0].DataType));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the ID up by primary key when the table has one, otherwise scans the rows,
        /// skipping deleted rows and rows with a null ID. A null table gives null, so callers may
        /// pass the result of a table lookup directly.
        /// </summary>
        private static DataRow FindItemRow(DataTable table, int id)
        {
            if (table == null)
            {
                return null;
            }
            if (table.PrimaryKey.Length == 1)
            {
                return table.Rows.Find(id);
            }
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && !row.IsNull("ID") && Convert.ToInt32(row["ID"]) == id)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the save paths a schema DataSet to write into even when nothing was loaded yet.
        /// </summary>
        private DataSet EnsureDataSet()
        {
            if (_dataSet == null)
            {
                _dataSet = ProduceConfigDataSet();
            }
            return _dataSet;
        }

        /// <summary>
        /// The configuration with its parent's items: a new DataSet, the own rows over the
        /// parent's.
        /// </summary>
        public DataSet ExportConfigDataSet()
        {
            // Parent rows go in first and own rows second; ImportTable overwrites by key, so an
            // own row with a parent item's ID replaces the parent values. Deleted own rows are
            // skipped by ImportTable.
            DataSet result = ProduceConfigDataSet();
            if (_parentDataSet != null)
            {
                ImportRows(result, _parentDataSet);
            }
            if (_dataSet != null)
            {
                ImportRows(result, _dataSet);
            }
            // The result is detached from both source DataSets and all its rows are Unchanged, so
            // changes to it do not affect the loaded configuration.
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// A copy of the table holding the items of a type.
        /// </summary>
        public DataTable ExportConfigTable(Type configType)
        {
            // Resolves the store through GetStore, so a type derived from a stored item type
            // exports that store's table; an unknown type gives null.
            IConfigItemStore store = GetStore(configType);
            if (store == null)
            {
                return null;
            }
            DataTable table = EnsureDataSet().Tables[store.TableName];
            // Returns a copy, so callers can change it without touching the configuration; when
            // the DataSet lacks the table an empty table with the right schema is returned.
            return table == null ? CreateItemTable(store.TableName, store.StoredType) : table.Copy();
        }
        #endregion

        #region Configuration properties table
        private void ResetConfigurationProperties()
        {
            // Uses the [Configurable] properties of the runtime type, so a derived manager's own
            // settings are reset too.
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                PropertyDefaultValueAttribute defaultValue = ConfigPropertyUtils.GetAttribute<PropertyDefaultValueAttribute>(property);
                // A declared default is converted to the property type; otherwise the type default
                // is used, e.g. 0 for int, false for bool, null for string.
                object value = defaultValue == null ? ConfigValueConverter.DefaultOf(property.PropertyType) : ConfigValueConverter.ConvertValue(defaultValue.Value, property.PropertyType);
                property.SetValue(this, value);
            }
        }

        private void ReadConfigurationProperties(DataSet ds)
        {
            DataTable table = ds.Tables[PropertiesTableName];
            // A DataSet without the properties table or its two columns leaves the current values
            // unchanged.
            if (table == null || !table.Columns.Contains("PropertyName") || !table.Columns.Contains("PropertyValue"))
            {
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.IsNull("PropertyName"))
                {
                    continue;
                }
                // Rows whose name matches no configurable property are ignored; a null value is
                // passed to FromText as null and converted for the property type.
                PropertyInfo property = ConfigPropertyUtils.FindProperty(GetType(), row["PropertyName"].ToString(), true);
                if (property != null)
                {
                    string text = row.IsNull("PropertyValue") ? null : row["PropertyValue"].ToString();
                    property.SetValue(this, ConfigValueConverter.FromText(text, property.PropertyType));
                }
            }
        }

        /// <summary>
        /// Writes the configuration properties into the ConfigurationProperties table.
        /// </summary>
        internal void WriteConfigurationProperties()
        {
            // Writes into the own DataSet only; the parent's properties table is never changed.
            DataTable table = EnsureDataSet().Tables[PropertiesTableName];
            if (table == null)
            {
                return;
            }
            foreach (PropertyInfo property in ConfigPropertyUtils.GetConfigurableProperties(GetType()))
            {
                string name = ConfigPropertyUtils.GetConfigName(property);
                string text = ConfigValueConverter.ToText(property.GetValue(this));
                // Rows.Find by name works because PropertyName is the table's primary key in the
                // produced schema.
                DataRow row = table.Rows.Find(name);
                if (row == null)
                {
                    // A property whose text is null gets no new row, so empty settings are not
                    // added; an existing row is instead set to DBNull.
                    if (text == null)
                    {
                        continue;
                    }
                    table.Rows.Add(name, text);
                }
                else if (!Equals(row["PropertyValue"], (object)text ?? DBNull.Value))
                {
                    row["PropertyValue"] = (object)text ?? DBNull.Value;
                }
            }
        }
        #endregion

        #region Items
        /// <summary>
        /// Exact type match is tried across all stores before base-type matching, so a type with
        /// its own store never falls into the store of its base type. Example: a type derived from
        /// ConfigCommand, with no store of its own, resolves to the Commands store.
        /// </summary>
        private IConfigItemStore GetStore(Type configType)
        {
            if (configType == null)
            {
                return null;
            }
            foreach (IConfigItemStore store in _stores)
            {
                if (store.StoredType == configType)
                {
                    return store;
                }
            }
            foreach (IConfigItemStore store in _stores)
            {
                if (store.StoredType.IsAssignableFrom(configType))
                {
                    return store;
                }
            }
            return null;
        }

        /// <summary>
        /// The stores whose items can be of the given type (it may be a base type or an
        /// interface of several).
        /// </summary>
        private List<IConfigItemStore> GetStoresOfType(Type configType)
        {
            List<IConfigItemStore> result = new List<IConfigItemStore>();
            if (configType == null)
            {
                return result;
            }
            foreach (IConfigItemStore store in _stores)
            {
                // Matches in both directions: a base type or interface gives every store whose
                // item type fits it (typeof(ConfigItem) gives all stores, as Register requires T :
                // ConfigItem), and a derived type gives the store of its base type.
                if (configType.IsAssignableFrom(store.StoredType) || store.StoredType.IsAssignableFrom(configType))
                {
                    result.Add(store);
                }
            }
            return result;
        }

        /// <summary>
        /// Null when no store fits the type, directly or through a base type.
        /// </summary>
        internal string GetTableName(Type configType)
        {
            IConfigItemStore store = GetStore(configType);
            return store == null ? null : store.TableName;
        }

        /// <summary>
        /// The item of that type (or of a type derived from it) with that ID, or null.
        /// </summary>
        public ConfigItem Find(Type configType, int id)
        {
            // ID 0 stands for no item, so it is answered without searching.
            if (id == 0)
            {
                return null;
            }
            foreach (IConfigItemStore store in GetStoresOfType(configType))
            {
                ConfigItem item = store.FindItem(id);
                // The instance check is needed because a store of a base type can hold items that
                // are not of the requested type; the first store that holds a fitting item with
                // that ID wins.
                if (item != null && configType.IsInstanceOfType(item))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// An ID no item of the configuration (or of its parent) has.
        /// </summary>
        public int NewID()
        {
            // Takes the highest ID over all stores, parent items included, plus one, so a new ID
            // is unique across every table, not only within one. Example: IDs 3 and 7 in two
            // tables give 8; empty stores give 1.
            int max = 0;
            foreach (IConfigItemStore store in _stores)
            {
                foreach (ConfigItem item in store.GetConfigItems())
                {
                    if (item.ID > max)
                    {
                        max = item.ID;
                    }
                }
            }
            return max + 1;
        }

        /// <summary>
        /// Creates an item of the type with a new ID, its values taken from the context, and
        /// writes it into the configuration. Null for a type the configuration does not store.
        /// </summary>
        public ConfigItem NewItem(Type configType, GingerContext context)
        {
            IConfigItemStore store = GetStore(configType);
            // Activator.CreateInstance below needs a concrete type with a public parameterless
            // constructor, so other types return null instead of throwing.
            if (store == null || configType.IsAbstract || configType.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            ConfigItem item = (ConfigItem)Activator.CreateInstance(configType);
            item.ConfigManager = this;
            item.CanWrite = true;
            item.ID = NewID();
            // The default name is the localized item name of the table followed by the ID, e.g.
            // with ID 8 it ends in " 8"; SetValues may then replace it from the context.
            item.DisplayName = new ConfigLocalization().GetItemName(store.TableName) + " " + item.ID;
            item.SetValues(context);
            // The row is written to the own DataSet before the store gets the item, so the new
            // item is writable and appears in exports.
            DataTable table = EnsureDataSet().Tables[store.TableName];
            if (table != null)
            {
                DataRow row = table.NewRow();
                item.WriteRow(row);
                table.Rows.Add(row);
            }
            store.Put(item);
            return item;
        }

        /// <summary>
        /// Adds an item from named values; the context's ID is kept when no item has it yet,
        /// else the item gets a new ID and the developer is told. An item that cannot be saved
        /// (no name) is reported and not added.
        /// </summary>
        internal ConfigItem ImportItem(Type configType, GingerContext context)
        {
            // The requested ID is read before NewItem, because NewItem gives the item a fresh ID
            // that SetValues may not keep.
            int id = 0;
            if (context != null && context.Contains("ID"))
            {
                id = (int)ConfigValueConverter.ConvertValue(context["ID"], typeof(int));
            }
            ConfigItem item = NewItem(configType, context);
            if (item == null)
            {
                return null;
            }
            // Example: the context asks for ID 42 while NewItem gave 8. If the store has no item
            // 42, both the item and its row are renumbered to 42 and the item is put again; if 42
            // is taken, the item keeps 8 and a note is shown.
            if (id > 0 && id != item.ID)
            {
                ConfigItem existing = GetStore(configType).FindItem(id);
                if (existing == null)
                {
                    DataTable table = EnsureDataSet().Tables[GetTableName(configType)];
                    DataRow row = FindItemRow(table, item.ID);
                    item.ID = id;
                    if (row != null)
                    {
                        row["ID"] = id;
                    }
                    GetStore(configType).Put(item);
                }
                else
                {
                    ReportNote("Код " + id + " уже занят объектом \"" + existing.DisplayName + "\": \"" + item.DisplayName + "\" загружен с кодом " + item.ID, "Загрузка конфигурации");
                }
            }
            // A save that fails, such as one with an empty name, undoes the item: DeleteItem
            // removes its row and its store entry.
            if (!SaveItem(item, out string error))
            {
                ReportError(error, item.DisplayName);
                DeleteItem(item);
                return null;
            }
            return item;
        }

        /// <summary>
        /// Writes the item into its table (adding the row if needed). Inherited items and items
        /// with no name are refused.
        /// </summary>
        internal bool SaveItem(ConfigItem item, out string error)
        {
            error = null;
            // Read-only items come from the parent; refusing them here keeps the parent's rows out
            // of the own DataSet unless ImportConfigItem first makes the item writable.
            if (!item.CanWrite)
            {
                error = "Объект \"" + item.DisplayName + "\" унаследован из родительской конфигурации и не изменяется";
                return false;
            }
            if (string.IsNullOrWhiteSpace(item.DisplayName))
            {
                error = "Не задано наименование объекта";
                return false;
            }
            IConfigItemStore store = GetStore(item.GetType());
            if (store == null)
            {
                error = "Объекты типа " + item.GetType().Name + " не хранятся в конфигурации";
                return false;
            }
            DataTable table = EnsureDataSet().Tables[store.TableName];
            if (table == null)
            {
                error = "В конфигурации нет таблицы " + store.TableName;
                return false;
            }
            // An item still carrying ID 0 gets a fresh ID before its row is looked up, so it is
            // saved as a new row.
            if (item.ID == 0)
            {
                item.ID = NewID();
            }
            // Writing can fail on DataTable constraints, for example a null in a non-null column;
            // the exception text becomes the error and the store is left unchanged.
            try
            {
                DataRow row = FindItemRow(table, item.ID);
                if (row == null)
                {
                    row = table.NewRow();
                    item.WriteRow(row);
                    table.Rows.Add(row);
                }
                else
                {
                    item.WriteRow(row);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
            // The item is put in its store only after the row was written, so the store never
            // holds a saved item without a row.
            item.ConfigManager = this;
            store.Put(item);
            if (Developer != null)
            {
                Developer.OnItemSaved(item);
            }
            return true;
        }

        /// <summary>
        /// Reads the item back from its row, dropping unsaved changes to the row.
        /// </summary>
        internal void RejectItem(ConfigItem item)
        {
            // Only the own DataSet is searched, so an item without a row there, such as a parent
            // item, is left as it is.
            IConfigItemStore store = GetStore(item.GetType());
            DataTable table = store == null || _dataSet == null ? null : _dataSet.Tables[store.TableName];
            DataRow row = FindItemRow(table, item.ID);
            if (row == null)
            {
                return;
            }
            // Only Modified rows are rejected; RejectChanges on an Added row would drop the row
            // from the table, which would lose a new item that was never accepted.
            if (row.RowState == DataRowState.Modified)
            {
                row.RejectChanges();
            }
            item.ReadRow(row);
        }

        /// <summary>
        /// The item of a row of the configuration DataSet; a row added outside the manager
        /// becomes an item here.
        /// </summary>
        internal ConfigItem GetItem(DataRow row, Type configType)
        {
            // Deleted and detached rows cannot be read safely and rows without an ID cannot be
            // matched, so they give null.
            if (row == null || configType == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached || row.IsNull("ID"))
            {
                return null;
            }
            // The ID is converted with the invariant culture, so a text ID from the row is read
            // the same way on every system.
            int id = Convert.ToInt32(row["ID"], CultureInfo.InvariantCulture);
            ConfigItem item = Find(configType, id);
            if (item != null)
            {
                return item;
            }
            IConfigItemStore store = GetStore(configType);
            if (store == null)
            {
                return null;
            }
            item = (ConfigItem)Activator.CreateInstance(store.StoredType);
            item.ReadRow(row);
            item.ConfigManager = this;
            // The item is writable only when the row belongs to the own DataSet, so a row of the
            // parent set gives a read-only item.
            item.CanWrite = row.Table.DataSet == _dataSet;
            store.Put(item);
            return item;
        }

        /// <summary>
        /// Removes a writable item and the items that belong to it (parameters of a command,
        /// column checks of a table check, child menu items).
        /// </summary>
        public bool DeleteItem(ConfigItem item)
        {
            if (item == null)
            {
                return false;
            }
            // Parent items cannot be deleted here; the error is reported to the user and false is
            // returned.
            if (!item.CanWrite)
            {
                ReportError("Объект \"" + item.DisplayName + "\" унаследован из родительской конфигурации и не удаляется", "Конфигурация");
                return false;
            }
            IConfigItemStore store = GetStore(item.GetType());
            if (store == null)
            {
                return false;
            }
            // Row.Delete marks a loaded row as Deleted so it is skipped by exports and fills,
            // while a row added since the last AcceptChanges is detached at once. True is returned
            // even when no row was found, as long as a store fits.
            DataRow row = _dataSet == null ? null : FindItemRow(_dataSet.Tables[store.TableName], item.ID);
            if (row != null)
            {
                row.Delete();
            }
            store.Remove(item);

            // Children are collected after the item has left its store and are deleted
            // recursively, so grandchildren go too; read-only children from the parent are
            // skipped. Menu children are fetched in developer mode with hidden items, so none is
            // missed.
            List<ConfigItem> children = new List<ConfigItem>();
            if (item is ConfigCommand)
            {
                children.AddRange(((ConfigCommand)item).GetConfigParameters());
            }
            else if (item is ConfigTableCheck)
            {
                children.AddRange(((ConfigTableCheck)item).GetColumnChecker());
            }
            else if (item is ConfigMenuItem)
            {
                children.AddRange(GetChildMenuItems(item.ID, true, true));
            }
            foreach (ConfigItem child in children)
            {
                if (child.CanWrite)
                {
                    DeleteItem(child);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies an inherited item into this configuration, where it becomes writable.
        /// </summary>
        public void ImportConfigItem(ConfigItem item)
        {
            if (item == null || item.CanWrite)
            {
                return;
            }
            // CanWrite must be true before SaveItem, which refuses read-only items; the item keeps
            // its ID, so its new own row overrides the parent row in ExportConfigDataSet. On
            // failure the flag is restored.
            item.CanWrite = true;
            if (!SaveItem(item, out string error))
            {
                item.CanWrite = false;
                ReportError(error, item.DisplayName);
            }
        }

        /// <summary>
        /// The items of a type (a base type or interface gives the items of every table that
        /// fits), sorted by name when sortByName.
        /// </summary>
        public ConfigItem[] GetConfigItemsOfType(Type configType, bool sortByName)
        {
            List<ConfigItem> result = new List<ConfigItem>();
            foreach (IConfigItemStore store in GetStoresOfType(configType))
            {
                foreach (ConfigItem item in store.GetConfigItems())
                {
                    // The instance check drops items of a fitting store that are not of the
                    // requested type, since GetStoresOfType also returns stores of base types.
                    if (configType.IsInstanceOfType(item))
                    {
                        result.Add(item);
                    }
                }
            }
            if (sortByName)
            {
                // Names are compared with the current culture ignoring case; equal names are
                // ordered by ID, so the order is the same on every call.
                result.Sort((x, y) =>
                {
                    int c = string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCultureIgnoreCase);
                    return c != 0 ? c : x.ID.CompareTo(y.ID);
                });
            }
            return result.ToArray();
        }

        /// <summary>
        /// The items of a type that the select context lets through: a row filter over the
        /// item table whose [Name] placeholders take the values of the owner item's properties.
        /// </summary>
        public ConfigItem[] GetConfigItemsOfType(Type configType, string selectContext, ConfigItem owner)
        {
            // The full, name-sorted list is built first; the filter only decides which IDs stay,
            // so the result keeps name order.
            ConfigItem[] all = GetConfigItemsOfType(configType, true);
            if (string.IsNullOrWhiteSpace(selectContext))
            {
                return all;
            }
            GingerContext context = owner == null ? new GingerContext() : owner.GetPropertiesContext();
            // Example: select context "EntityInfoID = [EntityInfoID]" with an owner whose
            // EntityInfoID is 12 becomes the row filter "EntityInfoID = 12".
            string filter = ReplaceContextValues(selectContext, context);
            HashSet<int> ids = new HashSet<int>();
            foreach (IConfigItemStore store in GetStoresOfType(configType))
            {
                // Both the parent and the own table are filtered, because parent items have their
                // rows only in the parent DataSet.
                foreach (DataSet ds in new[] { _parentDataSet, _dataSet })
                {
                    DataTable table = ds == null ? null : ds.Tables[store.TableName];
                    if (table == null)
                    {
                        continue;
                    }
                    try
                    {
                        foreach (DataRowView rowView in new DataView(table, filter, null, DataViewRowState.CurrentRows))
                        {
                            ids.Add(Convert.ToInt32(rowView["ID"], CultureInfo.InvariantCulture));
                        }
                    }
                    catch (Exception e)
                    {
                        ReportWarning("Условие отбора \"" + filter + "\" не применено: " + e.Message, "Конфигурация");
                        return all;
                    }
                }
            }
            return Array.FindAll(all, item => ids.Contains(item.ID));
        }

        /// <summary>
        /// The items of a type whose configured type derives from (or implements) filterType.
        /// </summary>
        public ConfigItem[] GetConfigItemsOfType(Type configType, Type filterType)
        {
            return FilterConfigItemsByExtendedConfigurableType(GetConfigItemsOfType(configType, true), filterType);
        }

        /// <summary>
        /// A null array gives an empty one and a null filter type leaves the array unchanged; items
        /// with no extended configurable type are dropped when a filter type is given.
        /// </summary>
        public ConfigItem[] FilterConfigItemsByExtendedConfigurableType(ConfigItem[] items, Type filterType)
        {
            if (items == null)
            {
                return new ConfigItem[0];
            }
            if (filterType == null)
            {
                return items;
            }
            return Array.FindAll(items, item =>
            {
                Type type = item.GetExtendedConfigurableType();
                return type != null && filterType.IsAssignableFrom(type);
            });
        }

        /// <summary>
        /// The components whose type derives from (or implements) componentType, narrowed by a
        /// select context when one is given.
        /// </summary>
        public ConfigGingerComponent[] GetConfigComponentsOfType(Type componentType, string selectContext)
        {
            List<ConfigGingerComponent> result = new List<ConfigGingerComponent>();
            foreach (ConfigItem item in GetConfigItemsOfType(typeof(ConfigGingerComponent), selectContext, null))
            {
                Type type = item.GetExtendedConfigurableType();
                // A null componentType keeps every component that has an extended configurable
                // type; components without one are always left out.
                if (type != null && (componentType == null || componentType.IsAssignableFrom(type)))
                {
                    result.Add((ConfigGingerComponent)item);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The components of a list of IDs; missing IDs are reported when reportMissing.
        /// </summary>
        public ConfigGingerComponent[] ConvertToComponents(IEnumerable<int> ids, bool reportMissing)
        {
            List<ConfigGingerComponent> result = new List<ConfigGingerComponent>();
            if (ids == null)
            {
                return result.ToArray();
            }
            // The result follows the order of the given IDs, so a repeated ID gives the same
            // component twice; unknown IDs are skipped.
            foreach (int id in ids)
            {
                ConfigGingerComponent component = Components.Find(id);
                if (component != null)
                {
                    result.Add(component);
                }
                else if (reportMissing)
                {
                    ReportWarning("Компонент " + id + " не найден", "Конфигурация");
                }
            }
            return result.ToArray();
        }

        public ConfigCommand[] GetCommands(int dataConnectorID, CommandMethod method)
        {
            List<ConfigCommand> result = new List<ConfigCommand>();
            // Keeps the order GetSortedItems returns and picks the commands of one data connector
            // that use the given method.
            foreach (ConfigCommand command in Commands.GetSortedItems())
            {
                if (command.DataConnectorID == dataConnectorID && command.Method == method)
                {
                    result.Add(command);
                }
            }
            return result.ToArray();
        }

        public ConfigReferenceBook[] GetReferenceBooksOfEntity(int entityID)
        {
            List<ConfigReferenceBook> result = new List<ConfigReferenceBook>();
            foreach (ConfigReferenceBook book in ReferenceBooks.GetSortedItems())
            {
                // An entity ID of 0 matches nothing, so reference books without an entity are
                // never returned.
                if (entityID != 0 && book.EntityInfoID == entityID)
                {
                    result.Add(book);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The public parameterless void methods a kind of item offers the developer.
        /// </summary>
        public string[] GetConfigMethods(ConfigItem item)
        {
            List<string> result = new List<string>();
            if (item == null)
            {
                return result.ToArray();
            }
            foreach (MethodInfo method in item.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips property and event accessors (special names), methods that return a value
                // and methods that take parameters.
                if (method.IsSpecialName || method.ReturnType != typeof(void) || method.GetParameters().Length > 0)
                {
                    continue;
                }
                // Only methods declared on a subclass of ConfigItem count; methods of ConfigItem
                // itself and of object are left out. Overloads and overrides add their name once.
                if (!typeof(ConfigItem).IsAssignableFrom(method.DeclaringType) || method.DeclaringType == typeof(ConfigItem))
                {
                    continue;
                }
                if (!result.Contains(method.Name))
                {
                    result.Add(method.Name);
                }
            }
            return result.ToArray();
        }

        public string GetCurrentUserName()
        {
            // The user is taken from the first source that has one: the source item's user, then
            // the SQL login in the connection string when integrated security is off, then the
            // application manager, then the Windows user name.
            if (ConfigSourceItem != null && !string.IsNullOrWhiteSpace(ConfigSourceItem.User))
            {
                return ConfigSourceItem.User;
            }
            if (ConfigSourceItem != null && ConfigSourceItem.SourceType == ConfigSourceType.database)
            {
                try
                {
                    // A connection string the builder cannot parse throws ArgumentException, which
                    // is ignored so the lookup goes on to the next source.
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConfigSourceItem.Adress);
                    if (!builder.IntegratedSecurity && !string.IsNullOrEmpty(builder.UserID))
                    {
                        return builder.UserID;
                    }
                }
                catch (ArgumentException)
                {
                }
            }
            return _appManager != null ? _appManager.UserName : Environment.UserName;
        }
        #endregion

        #region Links
        /// <summary>
        /// The ID lists the item's own properties hold.
        /// </summary>
        public ConfigIDCollection[] GetConfigIdCollections(ConfigItem item)
        {
            List<ConfigIDCollection> result = new List<ConfigIDCollection>();
            // Retrieve reads the item's own properties; each that holds an ID list becomes a
            // collection bound to that item and property name.
            ConfigComponentPropertiesSet set = new ConfigComponentPropertiesSet();
            set.Retrieve(item, true);
            foreach (ConfigComponentProperty property in set)
            {
                if (property.IsConfigIDCollection())
                {
                    result.Add(new ConfigIDCollection(property.ConfigType, property.PropertyName, item));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The items the item's own properties refer to by ID.
        /// </summary>
        public ConfigItem[] GetLinkedConfigItems(ConfigItem item)
        {
            List<ConfigItem> result = new List<ConfigItem>();
            ConfigComponentPropertiesSet set = new ConfigComponentPropertiesSet();
            set.Retrieve(item, true);
            foreach (ConfigComponentProperty property in set)
            {
                if (property.IsLink())
                {
                    // Links holding 0 or an unknown ID give null from Find and are left out; an
                    // item linked by several properties appears once.
                    ConfigItem linked = Find(property.ConfigType, property.ValueAsID());
                    if (linked != null && !result.Contains(linked))
                    {
                        result.Add(linked);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The items whose properties (own or extended) refer to the item, by ID or in an ID
        /// list.
        /// </summary>
        public ConfigItem[] GetReferalConfigItems(ConfigItem target)
        {
            List<ConfigItem> result = new List<ConfigItem>();
            if (target == null)
            {
                return result.ToArray();
            }
            // Scans every item of every store, parent items included, and checks own and extended
            // properties through GetAllProperties.
            foreach (IConfigItemStore store in _stores)
            {
                foreach (ConfigItem item in store.GetConfigItems())
                {
                    if (ReferenceEquals(item, target) || result.Contains(item))
                    {
                        continue;
                    }
                    foreach (ConfigComponentProperty property in item.GetAllProperties())
                    {
                        // A property counts only when its configured type accepts the target, so
                        // an equal ID in a property that refers to another kind of item is not a
                        // match.
                        if (!property.ConfigType.IsInstanceOfType(target))
                        {
                            continue;
                        }
                        // A single link matches on its ID; an ID list is parsed from its
                        // serialized text and matches when it contains the ID. After the first
                        // match the item's other properties are not checked.
                        if ((property.IsLink() && property.ValueAsID() == target.ID) ||
                            (property.IsConfigIDCollection() && Array.IndexOf(ConfigIDCollection.ParseSerializeString(property.PropertyValue), target.ID) >= 0))
                        {
                            result.Add(item);
                            break;
                        }
                    }
                }
            }
            return result.ToArray();
        }

        public ConfigItem[] GetReferenceItems(ConfigItem target)
        {
            return GetReferalConfigItems(target);
        }
        #endregion

        #region Menus
        private static bool IsMenuItemShown(ConfigMenuItem item, bool developeMode, bool withHidden)
        {
            // Development-only items are shown only in developer mode, hidden items only when
            // withHidden; both conditions must hold.
            return (developeMode || !item.DevelopeOnly) && (withHidden || !item.Hidden);
        }

        private static ConfigMenuItem[] SortMenuItems(List<ConfigMenuItem> items)
        {
            // Sorts by DisplayOrder, then by ID, so items with the same order keep a fixed order.
            items.Sort((x, y) => x.DisplayOrder != y.DisplayOrder ? x.DisplayOrder.CompareTo(y.DisplayOrder) : x.ID.CompareTo(y.ID));
            return items.ToArray();
        }

        /// <summary>
        /// The menu items of a category's menu owned by ownerID (0 for the application menus),
        /// the root items only when rootOnly, in display order. Development items appear only in
        /// developer mode, hidden ones only when withHidden.
        /// </summary>
        public ConfigMenuItem[] GetMenuItems(GingerObjectCategory category, int ownerID, bool rootOnly, bool developeMode = false, bool withHidden = false)
        {
            List<ConfigMenuItem> result = new List<ConfigMenuItem>();
            foreach (ConfigMenuItem item in MenuItems)
            {
                // All three conditions must hold: category, owner ID and, when rootOnly, no parent
                // menu item (ParentMenuItemID 0).
                if (item.Category == category && item.OwnerID == ownerID && (!rootOnly || item.ParentMenuItemID == 0) && IsMenuItemShown(item, developeMode, withHidden))
                {
                    result.Add(item);
                }
            }
            return SortMenuItems(result);
        }

        public ConfigMenuItem[] GetChildMenuItems(ConfigMenuItem parent, bool developeMode = false, bool withHidden = false)
        {
            if (parent == null)
            {
                return new ConfigMenuItem[0];
            }
            return GetChildMenuItems(parent.ID, developeMode, withHidden);
        }

        /// <summary>
        /// The items directly under a menu item (under none: the root items of every menu), in
        /// display order.
        /// </summary>
        public ConfigMenuItem[] GetChildMenuItems(int parentID, bool developeMode, bool withHidden)
        {
            List<ConfigMenuItem> result = new List<ConfigMenuItem>();
            foreach (ConfigMenuItem item in MenuItems)
            {
                // The ID check keeps an item whose parent ID is its own from being its own child,
                // which stops DeleteItem from recursing into the same item. Parent ID 0 gives the
                // root items of every menu.
                if (item.ParentMenuItemID == parentID && item.ID != parentID && IsMenuItemShown(item, developeMode, withHidden))
                {
                    result.Add(item);
                }
            }
            return SortMenuItems(result);
        }

        /// <summary>
        /// The root items of a category, hidden ones included (development items only in
        /// developer mode or without an application).
        /// </summary>
        public ConfigMenuItem[] GetParentMenuItemsOfCategory(GingerObjectCategory category)
        {
            List<ConfigMenuItem> result = new List<ConfigMenuItem>();
            // Without an application manager every development item is included; otherwise they
            // are included only when a Developer is set.
            bool developeMode = _appManager == null || IsDevelopeMode();
            foreach (ConfigMenuItem item in MenuItems)
            {
                if (item.Category == category && item.ParentMenuItemID == 0 && IsMenuItemShown(item, developeMode, true))
                {
                    result.Add(item);
                }
            }
            return SortMenuItems(result);
        }

        private bool IsDevelopeMode()
        {
            return Developer != null;
        }

        /// <summary>
        /// The menu items that belong to the item's menu or run the item.
        /// </summary>
        public ConfigMenuItem[] GetMenuItemsOfConfigObject(ConfigItem configItem)
        {
            List<ConfigMenuItem> result = new List<ConfigMenuItem>();
            if (configItem == null)
            {
                return result.ToArray();
            }
            GingerObjectCategory category = GetConfigCategory(configItem);
            foreach (ConfigMenuItem item in MenuItems)
            {
                // Owned menu items count only for item kinds with their own category;
                // application-level items never count as owners, since the application menus use
                // owner 0.
                bool owned = category != GingerObjectCategory.application && item.Category == category && item.OwnerID == configItem.ID;
                // A menu item runs this item when its object ID equals the item's ID and its
                // target type accepts the item; a target type of plain ConfigItem is excluded so
                // that an ID alone does not match any kind of item.
                bool runs = item.ConfigObjectID == configItem.ID && item.GetTargetConfigType().IsInstanceOfType(configItem) && item.GetTargetConfigType() != typeof(ConfigItem);
                if (owned || runs)
                {
                    result.Add(item);
                }
            }
            return SortMenuItems(result);
        }

        /// <summary>
        /// The menu category of the items a configuration item owns.
        /// </summary>
        public static GingerObjectCategory GetConfigCategory(ConfigItem configItem)
        {
            // Checks run in this order and the first match wins; any other item belongs to the
            // application category.
            if (configItem is ConfigDataTableController)
            {
                return GingerObjectCategory.DataTableController;
            }
            if (configItem is ConfigDataListController)
            {
                return GingerObjectCategory.DataListController;
            }
            if (configItem is ConfigDataPresentation)
            {
                return GingerObjectCategory.DataPresentation;
            }
            if (configItem is ConfigReferenceBook)
            {
                return GingerObjectCategory.ReferenceBook;
            }
            if (configItem is ConfigDocument)
            {
                return GingerObjectCategory.Document;
            }
            if (configItem is ConfigGingerComponent)
            {
                return GingerObjectCategory.Component;
            }
            return GingerObjectCategory.application;
        }
        #endregion

        public static bool IsImportant(PropertyInfo property)
        {
            // True only when the property carries ConfigImportantAttribute; null gives false.
            return property != null && ConfigPropertyUtils.GetAttribute<ConfigImportantAttribute>(property) != null;
        }

        /// <summary>
        /// Puts the context's values into a select context: [Name] becomes the value (text in
        /// quotes, numbers as they are, NULL when the context has no such value).
        /// </summary>
        internal static string ReplaceContextValues(string expression, GingerContext context)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return expression;
            }
            // Each [Name] made of word characters is replaced, so a bracketed column name written
            // as [Name] is also replaced; column names must be written without brackets in select
            // contexts.
            return Regex.Replace(expression, @"\[(\w+)\]", match =>
            {
                string name = match.Groups[1].Value;
                if (context == null || !context.Contains(name))
                {
                    return "NULL";
                }
                object value = context[name];
                if (value == null || value == DBNull.Value)
                {
                    return "NULL";
                }
                // Enums become their integer value, booleans true or false, and other numbers
                // invariant-culture text, e.g. 1.5 and never 1,5.
                if (value is Enum)
                {
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                if (value is bool)
                {
                    return (bool)value ? "true" : "false";
                }
                if (value is IConvertible && !(value is string) && !(value is char) && !(value is DateTime))
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                // Strings, chars, dates and other values become quoted text with inner quotes
                // doubled, e.g. it's becomes 'it''s', as the row filter syntax needs.
                return "'" + ConfigValueConverter.ToText(value).Replace("'", "''") + "'";
            });
        }

        internal void ReportError(string message, string caption)
        {
            // Messages are dropped when there is no application manager or no text; a null caption
            // is sent as an empty one.
            if (_appManager != null && !string.IsNullOrEmpty(message))
            {
                _appManager.SendMessage(message, caption ?? string.Empty, MessageLevel.Error);
            }
        }

        /// <summary>
        /// A warning in the popup (and the log), for notes that may come many at once.
        /// </summary>
        internal void ReportNote(string message, string caption)
        {
            // Goes to the popup channel of the application manager at warning level instead of the
            // message channel used by ReportWarning.
            if (_appManager != null && !string.IsNullOrEmpty(message))
            {
                _appManager.SendPopupMessage(message, caption ?? string.Empty, MessageLevel.Warning);
            }
        }

        /// <summary>
        /// Same as ReportError but at warning level; used when a filter or a lookup falls back
        /// instead of failing.
        /// </summary>
        internal void ReportWarning(string message, string caption)
        {
            if (_appManager != null && !string.IsNullOrEmpty(message))
            {
                _appManager.SendMessage(message, caption ?? string.Empty, MessageLevel.Warning);
            }
        }
    }
}
