using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A configuration item handed to a handler, which may accept it (an edit confirmed, a
    /// delete allowed).
    /// </summary>
    public class GingerConfigEventArgs : EventArgs
    {
        public GingerConfigEventArgs(ConfigItem item)
        {
            Item = item;
        }

        public ConfigItem Item { get; }
        public bool Accepted { get; set; }
    }
}
