using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// The command handlers of a connector.
    /// </summary>
    public class DataCommandHandlersManager : List<DBDataCommandHandler>
    {
    }
}
