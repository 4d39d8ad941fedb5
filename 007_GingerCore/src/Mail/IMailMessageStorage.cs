using System;
using System.Collections.Generic;

namespace GingerCore.Mail
{
    /// <summary>
    /// Keeps the headers of received messages per account, so they are not fetched again.
    /// </summary>
    public interface IMailMessageStorage
    {
        void SetAccountManager(MailAccountsManager manager);

        HashSet<int> GetStoredUIDs(MailAccount account, DateTime sinceDate);

        void FillMailMessagesList(MailAccount account, int[] uids, List<MailMessageInfo> mailInfoList);

        void FillMailMessagesList(MailAccount account, DateTime AfterDate, List<MailMessageInfo> mailInfoList);

        bool AddMailMessageInfo(MailAccount account, MailMessageInfo info);

        void SetMessageSeen(MailAccount account, MailMessageInfo info);

        void SetMessageSeen(MailAccount account, long uid);

        /// <summary>
        /// Removes the messages older than the date.
        /// </summary>
        void CompressStorages(DateTime before);
    }
}
