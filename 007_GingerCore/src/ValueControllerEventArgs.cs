/*
 * Event data naming the ValueController an event concerns, fixed once at construction.
 */
using System;

namespace GingerCore
{
    public class ValueControllerEventArgs : EventArgs
    {
        public ValueControllerEventArgs(ValueController controller)
        {
            Controller = controller;
        }

        public ValueController Controller { get; private set; }
    }
}
