/*
 * Numbered kinds of command syntax, with SQL_TEXT, sqlText and both procedure spellings as aliases
 * of SQL and STORED_PROC.
 */
namespace GingerCore.Config
{
    public enum CommandSyntaxType
    {
        AnyAvailable = 0,
        SQL = 1,
        SQL_TEXT = SQL,
        sqlText = SQL,
        STORED_PROC = 2,
        Procedure = STORED_PROC,
        procedure = STORED_PROC,
        TableName = 3,
        ExternalTable = 4,
        FilePath = 5,
        Load = 6,
        ExecuteTableEmpty = 7,
        NotToExecute = 8
    }
}
