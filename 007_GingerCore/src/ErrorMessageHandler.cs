namespace GingerCore
{
    /// <summary>
    /// Carries the last error of an operation back to its caller.
    /// </summary>
    public class ErrorMessageHandler
    {
        public string Error { get; private set; } = string.Empty;

        public MessageLevel Level { get; private set; } = MessageLevel.Info;

        public void SetError(string error, MessageLevel level)
        {
            Error = error ?? string.Empty;
            Level = level;
        }
    }
}
