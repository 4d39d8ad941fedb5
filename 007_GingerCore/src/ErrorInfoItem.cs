using System;

namespace GingerCore
{
    /// <summary>
    /// A message the program showed, as the log keeps it.
    /// </summary>
    public class ErrorInfoItem
    {
        public string Caption { get; }
        public string Message { get; }
        public MessageLevel Level { get; }
        public DateTime OccuredAt { get; }

        public ErrorInfoItem(string caption, string message, MessageLevel level)
        {
            Caption = caption ?? string.Empty;
            Message = message ?? string.Empty;
            Level = level;
            OccuredAt = DateTime.Now;
        }
    }
}
