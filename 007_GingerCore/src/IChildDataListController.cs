/*
 * Joins a list controller with the child-data controller contract, adding nothing.
 */
namespace GingerCore
{
    public interface IChildDataListController : IDataListController, IChildDataController
    {
    }
}
