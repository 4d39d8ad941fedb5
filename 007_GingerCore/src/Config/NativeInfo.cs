namespace GingerCore.Config
{
    /// <summary>
    /// Something the database describes: a table, a column, a procedure or a parameter.
    /// </summary>
    public abstract class NativeInfo
    {
    }
}
