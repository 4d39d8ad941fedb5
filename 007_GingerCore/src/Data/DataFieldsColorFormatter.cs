namespace GingerCore.Data
{
    /// <summary>
    /// Placeholder with no state or behavior yet; constructing it has no effect.
    /// </summary>
    public class DataFieldsColorFormatter
    {
        public DataFieldsColorFormatter()
        {

        }
    }
}
