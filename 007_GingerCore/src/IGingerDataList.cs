using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// A list of objects that read their own values by data field.
    /// </summary>
    public interface IGingerDataList : IEnumerable<IGingerData>
    {
        DataFieldSet DataFields { get; }
    }
}
