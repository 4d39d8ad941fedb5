/*
 * Wraps one DataRow of a GingerReferenceBook and reads every value through that book: the key by
 * the book's KeyMember, the display text by GetRowDisplayValue and other properties by
 * GetRowValue.
 */
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// An item of a GingerReferenceBook: one row of the book's table.
    /// </summary>
    public class GingerReferenceItem : IReferenceItem
    {
        private readonly GingerReferenceBook _book;
        private readonly DataRow _row;

        public GingerReferenceItem(GingerReferenceBook book, DataRow row)
        {
            _book = book;
            _row = row;
        }

        public DataRow Row
        {
            get { return _row; }
        }

        public object KeyValue
        {
            // The key is read from the row on each call, so it follows later edits to the row.
            get { return _book.GetRowValue(_row, _book.KeyMember); }
        }

        public string DisplayValue
        {
            get { return _book.GetRowDisplayValue(_row); }
        }

        public IReferenceBook ReferenceBook
        {
            get { return _book; }
        }

        public string GetKeyPropertyName()
        {
            return _book.KeyMember;
        }

        public object GetPropertyValue(string propertyName)
        {
            return _book.GetRowValue(_row, propertyName);
        }

        public object GetPropertyValue(DataField field)
        {
            // A virtual field computes its value from the row itself instead of being looked up by
            // FieldName.
            if (field.IsVirtual)
            {
                return field.GetValue(_row);
            }
            return _book.GetRowValue(_row, field.FieldName);
        }

        public override string ToString()
        {
            // The item shows as its display text wherever it is turned into a string.
            return DisplayValue;
        }
    }
}
