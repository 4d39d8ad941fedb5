using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A component run on rows chosen in a list of data rows: it gets the list itself and the
    /// rows before Execute.
    /// </summary>
    public interface IGingerExecutableDataRowsFromCollectionComponent : IGingerExecutableComponent
    {
        IGingerDataRowsCollection Collection { get; set; }

        DataRow[] Rows { get; set; }
    }
}
