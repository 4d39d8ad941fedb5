namespace GingerCore
{
    /// <summary>
    /// A saved filter that can be loaded into a filter engine.
    /// </summary>
    public interface IGingerFilterProfile
    {
        string DisplayName { get; }

        bool Editable { get; }
    }
}
