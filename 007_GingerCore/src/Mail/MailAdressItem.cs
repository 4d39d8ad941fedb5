namespace GingerCore.Mail
{
    /// <summary>
    /// A recipient: the address and the name shown for it.
    /// </summary>
    public class MailAdressItem
    {
        public MailAdressItem()
        {
        }

        public MailAdressItem(string adress, string displayName)
        {
            Adress = adress;
            DisplayName = displayName;
        }

        public string Adress { get; set; }

        public string DisplayName { get; set; }

        public override string ToString()
        {
            return string.IsNullOrWhiteSpace(DisplayName) ? Adress : DisplayName;
        }
    }
}
