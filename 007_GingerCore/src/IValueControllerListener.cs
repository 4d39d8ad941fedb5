namespace GingerCore
{
    /// <summary>
    /// An editor that shows a controller's value; ResetValue is called when the value changes.
    /// </summary>
    public interface IValueControllerListener
    {
        void ResetValue();
    }
}
