namespace GingerCore.Mail
{
    /// <summary>
    /// Links sender addresses to partners.
    /// </summary>
    public interface IMailAdressBook
    {
        /// <summary>
        /// Lets the user pick a partner; null when none was picked.
        /// </summary>
        object SelectPartnerID();

        bool CreatePartner(out object partnerID);

        void AddEmailForPartner(object partnerID, string email);

        void RemoveEmailFromPartner(int partnerID, string email);

        object GetPartnerNameByID(int partnerID);
    }
}
