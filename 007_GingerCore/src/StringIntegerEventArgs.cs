/*
 * Event data carrying a string and an integer together, set in the constructor and read-only
 * afterwards.
 */
using System;

namespace GingerCore
{
    public class StringIntegerEventArgs : EventArgs
    {
        public string ValueString { get; }
        public int ValueInteger { get; }

        public StringIntegerEventArgs(string valueString, int valueInteger)
        {
            ValueString = valueString;
            ValueInteger = valueInteger;
        }
    }
}
