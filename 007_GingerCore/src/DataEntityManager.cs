/*
 * Keeps the values of an entity in a dictionary keyed by a positive long, filled from a store that
 * a subclass supplies through the abstract store methods. SetAppManager must run first: it binds
 * the configuration, applies configured property values, picks the stored properties of T, finds
 * the key and display properties, then prepares the store and loads every row. Append, Update and
 * Delete call the store first and change the dictionary only when the store reports success. Load
 * and Reset read the whole table through ReadStore. The dictionary holds the very objects passed
 * in, not copies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// An entity whose values are objects of T kept in the memory of the process by their local
    /// key. The values are read from the entity's store when it is created; adding, changing and
    /// removing a value goes to the store first and then to the cache. Properties of T are read
    /// from and written to the store's columns of the same names.
    /// </summary>
    [ConfigHidden]
    public abstract class DataEntityManager<T> : IEntityManager where T : class, new()
    {
        /// <summary>
        /// Only keys above zero end up here: Load skips the others, Append rejects them, and
        /// Update, Delete and Reset pass CheckKey first.
        /// </summary>
        protected readonly Dictionary<long, T> _dict = new Dictionary<long, T>();

        private ConfigEntityInfo _config;
        private PropertyInfo _keyProperty;
        private PropertyInfo _displayProperty;
        /// <summary>
        /// Empty until SetAppManager, so ToContext and CreateValue touch no property before then.
        /// It is filled with public, writable, non-indexed properties of a primitive, enum, string,
        /// decimal or DateTime type, nullable forms included.
        /// </summary>
        private PropertyInfo[] _valueProperties = new PropertyInfo[0];
        private DataEntityFormatter<T> _formatter;

        /// <summary>
        /// Looked up among the stored properties, trimmed and case-insensitively, so the key
        /// property must have one of the stored types.
        /// </summary>
        [Configurable]
        [PropertyDisplayName("Свойство ключа")]
        [PropertyDescription("Свойство значения с локальным ID")]
        [PropertyDefaultValue("ID")]
        public string KeyPropertyName { get; set; } = "ID";

        [Configurable]
        [PropertyDisplayName("Свойство наименования")]
        [PropertyDescription("Свойство значения, которое показывается вместо ID")]
        [PropertyDefaultValue("Name")]
        public string DisplayPropertyName { get; set; } = "Name";

        public GingerAppManager AppManager { get; private set; }

        public int ConfigID
        {
            // 0 until SetAppManager has accepted a ConfigEntityInfo.
            get { return _config == null ? 0 : _config.ID; }
        }

        public ConfigEntityInfo Config
        {
            get { return _config; }
        }

        public IGingerFormatter Formatter
        {
            get { return _formatter; }
        }

        public int Count
        {
            get { return _dict.Count; }
        }

        public string GetDisplayName()
        {
            return _config == null ? typeof(T).Name : _config.DisplayName;
        }

        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            // With no manager the entity stays unbound and false is returned.
            if (AppManager == null)
            {
                return false;
            }
            _config = config as ConfigEntityInfo;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }
            // Runs before the lookups below, which read KeyPropertyName and DisplayPropertyName.
            _config.GetExtendedConfigProperties().Apply(this);
            _valueProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsStoredType(p.PropertyType))
                .ToArray();
            _keyProperty = FindProperty(KeyPropertyName);
            if (_keyProperty == null)
            {
                AppManager.SendConfigurationError("У значения " + typeof(T).Name + " нет свойства ключа '" + KeyPropertyName + "'", GetDisplayName());
                return false;
            }
            // A missing display property is allowed; GetDisplayText then shows the key instead.
            _displayProperty = FindProperty(DisplayPropertyName);
            _formatter = new DataEntityFormatter<T>(this);
            // Load runs only when InitStore succeeds.
            return InitStore() && Load();
        }

        /// <summary>
        /// Checks the configured store and prepares it for reading.
        /// </summary>
        protected abstract bool InitStore();

        /// <summary>
        /// The stored records, one row a value; null when they cannot be read.
        /// </summary>
        protected abstract DataTable ReadStore();

        protected abstract bool StoreAppend(GingerContext values, out object key);

        protected abstract bool StoreUpdate(GingerContext values);

        protected abstract bool StoreDelete(GingerContext values);

        /// <summary>
        /// Reads every value from the store again.
        /// </summary>
        public bool Load()
        {
            DataTable table = ReadStore();
            // Returning before Clear keeps the previous cache when the store cannot be read.
            if (table == null)
            {
                return false;
            }
            _dict.Clear();
            foreach (DataRow row in table.Rows)
            {
                // Fields of a deleted row cannot be read in their current version, so such rows
                // are passed over.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                T item = CreateValue(row);
                long key = KeyOf(item);
                // Rows whose key is 0 or less are dropped; when two rows share a key, the later
                // one stays.
                if (key > 0)
                {
                    _dict[key] = item;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores a new value; its key property gets the key the store gave it.
        /// </summary>
        public bool Append(T item)
        {
            if (!CheckValue(item))
            {
                return false;
            }
            object key;
            // The key goes to the store only when the item already has one. An item with ID 15
            // sends ID=15; one with 0 leaves the key out.
            if (!StoreAppend(ToContext(item, KeyOf(item) > 0), out key))
            {
                return false;
            }
            long id = ToKey(key);
            // A key that converts to 0 or less is reported; the item is neither cached nor
            // changed.
            if (id <= 0)
            {
                AppManager.SendMessage("Хранилище не вернуло ID нового значения", GetDisplayName(), MessageLevel.Error);
                return false;
            }
            // The key is written back converted to the key property's type, so an int ID property
            // with store key 42 gets 42.
            _keyProperty.SetValue(item, ConfigValueConverter.ConvertValue(id, _keyProperty.PropertyType));
            _dict[id] = item;
            return true;
        }

        public bool Update(T item)
        {
            if (!CheckValue(item) || !CheckKey(item) || !StoreUpdate(ToContext(item, true)))
            {
                return false;
            }
            // The passed object replaces whatever instance was cached under that key.
            _dict[KeyOf(item)] = item;
            return true;
        }

        public bool Delete(T item)
        {
            if (!CheckValue(item) || !CheckKey(item))
            {
                return false;
            }
            long key = KeyOf(item);
            // Only the key is sent, under the key property's actual name.
            if (!StoreDelete(new GingerContext(_keyProperty.Name, key)))
            {
                return false;
            }
            _dict.Remove(key);
            return true;
        }

        /// <summary>
        /// Drops the cached value of the item's key and reads it from the store again; false when
        /// the store no longer has it.
        /// </summary>
        public bool Reset(T item)
        {
            if (!CheckValue(item) || !CheckKey(item))
            {
                return false;
            }
            long key = KeyOf(item);
            // Removed before the read, so a failed read or a missing row leaves the key uncached.
            _dict.Remove(key);
            DataTable table = ReadStore();
            if (table == null)
            {
                return false;
            }
            // The whole table is read and scanned; the first row with the key wins.
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                T stored = CreateValue(row);
                if (KeyOf(stored) == key)
                {
                    _dict[key] = stored;
                    return true;
                }
            }
            return false;
        }

        public bool TryGetValue(long id, out T item)
        {
            return _dict.TryGetValue(id, out item);
        }

        /// <summary>
        /// The first cached value the match accepts, or null.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            // Which match counts as first follows the dictionary's enumeration order.
            foreach (T item in _dict.Values)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return null;
        }

        public T[] GetValues()
        {
            // A new array, but the values in it are the cached objects themselves.
            return _dict.Values.ToArray();
        }

        public CompaundItem[] GetItems()
        {
            // Sorted by display text, ignoring case in the current culture.
            return _dict
                .Select(pair => new CompaundItem(pair.Key, GetDisplayText(pair.Value), GetDisplayName()))
                .OrderBy(item => item.DisplayValue, StringComparer.CurrentCultureIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// The text shown for a key: the display property of its value; empty when the key is
        /// not known.
        /// </summary>
        public string GetKeyDisplayText(object key)
        {
            T item;
            // The key is converted first, so a key not in the cache gives empty text.
            if (!_dict.TryGetValue(ToKey(key), out item))
            {
                return string.Empty;
            }
            return GetDisplayText(item);
        }

        protected long KeyOf(T item)
        {
            // A null item gives 0, which every caller treats as having no key.
            return item == null ? 0 : ToKey(_keyProperty.GetValue(item));
        }

        /// <summary>
        /// The values of the item's properties by name; a new item's empty key is left out, so
        /// that the store gives one.
        /// </summary>
        protected GingerContext ToContext(T item, bool withKey)
        {
            GingerContext context = new GingerContext();
            foreach (PropertyInfo property in _valueProperties)
            {
                // Append passes false for an item without a key, so the key column is left out for
                // the store to fill.
                if (!withKey && property == _keyProperty)
                {
                    continue;
                }
                // A null property value is sent as DBNull.
                context.Add(property.Name, property.GetValue(item) ?? DBNull.Value);
            }
            return context;
        }

        private T CreateValue(DataRow row)
        {
            T item = new T();
            foreach (PropertyInfo property in _valueProperties)
            {
                // A property whose column is missing from the table keeps the value that new T()
                // gave it.
                if (row.Table.Columns.Contains(property.Name))
                {
                    property.SetValue(item, ConfigValueConverter.ConvertValue(row[property.Name], property.PropertyType));
                }
            }
            return item;
        }

        private string GetDisplayText(T item)
        {
            // With no display property, the key value is shown.
            object value = _displayProperty == null ? _keyProperty.GetValue(item) : _displayProperty.GetValue(item);
            return ValueUtils.ValueToString(value);
        }

        private bool CheckValue(T item)
        {
            if (item != null)
            {
                return true;
            }
            // A null item is reported through AppManager and fails the operation.
            AppManager.SendMessage("Значение не задано или не является " + typeof(T).Name, GetDisplayName(), MessageLevel.Error);
            return false;
        }

        private bool CheckKey(T item)
        {
            if (KeyOf(item) > 0)
            {
                return true;
            }
            // Update, Delete and Reset refuse values whose key is 0 or less.
            AppManager.SendMessage("У значения нет локального ID", GetDisplayName(), MessageLevel.Error);
            return false;
        }

        private PropertyInfo FindProperty(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            // The name is trimmed and compared case-insensitively, so " id " finds a property
            // named ID.
            return _valueProperties.FirstOrDefault(p => string.Equals(p.Name, name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsStoredType(Type type)
        {
            // Nullable types are judged by their underlying type, so int? is stored like int.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsPrimitive || target.IsEnum || target == typeof(string) || target == typeof(decimal) || target == typeof(DateTime);
        }

        private static long ToKey(object value)
        {
            return value.ValueAsLong(0);
        }
    }
}
