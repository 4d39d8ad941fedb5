/*
 * Carries one message for display: text, caption, level and whether to show it in a box, all fixed
 * at construction, the box defaulting to false.
 */
using System;

namespace GingerCore
{
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; }
        public string Caption { get; }
        public MessageLevel Level { get; }
        public bool MessageInBox { get; }

        public MessageEventArgs(string message, string caption, MessageLevel level, bool messageInBox = false)
        {
            Message = message;
            Caption = caption;
            Level = level;
            MessageInBox = messageInBox;
        }
    }
}
