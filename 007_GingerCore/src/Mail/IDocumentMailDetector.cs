namespace GingerCore.Mail
{
    /// <summary>
    /// Looks through messages for the ones carrying a document (such as a price list): marks them
    /// Selected and sets FileNameToExport, Script and RejectReason.
    /// </summary>
    public interface IDocumentMailDetector
    {
        MailService Mail { get; set; }

        MailAccount Account { get; set; }

        /// <summary>
        /// The data controller that imports a detected attachment.
        /// </summary>
        int ImportControllerID { get; }

        string GetDisplayName();

        void CheckMailInfos(MailMessageInfo[] infos);
    }
}
