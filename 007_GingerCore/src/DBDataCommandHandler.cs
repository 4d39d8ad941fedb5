namespace GingerCore
{
    /// <summary>
    /// Base of the command handlers a database connector keeps in its CommandHandlers.
    /// </summary>
    public class DBDataCommandHandler
    {
    }
}
