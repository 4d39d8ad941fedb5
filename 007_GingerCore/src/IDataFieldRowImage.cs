namespace GingerCore
{
    /// <summary>
    /// A field whose value chooses the image shown at the head of a row.
    /// </summary>
    public interface IDataFieldRowImage
    {
        string FieldName { get; }

        int GetConfigImageResourceID(object value);
    }
}
