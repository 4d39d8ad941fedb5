namespace GingerCore
{
    public interface IGingerElement
    {
        /// <summary>
        /// Lets go of everything the element holds when its window or tab closes.
        /// </summary>
        void Release();
    }
}
