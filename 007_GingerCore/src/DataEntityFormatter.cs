namespace GingerCore
{
    /// <summary>
    /// Shows a key of a cached entity as the name of its value.
    /// </summary>
    public class DataEntityFormatter<T> : BaseFormatter where T : class, new()
    {
        private readonly DataEntityManager<T> _manager;

        public DataEntityFormatter(DataEntityManager<T> manager)
        {
            _manager = manager;
        }

        public override bool AllowCreate
        {
            get { return _manager.Config != null && _manager.Config.AllowAdd; }
        }

        public override string GetDisplayValue(object value)
        {
            return _manager.GetKeyDisplayText(value);
        }
    }
}
