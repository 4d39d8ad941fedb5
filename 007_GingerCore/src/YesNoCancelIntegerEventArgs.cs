/*
 * Pairs a read-only integer with a YesNoCancel answer that handlers, unlike the integer, may
 * reassign.
 */
using System;

namespace GingerCore
{
    public class YesNoCancelIntegerEventArgs : EventArgs
    {
        public int ValueInteger { get; }
        public YesNoCancel ValueTri { get; set; }

        public YesNoCancelIntegerEventArgs(int valueInteger, YesNoCancel valueTri)
        {
            ValueInteger = valueInteger;
            ValueTri = valueTri;
        }
    }
}
