/*
 * Event data naming one BitButtonTab, fixed when the arguments are created.
 */
using System;

namespace LanbeVex
{
    public class BitButtonTabEventArgs : EventArgs
    {
        public BitButtonTabEventArgs(BitButtonTab tab)
        {
            Tab = tab;
        }

        public BitButtonTab Tab { get; }
    }
}
