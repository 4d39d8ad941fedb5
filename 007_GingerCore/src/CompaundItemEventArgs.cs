using System;

namespace GingerCore
{
    /// <summary>
    /// Raised when an item is to be selected or created. A handler that supplies the new Item sets
    /// Result to true; Context carries the values of the editor around the item.
    /// </summary>
    public class CompaundItemEventArgs : EventArgs
    {
        public CompaundItemEventArgs(CompaundItem item)
        {
            Item = item;
            Result = false;
        }

        public CompaundItem Item { get; set; }

        public bool Result { get; set; }

        public object Context { get; set; }
    }
}
