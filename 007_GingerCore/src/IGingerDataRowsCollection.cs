using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A collection whose rows are rows of a DataTable.
    /// </summary>
    public interface IGingerDataRowsCollection : IGingerDataObjectsCollection
    {
        DataRow GetRow(int index);

        int IndexOf(DataRow row);
    }
}
