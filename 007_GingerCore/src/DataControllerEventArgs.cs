/*
 * Event data carrying one component, fixed when the arguments are created.
 */
using System;

namespace GingerCore
{
    public class DataControllerEventArgs : EventArgs
    {
        public IGingerComponent DataController { get; }

        public DataControllerEventArgs(IGingerComponent dataController)
        {
            DataController = dataController;
        }
    }
}
