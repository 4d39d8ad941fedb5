namespace GingerCore
{
    /// <summary>
    /// An object stored in a single string field.
    /// </summary>
    public interface IGingerSerialObject
    {
        string GetSerializeString();

        void SetSerializeString(string value);

        string ToDisplayString();

        bool Validate();
    }
}
