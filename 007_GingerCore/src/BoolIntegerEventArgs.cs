/*
 * Event data that pairs an integer, fixed at construction, with a boolean that handlers can
 * overwrite.
 */
using System;

namespace GingerCore
{
    public class BoolIntegerEventArgs : EventArgs
    {
        public int ValueInteger { get; }
        public bool ValueBoolean { get; set; }

        public BoolIntegerEventArgs(int valueInteger, bool valueBoolean)
        {
            ValueInteger = valueInteger;
            ValueBoolean = valueBoolean;
        }
    }
}
