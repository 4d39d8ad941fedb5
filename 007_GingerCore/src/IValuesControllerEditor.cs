/*
 * Something that redraws its view when RefreshView is called.
 */
namespace GingerCore
{
    public interface IValuesControllerEditor
    {
        void RefreshView();
    }
}
