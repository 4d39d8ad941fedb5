/*
 * Static helpers that work against SQL Server through System.Data.SqlClient: they read schema
 * metadata from INFORMATION_SCHEMA (tables, columns, primary key columns, procedures and their
 * parameters), build SQL text from DataTable schemas, fill DataSets, and convert between
 * connection strings and SourceDB objects. Methods that take a connection string open and dispose
 * their own connection, catch exceptions and report them through an out message. Methods that take
 * a SqlConnection expect it already open and let exceptions propagate. CheckDataSet drives the
 * comparison path: CheckTable looks a table up with GetInfoTable, reads its columns with
 * GetInfoColumns (which calls GetPrimaryKeyColumns), then emits either GenerateCreateTableSQL or
 * an ALTER built from GenerateMissingColumnsSQL, both resting on GenerateColumnDefinition.
 */
using GingerCore.Config;
using GingerCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;

namespace DataConnectorMSSQL
{
    public static class SQLUtils
    {
        /// <summary>
        /// Parameter names written with the @ prefix that SqlCommand parameters use; the fields are
        /// static but not readonly, so any code can reassign them for every caller.
        /// </summary>
        public static string PARAM_NAME_REC_ID = "@RecID";
        public static string PARAM_NAME_REC_VAL = "@RecVal";
        public static string PARAM_NAME_RUN_MACRO = "@RunMacroG";

        /// <summary>
        /// Matches only on TABLE_NAME, so a table of that name in any schema counts; a qualified
        /// name such as "dbo.Orders" matches only a table literally named that way. Expects an open
        /// connection and does not catch query errors.
        /// </summary>
        private static bool TableExists(SqlConnection connection, string tableName)
        {
            int count = 0;
            using (SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", connection))
            {
                // Null is swapped for an empty string so the parameter is sent with a value
                // instead of being treated as not supplied.
                command.Parameters.AddWithValue("@TableName", tableName ?? string.Empty);
                // COUNT(*) comes back from SQL Server as an int, which is why the direct cast
                // works.
                count = (int)command.ExecuteScalar();
            }
            return count > 0;
        }

        /// <summary>
        /// Returns "schema.table" strings sorted by schema and then by name (ORDER BY 1, 2), for
        /// example "dbo.Customers" before "sales.Orders". INFORMATION_SCHEMA.TABLES also lists
        /// views, so views appear here too.
        /// </summary>
        public static string[] GetTableNames(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<string> tableNames = new List<string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand("SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES ORDER BY 1, 2", connection);
                    // CloseConnection ties the connection's lifetime to the reader; the reader is
                    // not closed explicitly, and the surrounding using disposes the connection
                    // when the block ends.
                    SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        tableNames.Add(reader[0].ToString() + "." + reader[1].ToString());
                    }
                    command.Dispose();
                }
                catch (Exception exc)
                {
                    // A failure partway through leaves the names already read in the list, so
                    // callers get a partial array and must treat a non-empty errorMessage as the
                    // failure signal.
                    errorMessage = exc.Message;
                }
            }
            return tableNames.ToArray();
        }

        /// <summary>
        /// Needs an open connection and returns null when no row matches. Without schemaName, the
        /// lookup spans every schema; because the loop overwrites infoTable on each row, the last
        /// row read wins if more than one comes back.
        /// </summary>
        public static NativeInfoTable GetInfoTable(SqlConnection connection, string tableName, string schemaName = null)
        {
            string commandString = "SELECT  TABLE_NAME, TABLE_SCHEMA, TABLE_TYPE, TABLE_CATALOG FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName";
            if (!string.IsNullOrEmpty(schemaName))
            {
                // The schema filter and its parameter are added under the same condition, so the
                // text and parameter list stay in step.
                commandString += " AND TABLE_SCHEMA = @SchemaName";
            }
            NativeInfoTable infoTable = null;
            using (SqlCommand command = new SqlCommand(commandString, connection))
            {
                command.Parameters.AddWithValue("@TableName", tableName ?? string.Empty);
                if (!string.IsNullOrEmpty(schemaName))
                {
                    command.Parameters.AddWithValue("@SchemaName", schemaName);
                }
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    while (reader.Read())
                    {
                        infoTable = new NativeInfoTable();
                        infoTable.TableName = reader[0].ToString();
                        infoTable.SchemaName = reader[1].ToString();
                        infoTable.TableType = reader[2].ToString();
                        infoTable.Catalog = reader[3].ToString();
                    }
                    reader.Close();
                }
            }
            return infoTable;
        }

        /// <summary>
        /// Same query shape as GetTableNames, but each row becomes a NativeInfoTable carrying type
        /// and catalog as well. The type distinguishes base tables from views. On an exception, the
        /// objects read so far are returned along with the message.
        /// </summary>
        public static NativeInfoTable[] GetInfoTables(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoTable> infoTables = new List<NativeInfoTable>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand("SELECT  TABLE_NAME, TABLE_SCHEMA, TABLE_TYPE, TABLE_CATALOG FROM INFORMATION_SCHEMA.TABLES ORDER BY 1, 2", connection);
                    SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoTable infoTable = new NativeInfoTable();
                        infoTable.TableName = reader[0].ToString();
                        infoTable.SchemaName = reader[1].ToString();
                        infoTable.TableType = reader[2].ToString();
                        infoTable.Catalog = reader[3].ToString();
                        infoTables.Add(infoTable);
                    }
                    command.Dispose();
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return infoTables.ToArray();
        }

        /// <summary>
        /// Filters on catalog, schema and name together, so tableInfo should come from GetInfoTable
        /// or GetInfoTables rather than being built by hand. Runs two queries on the caller's open
        /// connection: the column query first, then the primary key query.
        /// </summary>
        public static NativeInfoColumn[] GetInfoColumns(SqlConnection connection, NativeInfoTable tableInfo)
        {
            List<NativeInfoColumn> infoColumns = new List<NativeInfoColumn>();
            
            using (SqlCommand command = new SqlCommand("select COLUMN_NAME, ORDINAL_POSITION, COLUMN_DEFAULT, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH from INFORMATION_SCHEMA.COLUMNS " +
                                                     "WHERE TABLE_CATALOG = @Catalog AND TABLE_SCHEMA = @SchemaName AND TABLE_NAME = @TableName", connection))
            {
                command.Parameters.AddWithValue("@Catalog", tableInfo.Catalog ?? string.Empty);
                command.Parameters.AddWithValue("@SchemaName", tableInfo.SchemaName ?? string.Empty);
                command.Parameters.AddWithValue("@TableName", tableInfo.TableName ?? string.Empty);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        NativeInfoColumn infoColumn = new NativeInfoColumn();
                        infoColumn.TableInfo = tableInfo;
                        infoColumn.ColumnName = reader[0].ToString();
                        int ordinalPosition = 0;
                        // A NULL cell converts to an empty string, TryParse fails, and the
                        // property keeps whatever NativeInfoColumn gives it by default.
                        if (int.TryParse(reader[1].ToString(), out ordinalPosition))
                        {
                            infoColumn.OrdinalPosition = ordinalPosition;
                        }
                        infoColumn.ColumnDefault = reader[2].ToString();
                        infoColumn.IsNullable = reader[3].ToString();
                        infoColumn.DataType = reader[4].ToString();
                        int charMaxLength = 0;
                        // CHARACTER_MAXIMUM_LENGTH is NULL for non-character types such as int,
                        // leaving the property unset, and -1 for (max) types, so nvarchar(max)
                        // stores -1 while nvarchar(50) stores 50.
                        if (int.TryParse(reader[5].ToString(), out charMaxLength))
                        {
                            infoColumn.CharacterMaximimLength = charMaxLength;
                        }
                        infoColumns.Add(infoColumn);
                    }
                    // The reader must be closed before GetPrimaryKeyColumns runs, because a
                    // connection without MARS allows only one open reader at a time.
                    reader.Close();
                }
            }

            // Primary key flags are set after all columns are read, by case-insensitive name
            // comparison; a table without a matching key constraint leaves every IsPrimaryKey
            // unchanged.
            string[] pkColumns = GetPrimaryKeyColumns(connection, tableInfo);
            foreach (NativeInfoColumn infoColumn in infoColumns)
            {
                foreach (string pk_column in pkColumns)
                {
                    if(infoColumn.ColumnName.Equals(pk_column, StringComparison.CurrentCultureIgnoreCase))
                    {
                        infoColumn.IsPrimaryKey = true;
                    }
                }
            }

            return infoColumns.ToArray();
        }

        /// <summary>
        /// Self-contained variant that opens its own connection. On failure it returns whatever
        /// columns were gathered, possibly without primary key flags if only the key query failed,
        /// and sets errorMessage.
        /// </summary>
        public static NativeInfoColumn[] GetInfoColumns(string connectionString, NativeInfoTable tableInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoColumn> infoColumns = new List<NativeInfoColumn>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand("select COLUMN_NAME, ORDINAL_POSITION, COLUMN_DEFAULT, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH from INFORMATION_SCHEMA.COLUMNS " +
                                                    "WHERE TABLE_CATALOG = @Catalog AND TABLE_SCHEMA = @SchemaName AND TABLE_NAME = @TableName", connection);
                    command.Parameters.AddWithValue("@Catalog", tableInfo.Catalog ?? string.Empty);
                    command.Parameters.AddWithValue("@SchemaName", tableInfo.SchemaName ?? string.Empty);
                    command.Parameters.AddWithValue("@TableName", tableInfo.TableName ?? string.Empty);
                    // Plain ExecuteReader, without CloseConnection, because the same connection is
                    // needed afterwards for the primary key query.
                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        NativeInfoColumn infoColumn = new NativeInfoColumn();
                        infoColumn.TableInfo = tableInfo;
                        infoColumn.ColumnName = reader[0].ToString();
                        int ordinalPosition = 0;
                        if (int.TryParse(reader[1].ToString(), out ordinalPosition))
                        {
                            infoColumn.OrdinalPosition = ordinalPosition;
                        }
                        infoColumn.ColumnDefault = reader[2].ToString();
                        infoColumn.IsNullable = reader[3].ToString();
                        infoColumn.DataType = reader[4].ToString();
                        int charMaxLength = 0;
                        if (int.TryParse(reader[5].ToString(), out charMaxLength))
                        {
                            infoColumn.CharacterMaximimLength = charMaxLength;
                        }
                        infoColumns.Add(infoColumn);
                    }
                    reader.Close();
                    command.Dispose();

                    string[] pkColumns = GetPrimaryKeyColumns(connection, tableInfo);
                    foreach (NativeInfoColumn infoColumn in infoColumns)
                    {
                        foreach (string pk_column in pkColumns)
                        {
                            if (infoColumn.ColumnName.Equals(pk_column, StringComparison.CurrentCultureIgnoreCase))
                            {
                                infoColumn.IsPrimaryKey = true;
                            }
                        }
                    }

                    connection.Close();
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }

            return infoColumns.ToArray();
        }

        /// <summary>
        /// A column counts as a key column when its KEY_COLUMN_USAGE constraint name starts with
        /// "PK", whatever kind of constraint it is. SQL Server's generated primary key names begin
        /// with "PK__", but a key given another name is not found. A composite key returns one name
        /// per column.
        /// </summary>
        public static string[] GetPrimaryKeyColumns(SqlConnection connection, NativeInfoTable tableInfo)
        {
            string commandString = "Select COLUMN_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE " +
                                   "TABLE_CATALOG = @Catalog AND TABLE_SCHEMA = @SchemaName " +
                                   "AND TABLE_NAME = @TableName AND CONSTRAINT_NAME LIKE 'PK%'";

            List<string> pkColumns = new List<string>();
            using (SqlCommand command = new SqlCommand(commandString, connection))
            {
                command.Parameters.AddWithValue("@Catalog", tableInfo.Catalog ?? string.Empty);
                command.Parameters.AddWithValue("@SchemaName", tableInfo.SchemaName ?? string.Empty);
                command.Parameters.AddWithValue("@TableName", tableInfo.TableName ?? string.Empty);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        pkColumns.Add(reader[0].ToString());
                    }
                    reader.Close();
                }
            }
            return pkColumns.ToArray();
        }

        /// <summary>
        /// ROUTINE_TYPE = 'PROCEDURE' leaves functions out, and with no ORDER BY the row order is
        /// the server's. A cast failure on CREATED or LAST_ALTERED jumps to the catch, so only the
        /// procedures read before it are returned.
        /// </summary>
        public static NativeInfoProcedure[] GetInfoProcedures(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoProcedure> infoProcedures = new List<NativeInfoProcedure>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand("SELECT ROUTINE_NAME, ROUTINE_CATALOG, ROUTINE_SCHEMA, CREATED, LAST_ALTERED from INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE = 'PROCEDURE'", connection);
                    SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoProcedure infoProcedure = new NativeInfoProcedure();
                        infoProcedure.ProcedureName = reader[0].ToString();
                        infoProcedure.Catalog = reader[1].ToString();
                        infoProcedure.SchemaName = reader[2].ToString();
                        infoProcedure.Created = (DateTime)reader[3];
                        infoProcedure.Altered = (DateTime)reader[4];
                        infoProcedures.Add(infoProcedure);
                    }
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return infoProcedures.ToArray();
        }

        public static string GetProcedureDefinition(string connectionString, NativeInfoProcedure procedureInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            string definition = string.Empty;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    // OBJECT_ID resolves the "schema.name" text in the connection's current
                    // database; Catalog on procedureInfo plays no part here.
                    SqlCommand command = new SqlCommand("SELECT OBJECT_DEFINITION(OBJECT_ID(@ObjectName))", connection);
                    command.Parameters.AddWithValue("@ObjectName", procedureInfo.SchemaName + "." + procedureInfo.ProcedureName);
                    // OBJECT_DEFINITION yields NULL when the object is not found or cannot be
                    // seen; that arrives as DBNull, whose ToString() is empty, so the result is an
                    // empty definition with no error message.
                    definition = command.ExecuteScalar().ToString();
                    connection.Close();
                    command.Dispose();
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return definition;
        }

        /// <summary>
        /// Sends the trimmed text to the server as one command with ExecuteNonQuery, so the text
        /// must be a single batch; GO separators are a client-tool convention the server does not
        /// accept. A null definition throws inside the try and ends up as false with a message.
        /// </summary>
        public static bool SetProcedureDefinition(string connectionString, string procedureDefinition, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool success = false;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    string script = procedureDefinition.Trim();
                    connection.Open();
                    SqlCommand command = new SqlCommand(script, connection);
                    command.ExecuteNonQuery();
                    connection.Close();
                    command.Dispose();
                    success = true;
                }
                catch(Exception exc)
                {
                    errorMessage = exc.Message;
                    return false;
                }
            }
            return success;
        }

        /// <summary>
        /// Matches parameters through the SPECIFIC_* columns against the procedure's catalog,
        /// schema and name. Mode holds the server's text (IN, OUT or INOUT), and the two numeric
        /// fields use the same TryParse handling as GetInfoColumns.
        /// </summary>
        public static NativeInfoParameter[] GetInfoParameters(string connectionString, NativeInfoProcedure procedureInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoParameter> infoParameters = new List<NativeInfoParameter>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    string commandString = "SELECT PARAMETER_NAME, ORDINAL_POSITION, PARAMETER_MODE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH from INFORMATION_SCHEMA.PARAMETERS " +
                                        "WHERE SPECIFIC_CATALOG = @Catalog AND SPECIFIC_SCHEMA = @SchemaName " +
                                        "AND SPECIFIC_NAME = @ProcedureName";
                    connection.Open();
                    SqlCommand command = new SqlCommand(commandString, connection);
                    command.Parameters.AddWithValue("@Catalog", procedureInfo.Catalog ?? string.Empty);
                    command.Parameters.AddWithValue("@SchemaName", procedureInfo.SchemaName ?? string.Empty);
                    command.Parameters.AddWithValue("@ProcedureName", procedureInfo.ProcedureName ?? string.Empty);
                    SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoParameter infoParameter = new NativeInfoParameter();
                        infoParameter.ProcedureInfo = procedureInfo;
                        infoParameter.ParameterName = reader[0].ToString();
                        int ordinalPosition = 0;
                        if(int.TryParse(reader[1].ToString(), out ordinalPosition))
                        {
                            infoParameter.OrdinalPosition = ordinalPosition;
                        }
                        infoParameter.Mode = reader[2].ToString();
                        infoParameter.DataType = reader[3].ToString();
                        int charMaxLength = 0;
                        if(int.TryParse(reader[4].ToString(), out charMaxLength))
                        {
                            infoParameter.CharacterMaximumLength = charMaxLength;
                        }
                        infoParameters.Add(infoParameter);
                    }
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return infoParameters.ToArray();
        }

        public static string[] ParseParameterNames(string sql)
        {
            List<string> parameterNames = new List<string>();
            string[] parts = sql.Split(new string[] { " ", ",", "(", ")", "=", "+", "-", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("@") && !parameterNames.Contains(parts[i].ToUpper()))
                {
                    parameterNames.Add(parts[i].ToUpper());
                }
            }
            return parameterNames.ToArray();
        }

        /// <summary>
        /// Linear, case-insensitive scan under the current culture; an empty array returns false.
        /// </summary>
        public static bool ColumnExist(NativeInfoColumn[] columns, string columnName)
        {
            foreach (NativeInfoColumn column in columns)
            {
                if (column.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a SELECT over the DataTable's plain columns from sourceTableName, with an
        /// equality test per whereContext key joined by AND. Values are inlined into the text, not
        /// passed as parameters.
        /// </summary>
        public static string GenerateSelectSQL(DataTable table, string sourceTableName, GingerContext whereContext, NativeInfoColumn[] checkColumns = null)
        {
            // With columns A and B (B has an Expression), source "src" and whereContext {ID: 5,
            // Name: "O'Neil"}, the result is "SELECT A FROM src WHERE ID = 5 AND Name =
            // 'O''Neil'". A null checkColumns disables filtering for both the column list and the
            // keys. Names are written as given, without brackets.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            bool first = true;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // A column with an Expression is computed by the DataTable itself, so only plain
                // columns are selected.
                if (string.IsNullOrEmpty(table.Columns[i].Expression))
                {
                    if (checkColumns == null || ColumnExist(checkColumns, table.Columns[i].ColumnName))
                    {
                        if (!first)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(table.Columns[i].ColumnName);
                        first = false;
                    }
                }
            }
            sb.Append(" FROM ");
            sb.Append(sourceTableName);
            first = true;
            // The WHERE keyword is written only once a key passes the filter, so an empty or fully
            // filtered context produces no WHERE clause at all.
            foreach (string key in whereContext.Keys)
            {
                if (checkColumns == null || ColumnExist(checkColumns, key))
                {
                    if (first)
                    {
                        sb.Append(" WHERE ");
                        first = false;
                    }
                    else
                    {
                        sb.Append(" AND ");
                    }
                    sb.Append(key);
                    sb.Append(" = ");
                    // A null value in whereContext throws on GetType(), and this method does not
                    // catch it.
                    if (ReflectionUtils.IsNumericDataType(whereContext[key].GetType()))
                    {
                        // Invariant culture keeps 1.5 as "1.5" even under a culture whose decimal
                        // separator is a comma.
                        sb.Append(Convert.ToString(whereContext[key], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        sb.Append("'");
                        // Doubling single quotes keeps a value such as O'Neil inside one string
                        // literal. Any other value, a DateTime for instance, is written through
                        // its ToString().
                        sb.Append(whereContext[key].ToString().Replace("'", "''"));
                        sb.Append("'");
                    }
                }
            }
            return sb.ToString();
        }

        public static string GenerateSelectSQL(DataTable table, GingerContext whereContext, NativeInfoColumn[] checkColumns = null)
        {
            // Uses the DataTable's own TableName as the FROM target.
            return GenerateSelectSQL(table, table.TableName, whereContext, checkColumns);
        }

        /// <summary>
        /// Maps the CLR type of the column to a SQL Server type. For example, decimal becomes money
        /// and double becomes float, while a single-precision float becomes real. Any other type
        /// becomes nvarchar.
        /// </summary>
        public static string GenerateColumnDefinition(DataColumn col)
        {
            // Builds "name type [PRIMARY KEY] NULL|NOT NULL" with trailing spaces. A string column
            // with MaxLength 50 that allows nulls gives "Name nvarchar(50) NULL ".
            StringBuilder sb = new StringBuilder();
            sb.Append(col.ColumnName);
            sb.Append(" ");
            if (col.DataType.Equals(typeof(bool)))
            {
                sb.Append("bit");
            }
            else if (col.DataType.Equals(typeof(DateTime)))
            {
                sb.Append("datetime");
            }
            else if (col.DataType.Equals(typeof(decimal)))
            {
                sb.Append("money");
            }
            else if (col.DataType.Equals(typeof(double)))
            {
                sb.Append("float");
            }
            else if (col.DataType.Equals(typeof(float)))
            {
                sb.Append("real");
            }
            else if (col.DataType.Equals(typeof(int)))
            {
                sb.Append("int");
            }
            else
            {
                sb.Append("nvarchar");
                // DataColumn.MaxLength defaults to -1, so columns with no length set fall into the
                // (max) branch.
                if (col.MaxLength > 0)
                {
                    sb.Append("(");
                    sb.Append(col.MaxLength);
                    sb.Append(")");
                }
                else
                {
                    sb.Append("(max)");
                }
            }
            // The PRIMARY KEY marker comes from DataUtils.IsPrimaryKey on the DataTable side, not
            // from the database.
            if (DataUtils.IsPrimaryKey(col))
            {
                sb.Append(" PRIMARY KEY ");
            }
            if (col.AllowDBNull)
            {
                sb.Append(" NULL ");
            }
            else
            {
                sb.Append(" NOT NULL ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Emits one definition per DataTable column, each on its own line; unlike
        /// GenerateSelectSQL, columns with an Expression are not skipped. A table T with int ID and
        /// string Name gives "CREATE TABLE T (\r\nID int ... , \r\nName nvarchar(max) NULL \r\n);".
        /// </summary>
        public static string GenerateCreateTableSQL(DataTable table)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE ");
            sb.Append(table.TableName);
            sb.Append(" (\r\n");
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", \r\n");
                }
                sb.Append(GenerateColumnDefinition(table.Columns[i]));
            }
            sb.Append("\r\n);");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a comma-joined list of definitions for DataTable columns whose names, compared
        /// case-insensitively, are absent from existColumns, or an empty string when every column
        /// already exists. The result has no ALTER keyword; CheckTable supplies it.
        /// </summary>
        public static string GenerateMissingColumnsSQL(DataTable table, NativeInfoColumn[] existColumns)
        {
            StringBuilder sb = new StringBuilder();
            for(int i = 0; i < table.Columns.Count; i++)
            {
                bool columnExist = false;
                for(int j = 0; j < existColumns.Length; j++)
                {
                    if (table.Columns[i].ColumnName.Equals(existColumns[j].ColumnName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        columnExist = true;
                        break;
                    }
                }
                if (!columnExist)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(GenerateColumnDefinition(table.Columns[i]));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each name becomes a DataTable of the same name filled by "SELECT * FROM name". A table
        /// whose query fails stays in the DataSet with no rows, and its message is collected. If
        /// Open fails, an empty DataSet comes back with that single message.
        /// </summary>
        public static DataSet LoadDataSet(string connectionString, string[] tableNames, string datasetName, out string[] errorMessages)
        {
            errorMessages = new string[] { };
            DataSet ds = new DataSet(datasetName);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception exc)
                {
                    errorMessages = new string[] { exc.Message };
                    return ds;
                }

                List<string> exceptionMessages = new List<string>();
                for (int i = 0; i < tableNames.Length; i++)
                {
                    SqlDataAdapter dataAdapter = new SqlDataAdapter("SELECT * FROM " + tableNames[i], connection);
                    // A repeated name in tableNames makes Tables.Add throw DuplicateNameException;
                    // this sits outside the inner try, so it propagates to the caller.
                    ds.Tables.Add(tableNames[i]);
                    try
                    {
                        // Fill leaves the connection in the state it found it, open here, so one
                        // connection serves every table in turn.
                        dataAdapter.Fill(ds.Tables[tableNames[i]]);
                    }
                    catch (Exception exc)
                    {
                        exceptionMessages.Add(exc.Message);
                    }
                }
                errorMessages = exceptionMessages.ToArray();
            }
            return ds;
        }

        /// <summary>
        /// Fills only DataTables whose names exist in the database, in any schema, and skips the
        /// rest without a message. It returns false only when Open fails; per-table fill errors
        /// still return true, with their messages in errorMessages.
        /// </summary>
        public static bool FillDataSetChecking(string connectionString, DataSet ds, out string[] errorMessages)
        {
            errorMessages = new string[] { };
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception exc)
                {
                    errorMessages = new string[] { exc.Message };
                    return false;
                }

                List<string> exceptionMessages = new List<string>();
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    // Check if table exist in database
                    if (TableExists(connection, ds.Tables[i].TableName))
                    {
                        SqlDataAdapter dataAdapter = new SqlDataAdapter("SELECT * FROM " + ds.Tables[i].TableName, connection);
                        try
                        {
                            // Fill adds rows to what the DataTable already holds, and updates
                            // matching rows instead when the table has a primary key, so calling
                            // this twice on a keyless table doubles its rows.
                            dataAdapter.Fill(ds.Tables[i]);
                        }
                        catch (Exception exc)
                        {
                            exceptionMessages.Add(exc.Message);
                        }
                    }
                }
                errorMessages = exceptionMessages.ToArray();
                connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Same as FillDataSetChecking without the existence test, so a missing table produces a
        /// fill error message rather than being skipped.
        /// </summary>
        public static bool FillDataSet(string connectionString, DataSet ds, out string[] errorMessages)
        {
            errorMessages = new string[] { };
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception exc)
                {
                    errorMessages = new string[] { exc.Message };
                    return false;
                }

                List<string> exceptionMessages = new List<string>();
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    SqlDataAdapter dataAdapter = new SqlDataAdapter("SELECT * FROM " + ds.Tables[i].TableName, connection);
                    try
                    {
                        dataAdapter.Fill(ds.Tables[i]);
                    }
                    catch (Exception exc)
                    {
                        exceptionMessages.Add(exc.Message);
                    }
                }
                errorMessages = exceptionMessages.ToArray();
                connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Each message is a generated CREATE or ALTER script for one DataTable; tables that
        /// already match add nothing. It returns false only when Open fails. Exceptions raised
        /// while a table is inspected are not caught here and propagate, with the using still
        /// disposing the connection.
        /// </summary>
        public static bool CheckDataSet(string connectionString, DataSet ds, out string[] messages)
        {
            messages = new string[] { };
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception exc)
                {
                    messages = new string[] { exc.Message };
                    return false;
                }
                List<string> messagesList = new List<string>();
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    string generateScript;
                    CheckTable(connection, ds.Tables[i], out generateScript);
                    if (!string.IsNullOrEmpty(generateScript))
                    {
                        messagesList.Add(generateScript);
                    }
                }
                connection.Close();
                messages = messagesList.ToArray();
            }
            return true;
        }

        /// <summary>
        /// Looks the table up by name across all schemas. If none is found, the script is a full
        /// CREATE TABLE. Otherwise, when Orders exists with only ID and the DataTable also has a
        /// decimal Total, the script is "ALTER TABLE Orders ADD Total money NULL ;". It is empty
        /// when nothing is missing.
        /// </summary>
        public static void CheckTable(SqlConnection connection, DataTable table, out string generateScript)
        {
            NativeInfoTable infoTable = GetInfoTable(connection, table.TableName);
            if (infoTable == null)
            {
                generateScript = GenerateCreateTableSQL(table);
            }
            else
            {
                NativeInfoColumn[] infoColumns = GetInfoColumns(connection, infoTable);
                string alterMessage = GenerateMissingColumnsSQL(table, infoColumns);
                if (!string.IsNullOrEmpty(alterMessage))
                {
                    generateScript = "ALTER TABLE " + infoTable.TableName + " ADD " + alterMessage + ";";
                }
                else
                {
                    generateScript = string.Empty;
                }
            }
        }

        /// <summary>
        /// IS_MEMBER returns 1 for a member of db_owner in the current database, 0 for a
        /// non-member, and NULL when the role is not valid. NULL arrives as DBNull, whose text is
        /// empty, so only a result that prints as "1" yields true.
        /// </summary>
        public static bool IsUserAdmin(string connectionString, out string errorMessage)
        {
            bool is_admin = false;
            errorMessage = string.Empty;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand("SELECT IS_MEMBER ('db_owner')", connection);
                    object v = command.ExecuteScalar();
                    if (v != null && v.ToString().Equals("1"))
                    {
                        is_admin = true;
                    }
                    command.Dispose();
                    connection.Close();
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return is_admin;
        }

        /// <summary>
        /// Expects at least four words separated by single spaces, with "procedure" as the second
        /// word, and returns the third word: "dbo.P" for "CREATE PROCEDURE dbo.P ...". The exact
        /// spacing the caller passes decides the result.
        /// </summary>
        public static string ExtractProcedureName(string definition)
        {
            // Split on single spaces only, so "ALTER PROCEDURE dbo.P AS" also gives "dbo.P", while
            // "CREATE PROC dbo.P AS" gives empty. "CREATE PROCEDURE dbo.P\r\nAS SELECT 1" gives
            // "dbo.P\r\nAS" because the line break is not a separator.
            string[] arr = definition.Split(' ');
            if(arr.Length < 4)
            {
                return string.Empty;
            }
            if (arr[1].Equals("procedure", StringComparison.CurrentCultureIgnoreCase))
            {
                return arr[2];
            }
            return string.Empty;
        }

        /// <summary>
        /// Overrides Connect Timeout, in seconds, before opening; 0 means no time limit. A
        /// malformed connection string throws in the builder constructor, which is outside the try,
        /// so it reaches the caller. Success means only that a connection opened; no query is run.
        /// </summary>
        public static bool TestConnectionString(string connectionString, int timeOut, out string errorMessage)
        {
            bool success = false;
            errorMessage = string.Empty;
            SqlConnectionStringBuilder scb = new SqlConnectionStringBuilder(connectionString);
            scb.ConnectTimeout = timeOut;
            using (SqlConnection connection = new SqlConnection(scb.ConnectionString))
            {
                try
                {
                    connection.Open();
                    connection.Close();
                    success = true;
                }
                catch (Exception exc)
                {
                    errorMessage = exc.Message;
                }
            }
            return success;
        }

        /// <summary>
        /// A null or blank string returns a SourceDB with its default values. Port is set to 0 and
        /// any port written into Data Source stays in Server, so "host,1433" yields Server
        /// "host,1433".
        /// </summary>
        public static SourceDB GetSourceDBFromConnectionString(string connectionString)
        {
            SourceDB sourceDb = new SourceDB();
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return sourceDb;
            }
            try
            {
                SqlConnectionStringBuilder scb = new SqlConnectionStringBuilder(connectionString);
                sourceDb.Server = scb.DataSource;
                sourceDb.Port = 0;
                sourceDb.DataBase = scb.InitialCatalog;
                sourceDb.UserID = scb.UserID;
                sourceDb.Pass = scb.Password;
            }
            catch
            {
            }
            return sourceDb;
        }

        /// <summary>
        /// Port is not read; a port kept inside Server, as GetSourceDBFromConnectionString does,
        /// survives the round trip. Keys other than server, database, user and password, such as
        /// Integrated Security, are not carried over.
        /// </summary>
        public static string GetConnectionStringFromSourceDB(SourceDB sourceDB)
        {
            SqlConnectionStringBuilder scb = new SqlConnectionStringBuilder();
            scb.DataSource = sourceDB.Server;
            scb.InitialCatalog = sourceDB.DataBase;
            scb.UserID = sourceDB.UserID;
            scb.Password = sourceDB.Pass;            
            return scb.ConnectionString;
        }
    }
}
