/*
 * Pairs an integer with an object for an event; the integer is fixed at construction, while
 * handlers may replace the object.
 */
using System;

namespace GingerCore
{
    public class ObjectIntegerEventArgs : EventArgs
    {
        public int ValueInteger { get; }
        public object ValueObject { get; set; }

        public ObjectIntegerEventArgs(int valueInteger, object valueObject)
        {
            ValueInteger = valueInteger;
            ValueObject = valueObject;
        }
    }
}
