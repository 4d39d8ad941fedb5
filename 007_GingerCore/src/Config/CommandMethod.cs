namespace GingerCore.Config
{
    /// <summary>
    /// What a command does. The nine lower-case names are distinct (the configuration tree has a
    /// folder for each); every other spelling the parts use is an alias of one of them. The
    /// values are stored in the Commands table (Method = 0 selects rows, 1 inserts, 2 updates,
    /// 3 deletes, 5 selects one row).
    /// </summary>
    public enum CommandMethod
    {
        select = 0,
        Select = select,
        SELECT = select,
        Sql = select,
        Query = select,
        GetData = select,
        GetDatatable = select,
        GetSelect = select,
        SelectTable = select,
        SelectSet = select,
        SelectRows = select,
        CommandText = select,
        ExecuteCommandText = select,
        ExecuteToXmlPackContent = select,

        add = 1,
        Insert = add,
        SqlInsert = add,
        InsertTable = add,
        InsertData = add,
        ExecuteInsert = add,

        update = 2,
        Update = update,
        SqlUpdate = update,
        Edit = update,
        Modify = update,
        ChangeValueSQL = update,
        ExecuteScalarOutput = update,

        delete = 3,
        Delete = delete,
        SqlDelete = delete,
        DeleteSql = delete,
        DeleteStoreProcedure = delete,

        execute = 4,
        Execute = execute,
        Exec = execute,
        ExecuteCommand = execute,
        ExecuteNonQuery = execute,
        ExecuteSQl = execute,
        ExecuteStoreProcedure = execute,
        ExecuteDataReader = execute,
        ContextCommand = execute,

        selected = 5,
        SelectRow = selected,
        Sqlr = selected,
        SelectSingle = selected,

        selectedFocused = 6,
        Sqlc = selectedFocused,
        Scalar = selectedFocused,
        ExecuteScalar = selectedFocused,
        GetValue = selectedFocused,
        GetValueSql = selectedFocused,
        GetValueStoreProcedure = selectedFocused,
        SelectScalar = selectedFocused,
        SelectValue = selectedFocused,
        ScalarSelect = selectedFocused,
        Function = selectedFocused,

        create = 7,

        refresh = 8
    }
}
