/*
 * Reads MySQL INFORMATION_SCHEMA metadata about tables, columns, stored procedures and their
 * parameters into NativeInfo objects, and builds SQL text from ADO.NET DataTables: SELECT queries,
 * column definitions, CREATE TABLE and ALTER TABLE ADD scripts. Methods that take a connection
 * string open and dispose their own connection and report failures through an out message instead
 * of throwing. Methods that take an open MySqlConnection leave its lifetime to the caller, and
 * GetInfoTable, GetInfoColumns and FindProcedureInfo let exceptions propagate. FindProcedureInfo
 * feeds GetInfoParameters, and GetInfoTable and GetInfoColumns feed GenerateMissingColumnsSQL
 * inside CheckTable, which CheckDataSet runs for each table of a DataSet to collect the scripts
 * the database would need. FillDataSet loads each DataSet table from the database table of the
 * same name.
 */
using GingerCore;
using GingerCore.Config;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DataConnectorMySQL
{
    public static class MySqlUtils
    {
        public static string PARAM_NAME_REC_ID = "@RecID";
        public static string PARAM_NAME_REC_VAL = "@RecVal";
        public static string PARAM_NAME_RUN_MACRO = "@RunMacroG";

        /// <summary>
        /// Lists every table visible to the connection as "schema.table", sorted by schema and then
        /// by table (ORDER BY 1, 2), e.g. "shop.orders". Connection or query failures are not
        /// thrown: the message goes to errorMessage, and the names read before the failure are
        /// returned, possibly none.
        /// </summary>
        public static string[] GetTableNames(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<string> tableNames = new List<string>();

            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    string sqlStatement = "SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES ORDER BY 1, 2";
                    MySqlCommand command = new MySqlCommand(sqlStatement, connection);
                    // CloseConnection ties the connection's close to the reader's. The using block
                    // disposes the connection in any case, including after an exception.
                    MySqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        tableNames.Add(reader[0].ToString() + "." + reader[1].ToString());
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
            }

            return tableNames.ToArray();
        }

        /// <summary>
        /// Looks up one table by exact name on a connection the caller has already opened,
        /// optionally narrowed to a schema, and returns null when no row matches. Without
        /// schemaName, a table of that name in any schema visible to the connection matches, and
        /// CheckTable passes no schema. Exceptions from the query propagate.
        /// </summary>
        public static NativeInfoTable GetInfoTable(MySqlConnection connection, string tableName, string schemaName = null)
        {
            string sqlStatement = "SELECT  TABLE_NAME, ";
            sqlStatement += "TABLE_SCHEMA, ";
            sqlStatement += "TABLE_TYPE, ";
            sqlStatement += "TABLE_CATALOG ";
            sqlStatement += "FROM INFORMATION_SCHEMA.TABLES ";
            sqlStatement += "WHERE TABLE_NAME = @tableName";
            // The schema condition and its parameter are added under the same test, so the SQL
            // text and the parameter set stay in step. An empty schemaName is treated like null.
            if (!string.IsNullOrEmpty(schemaName))
            {
                sqlStatement += " AND TABLE_SCHEMA = @schemaName";
            }

            NativeInfoTable table = null;

            using (MySqlCommand command = new MySqlCommand(sqlStatement, connection))
            {
                command.Parameters.AddWithValue("@tableName", tableName);
                if (!string.IsNullOrEmpty(schemaName))
                {
                    command.Parameters.AddWithValue("@schemaName", schemaName);
                }
                // SingleRow asks the provider for at most one row. The loop then leaves table
                // holding the last row read, or null when there was none.
                using (MySqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    while (reader.Read())
                    {
                        table = new NativeInfoTable();
                        table.TableName = reader[0].ToString();
                        table.SchemaName = reader[1].ToString();
                        table.TableType = reader[2].ToString();
                        table.Catalog = reader[3].ToString(); ;
                    }
                    reader.Close();
                }
            }

            return table;
        }

        /// <summary>
        /// Runs the same query as GetInfoTable without a filter, on a connection it opens and
        /// disposes itself, and returns every visible table in schema-then-name order. On failure
        /// the message is returned in errorMessage together with the entries read so far.
        /// </summary>
        public static NativeInfoTable[] GetInfoTables(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;

            List<NativeInfoTable> tables = new List<NativeInfoTable>();

            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    string sqlStatement = "SELECT  TABLE_NAME, ";
                    sqlStatement += "TABLE_SCHEMA, ";
                    sqlStatement += "TABLE_TYPE, ";
                    sqlStatement += "TABLE_CATALOG ";
                    sqlStatement += "FROM INFORMATION_SCHEMA.TABLES ORDER BY 1, 2";
                    MySqlCommand command = new MySqlCommand(sqlStatement, connection);
                    MySqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoTable table = new NativeInfoTable();
                        table.TableName = reader[0].ToString();
                        table.SchemaName = reader[1].ToString();
                        table.TableType = reader[2].ToString();
                        table.Catalog = reader[3].ToString();                        
                        tables.Add(table);
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }

            }

            return tables.ToArray();
        }

        /// <summary>
        /// Reads column metadata for one table on an open connection, matching catalog, schema and
        /// name exactly as stored in tableInfo, so tableInfo should come from GetInfoTable or
        /// GetInfoTables. There is no ORDER BY here, so rows come in whatever order the server
        /// returns them, unlike the connection-string overload. Exceptions propagate.
        /// </summary>
        public static NativeInfoColumn[] GetInfoColumns(MySqlConnection connection, NativeInfoTable tableInfo)
        {
            string sqlCommand = "select COLUMN_NAME, ";
            sqlCommand += "ORDINAL_POSITION, ";
            sqlCommand += "COLUMN_DEFAULT, ";
            sqlCommand += "IS_NULLABLE, ";
            sqlCommand += "DATA_TYPE, ";
            sqlCommand += "CHARACTER_MAXIMUM_LENGTH ";
            sqlCommand += "from INFORMATION_SCHEMA.COLUMNS ";
            sqlCommand += "WHERE TABLE_CATALOG = @catalog ";
            sqlCommand += "AND TABLE_SCHEMA = @schemaName ";
            sqlCommand += "AND TABLE_NAME = @tableName";

            List<NativeInfoColumn> list = new List<NativeInfoColumn>();

            using (MySqlCommand command = new MySqlCommand(sqlCommand, connection))
            {
                command.Parameters.AddWithValue("@catalog", tableInfo.Catalog);
                command.Parameters.AddWithValue("@schemaName", tableInfo.SchemaName);
                command.Parameters.AddWithValue("@tableName", tableInfo.TableName);
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        NativeInfoColumn info = new NativeInfoColumn();
                        info.TableInfo = tableInfo;
                        info.ColumnName = reader[0].ToString();
                        info.OrdinalPosition = ValueUtils.ValueAsInteger(reader[1], -1);
                        info.ColumnDefault = reader[2].ToString();
                        info.IsNullable = reader[3].ToString();
                        info.DataType = reader[4].ToString();
                        int charMax;
                        // CHARACTER_MAXIMUM_LENGTH is NULL for non-character types, and
                        // DBNull.ToString() yields "", so TryParse fails and the property keeps
                        // its default. Lengths above int.MaxValue, such as 4294967295 for
                        // LONGTEXT, also fail to parse and are left unset.
                        if (int.TryParse(reader[5].ToString(), out charMax))
                        {
                            info.CharacterMaximimLength = charMax;
                        }
                        list.Add(info);
                    }
                    reader.Close();
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Opens its own connection and runs the same column query, ordered by ORDINAL_POSITION.
        /// Any failure is reported through errorMessage, and the columns read before it are still
        /// returned.
        /// </summary>
        public static NativeInfoColumn[] GetInfoColumns(string connectionString, NativeInfoTable tableInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoColumn> list = new List<NativeInfoColumn>();
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    string sqlCommand = "select COLUMN_NAME, ";
                    sqlCommand += "ORDINAL_POSITION, ";
                    sqlCommand += "COLUMN_DEFAULT, ";
                    sqlCommand += "IS_NULLABLE, ";
                    sqlCommand += "DATA_TYPE, ";
                    sqlCommand += "CHARACTER_MAXIMUM_LENGTH ";
                    sqlCommand += "from INFORMATION_SCHEMA.COLUMNS ";
                    sqlCommand += "WHERE TABLE_CATALOG = @catalog ";
                    sqlCommand += "AND TABLE_SCHEMA = @schemaName ";
                    sqlCommand += "AND TABLE_NAME = @tableName";
                    sqlCommand += " ORDER BY ORDINAL_POSITION";

                    MySqlCommand command = new MySqlCommand(sqlCommand, connection);
                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@catalog", tableInfo.Catalog);
                    command.Parameters.AddWithValue("@schemaName", tableInfo.SchemaName);
                    command.Parameters.AddWithValue("@tableName", tableInfo.TableName);
                    MySqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);

                    while (reader.Read())
                    {
                        NativeInfoColumn info = new NativeInfoColumn();
                        info.TableInfo = tableInfo;
                        info.ColumnName = reader[0].ToString();
                        info.OrdinalPosition = ValueUtils.ValueAsInteger(reader[1], -1);
                        info.ColumnDefault = reader[2].ToString();
                        info.IsNullable = reader[3].ToString();
                        info.DataType = reader[4].ToString();
                        int charMax;
                        if (int.TryParse(reader[5].ToString(), out charMax))
                        {
                            info.CharacterMaximimLength = charMax;
                        }
                        list.Add(info);
                    }
                    command.Dispose();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Lists stored procedures from every schema visible to the connection, in server order;
        /// ROUTINE_TYPE = 'PROCEDURE' leaves out functions. Failures go to errorMessage, and the
        /// procedures read up to that point are returned.
        /// </summary>
        public static NativeInfoProcedure[] GetInfoProcedures(string connectionString, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoProcedure> procedures = new List<NativeInfoProcedure>();

            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    string sqlStatement = "SELECT ROUTINE_NAME, ROUTINE_CATALOG, ROUTINE_SCHEMA, CREATED, LAST_ALTERED from INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE = 'PROCEDURE'";
                    MySqlCommand command = new MySqlCommand(sqlStatement, connection);
                    MySqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoProcedure proc = new NativeInfoProcedure();
                        proc.ProcedureName = reader[0].ToString();
                        proc.Catalog = reader[1].ToString();
                        proc.SchemaName = reader[2].ToString();
                        // The finally adds proc even when a date conversion throws. The exception
                        // then leaves the loop, the outer catch records its message, and the
                        // half-filled proc is the last entry in the result.
                        try
                        {
                            proc.Created = ValueUtils.ValueAsDateTime(reader[3], System.DateTime.Now);
                            proc.Altered = ValueUtils.ValueAsDateTime(reader[4], System.DateTime.Now);
                        }
                        finally
                        {
                            procedures.Add(proc);
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }
            }


            return procedures.ToArray();
        }

        /// <summary>
        /// Finds a stored procedure by name on an open connection, matching ROUTINE_NAME only. When
        /// several schemas hold a procedure of that name, the first row the server returns wins.
        /// Returns null when nothing matches; exceptions propagate.
        /// </summary>
        public static NativeInfoProcedure FindProcedureInfo(MySqlConnection connection, string procedureName)
        {
            string sqlStatement = "SELECT ROUTINE_NAME, ROUTINE_CATALOG, ROUTINE_SCHEMA, ";
            sqlStatement += "CREATED, ";
            sqlStatement += "LAST_ALTERED ";
            sqlStatement += "from INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE = 'PROCEDURE' ";
            sqlStatement += "AND ROUTINE_NAME = @procedureName";

            using (MySqlCommand command = new MySqlCommand(sqlStatement, connection))
            {
                command.Parameters.AddWithValue("@procedureName", procedureName);
                using (MySqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    while (reader.Read())
                    {
                        NativeInfoProcedure procInfo = new NativeInfoProcedure();
                        procInfo.ProcedureName = reader[0].ToString();
                        procInfo.Catalog = reader[1].ToString();
                        procInfo.SchemaName = reader[2].ToString();
                        procInfo.Created = ValueUtils.ValueAsDateTime(reader[3], System.DateTime.Now);
                        procInfo.Altered = ValueUtils.ValueAsDateTime(reader[4], System.DateTime.Now);
                        // Returning from inside both using blocks still disposes the reader and
                        // the command.
                        return procInfo;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reads the parameters of one procedure on an open connection, keyed by the catalog,
        /// schema and name in procedureInfo. Unlike the other lookups on a caller's connection,
        /// this one catches query failures. It returns the parameters read so far, with a message
        /// such as "Outer message. Inner message" when there is an inner exception.
        /// </summary>
        public static NativeInfoParameter[] GetInfoParameters(MySqlConnection connection, NativeInfoProcedure procedureInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoParameter> list = new List<NativeInfoParameter>();

            string sqlCommand = "SELECT PARAMETER_NAME, ";
            sqlCommand += "ORDINAL_POSITION, ";
            sqlCommand += "CAST(PARAMETER_MODE AS CHAR) AS PARAMETER_MODE, ";
            sqlCommand += "DATA_TYPE, ";
            sqlCommand += "CHARACTER_MAXIMUM_LENGTH ";
            sqlCommand += "from INFORMATION_SCHEMA.PARAMETERS ";
            sqlCommand += "WHERE SPECIFIC_CATALOG = @catalog ";
            sqlCommand += "AND SPECIFIC_SCHEMA = @schemaName ";
            sqlCommand += "AND SPECIFIC_NAME = @procedureName";

            try
            {
                using (MySqlCommand command = new MySqlCommand(sqlCommand, connection))
                {
                    command.Parameters.AddWithValue("@catalog", procedureInfo.Catalog);
                    command.Parameters.AddWithValue("@schemaName", procedureInfo.SchemaName);
                    command.Parameters.AddWithValue("@procedureName", procedureInfo.ProcedureName);
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            NativeInfoParameter info = new NativeInfoParameter();
                            info.ProcedureInfo = procedureInfo;
                            info.ParameterName = reader[0].ToString();
                            int ordinalPosition;
                            // A NULL or non-numeric position leaves OrdinalPosition at its default
                            // instead of failing the row.
                            if (int.TryParse(reader[1].ToString(), out ordinalPosition))
                            {
                                info.OrdinalPosition = ordinalPosition;
                            }
                            info.Mode = reader[2].ToString();
                            info.DataType = reader[3].ToString();
                            int charMax;
                            if (int.TryParse(reader[4].ToString(), out charMax))
                            {
                                info.CharacterMaximumLength = charMax;
                            }
                            list.Add(info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    errorMessage += ". " + ex.InnerException.Message;
                }
            }

            return list.ToArray();
        }
        /// <summary>
        /// Resolves the name through FindProcedureInfo and then delegates. A missing procedure
        /// yields an empty array and a "not found" message. An exception thrown by
        /// FindProcedureInfo itself is not caught here.
        /// </summary>
        public static NativeInfoParameter[] GetInfoParameters(MySqlConnection connection, string procedureName, out string errorMessage)
        {
            errorMessage = string.Empty;

            NativeInfoProcedure procInfo = FindProcedureInfo(connection, procedureName);

            if (procInfo == null)
            {
                errorMessage = "Procedure with name '" + procedureName + "' not found";
                return new NativeInfoParameter[] { };
            }

            // The callee reassigns the out argument, so its result replaces the empty string set
            // above.
            return GetInfoParameters(connection, procInfo, out errorMessage);
        }

        /// <summary>
        /// Opens a connection and returns an empty array with the open error if that fails;
        /// otherwise it delegates to the name-based overload. The using block disposes the
        /// connection after the delegate returns or throws.
        /// </summary>
        public static NativeInfoParameter[] GetInfoParameters(string connectionString, string procedureName, out string errorMessage)
        {
            errorMessage = string.Empty;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    return new NativeInfoParameter[] { };
                }
                return GetInfoParameters(connection, procedureName, out errorMessage);
            }
        }

        /// <summary>
        /// Connection-string form of the procedureInfo lookup: it builds the same query and opens
        /// and disposes its own connection. Because Open sits inside the try, a failure to connect
        /// is reported the same way, with any inner message appended.
        /// </summary>
        public static NativeInfoParameter[] GetInfoParameters(string connectionString, NativeInfoProcedure procedureInfo, out string errorMessage)
        {
            errorMessage = string.Empty;
            List<NativeInfoParameter> list = new List<NativeInfoParameter>();

            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    string sqlCommand = "SELECT PARAMETER_NAME, ";
                    sqlCommand += "ORDINAL_POSITION, ";
                    sqlCommand += "CAST(PARAMETER_MODE AS CHAR) AS PARAMETER_MODE, ";
                    sqlCommand += "DATA_TYPE, ";
                    sqlCommand += "CHARACTER_MAXIMUM_LENGTH ";
                    sqlCommand += "from INFORMATION_SCHEMA.PARAMETERS ";
                    sqlCommand += "WHERE SPECIFIC_CATALOG = @catalog ";
                    sqlCommand += "AND SPECIFIC_SCHEMA = @schemaName ";
                    sqlCommand += "AND SPECIFIC_NAME = @procedureName";

                    connection.Open();
                    MySqlCommand command = new MySqlCommand(sqlCommand, connection);
                    command.Parameters.AddWithValue("@catalog", procedureInfo.Catalog);
                    command.Parameters.AddWithValue("@schemaName", procedureInfo.SchemaName);
                    command.Parameters.AddWithValue("@procedureName", procedureInfo.ProcedureName);
                    MySqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    while (reader.Read())
                    {
                        NativeInfoParameter info = new NativeInfoParameter();
                        info.ProcedureInfo = procedureInfo;
                        info.ParameterName = reader[0].ToString();
                        int ordinalPosition;
                        if (int.TryParse(reader[1].ToString(), out ordinalPosition))
                        {
                            info.OrdinalPosition = ordinalPosition;
                        }
                        info.Mode = reader[2].ToString();
                        info.DataType = reader[3].ToString();
                        int charMax;
                        if (int.TryParse(reader[4].ToString(), out charMax))
                        {
                            info.CharacterMaximumLength = charMax;
                        }
                        list.Add(info);
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    if (ex.InnerException != null)
                    {
                        errorMessage += ". " + ex.InnerException.Message;
                    }
                }
            }

            return list.ToArray();
        }

        public static string[] ParseParameterNames(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return new string[] { };
            }
            List<string> list = new List<string>();
            string[] parameters = sql.Split(new string[] { " ", ",", "(", ")", "=", "+", "-", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].StartsWith("@"))
                {
                    // Comparing uppercased forms makes the duplicate check case-insensitive;
                    // ToUpper uses the current culture.
                    if (!list.Contains(parameters[i].ToUpper()))
                    {
                        list.Add(parameters[i].ToUpper());
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Case-insensitive name match under the current culture, returning on the first hit.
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
        /// Generate query SQL to optimal select 
        /// </summary>
        /// <param name="table">Data source table</param>
        /// <param name="sourceTableName">The name of the source table in DB</param>
        /// <param name="whereContext">Context to use in WHERE clause</param>
        /// <param name="checkColumns">Columns must exist in other DB table to compose column list in SELECT statement</param>
        public static string GenerateSelectSQL(DataTable table, string sourceTableName, GingerContext whereContext, NativeInfoColumn[] checkColumns = null)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT ");
            bool firstColumn = true;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Columns with a non-empty Expression are computed inside the DataTable and have
                // no database column, so they are left out of the SELECT list.
                if (string.IsNullOrEmpty(table.Columns[i].Expression))
                {
                    //ignore expression colyumn
                    if (checkColumns == null || ColumnExist(checkColumns, table.Columns[i].ColumnName))
                    {
                        if (!firstColumn)
                        {
                            sql.Append(", ");
                        }
                        sql.Append(table.Columns[i].ColumnName);
                        firstColumn = false;
                    }
                }
            }
            sql.Append(" FROM ");
            sql.Append(sourceTableName);

            firstColumn = true;
            // Each context key that passes the same column filter becomes an equality condition,
            // joined to the others by AND. If no key passes, no WHERE clause is written and the
            // query selects every row.
            foreach (string key in whereContext.Keys)
            {
                if (checkColumns == null || ColumnExist(checkColumns, key))
                {
                    if (firstColumn)
                    {
                        sql.Append(" WHERE ");
                        firstColumn = false;
                    }
                    else
                    {
                        sql.Append(" AND ");
                    }
                    sql.Append(key);
                    sql.Append(" = ");
                    // Numeric values are written bare, in invariant form with a point as separator.
                    // Every other type is turned into a quoted string.
                    if (ReflectionUtils.IsNumericDataType(whereContext[key].GetType()))
                    {
                        // add non-quoted value
                        sql.Append(Convert.ToString(whereContext[key], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // add single quoted value
                        sql.Append("'");
                        // Backslashes are doubled first and single quotes second, so the value
                        // O'Brien\x is written as 'O''Brien\\x'.
                        sql.Append(whereContext[key].ToString().Replace("\\", "\\\\").Replace("'", "''"));
                        sql.Append("'");
                    }
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// Maps a DataColumn's .NET type to a MySQL column definition: bool, DateTime, decimal,
        /// double, float and int each get their own type, and every other type, including long and
        /// Guid, becomes VARCHAR. For example, a string column named Name with MaxLength 40 and
        /// AllowDBNull false yields "Name VARCHAR(40) NOT NULL ", with a trailing space.
        /// </summary>
        public static string GenerateColumnDefinition(DataColumn col)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(col.ColumnName);
            sql.Append(" ");
            if (col.DataType.Equals(typeof(bool)))
            {
                sql.Append("BOOL");
            }
            else if (col.DataType.Equals(typeof(DateTime)))
            {
                sql.Append("DATETIME");
            }
            else if (col.DataType.Equals(typeof(decimal)))
            {
                // Decimals are fixed at 15 digits, 4 of them after the point, whatever values the
                // DataTable holds.
                sql.Append("DECIMAL (15, 4)");
            }
            else if (col.DataType.Equals(typeof(double)))
            {
                sql.Append("DOUBLE");
            }
            else if (col.DataType.Equals(typeof(float)))
            {
                sql.Append("FLOAT");
            }
            else if (col.DataType.Equals(typeof(int)))
            {
                sql.Append("INT");
            }
            else
            {
                sql.Append("VARCHAR");
                // DataColumn.MaxLength is -1 when unset, which falls through to VARCHAR(255).
                if (col.MaxLength > 0)
                {
                    sql.Append("(");
                    sql.Append(col.MaxLength);
                    sql.Append(")");
                }
                else
                {
                    sql.Append("(255)");
                }
            }

            if (!col.AllowDBNull)
            {
                sql.Append(" NOT NULL ");
            }
            return sql.ToString();
        }

        /// <summary>
        /// Builds a CREATE TABLE statement from the DataTable's name and columns, one definition
        /// per line, plus a PK_&lt;table&gt; constraint when the DataTable has a primary key. A
        /// table Items with int key Id and string Name gives "CREATE TABLE Items (\r\nId INT NOT
        /// NULL , \r\nName VARCHAR(255), \r\n CONSTRAINT PK_Items PRIMARY KEY (Id)\r\n);". Setting
        /// a DataTable's PrimaryKey forces AllowDBNull false, hence NOT NULL on Id. Unlike
        /// GenerateSelectSQL, expression columns are included here.
        /// </summary>
        public static string GenerateCreateTableSQL(DataTable table)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("CREATE TABLE ");
            sql.Append(table.TableName);
            sql.Append(" (\r\n");
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (i > 0)
                {
                    sql.Append(", \r\n");
                }
                sql.Append(MySqlUtils.GenerateColumnDefinition(table.Columns[i]));
            }
            // Key columns are listed in the order of DataTable.PrimaryKey.
            if (table.PrimaryKey.Length > 0)
            {
                sql.Append(", \r\n");
                sql.Append(" CONSTRAINT PK_");
                sql.Append(table.TableName);
                sql.Append(" PRIMARY KEY (");
                for (int i = 0; i < table.PrimaryKey.Length; i++)
                {
                    if (i > 0)
                    {
                        sql.Append(", ");
                    }
                    sql.Append(table.PrimaryKey[i].ColumnName);
                }
                sql.Append(")");
            }
            sql.Append("\r\n);");
            return sql.ToString();
        }

        /// <summary>
        /// Returns comma-separated definitions for columns whose names are absent from
        /// existColumns, compared case-insensitively. Returns an empty string when nothing is
        /// missing. CheckTable wraps the result in ALTER TABLE ... ADD (...).
        /// </summary>
        public static string GenerateMissingColumnsSQL(DataTable table, NativeInfoColumn[] existColumns)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                bool exist = false;
                for (int j = 0; j < existColumns.Length; j++)
                {
                    if (table.Columns[i].ColumnName.Equals(existColumns[j].ColumnName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        exist = true;
                        break;
                    }
                }
                if (!exist)
                {
                    // The separator depends on whether anything has been written yet, so existing
                    // columns leave no stray commas. For example, DataTable columns Id (int),
                    // Price (decimal) and Qty (int) checked against an existing "id" give "Price
                    // DECIMAL (15, 4), Qty INT". Expression columns are not skipped here.
                    if (sql.Length > 0)
                    {
                        sql.Append(", ");
                    }
                    sql.Append(MySqlUtils.GenerateColumnDefinition(table.Columns[i]));
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// Loads every table of ds with SELECT * FROM &lt;TableName&gt;, all over one shared
        /// connection. Returns false only when the connection can't be opened. A failing table adds
        /// its message to errorMessages while the others are still filled, so true can come back
        /// together with errors.
        /// </summary>
        public static bool FillDataSet(string connectionString, DataSet ds, out String[] errorMessages)
        {
            errorMessages = new String[] { };
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    errorMessages = new string[] { ex.Message };
                    return false;
                }

                List<string> errors = new List<string>();
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    // The DataTable's own name is the query target, so it has to resolve as a
                    // table name on the connection, either plain or as schema.table, or that
                    // table's error is recorded.
                    MySqlDataAdapter adapter = new MySqlDataAdapter("SELECT * FROM " + ds.Tables[i].TableName, connection);
                    try
                    {
                        // Fill loads rows into the existing DataTable object instead of replacing
                        // it.
                        adapter.Fill(ds.Tables[i]);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex.Message);
                    }
                }
                errorMessages = errors.ToArray();

                connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Compares one DataTable with the database and builds, without running it, the script that
        /// would bring the database table in line. It gives CREATE TABLE when GetInfoTable finds no
        /// table of that name, ALTER TABLE ... ADD (...) when columns are missing, and an empty
        /// string otherwise. Columns are only ever added, and types of existing columns are not
        /// compared. Exceptions from the metadata queries propagate.
        /// </summary>
        public static void CheckTable(MySqlConnection connection, DataTable table, out string generateScript)
        {
            NativeInfoTable info = GetInfoTable(connection, table.TableName);
            if (info == null)
            {
                generateScript = GenerateCreateTableSQL(table);
                return;
            }

            NativeInfoColumn[] columns = GetInfoColumns(connection, info);

            string sql = GenerateMissingColumnsSQL(table, columns);
            if (!string.IsNullOrEmpty(sql))
            {
                // Uses the server's spelling of the table name from info, not the DataTable's,
                // e.g. "ALTER TABLE Items ADD (Price DECIMAL (15, 4));".
                generateScript = "ALTER TABLE " + info.TableName + " ADD (" + sql + ");";
                return;
            }

            generateScript = string.Empty;
        }
        /// <summary>
        /// Runs CheckTable for every table in ds on one connection and returns the non-empty
        /// scripts, in table order, through messages. Returns false only when the connection can't
        /// be opened, with that error as the single message. An exception from CheckTable is not
        /// caught here; it leaves through the using block, which disposes the connection.
        /// </summary>
        public static bool CheckDataSet(string connectionString, DataSet ds, out string[] messages)
        {
            messages = new String[] { };
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    messages = new string[] { ex.Message };
                    return false;
                }

                List<string> scripts = new List<string>();
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    string generateScript;
                    CheckTable(connection, ds.Tables[i], out generateScript);
                    if (!string.IsNullOrEmpty(generateScript))
                    {
                        scripts.Add(generateScript);
                    }
                }

                connection.Close();

                messages = scripts.ToArray();
            }
            return true;
        }
    }
}
