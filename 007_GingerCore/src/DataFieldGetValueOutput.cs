namespace GingerCore
{
    /// <summary>
    /// What a list shows for a field: its value, or an image chosen by the value (Image) or by
    /// the type of the row's object (Type_ID, Type_ID_Collection1).
    /// </summary>
    public enum DataFieldGetValueOutput
    {
        Value,
        Image,
        Type_ID,
        Type_ID_Collection1
    }
}
