using System;

namespace GingerCore
{
    public class GingerAppManager
    {
        public event EventHandler<MessageEventArgs> MessageOccured;
        public event EventHandler<MessageEventArgs> MessagePopupOccured;

        public void SendMessage(string message, MessageLevel level)
        {
            SendMessage(message, string.Empty, level, false, false);
        }

        public void SendMessage(string message, string caption, MessageLevel level = MessageLevel.Info, bool messageInBox = false)
        {
            SendMessage(message, caption, level, messageInBox, false);
        }

        /// <summary>
        /// A message in a box is shown modally; a popup message goes to MessagePopupOccured.
        /// </summary>
        public void SendMessage(string message, string caption, MessageLevel level, bool messageInBox, bool popup)
        {
            if (popup && !messageInBox)
                SendPopupMessage(message, caption, level);
            else
                MessageOccured?.Invoke(this, new MessageEventArgs(message, caption, level, messageInBox));
        }

        public void SendMessage(Exception exception, string caption, MessageLevel level = MessageLevel.Error)
        {
            SendMessage(exception.Message, caption, level, false, false);
        }

        public void SendPopupMessage(string message, string caption, MessageLevel level)
        {
            MessagePopupOccured?.Invoke(this, new MessageEventArgs(message, caption, level));
        }
    }
}
