/*
 * Event data that carries one boolean result, which handlers can read or replace.
 */
using System;

namespace GingerCore
{
    public class BooleanEventArgs : EventArgs
    {
        public bool Result { get; set; }

        public BooleanEventArgs(bool result)
        {
            Result = result;
        }
    }
}
