namespace GingerCore
{
    /// <summary>
    /// A configured list read by one select command for the values of its select context.
    /// </summary>
    public interface IDataPresentation : IGingerDataObjectsCollection
    {
        int GetSelectCommandID();

        /// <summary>
        /// Sets the values the select command is run with and rereads the list.
        /// </summary>
        void SetSelectContext(GingerContext context);

        void SetSelectContext(IGingerValuesContext context);
    }
}
