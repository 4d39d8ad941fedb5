/*
 * Holds the items of one configuration table of type T in two forms: a list that keeps the order
 * they were added and a dictionary from ID to item for lookups. Reads go through the typed methods
 * or their ConfigItem counterparts, and every array returned is a new copy. Items enter and leave
 * only through the explicitly implemented IConfigItemStore members, which keep the list and the
 * dictionary pointing at the same instances. ImportItem passes typeof(T) to the
 * ConfigurationManager given at construction and lets it do the work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// The items of one configuration table, in the order they were read.
    /// </summary>
    public class ConfigItemCollection<T> : IConfigItemStore, IEnumerable<T> where T : ConfigItem
    {
        private readonly List<T> _items = new List<T>();
        /// <summary>
        /// Holds the same instances as _items, keyed by the ID each had when it was put; Put moves
        /// an item whose ID has changed since then to its new key.
        /// </summary>
        private readonly Dictionary<int, T> _index = new Dictionary<int, T>();
        /// <summary>
        /// Used only by ImportItem.
        /// </summary>
        private readonly ConfigurationManager _manager;

        internal ConfigItemCollection(ConfigurationManager manager, string tableName)
        {
            _manager = manager;
            TableName = tableName;
        }

        /// <summary>
        /// Lets code that only sees IConfigItemStore learn the item type T.
        /// </summary>
        public Type StoredType
        {
            get { return typeof(T); }
        }

        public string TableName { get; }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// The item with that ID, or null.
        /// </summary>
        public T Find(int id)
        {
            return _index.TryGetValue(id, out T item) ? item : null;
        }

        public bool Exists(int id)
        {
            return _index.ContainsKey(id);
        }

        public T[] GetItems()
        {
            // A copy, so callers may change the array without touching the collection.
            return _items.ToArray();
        }

        /// <summary>
        /// The items by name.
        /// </summary>
        public T[] GetSortedItems()
        {
            List<T> list = new List<T>(_items);
            list.Sort(CompareByName);
            return list.ToArray();
        }

        /// <summary>
        /// The items by the value of a property, then by name.
        /// </summary>
        public T[] GetSortedItems(string propertyName)
        {
            // A null, empty or unknown property name falls back to the order by name alone.
            PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : typeof(T).GetProperty(propertyName);
            if (property == null)
            {
                return GetSortedItems();
            }
            List<T> list = new List<T>(_items);
            list.Sort((x, y) =>
            {
                // Comparer.Default sorts null before any value and needs comparable values of one
                // type; otherwise Sort throws InvalidOperationException. Equal values fall back to
                // the order by name.
                int result = Comparer.Default.Compare(property.GetValue(x), property.GetValue(y));
                return result != 0 ? result : CompareByName(x, y);
            });
            return list.ToArray();
        }

        public ConfigItem FindItem(int id)
        {
            return Find(id);
        }

        public ConfigItem[] GetConfigItems()
        {
            return _items.ConvertAll(item => (ConfigItem)item).ToArray();
        }

        /// <summary>
        /// Adds an item from named values (a row, a key/value file) and saves it.
        /// </summary>
        public ConfigItem ImportItem(GingerContext context)
        {
            return _manager.ImportItem(typeof(T), context);
        }

        void IConfigItemStore.Put(ConfigItem item)
        {
            T typed = (T)item;
            // The ID is already present. If it maps to the same instance, nothing changes; a
            // different instance takes the old one's place in the list, so the order is kept.
            if (_index.TryGetValue(item.ID, out T existing))
            {
                if (!ReferenceEquals(existing, typed))
                {
                    _items[_items.IndexOf(existing)] = typed;
                    _index[item.ID] = typed;
                }
                return;
            }
            // An item whose ID changed since it was put is moved to its new key.
            int oldIndex = _items.IndexOf(typed);
            if (oldIndex >= 0)
            {
                // The old key is found by instance, since the item no longer carries it. The loop
                // breaks right after Remove, so it never keeps enumerating a modified dictionary.
                // Example: an item is put with ID 5, its ID is changed to 9 and it is put again;
                // key 5 goes, key 9 is added, and its list position stays.
                foreach (KeyValuePair<int, T> pair in _index)
                {
                    if (ReferenceEquals(pair.Value, typed))
                    {
                        _index.Remove(pair.Key);
                        break;
                    }
                }
            }
            else
            {
                // A new instance goes at the end of the list.
                _items.Add(typed);
            }
            _index[item.ID] = typed;
        }

        void IConfigItemStore.Remove(ConfigItem item)
        {
            // An item of another type is ignored.
            T typed = item as T;
            if (typed == null)
            {
                return;
            }
            _items.Remove(typed);
            // The key is dropped only when it maps to this very instance, so removing a stale copy
            // leaves the current item under that ID.
            if (_index.TryGetValue(item.ID, out T existing) && ReferenceEquals(existing, typed))
            {
                _index.Remove(item.ID);
            }
        }

        void IConfigItemStore.Clear()
        {
            _items.Clear();
            _index.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static int CompareByName(T x, T y)
        {
            // Names compare case-insensitively in the current culture. Equal names fall back to
            // the ID because List.Sort is not stable; two items named "Main" with IDs 7 and 3 come
            // out as 3, then 7.
            int result = string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCultureIgnoreCase);
            return result != 0 ? result : x.ID.CompareTo(y.ID);
        }
    }
}
