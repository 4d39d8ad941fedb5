namespace GingerCore
{
    /// <summary>
    /// Where a configuration is read from: an XML project file, an attached runtime file
    /// (.gcfg binary or .ecfg encrypted), an SQL Server database, a file kept up to date over
    /// the network, or the unsupported "pm online" project.
    /// </summary>
    public enum ConfigSourceType
    {
        file = 0,
        File = file,
        FilePath = file,
        ext_file = 1,
        database = 2,
        Database = database,
        SQLServer = database,
        Reporitory = database,
        network = 3,
        dp_online_project = 4
    }
}
