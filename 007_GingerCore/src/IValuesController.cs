namespace GingerCore
{
    /// <summary>
    /// The editable values of a document or a dialog, by field name.
    /// </summary>
    public interface IValuesController
    {
        ValueController this[string fieldName] { get; }

        bool Contains(string fieldName);

        object GetValue(string fieldName);

        object TryGetValue(string fieldName, object defaultValue);

        GingerContext GetContext();
    }
}
