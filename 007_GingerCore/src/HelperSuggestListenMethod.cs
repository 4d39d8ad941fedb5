namespace GingerCore
{
    /// <summary>
    /// How a browser takes values that helpers suggest: none when no field accepts them, ignore
    /// when the user turned listening off, confirm or auto to take them with or without asking.
    /// </summary>
    public enum HelperSuggestListenMethod
    {
        none = 0,
        Default = none,
        ignore = 1,
        NotListen = ignore,
        confirm = 2,
        OnConfirmValue = confirm,
        auto = 3,
        OnAcceptValue = auto
    }
}
