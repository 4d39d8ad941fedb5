namespace GingerCore.Config
{
    /// <summary>
    /// A table as the database describes it.
    /// </summary>
    public class NativeInfoTable : NativeInfo
    {
        public NativeInfoTable()
        {
        }

        public NativeInfoTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; set; }

        public string SchemaName { get; set; }

        public string TableType { get; set; }

        public string Catalog { get; set; }

        /// <summary>
        /// schema.table, or the table name alone when there is no schema.
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SchemaName))
                {
                    return TableName;
                }
                return SchemaName + "." + TableName;
            }
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
