namespace GingerCore
{
    /// <summary>
    /// What a startup item on the welcome screen points at: a menu item or a configuration
    /// message.
    /// </summary>
    public enum StartupItemMethod
    {
        MENUITEM = 0,
        CONFIG = 1
    }
}
