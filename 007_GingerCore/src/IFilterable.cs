using System;

namespace GingerCore
{
    /// <summary>
    /// A list whose rows can be filtered by its Filter while Filtered is on.
    /// </summary>
    public interface IFilterable
    {
        event EventHandler FilteredChange;

        bool AllowFilter { get; }

        bool Filtered { get; set; }

        IGingerFilterEngine Filter { get; }
    }
}
