/*
 * Joins a configured component with a tab element, adding no members.
 */
namespace GingerCore
{
    public interface IVisualGingerComponent : IGingerComponent, IVisualGingerTabElement
    {
    }
}
