namespace GingerCore
{
    public interface IVisualToolWindow
    {
        /// <summary>
        /// Remembers where the window stands now, so that it opens there next time.
        /// </summary>
        void SaveLocation();
    }
}
