namespace GingerCore
{
    /// <summary>
    /// What a menu item does when run. Group items only hold child items (the spellings Child,
    /// ShowChilds and Grid are the same); EXE_ON_ROWS is RowsComponentMethodCall; EXE_CMD is
    /// Command; Table is DBNavig.
    /// </summary>
    public enum MenuActionType
    {
        None = 0,
        Group = 1,
        Child = Group,
        ShowChilds = Group,
        Grid = Group,
        TabProperties = 2,
        Flash = 3,
        Command = 4,
        EXE_CMD = Command,
        DBNavig = 5,
        Table = DBNavig,
        OpenDataTable = 6,
        Document = 7,
        OpenFormCreateDocument = 8,
        ShowReference = 9,
        OpenUrl = 10,
        WindowNativeString = 11,
        WindowHtml = 12,
        WindowEntityDocumentBrowser = 13,
        RequestComplex = 14,
        Batch = 15,
        RowsComponentMethodCall = 16,
        EXE_ON_ROWS = RowsComponentMethodCall,
        REFLECTG_SENDER = 17,
        Form = 18
    }
}
