/*
 * Event data that carries one GingerEntityContext, set when the object is built and read-only
 * afterwards.
 */
using System;

namespace GingerCore
{
    public class GingerEntityContextEventArgs : EventArgs
    {
        public GingerEntityContextEventArgs(GingerEntityContext context)
        {
            Context = context;
        }

        public GingerEntityContext Context { get; private set; }
    }
}
