using System;
using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// The words of a text in their order.
    /// </summary>
    public class SemanticItemsCollection
    {
        private static readonly char[] SEPARATORS = new char[] { ' ', '\t', '\r', '\n', ',', ';' };

        private readonly List<SemanticItem> _items = new List<SemanticItem>();

        public SemanticItemsCollection()
        {
        }

        /// <summary>
        /// Splits the text into words; the words found among keyWords, ignoring case, are keys.
        /// </summary>
        public SemanticItemsCollection(string text, IEnumerable<string> keyWords)
        {
            HashSet<string> keys = new HashSet<string>(keyWords ?? new string[0], StringComparer.CurrentCultureIgnoreCase);
            foreach (string word in (text ?? string.Empty).Split(SEPARATORS, StringSplitOptions.RemoveEmptyEntries))
            {
                _items.Add(new SemanticItem(word, keys.Contains(word)));
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public SemanticItem this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(SemanticItem item)
        {
            _items.Add(item);
        }
    }
}
