namespace GingerCore
{
    /// <summary>
    /// The owner kind of a menu item. The application menu (main form, welcome screen, menu
    /// setup, configuration tree) is one category under four spellings; table controller menus
    /// (GingerTable) and component menus (ComponentOnly) are aliases of their owner kinds.
    /// </summary>
    public enum GingerObjectCategory
    {
        application = 0,
        Application = application,
        runtime = application,
        Ginger = application,
        browser = 1,
        executable = 2,
        interpreter = 3,
        platformCS = 4,
        report = 5,
        windows = 6,
        Component = 7,
        ComponentOnly = Component,
        DataTableController = 8,
        GingerTable = DataTableController,
        DataListController = 9,
        DataPresentation = 10,
        ReferenceBook = 11,
        Document = 12
    }
}
