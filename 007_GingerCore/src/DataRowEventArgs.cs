/*
 * Event data carrying one DataRow, set once in the constructor.
 */
using System;
using System.Data;

namespace GingerCore
{
    public class DataRowEventArgs : EventArgs
    {
        public DataRow Row { get; }

        public DataRowEventArgs(DataRow row)
        {
            Row = row;
        }
    }
}
