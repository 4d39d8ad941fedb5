namespace GingerCore
{
    /// <summary>
    /// Where a field's definition came from: the configuration (Field), a table column (Column),
    /// a view list, or a definition made before the data was known (Before).
    /// </summary>
    public enum DataFieldDefineType
    {
        Field,
        Column,
        ViewList,
        Before
    }
}
