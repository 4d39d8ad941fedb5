namespace GingerCore
{
    /// <summary>
    /// What a click on an entity cell asks for. The names of one value are spellings used by
    /// different grids.
    /// </summary>
    public enum EntityAction
    {
        None = 0,
        Idle = None,
        Select = 1,
        Edit = Select,
        LOOKUP_SELECT_ITEM = Select,
        New = 2,
        Create = New,
        LOOKUP_NEW_ITEM = New,
        Dismiss = 3,
        DismissValue = Dismiss,
        LOOKUP_DISMISS_ITEM = Dismiss,
        EntitDefValues = 4
    }
}
