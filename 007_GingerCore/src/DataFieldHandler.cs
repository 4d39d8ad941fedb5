namespace GingerCore
{
    /// <summary>
    /// A list entry for a field, or a text-only entry (such as "all columns") with no field.
    /// Lists show its Caption.
    /// </summary>
    public class DataFieldHandler
    {
        private readonly string _caption;

        public DataFieldHandler(DataField field)
        {
            Field = field;
            _caption = field == null ? string.Empty : field.Caption;
        }

        public DataFieldHandler(string caption)
        {
            _caption = caption ?? string.Empty;
        }

        public DataField Field { get; private set; }

        public string Caption
        {
            get { return Field == null ? _caption : Field.Caption; }
        }

        public override string ToString()
        {
            return Caption;
        }
    }
}
