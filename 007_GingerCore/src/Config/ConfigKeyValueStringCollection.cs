using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// Key/value strings kept in one configuration column.
    /// </summary>
    public class ConfigKeyValueStringCollection : Dictionary<string, string>
    {
    }
}
