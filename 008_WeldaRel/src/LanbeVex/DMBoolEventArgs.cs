using System;

namespace LanbeVex
{
    /// <summary>
    /// Carries the answer of the handlers back to the sender.
    /// </summary>
    public class DMBoolEventArgs : EventArgs
    {
        public DMBoolEventArgs()
        {
        }

        public DMBoolEventArgs(bool result)
        {
            Result = result;
        }

        public bool Result { get; set; }
    }
}
