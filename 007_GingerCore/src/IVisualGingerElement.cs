/*
 * An element that has a caption and may or may not be closable.
 */
namespace GingerCore
{
    public interface IVisualGingerElement : IGingerElement
    {
        string Caption { get; }

        bool Closeable { get; }
    }
}
