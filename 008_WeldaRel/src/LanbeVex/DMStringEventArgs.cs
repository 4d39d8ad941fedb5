using System;

namespace LanbeVex
{
    /// <summary>
    /// Value is fixed at construction and may be null.
    /// </summary>
    public class DMStringEventArgs : EventArgs
    {
        public DMStringEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
