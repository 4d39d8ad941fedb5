/*
 * Describes a database column and turns it into a DataField. A column is built either from loose
 * metadata strings or from a DataColumn; in the second case the column's .NET type is kept, so
 * ToDataField reuses it instead of working it out from the DataType text. GetSystemType maps
 * database type names to .NET types and is also used by NativeInfoParameter. IsNullableText reads
 * the database's nullability text back into a flag.
 */
using System;
using System.Data;

namespace GingerCore.Config
{
    /// <summary>
    /// A column as the database describes it. IsNullable holds the database's own text
    /// ("YES"/"NO", "True"/"False").
    /// </summary>
    public class NativeInfoColumn : NativeInfo
    {
        /// <summary>
        /// Set only by the DataColumn constructor. In every other case it stays null and
        /// ToDataField falls back to GetSystemType(DataType).
        /// </summary>
        private Type _systemType;

        public NativeInfoColumn()
        {
        }

        public NativeInfoColumn(string columnName)
        {
            ColumnName = columnName;
        }

        public NativeInfoColumn(DataColumn column)
        {
            ColumnName = column.ColumnName;
            // Holds the short .NET type name, such as "Int32" or "String". GetSystemType reads
            // these back too: "Int32" lowercased is "int32", which gives int, and "Byte" gives int
            // rather than byte.
            DataType = column.DataType.Name;
            _systemType = column.DataType;
            OrdinalPosition = column.Ordinal;
            // Gives "True" or "False", which IsNullableText reads back as nullable and not
            // nullable.
            IsNullable = column.AllowDBNull.ToString();
            // A DataColumn with no length limit reports -1 here. ToDataField copies the length
            // only when it is positive, so -1 and 0 both mean no limit.
            CharacterMaximimLength = column.MaxLength;
            // An unset DataColumn default is DBNull.Value, so only a real default is kept, stored
            // as its text.
            if (column.DefaultValue != null && column.DefaultValue != DBNull.Value)
            {
                ColumnDefault = column.DefaultValue.ToString();
            }
            if (column.Table != null)
            {
                // True when this exact DataColumn object is one of the table's primary key
                // columns.
                IsPrimaryKey = Array.IndexOf(column.Table.PrimaryKey, column) >= 0;
                // The table info carries the table name only; schema, type and catalog stay null.
                TableInfo = new NativeInfoTable(column.Table.TableName);
            }
        }

        public string ColumnName { get; set; }

        public string DataType { get; set; }

        public string ColumnDefault { get; set; }

        public int OrdinalPosition { get; set; }

        public string IsNullable { get; set; }

        public bool IsPrimaryKey { get; set; }

        public int CharacterMaximimLength { get; set; }

        public NativeInfoTable TableInfo { get; set; }

        public DataField ToDataField()
        {
            // For a column built from strings with DataType "nvarchar(50)", there is no stored
            // type, so GetSystemType gives string.
            DataColumn column = new DataColumn(ColumnName, _systemType ?? GetSystemType(DataType));
            // Null or blank nullability text makes the column accept DBNull.
            column.AllowDBNull = IsNullableText(IsNullable);
            // MaxLength is only applied to string columns. A length of 50 on an int column is
            // ignored.
            if (column.DataType == typeof(string) && CharacterMaximimLength > 0)
            {
                column.MaxLength = CharacterMaximimLength;
            }
            return GingerAppManager.CreateDataField(column);
        }

        public override string ToString()
        {
            return ColumnName;
        }

        internal static bool IsNullableText(string text)
        {
            // Unknown nullability is treated as nullable.
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            string t = text.Trim();
            // Only "NO", "False" (in any case) and "0", after trimming, mean not nullable. "YES",
            // "True", "1" and any other text mean nullable.
            return !(t.Equals("NO", StringComparison.OrdinalIgnoreCase) || t.Equals("False", StringComparison.OrdinalIgnoreCase) || t == "0");
        }

        /// <summary>
        /// The .NET type for a database type name of SQL Server, MySQL or SQLite, with or without
        /// its size: "nvarchar(50)" gives string, "INTEGER" int, "bigint" long.
        /// </summary>
        internal static Type GetSystemType(string dataType)
        {
            string t = (dataType ?? string.Empty).Trim().ToLowerInvariant();
            // Drops size and precision: "DECIMAL(18, 2)" becomes "decimal" and gives decimal,
            // while "nvarchar(50)" becomes "nvarchar" and falls to string.
            int bracket = t.IndexOf('(');
            if (bracket >= 0)
            {
                t = t.Substring(0, bracket).Trim();
            }
            switch (t)
            {
                case "bit":
                case "bool":
                case "boolean":
                    return typeof(bool);
                case "tinyint":
                case "smallint":
                case "mediumint":
                case "int":
                case "integer":
                case "int16":
                case "int32":
                case "byte":
                    return typeof(int);
                case "bigint":
                case "int64":
                    return typeof(long);
                case "decimal":
                case "numeric":
                case "money":
                case "smallmoney":
                    return typeof(decimal);
                case "float":
                case "double":
                case "real":
                case "single":
                    return typeof(double);
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                case "datetimeoffset":
                // "timestamp" is mapped to DateTime like the date types.
                case "timestamp":
                    return typeof(DateTime);
                case "uniqueidentifier":
                case "guid":
                    return typeof(Guid);
                case "binary":
                case "varbinary":
                case "image":
                case "blob":
                case "byte[]":
                    return typeof(byte[]);
                // Unlisted names, including char, varchar, nvarchar and text, and a null or empty
                // name, give string.
                default:
                    return typeof(string);
            }
        }
    }
}
