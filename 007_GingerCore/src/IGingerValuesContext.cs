namespace GingerCore
{
    /// <summary>
    /// Named values read from a row, a document or an editor.
    /// </summary>
    public interface IGingerValuesContext
    {
        string[] Keys { get; }

        object this[string name] { get; }

        bool Contains(string name);
    }
}
