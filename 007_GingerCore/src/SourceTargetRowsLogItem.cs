using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A source row of an import and the target row made from it.
    /// </summary>
    public class SourceTargetRowsLogItem
    {
        public SourceTargetRowsLogItem(DataRow sourceRow, DataRow targetRow)
        {
            SourceRow = sourceRow;
            TargetRow = targetRow;
        }

        public DataRow SourceRow { get; }

        public DataRow TargetRow { get; }
    }
}
