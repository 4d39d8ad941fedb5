/*
 * Reads and sends mail for one account through MailKit, using IMAP to list, flag and download
 * messages and SMTP to send them. Each public IMAP method opens its own connection through
 * InitClient with the account that Account holds, and most of them find a folder by name, falling
 * back to Inbox. LoadSummaries builds message lists by merging the messages the Service already
 * stores with newly fetched summaries, storing the new ones and reporting progress through the
 * OnFetch events. Later calls such as ReadMessageBody or the download methods reopen a message by
 * the UID and FolderName that the conversion step recorded.
 */
using GingerCore;
using GingerCore.Mail;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Smtp;
using MailKit.Search;
using MimeKit;
using MimeKit.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessageEventArgs = GingerCore.MessageEventArgs;

namespace MailToolLib
{
    public class MailKitMessageInfoProducer : MailMessageInfoProducer, IMailMessageInfoProducer
    {
        /// <summary>
        /// OnInfo carries the end-of-fetch summary from LoadSummaries and any Error-level message
        /// passed to SendDebugMessage.
        /// </summary>
        public event EventHandler<MessageEventArgs> OnInfo;
        public event EventHandler<StringEventArgs> OnErrorInfo;
        /// <summary>
        /// LoadSummaries raises OnFetchBegin with the count of UIDs still to fetch. It raises
        /// OnFetchProcess with a 1-based position only on the per-message fallback path, and raises
        /// OnFetchEnd once fetching stops, whichever path ran.
        /// </summary>
        public event EventHandler<IntegerEventArgs> OnFetchBegin;
        public event EventHandler<IntegerEventArgs> OnFetchProcess;
        public event EventHandler OnFetchEnd;

        /// <summary>
        /// The explicit interface properties forward to the inherited Account, Service and
        /// AfterDate members, so both views share one state.
        /// </summary>
        MailAccount IMailMessageInfoProducer.Account
        {
            get { return Account; }
            set { Account = value; }
        }

        GingerCore.Mail.MailService IMailMessageInfoProducer.Service
        {
            get { return Service; }
            set { Service = value; }
        }

        DateTime IMailMessageInfoProducer.AfterDate
        {
            get { return AfterDate; }
            set { AfterDate = value; }
        }

        /// <summary>
        /// Only Error-level messages reach OnInfo, and messages at any other level are dropped
        /// here. The Info-level calls in the Try methods therefore raise no event.
        /// </summary>
        private void SendDebugMessage(string msg, MessageLevel level)
        {
            if (level == MessageLevel.Error)
            {
                OnInfo?.Invoke(this, new MessageEventArgs(msg, Account.Email, level));
                return;
            }
        }

        /// <summary>
        /// Connects and authenticates a new IMAP client. On either failure it reports through
        /// Service.MessageHandle, releases the client and returns null, so every caller checks for
        /// null before use. On success the caller owns the client and must disconnect and dispose
        /// it.
        /// </summary>
        private ImapClient InitClient(MailAccount account)
        {
            ImapClient imap = new ImapClient();
            try
            {
                imap.Connect(account.ImapServer, account.ImapPort, account.UseSSL);
            }
            catch (Exception exc)
            {
                Service.MessageHandle(exc.Message, MessageLevel.Error);
                imap.Dispose();
                return null;
            }

            try
            {
                imap.Authenticate(account.UserID, account.Password);

            }
            catch (Exception exc)
            {
                Service.MessageHandle(exc.Message, MessageLevel.Error);
                // Authentication failed after the connect succeeded, so the open connection is
                // closed before disposal.
                imap.Disconnect(true);
                imap.Dispose();

                return null;
            }

            return imap;
        }

        /// <summary>
        /// Builds a MailMessageInfo from a fully downloaded message, unlike the summary overload
        /// below, which has only envelope data. The body is real, so no later ReadMessageBody call
        /// is needed.
        /// </summary>
        private MailMessageInfo Convert(MimeMessage msg, UniqueId id,string folder=null)
        {
            MailMessageInfo info = new MailMessageInfo();

            // The UID is valid only within its folder, which is why FolderName is recorded as
            // well.
            info.UID = id.Id;

            // Taking the Date component of the DateTimeOffset drops the time of day.
            info.Date=msg.Date.Date;
            info.Subject = msg.Subject;
            info.AccountID = Account.MailAccountID;
            foreach (InternetAddress inAddress in msg.From)
            {
                info.From = inAddress.Name;
                info.FromAdress = inAddress.ToString();
            }

            // These lines overwrite whatever the loop above assigned, so the final sender fields
            // come from the first From address and the first mailbox.
            info.From = msg.From.First()?.Name;
            info.FromAdress = msg.From.Mailboxes.First()?.Address;
            // A null folder becomes an empty name, which GetFolder(client, info) later maps back
            // to Inbox.
            info.FolderName = folder ?? string.Empty;

            // HTML is preferred, and the plain-text body is used only when the HTML body is empty
            // or whitespace. The second SetBody argument marks which format was stored.
            if (string.IsNullOrWhiteSpace(msg.HtmlBody))
                info.SetBody(msg.TextBody, false);
            else
                info.SetBody(msg.HtmlBody, true);

            // Every MIME leaf part with a file name counts as an attachment here, including inline
            // parts, not just the parts MimeKit lists in Attachments.
            var attachments = msg.BodyParts.OfType<MimePart>().Where((part) => !string.IsNullOrEmpty(part.FileName));
            foreach (var attachment in attachments)
            {
                info.AddAttachmentFileName(attachment.FileName);
            }
            return info;
        }



        /// <summary>
        /// Builds a MailMessageInfo from a fetched summary without downloading the message. The
        /// From header is parsed by hand, and the body is only the preview text.
        /// </summary>
        private MailMessageInfo Convert(IMessageSummary smr,string folder=null)
        {
            MailMessageInfo info = new MailMessageInfo();
            info.UID = smr.UniqueId.Id;

            // The DateTime of the offset keeps the clock time as the server sent it, without
            // converting it to local time.
            info.Date = smr.Date.DateTime;
            info.AccountID = Account.MailAccountID;
            // Headers is null when the fetch did not request them, and then From and FromAdress
            // stay unset.
            if (smr.Headers != null)
            {
                info.From = ExtractDisplayName(smr.Headers[HeaderId.From]);
                info.FromAdress = ExtractEmail(smr.Headers[HeaderId.From]);
            }
            // NormalizedSubject is the subject with reply and forward prefixes removed.
            info.Subject = smr.NormalizedSubject;
            // The preview text is stored as plain text, and ReadMessageBody later replaces it with
            // the full body.
            info.SetBody(smr.PreviewText,false);

            if (!string.IsNullOrEmpty(folder))
                info.FolderName = folder;
            else
                info.FolderName = string.Empty;

            // Seen is only ever set to true here, so a message without flags keeps the default of
            // the new object.
            if(smr.Flags!=null)
                if(smr.Flags.Value.HasFlag(MessageFlags.Seen))
                    info.Seen = true;

            foreach (var item in smr.Attachments)
            {
                info.AddAttachmentFileName(item.FileName);
            }

            // Names found in the body structure are checked again. When AddIfRequiedAttachmentFile
            // returns true, the message is marked IncorrectAttachment, and the download methods
            // then walk BodyParts instead of Attachments.
            foreach (var item in smr.BodyParts)
            {
                if(!string.IsNullOrEmpty(item.FileName))
                    if (info.AddIfRequiedAttachmentFile(item.FileName))
                        info.IncorrectAttachment = true;
            }

            return info;
        }

        /// <summary>
        /// An empty folder name matches no top-level folder in GetFolder, so this loads from Inbox.
        /// </summary>
        private MailMessageInfo[] LoadSummaries() 
        {
            return LoadSummaries(string.Empty);
        }

        /// <summary>
        /// Fetches summaries for a batch of UIDs on an existing client and restores the connection,
        /// login or open folder first if it was lost. It returns false on any failure, and infos is
        /// still set to an empty array so the out value is always defined.
        /// </summary>
        private bool TryLoadMalMessageInfos(ImapClient client, MailAccount account, IList<UniqueId> uids, IMailFolder folder,  out MailMessageInfo[] infos)
        {
            infos = new MailMessageInfo[0];

            if (!client.IsConnected)
            {
                try
                {
                    client.Connect(account.ImapServer, account.ImapPort, account.UseSSL);
                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);
                    
                    return false;
                }
                
            }
            if (!client.IsAuthenticated)
            {
                try
                {
                    client.Authenticate(account.UserID, account.Password);
                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);

                    return false;
                }
            }

            if (!folder.IsOpen)
            {
                try
                {
                    folder.Open(FolderAccess.ReadOnly);

                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);
                    return false;
                }
            }

            try
            {
                FetchRequest request;
                // NotUseBodyStructureFetch swaps the BodyStructure item for Body. The other
                // requested items stay the same, so callers get the same fields either way.
                if (Service.NotUseBodyStructureFetch)
                    request = new FetchRequest(MessageSummaryItems.Body | MessageSummaryItems.Envelope | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.Headers);
                else
                    request = new FetchRequest(MessageSummaryItems.BodyStructure | MessageSummaryItems.Envelope | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.Headers);


                // One fetch covers the whole batch, so a single bad message fails the batch and
                // the caller must retry one UID at a time.
                var summaries = folder.Fetch(uids, request);

                infos = new MailMessageInfo[summaries.Count];

                for (int i = 0; i < summaries.Count; i++)
                    infos[i] = Convert(summaries[i],folder.Name);
            }
            catch (Exception ec)
            {
                SendDebugMessage(ec.Message, MessageLevel.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is the last fallback for one UID: it downloads the full message and converts it,
        /// after the same reconnect steps as the batch method.
        /// </summary>
        private bool TryLoadMailMessageInfo(ImapClient client, MailAccount account, UniqueId uid, IMailFolder folder, out MailMessageInfo info)
        {
            info = null;

            if (!client.IsConnected)
            {
                try
                {
                    client.Connect(account.ImapServer, account.ImapPort, account.UseSSL);
                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);
                   
                    return false;
                }
                
            }
            if (!client.IsAuthenticated)
            {
                try
                {
                    client.Authenticate(account.UserID, account.Password);
                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);

                    return false;
                }
            }

            if (!folder.IsOpen)
            {
                try
                {
                    folder.Open(FolderAccess.ReadOnly);

                }
                catch (Exception excp)
                {
                    SendDebugMessage(excp.Message, MessageLevel.Info);
                    return false;
                }
            }

            try
            {
                var message = folder.GetMessage(uid);
                info = Convert(message, uid, folder.Name);
            }
            catch (Exception ec)
            {
                // This failure goes to Service.MessageHandle directly rather than through
                // SendDebugMessage.
                Service.MessageHandle(ec.Message, MessageLevel.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the stored messages since AfterDate plus any newer messages the server has that
        /// are not stored yet. Each new message is saved through Service.StoreMessage, so the next
        /// call treats it as stored.
        /// </summary>
        private MailMessageInfo[] LoadSummaries(string imapFolderName) 
        {
            ImapClient client = InitClient(Account);

            if (client == null)
                return new MailMessageInfo[0];

            IMailFolder folder = GetFolder(client, imapFolderName);
            
            // Opening the folder here is why the Try methods find it already open unless the
            // connection dropped.
            folder.Open(FolderAccess.ReadOnly);

            // The IMAP search compares dates only, so DeliveredAfter matches messages from days
            // strictly after the date part of AfterDate.
            IList<UniqueId> uids = folder.Search(SearchQuery.DeliveredAfter(AfterDate));

            // Stored IDs are compared as int against the uint UID, so UIDs above int.MaxValue wrap
            // to negative numbers in the comparison.
            HashSet<int> storedIDs = Service.GetStoredID(Account, AfterDate);

            // Matches are collected first and removed afterwards, because removing from uids while
            // iterating it would break the enumeration. For example, a search returning 10 UIDs, 4
            // of them stored, leaves 6 to fetch.
            List<UniqueId> existedIDs = new List<UniqueId>(uids.Count);
            foreach (var uid in uids)
                if (storedIDs.Contains((int)uid.Id))
                    existedIDs.Add(uid);

            foreach (var uid in existedIDs)
                uids.Remove(uid);

            List<MailMessageInfo> messageInfoList = new List<MailMessageInfo>();
            int missingmessages = 0;

            // Stored messages go into the result first, so previously loaded messages are returned
            // even if every fetch below fails.
            Service.FillStoredMessages(Account, AfterDate, messageInfoList);

            // The count excludes stored messages, so in the example above the progress range is 6.
            OnFetchBegin?.Invoke(this, new IntegerEventArgs(uids.Count)); 
           

            // The fast path fetches all remaining UIDs in one request, and OnFetchProcess is not
            // raised on it.
            if (TryLoadMalMessageInfos(client,Account, uids, folder, out MailMessageInfo[] summaries))
            {
                messageInfoList.AddRange(summaries);
                foreach(var info in summaries)
                    Service.StoreMessage(Account,info);

            } else
            {
          
                // The batch failed, so each UID is tried alone: first as a one-element summary
                // fetch, then as a full download. A message counts as missing only when both fail.
                int iter = 1;
                foreach (UniqueId uid in uids)
                {
                    OnFetchProcess?.Invoke(this, new IntegerEventArgs(iter));

                    if(TryLoadMalMessageInfos(client,Account,new UniqueId[] { uid},folder, out MailMessageInfo[] infos))
                    {
                        messageInfoList.AddRange(infos);
                        foreach (var info in infos)
                            Service.StoreMessage(Account, info);

                    } else if( TryLoadMailMessageInfo(client, Account, uid, folder, out MailMessageInfo info))
                    {
                        messageInfoList.Add(info);
                        Service.StoreMessage(Account, info);
                    }
                    else
                    {
                        // Missing messages are not stored, so they are searched for again on the
                        // next load.
                        missingmessages++;
                    }
                    iter++;
                }
            }
            OnFetchEnd?.Invoke(this, new EventArgs());

            // The summary goes out as an Error-level message when anything was skipped and Normal
            // otherwise, with the skipped count filled into the text.
            if (missingmessages > 0)
                OnInfo?.Invoke(this, new MessageEventArgs(string.Format("{0} сообщений было пропущено.", missingmessages), Account.Email, MessageLevel.Error));
            else
                OnInfo?.Invoke(this, new MessageEventArgs("Все сообщения получены", Account.Email, MessageLevel.Normal));

            // This disconnect is reached only when nothing above throws. Search, folder open and
            // the service calls are not wrapped.
            client.Disconnect(true);
            client.Dispose();

            return messageInfoList.ToArray();
        }

        /// <summary>
        /// Replaces the preview body of an info with the full body by downloading the message again
        /// from its recorded folder and UID. The using block disposes the client on every path.
        /// </summary>
        void UpdateMailMessageInfo(MailMessageInfo info)
        {
            using (ImapClient client = InitClient(Account))
            {
                if (client == null)
                    return;

                IMailFolder folder = GetFolder(client,info);
                folder.Open(FolderAccess.ReadOnly);

                UniqueId uid = new UniqueId((uint)info.UID);
                MimeMessage msg = folder.GetMessage(uid);
                folder.Close();

                // This mirrors Convert(MimeMessage), except that the plain-text fallback asks
                // MimeKit for the plain format explicitly.
                string html = msg.HtmlBody;
                if (string.IsNullOrEmpty(html))
                    info.SetBody(msg.GetTextBody(TextFormat.Plain), false);
                else
                    info.SetBody(html, true);

                // Attachment names are added only through AddIfRequiedAttachmentFile here, and its
                // result is ignored, so IncorrectAttachment is not changed by a body reload.
                var attachments = msg.BodyParts.OfType<MimePart>().Where((part) => !string.IsNullOrEmpty(part.FileName));
                foreach (var attachment in attachments)
                {
                    info.AddIfRequiedAttachmentFile(attachment.FileName);
                }
            }
        }

        /// <summary>
        /// Takes everything from the first '&lt;' onward and strips the angle brackets. For a
        /// header of the form "Name &lt;box&gt;" this gives "box", and a header without '&lt;' is
        /// returned whole.
        /// </summary>
        string ExtractEmail(string rawHeader)
        {
            int pos = rawHeader.IndexOf('<');
            if (pos < 0)
                return rawHeader;
            else
                return rawHeader.Substring(pos).Replace("<", "").Replace(">", "").Trim();
        }

        /// <summary>
        /// Takes the text before the first '&lt;'. For "Name &lt;box&gt;" this gives "Name", and a
        /// header without '&lt;' is returned whole, so name and address are then equal.
        /// </summary>
        string ExtractDisplayName(string rawHeader)
        {
            int pos = rawHeader.IndexOf('<');
            if (pos < 0)
                return rawHeader;
            else
                return rawHeader.Substring(0,pos).Trim();
        }

        /// <summary>
        /// Writes one attachment to outputFileName, replacing any existing file. An attached
        /// message is written as a complete message, and any other entity is decoded from its
        /// transfer encoding.
        /// </summary>
        void WriteCorrect(MimeEntity entity, string outputFileName)
        {
           
            if (entity is MessagePart)
            {
                var rfc822 = (MessagePart)entity;
                if (File.Exists(outputFileName))
                {
                    File.Delete(outputFileName);
                }
                using (var stream = File.Create(outputFileName))
                {
                    rfc822.Message.WriteTo(stream);
                }
              
            }
            else
            {
                // Any entity that is not a MessagePart is assumed to be a MimePart, and the cast
                // throws otherwise.
                var part = (MimePart)entity;
                if (File.Exists(outputFileName))
                {
                    File.Delete(outputFileName);
                }
                using (var stream = File.Create(outputFileName))
                    part.Content.DecodeTo(stream);
            }
        }

        /// <summary>
        /// При запарсенном сообщении MimeMessge имя аттачментса хранится в имени файла. Может быть некорректным
        /// </summary>
        /// <param name="part"></param>
        /// <param name="outputFileName"></param>
        void WriteIncorrect(MimePart part,string outputFileName)
        {
            if (File.Exists(outputFileName))
            {
                File.Delete(outputFileName);
            }
            using (var stream = File.Create(outputFileName))
                part.Content.DecodeTo(stream);
        }

        /// <summary>
        /// Writes every attachment of one message to dataPath/UID/Attachments. The message is
        /// read from the folder that info.FolderName names.
        /// </summary>
        void DownloadMessageAttachment(ImapClient client, MailMessageInfo info, string dataPath)
        {
            // The UID is meaningful only in the folder it came from, so the folder is resolved
            // from info rather than using the Inbox that DownloadMessages opened.
            UniqueId uid = new UniqueId((uint)info.UID);
            IMailFolder folder = GetFolder(client, info);
            folder.Open(FolderAccess.ReadOnly);
            MimeMessage msg = folder.GetMessage(uid);

            // Each message gets its own directory named after its UID, created with parents when
            // needed.
            string path = Path.Combine(dataPath, info.UID.ToString(),"Attachments");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Messages not flagged IncorrectAttachment use the MimeKit attachment list. Flagged
            // ones use every named leaf part, which matches how Convert counted them.
            if (!info.IncorrectAttachment)
            {
                foreach (var attachment in msg.Attachments)
                {
                    if (attachment is MessagePart)
                    {
                        // Path.GetFileName keeps only the final segment, so a name carrying
                        // directory parts cannot write outside the attachments directory.
                        string fileName = attachment.ContentDisposition?.FileName;
                        if (!string.IsNullOrEmpty(fileName))
                            fileName = Path.GetFileName(fileName);

                        var rfc822 = (MessagePart)attachment;
                        if (string.IsNullOrEmpty(fileName))
                            fileName = "attached-message.eml";

                        fileName = Path.Combine(path, fileName);

                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        using (var stream = File.Create(fileName))
                        {
                            rfc822.Message.WriteTo(stream);
                        }
                    }
                    else
                    {
                        var part = (MimePart)attachment;
                        // Attachments with the same name overwrite each other, and likewise every
                        // unnamed part writes to the same default file, so the last one wins.
                        string fileName = path;
                        if (string.IsNullOrEmpty(part.FileName))
                            fileName = Path.Combine(fileName, "AttachmentWithoutName.dat");
                        else
                            fileName = Path.Combine(fileName, Path.GetFileName(part.FileName));
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        using (var stream = File.Create(fileName))
                            part.Content.DecodeTo(stream);
                    }
                }
            }
            else
            {
                // Only parts with a non-empty file name are selected, so the default name below
                // applies only when GetFileName strips the whole name away.
                var attachments = msg.BodyParts.OfType<MimePart>().Where((part) => !string.IsNullOrEmpty(part.FileName));

                foreach (var attachment in attachments)
                {
                    string attachmentName = Path.GetFileName(attachment.FileName);
                    if (string.IsNullOrEmpty(attachmentName))
                        attachmentName = "AttachmentWithoutName.dat";
                    string fileName = Path.Combine(path,attachmentName);
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    using (var stream = File.Create(fileName))
                        attachment.Content.DecodeTo(stream);
                }
            }
        }

        /// <summary>
        /// An empty FolderName, which Convert stores for messages loaded without a folder, maps to
        /// Inbox.
        /// </summary>
        IMailFolder GetFolder(ImapClient client, MailMessageInfo info)
        {
            if (string.IsNullOrEmpty(info.FolderName))
                return client.Inbox;
            else
                return GetFolder(client,info.FolderName);
        }

        /// <summary>
        /// Searches only the direct children of the first personal namespace, comparing names
        /// exactly and case-sensitively. Nested folders and names that match nothing resolve to
        /// Inbox.
        /// </summary>
        IMailFolder GetFolder(ImapClient client,string folderName)
        {
            var personal = client.GetFolder(client.PersonalNamespaces[0]);
            var folders = personal.GetSubfolders(false);
            foreach (var item in folders)
            {
                if (item.Name.Equals(folderName))
                    return item;
            }

            return client.Inbox;
        }

        /// <summary>
        /// Одиночное скачивание аттачментов
        /// </summary>
        /// <param name="info"></param>
        /// <param name="fileNameSource"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public override bool DownloadAttachmentFile(MailMessageInfo info, string fileNameSource, string outputFile)
        {
            // An info from another account switches the shared Account to that account. The switch
            // persists, so later calls on this object use the new account too.
            if (info.AccountID > 0)
            {
                if (Account.MailAccountID != info.AccountID)
                    Account = Service.AccountManager.Find(info.AccountID);
            }
                
            
            using (ImapClient client = InitClient(Account))
            {
                if (client == null)
                    return false;

                IMailFolder folder = GetFolder(client,info.FolderName);
                folder.Open(FolderAccess.ReadOnly);

                UniqueId uid = new UniqueId((uint)info.UID);
                MimeMessage msg = folder.GetMessage(uid);

                // Matching is an exact, case-sensitive comparison with the raw file name, without
                // GetFileName, so fileNameSource must be the name as stored in the message.
                if (!info.IncorrectAttachment)
                {
                    foreach (var attachment in msg.Attachments)
                    {
                        if (attachment is MessagePart)
                        {
                            // Attached messages without a disposition file name are skipped, so
                            // they cannot be downloaded by name.
                            string fileName = attachment.ContentDisposition?.FileName;
                            if (string.IsNullOrEmpty(fileName))
                                continue;
                            if (fileName.Equals(fileNameSource))
                            {
                                WriteCorrect(attachment, outputFile);
                                return true;
                            }
                            else
                                continue;
                        }
                        else
                        {
                            var part = (MimePart)attachment;
                            if (string.Equals(part.FileName, fileNameSource))
                            {
                                WriteCorrect(attachment, outputFile);
                                return true;
                            }
                        }

                    }

                }
                else
                {
                    // Flagged messages are searched in the same named-leaf-part set that
                    // DownloadMessageAttachment uses.
                    var attachments = msg.BodyParts.OfType<MimePart>().Where((part) => !string.IsNullOrEmpty(part.FileName));
                    foreach (var attachment in attachments)
                    {
                        if (attachment.FileName.Equals(fileNameSource))
                        {
                            WriteIncorrect(attachment, outputFile);
                            return true;
                        }
                        
                    }

                }
                // This is reached only when no attachment matched. On the early returns above, the
                // using block still disposes the client.
                folder.Close();

            }
            return false;
        }

        public override bool DownloadMessages(MailMessageInfo[] infos, string path)
        {
            ImapClient client = InitClient(Account);

            if (client == null)
                return false;

            // Inbox is opened here, but DownloadMessageAttachment opens the folder of each message
            // itself, so messages from other folders still resolve.
            client.Inbox.Open(FolderAccess.ReadOnly);

            // Each info writes into path/UID/Attachments. The method returns true once the loop
            // ends, because failures throw rather than return.
            for (int i = 0; i < infos.Length; i++)
            {
                DownloadMessageAttachment(client, infos[i], path);
            }

            client.Disconnect(true);
            client.Dispose();
            return true;
        }

        public override bool DownloadRawMessage(MailMessageInfo info, string fileNameToSave)
        {

            ImapClient client = InitClient(Account);

            if (client == null)
                return false;
            IMailFolder folder = GetFolder(client, info);
            folder.Open(FolderAccess.ReadOnly);

            UniqueId uid = new UniqueId((uint)info.UID);
            // The whole message, headers and all parts, is written to fileNameToSave.
            MimeMessage msg = folder.GetMessage(uid);
            msg.WriteTo(fileNameToSave);

            folder.Close();

            client.Disconnect(true);
            client.Dispose();
            return true;

            
        }

        public override MailMessageInfo[] LoadMessages()
        {
            
            return LoadSummaries();
            
        }

        public override MailMessageInfo[] LoadMessages(string imapFolderName)
        {
           
            return LoadSummaries(imapFolderName);
           
        }

        public override string[] GetFolders()
        {
            ImapClient client = InitClient(Account);

            if (client == null)
                return new string[0];

            // These are the same top-level folders that GetFolder searches, so any returned name
            // can be passed back to LoadMessages or SetSeen.
            var personal = client.GetFolder(client.PersonalNamespaces[0]);
            var folders = personal.GetSubfolders(false);
            List<string> names = new List<string>();
            foreach(var item in folders)
            {
                names.Add(item.Name);
            }

            client.Disconnect(true);
            client.Dispose();

            return names.ToArray();
        }

        public override void SetSeen(MailMessageInfo[] infos, string folder=null)
        {
            ImapClient client = InitClient(Account);
            if (client == null)
                return;
            // The UIDs must come from the folder given here. With no folder name, Inbox is used.
            IMailFolder inbox = client.Inbox;
            if(!string.IsNullOrEmpty(folder))
            {
                inbox = GetFolder(client, folder);
            }
           

            // Read-write access is needed to store flags.
            inbox.Open(FolderAccess.ReadWrite);

            for (int i = 0; i < infos.Length; i++)
            {
                UniqueId uid = new UniqueId((uint)infos[i].UID);

                // StoreAction.Set adds the Seen flag and leaves the message's other flags in
                // place.
                StoreFlagsRequest request = new StoreFlagsRequest(StoreAction.Set, MessageFlags.Seen);
                inbox.Store(uid, request);
                infos[i].Seen = true;
                // The stored copy is updated too, so the next LoadSummaries returns the message as
                // seen.
                Service.SetMessageSeen(Account, (int)uid.Id);
            }

            client.Disconnect(true);
            client.Dispose();
        }

        /// <summary>
        /// Повторная загрузка тела письма по UID и папке письма.
        /// </summary>
        /// <param name="info"></param>
        public override void ReadMessageBody(MailMessageInfo info)
        {
            UpdateMailMessageInfo(info);
        }

        /// <summary>
        /// Возможность отсылки сообщения.
        /// </summary>
        /// <returns></returns>
        public override bool CanSend()
        {
            return true;
        }

        MailboxAddress CreateAdress(MailAccount account)
        {
            // Without a sender name, the email address also serves as the display name.
            if(string.IsNullOrEmpty(account.SenderName))
                return new MailboxAddress(account.Email, account.Email);
            else
                return new MailboxAddress(account.SenderName, account.Email);
        }

        MailboxAddress CreateAdress(string adress)
        {
            // Recipients get their address as the display name.
            return new MailboxAddress(adress, adress);
        }
        /// <summary>
        /// Отсылка письма
        /// </summary>
        /// <param name="account">Аккаунт</param>
        /// <param name="adress"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="fileName"></param>
        /// <param name="copyToSender"></param>
        public override void SendMail(MailAccount account,string adress, string subject, string body, string fileName, bool copyToSender=false)
        {
            // Builds a plain-text message with one optional file attachment. It connects,
            // authenticates and sends over SMTP, and any failure throws to the caller.
            var message = new MimeMessage();
            message.From.Add(CreateAdress(account));
            message.To.Add(CreateAdress(adress));
            // With copyToSender, the sender receives the message as a visible Cc recipient.
            if(copyToSender)
                message.Cc.Add(CreateAdress(account.Email));
            message.Subject = subject;

            var builder = new BodyBuilder();
            builder.TextBody = body;
            if (!string.IsNullOrEmpty(fileName))
            {
                // BodyBuilder reads the file from disk here, so the path must exist when SendMail
                // is called.
                builder.Attachments.Add(fileName);
            }

            message.Body = builder.ToMessageBody();

            // The SMTP connection uses the same UseSSL setting as IMAP, with its own server and
            // port.
            using (var client = new SmtpClient())
            {
                client.Connect(account.SmtpServer, account.SmtpPort, account.UseSSL);
                client.Authenticate(account.UserID, account.Password);

                client.Send(message);
                client.Disconnect(true);
            }
        }

        public override void SendMail(MailAccount account, string adress, string subject, string body, string[] fileNames,  bool copyToSender = false)
        {
            var message = new MimeMessage();
            message.From.Add(CreateAdress(account));
            message.To.Add(CreateAdress(adress));
            if (copyToSender)
                message.Cc.Add(CreateAdress(account.Email));
            message.Subject = subject;

            var builder = new BodyBuilder();
            builder.TextBody = body;
            // A null array means no attachments, and an empty array has the same effect.
            if (fileNames != null)
            {
                foreach(var fileName in fileNames)
                    builder.Attachments.Add(fileName);
            }

            message.Body = builder.ToMessageBody();

            using (var client = new SmtpClient())
            {
                client.Connect(account.SmtpServer, account.SmtpPort, account.UseSSL);
                client.Authenticate(account.UserID, account.Password);

                client.Send(message);
                client.Disconnect(true);
            }
        }

        /// <summary>
        /// Возвращает список сообщений, пришедших от указанного отправителя
        /// </summary>
        /// <param name="email">Email отправителя</param>
        /// <param name="afterDate">Время поиска сообщений     </param>
        /// <param name="imapFolderName">Имя папки в почтовом аккаунте</param>
        /// <returns></returns>
        public override MailMessageInfo[] LoadMessagesFrom(string email,DateTime afterDate,string imapFolderName = null)
        {

            ImapClient client = InitClient(Account);

            if (client == null)
                return new MailMessageInfo[0];
            IMailFolder folder;
            if (string.IsNullOrEmpty(imapFolderName))
                folder = client.Inbox;
            else
                folder = GetFolder(client,imapFolderName);
            folder.Open(FolderAccess.ReadOnly);
            // Both conditions must hold: delivery after the date of afterDate, and the given text
            // contained in the From header. Stored messages are neither consulted nor updated
            // here.
            SearchQuery query = SearchQuery.DeliveredAfter(afterDate).And(SearchQuery.FromContains(email));

            IList<UniqueId> uids = folder.Search(query);

            // Unlike TryLoadMalMessageInfos, this request includes both Body and BodyStructure,
            // and a failure here throws instead of falling back per message.
            var fetchRequest = new FetchRequest(MessageSummaryItems.Body | MessageSummaryItems.BodyStructure | MessageSummaryItems.Envelope | MessageSummaryItems.Flags | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.Headers);
            var summaries = folder.Fetch(uids, fetchRequest);
            List<MailMessageInfo> messageInfoList = new List<MailMessageInfo>();
            foreach (IMessageSummary summary in summaries)
            {
                // A summary that fails to convert is reported and left out, and the rest of the
                // list is still returned.
                try
                {
                    // The folder name passed on is the argument as given. A null argument yields
                    // an empty FolderName, which later maps to Inbox.
                    messageInfoList.Add(Convert(summary, imapFolderName));
                }
                catch (Exception exc)
                {
                    Service.MessageHandle(exc.Message, MessageLevel.Info);
                }
            }

            client.Disconnect(true);
            client.Dispose();
            return messageInfoList.ToArray();
        }

        /// <summary>
        /// Отсылает сообщение группе получателей
        /// </summary>
        /// <param name="account">Мыло отправителя</param>
        /// <param name="adresses">Список адресов получателей</param>
        /// <param name="subject">Тема сообщения</param>
        /// <param name="body">Тело сообщения</param>
        /// <param name="fileNames">Прикрепленные файлы</param>
        public override void SendMassMail(MailAccount account, string[] adresses, string subject, string body, string[] fileNames)
        {
            var message = new MimeMessage();
            message.From.Add(CreateAdress(account));
            // The sender is the only visible recipient, so the Bcc recipients do not see each
            // other's addresses.
            message.To.Add(CreateAdress(account.Email));
            for (int i = 0; i < adresses.Length; i++)
            {
                message.Bcc.Add(CreateAdress(adresses[i]));
            }

            message.Subject = subject;

            var builder = new BodyBuilder();
            builder.TextBody = body;
            // Unlike the array overload of SendMail, fileNames is read without a null check, so
            // callers pass an empty array for no attachments.
            for(int i = 0; i < fileNames.Length; i++)
            {
                builder.Attachments.Add(fileNames[i]);
            }

            message.Body = builder.ToMessageBody();

            using (var client = new SmtpClient())
            {
                client.Connect(account.SmtpServer, account.SmtpPort, account.UseSSL);
                client.Authenticate(account.UserID, account.Password);

                client.Send(message);
                client.Disconnect(true);
            }
        }
    }
}
