namespace GingerCore
{
    /// <summary>
    /// An element that can move to the record with a key.
    /// </summary>
    public interface ILocatable
    {
        void LocateKeyValue(object keyValue);
    }
}
