namespace GingerCore
{
    /// <summary>
    /// One item of a reference book.
    /// </summary>
    public interface IReferenceItem
    {
        object KeyValue { get; }

        string DisplayValue { get; }

        IReferenceBook ReferenceBook { get; }

        /// <summary>
        /// The name under which the key is passed on, such as a context parameter.
        /// </summary>
        string GetKeyPropertyName();

        /// <summary>
        /// The item's value of the named property; DBNull when it has none.
        /// </summary>
        object GetPropertyValue(string propertyName);

        object GetPropertyValue(DataField field);
    }
}
