using System;

namespace GingerCore.Mail
{
    /// <summary>
    /// Asks a handler for a recipient: the handler sets Item and Result true.
    /// </summary>
    public class MailAdressEventArgs : EventArgs
    {
        public bool Result { get; set; }

        public MailAdressItem Item { get; set; }
    }
}
