namespace GingerCore
{
    /// <summary>
    /// A document that can be registered (posted) and unregistered.
    /// </summary>
    public interface IRegisterable
    {
        bool IsRegistered();

        bool CanRegister();

        bool CanUnregister();

        bool Register();

        bool Unregister();

        string RegisterCaption();

        string UnregisterCaption();
    }
}
