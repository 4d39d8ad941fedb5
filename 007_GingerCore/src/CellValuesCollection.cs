/*
 * Maps each cell address (table, row, column) to one cell value.
 */
using System.Collections.Generic;

namespace GingerCore
{
    public class CellValuesCollection : Dictionary<CellAdress, object>
    {
    }
}
