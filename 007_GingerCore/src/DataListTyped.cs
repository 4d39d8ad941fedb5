/*
 * Extends List<T> with lookup by a key member chosen by name. The constructor binds a getter for
 * that member once, and TryFindByKey scans the items with that getter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GingerCore
{
    /// <summary>
    /// A list of objects found by the value of their key member, a property or field.
    /// </summary>
    public class DataListTyped<T> : List<T> where T : class
    {
        private readonly Func<T, object> _keyOf;

        public DataListTyped(string keyMember)
        {
            // A public instance property is preferred, matched ignoring case. A public field of
            // that name is the fallback, and if neither exists an ArgumentException is thrown.
            PropertyInfo property = typeof(T).GetProperty(keyMember, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null)
            {
                _keyOf = item => property.GetValue(item, null);
                return;
            }
            FieldInfo field = typeof(T).GetField(keyMember, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (field == null)
            {
                throw new ArgumentException("У типа " + typeof(T).Name + " нет члена " + keyMember, "keyMember");
            }
            _keyOf = item => field.GetValue(item);
        }

        public bool TryFindByKey(object key, out T item)
        {
            foreach (T candidate in this)
            {
                // A linear scan returns the first match. Null items are skipped, and
                // DataKey.AreEqual lets an int key find a long or decimal member.
                if (candidate != null && DataKey.AreEqual(_keyOf(candidate), key))
                {
                    item = candidate;
                    return true;
                }
            }
            item = null;
            return false;
        }
    }
}
