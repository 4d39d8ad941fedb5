using System;

namespace GingerCore
{
    /// <summary>
    /// Filter of a list over its data fields: extended conditions or a quick search by words.
    /// </summary>
    public interface IGingerFilterEngine
    {
        event EventHandler FilterChanged;

        bool FilterExists { get; }

        bool FilterIsQuick { get; }

        string FilterQuickString { get; }

        DataField[] GetAvailableFields();

        DataField[] GetFilteredFields();

        void QuickFilter(string[] words);

        void QuickFilter(DataField field, string[] words);

        /// <summary>
        /// Removes every condition; a silent clear does not raise FilterChanged.
        /// </summary>
        void Clear(bool silent);
    }
}
