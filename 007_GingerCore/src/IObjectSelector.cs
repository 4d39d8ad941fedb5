namespace GingerCore
{
    /// <summary>
    /// A component that lets the user pick a value, starting from the context's values.
    /// </summary>
    public interface IObjectSelector
    {
        /// <summary>
        /// False when nothing was picked.
        /// </summary>
        bool Select(GingerContext context, out object value);
    }
}
