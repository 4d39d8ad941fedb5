namespace GingerCore
{
    /// <summary>
    /// Identificator marks the field that holds the row's identifier made by the server.
    /// </summary>
    public enum IdentificatorType
    {
        None,
        Identificator
    }
}
