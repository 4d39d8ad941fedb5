namespace GingerCore.Data
{
    /// <summary>
    /// How a filter token or a colour condition compares a field's value with its own values.
    /// </summary>
    public enum TokenMethod
    {
        Contains,
        NotContains,
        StartsWith,
        EndsWith,
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Between,
        IsEmpty,
        NotEmpty
    }
}
