namespace GingerCore
{
    /// <summary>
    /// A collection built over a table controller. TableController is null when the controller is
    /// not a DataTableController.
    /// </summary>
    public interface ITableControllerBased
    {
        DataTableController TableController { get; }
    }
}
