namespace GingerCore
{
    public interface IGingerDataRowsArraySelector : IGingerDataArraySelector
    {
        /// <summary>
        /// The marked keys as text, one a line, for the clipboard.
        /// </summary>
        string SelectionString { get; set; }
    }
}
