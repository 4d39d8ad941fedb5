namespace GingerCore
{
    /// <summary>
    /// A list of documents: each row names a document by its key and, where the journal holds
    /// several types, by its type.
    /// </summary>
    public interface IJournal
    {
        /// <summary>
        /// The document type of every row when FieldDocumentTypeID is empty.
        /// </summary>
        int DocumentTypeID { get; }

        string FieldDocumentID { get; }

        string FieldDocumentTypeID { get; }

        bool UseCommands { get; }

        bool AllowCreateDocument { get; }

        bool AllowDeleteDocument { get; }

        bool AllowRegisterDocument { get; }
    }
}
