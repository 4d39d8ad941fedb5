namespace GingerCore
{
    /// <summary>
    /// A form or control that edits a string value; Context carries the values around it.
    /// </summary>
    public interface IGingerStringEditor
    {
        string Caption { get; set; }

        string Description { get; set; }

        GingerContext Context { get; }

        string GetValue();

        void SetValue(string value);
    }
}
