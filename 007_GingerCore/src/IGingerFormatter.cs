using System;

namespace GingerCore
{
    /// <summary>
    /// Turns a stored value into the text shown for it.
    /// </summary>
    public interface IGingerFormatter : ICustomFormatter, IFormatProvider
    {
        bool AllowCreate { get; }

        bool AllowDismiss { get; }

        string GetDisplayValue(object value);
    }
}
