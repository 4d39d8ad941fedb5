namespace GingerCore
{
    /// <summary>
    /// The dialog a field is edited with. None leaves the choice to the value type.
    /// </summary>
    public enum DataFieldEditRule
    {
        None = 0,
        Nice,
        Custom,
        InventContent,
        InventOnlyExistingValues,
        SelectFromObjectSelector,
        SelectListFromCollection,
        CreateNewListFromCollection,
        SelectDirectView,
        ReferenceTable_v1,
        ChooseStdFolder,
        TitledClass,
        TechcardIventory,
        KeepLastValue
    }
}
