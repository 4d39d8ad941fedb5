/*
 * Event data carrying one string, read through Value.
 */
using System;

namespace GingerCore
{
    public class StringEventArgs : EventArgs
    {
        public string Value { get; }

        public StringEventArgs(string value)
        {
            Value = value;
        }
    }
}
