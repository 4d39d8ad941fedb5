/*
 * Joins a table controller with the child-data controller contract, adding nothing.
 */
namespace GingerCore
{
    public interface IChildTableController : IDataTableController, IChildDataController
    {
    }
}
