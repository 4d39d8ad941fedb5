namespace GingerCore
{
    /// <summary>
    /// An element that shows data of a presentation.
    /// </summary>
    public interface IVisualDataElement : IVisualGingerElement
    {
    }
}
