namespace GingerCore
{
    /// <summary>
    /// A controller whose data a browser shows through a view it creates.
    /// </summary>
    public interface IDataArrayController
    {
        IGingerDataObjectsCollection CreateView();
    }
}
