using System;

namespace GingerCore
{
    /// <summary>
    /// A component that makes a new import column from an existing one.
    /// </summary>
    public interface IValueConverter
    {
        string OutputValueName { get; }

        Type OutputValueType { get; }

        bool TryConvert(object value, out object result);
    }
}
