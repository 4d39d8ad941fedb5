using System;

namespace GingerCore
{
    /// <summary>
    /// Totals over the rows a list shows; GetTotalStrings gives one line per total.
    /// </summary>
    public interface ITotalCalculator
    {
        event EventHandler Calculated;

        int Count { get; }

        /// <summary>
        /// A disabled calculator keeps its last results and Calculate does nothing.
        /// </summary>
        bool Enable { get; set; }

        void Calculate();

        string[] GetTotalStrings();
    }
}
