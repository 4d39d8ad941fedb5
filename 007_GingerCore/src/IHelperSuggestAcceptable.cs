namespace GingerCore
{
    /// <summary>
    /// A target that takes values suggested by helpers.
    /// </summary>
    public interface IHelperSuggestAcceptable
    {
        bool CanAcceptHelperSuggest(string key);

        /// <summary>
        /// Takes the value; the response and its level say what happened.
        /// </summary>
        bool AcceptSuggest(string key, object value, out string response, out MessageLevel responseLevel);
    }
}
