using System.Collections.Generic;
using System.Data;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// Pairs of source and target rows of an import, so the errors the import leaves on target
    /// rows can be shown on the source rows.
    /// </summary>
    public class SourceTargetRowsLogItemsList : List<SourceTargetRowsLogItem>
    {
        public void Add(DataRow sourceRow, DataRow targetRow)
        {
            Add(new SourceTargetRowsLogItem(sourceRow, targetRow));
        }

        /// <summary>
        /// A source row whose target row has errors gets them, on the source column mapped to the
        /// target column where there is one; a source row whose target row has none is cleared.
        /// </summary>
        public void CopyErrorsToSource()
        {
            foreach (SourceTargetRowsLogItem item in this)
            {
                DataRow source = item.SourceRow;
                DataRow target = item.TargetRow;
                if (source == null || target == null || source.RowState == DataRowState.Deleted || source.RowState == DataRowState.Detached)
                {
                    continue;
                }
                source.ClearErrors();
                if (!target.HasErrors)
                {
                    continue;
                }
                StringBuilder rowError = new StringBuilder(target.RowError ?? string.Empty);
                SourceMappersCollection mappers = SourceMappersCollection.GetMappers(source.Table);
                foreach (DataColumn column in target.GetColumnsInError())
                {
                    string error = target.GetColumnError(column);
                    SourceMapper mapper = mappers?.GetMapperByFieldName(column.ColumnName);
                    if (mapper != null && mapper.Mapped && mapper.SourceIndexes[0] < source.Table.Columns.Count)
                    {
                        source.SetColumnError(mapper.SourceIndexes[0], error);
                    }
                    else
                    {
                        if (rowError.Length > 0)
                        {
                            rowError.Append("; ");
                        }
                        rowError.Append(error);
                    }
                }
                source.RowError = rowError.Length > 0 ? rowError.ToString() : "Ошибка импорта";
            }
        }
    }
}
