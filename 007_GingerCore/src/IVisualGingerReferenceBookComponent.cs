namespace GingerCore
{
    /// <summary>
    /// A visual component a reference book configuration names to browse the book.
    /// </summary>
    public interface IVisualGingerReferenceBookComponent : IVisualGingerComponent
    {
    }
}
