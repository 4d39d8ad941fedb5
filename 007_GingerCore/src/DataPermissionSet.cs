namespace GingerCore
{
    /// <summary>
    /// The rights the current user has on a database table.
    /// </summary>
    public class DataPermissionSet
    {
        public bool AllowSelect { get; set; }

        public bool AllowInsert { get; set; }

        public bool AllowUpdate { get; set; }

        public bool AllowDelete { get; set; }
    }
}
