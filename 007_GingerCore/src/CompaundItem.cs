using System;

namespace GingerCore
{
    /// <summary>
    /// A selected value: the key that is stored and the text shown for it. Notion names what the
    /// key refers to, such as the entity it was taken from.
    /// </summary>
    public class CompaundItem
    {
        private readonly object _key;
        private readonly string _displayValue;
        private readonly string _notion;

        public CompaundItem() : this(null, string.Empty, string.Empty)
        {
        }

        public CompaundItem(object key) : this(key, string.Empty, string.Empty)
        {
        }

        public CompaundItem(object key, string displayValue) : this(key, displayValue, string.Empty)
        {
        }

        public CompaundItem(object key, string displayValue, string notion)
        {
            _key = key;
            _displayValue = displayValue ?? string.Empty;
            _notion = notion ?? string.Empty;
        }

        public static CompaundItem EmptyItem()
        {
            return new CompaundItem();
        }

        public object Key
        {
            get { return _key; }
        }

        /// <summary>
        /// The text given with the key; empty when only the key is known.
        /// </summary>
        public string DisplayValue
        {
            get { return _displayValue; }
        }

        public string Notion
        {
            get { return _notion; }
        }

        /// <summary>
        /// The text to show: DisplayValue, or the key itself when no text was given.
        /// </summary>
        public string Display
        {
            get
            {
                if (_displayValue.Length > 0 || _key == null || _key == DBNull.Value)
                {
                    return _displayValue;
                }
                return _key.ToString();
            }
        }

        /// <summary>
        /// Lists bound with DisplayMember "DisplayName" show this.
        /// </summary>
        public string DisplayName
        {
            get { return Display; }
        }
    }
}
