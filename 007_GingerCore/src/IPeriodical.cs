namespace GingerCore
{
    /// <summary>
    /// Data taken for a period of days up to the start of tomorrow.
    /// </summary>
    public interface IPeriodical
    {
        int GetCurrentPeriod();

        /// <summary>
        /// Sets the period in days and rereads the data.
        /// </summary>
        void SetPeriod(int days);
    }
}
