using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// Named values handed to commands and components.
    /// </summary>
    public class GingerContext
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public string[] Keys
        {
            get { return new List<string>(_values.Keys).ToArray(); }
        }

        public object this[string name]
        {
            get { return _values.TryGetValue(name, out object value) ? value : null; }
            set { _values[name] = value; }
        }

        public void Add(string name, object value)
        {
            _values[name] = value;
        }

        public bool Contains(string name)
        {
            return _values.ContainsKey(name);
        }
    }
}
