namespace GingerCore
{
    /// <summary>
    /// Zero-based address of a cell: table (worksheet), row and column.
    /// </summary>
    public struct CellAdress
    {
        public int TableIndex { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }

        public CellAdress(int tableIndex, int rowIndex, int columnIndex)
        {
            TableIndex = tableIndex;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }
    }
}
