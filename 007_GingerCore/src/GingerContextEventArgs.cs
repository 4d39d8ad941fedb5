/*
 * Carries a GingerContext to event handlers; it is set only when the args are built.
 */
using System;

namespace GingerCore
{
    public class GingerContextEventArgs : EventArgs
    {
        public GingerContextEventArgs(GingerContext context)
        {
            Context = context;
        }

        public GingerContext Context { get; private set; }
    }
}
