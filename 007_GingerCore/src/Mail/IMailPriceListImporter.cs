namespace GingerCore.Mail
{
    /// <summary>
    /// An import controller that writes a price list read from a message's attachment: first its
    /// title, then its rows.
    /// </summary>
    public interface IMailPriceListImporter
    {
        MailMessageInfo MailInfo { get; set; }

        bool CreateTitle();

        bool UploadTable();
    }
}
