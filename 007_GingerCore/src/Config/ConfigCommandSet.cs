namespace GingerCore.Config
{
    /// <summary>
    /// The commands a table controller reads and writes its table with. An operation is allowed
    /// by the owner's rights, or, without an owner, when its command is set.
    /// </summary>
    public class ConfigCommandSet
    {
        public ConfigCommandSet()
        {
        }

        public ConfigCommandSet(IDataTableController owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// The controller the set belongs to; its key field receives the ID of an inserted row.
        /// </summary>
        public IDataTableController Owner { get; }

        public ConfigCommand SelectCommand { get; set; }
        public ConfigCommand SelectRowCommand { get; set; }
        public ConfigCommand InsertCommand { get; set; }
        public ConfigCommand UpdateCommand { get; set; }
        public ConfigCommand DeleteCommand { get; set; }

        public bool AllowInsert
        {
            get { return Owner != null ? Owner.AllowAdd : InsertCommand != null; }
        }

        public bool AllowUpdate
        {
            get { return Owner != null ? Owner.AllowUpdate : UpdateCommand != null; }
        }

        public bool AllowDelete
        {
            get { return Owner != null ? Owner.AllowDelete : DeleteCommand != null; }
        }

        public bool IsEditable
        {
            get { return AllowInsert || AllowUpdate || AllowDelete; }
        }
    }
}
