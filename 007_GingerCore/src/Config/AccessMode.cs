namespace GingerCore.Config
{
    /// <summary>
    /// How a configurable property is offered in the editors: editable, shown but locked, or
    /// listed only when hidden properties are shown.
    /// </summary>
    public enum AccessMode
    {
        Full = 0,
        ReadOnly = 1,
        HideInUi = 2
    }
}
