/*
 * A list of message headers that can start empty or be filled from any sequence.
 */
using System.Collections.Generic;

namespace GingerCore.Mail
{
    public class MailMessageInfoCollection : List<MailMessageInfo>
    {
        public MailMessageInfoCollection()
        {
        }

        public MailMessageInfoCollection(IEnumerable<MailMessageInfo> infos) : base(infos)
        {
        }
    }
}
