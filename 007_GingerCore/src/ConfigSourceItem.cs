namespace GingerCore
{
    /// <summary>
    /// The address of a configuration: a file path or a connection string, with the folder the
    /// user's data goes to. User and Pass open an encrypted (.ecfg) file; User also names the
    /// current user.
    /// </summary>
    public class ConfigSourceItem
    {
        public string DisplayName { get; set; }
        public ConfigSourceType SourceType { get; set; }
        public string Adress { get; set; }
        public string HomePath { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? Adress : DisplayName;
        }
    }
}
