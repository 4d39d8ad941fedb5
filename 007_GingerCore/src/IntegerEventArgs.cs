using System;

namespace GingerCore
{
    public class IntegerEventArgs : EventArgs
    {
        public int Value { get; }

        /// <summary>
        /// The handler's answer, for events that ask whether the value may be used.
        /// </summary>
        public bool Result { get; set; }

        public IntegerEventArgs(int value)
        {
            Value = value;
            Result = true;
        }
    }
}
