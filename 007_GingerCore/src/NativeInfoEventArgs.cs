using GingerCore.Config;
using System;

namespace GingerCore
{
    /// <summary>
    /// Carries the table or column the user picked.
    /// </summary>
    public class NativeInfoEventArgs : EventArgs
    {
        public NativeInfoEventArgs(NativeInfo info)
        {
            Info = info;
        }

        public NativeInfo Info { get; }
    }
}
