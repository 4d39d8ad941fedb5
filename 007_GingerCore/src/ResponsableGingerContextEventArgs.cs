using System;

namespace GingerCore
{
    /// <summary>
    /// Carries a context to a handler that answers with Result, a Response text and its level.
    /// </summary>
    public class ResponsableGingerContextEventArgs : EventArgs
    {
        public ResponsableGingerContextEventArgs(GingerContext context)
        {
            Context = context ?? new GingerContext();
            Response = string.Empty;
            ResponseLevel = MessageLevel.Info;
        }

        public GingerContext Context { get; private set; }

        public bool Result { get; set; }

        public string Response { get; set; }

        public MessageLevel ResponseLevel { get; set; }
    }
}
