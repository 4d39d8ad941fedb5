/*
 * Event arguments that hand one DataTable, stored as given with no null check, to an event's
 * handlers.
 */
using System;
using System.Data;

namespace GingerCore
{
    public class DataTableEventArgs : EventArgs
    {
        public DataTable Table { get; }

        public DataTableEventArgs(DataTable table)
        {
            Table = table;
        }
    }
}
