/*
 * Event data carrying one message header, fixed when the arguments are created.
 */
using System;

namespace GingerCore.Mail
{
    public class MailMessageInfoEventArgs : EventArgs
    {
        public MailMessageInfoEventArgs(MailMessageInfo info)
        {
            Info = info;
        }

        public MailMessageInfo Info { get; private set; }
    }
}
