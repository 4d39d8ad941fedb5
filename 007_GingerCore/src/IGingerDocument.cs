using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A document the program opens for a ConfigDocument: a header of values with its key, child
    /// tables and the components the configuration attaches to it.
    /// </summary>
    public interface IGingerDocument : IGingerComponent
    {
        object DocumentID { get; }

        /// <summary>
        /// The ID of the ConfigDocument the document was opened for.
        /// </summary>
        int DocumentTypeID { get; }

        DateTime DocumentDate { get; }

        ConfigDocument Configuration { get; }

        DataFieldSet DataFields { get; }

        ValueControllerSet ValuesController { get; }

        string KeyFieldName { get; }

        object PrimaryKeyValue { get; }

        bool AllowDelete { get; }

        bool IsReadOnly();

        string GetTitleString();

        bool LoadData();

        void Reload();

        /// <summary>
        /// Reads the document with this key; false when it cannot be read.
        /// </summary>
        bool Open(object documentID);

        /// <summary>
        /// Creates a new document from the context values and opens it.
        /// </summary>
        bool CreateNew(GingerContext context);

        bool Delete();

        IChildDataController[] GetChildDataControllers();

        ConfigDataPresentation[] GetChildTablePresentations();

        /// <summary>
        /// Raised after the header was read or written again.
        /// </summary>
        event EventHandler<DataControllerEventArgs> DataSourceChanged;

        /// <summary>
        /// Raised when the rows that belong to the document changed.
        /// </summary>
        event EventHandler DocumentContentChanged;
    }
}
