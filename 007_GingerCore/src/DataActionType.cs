namespace GingerCore
{
    /// <summary>
    /// What an action field does for its row: check it with a component, run a command, run a
    /// component method, or open a link.
    /// </summary>
    public enum DataActionType
    {
        Validate,
        Command,
        Execute,
        Link
    }
}
