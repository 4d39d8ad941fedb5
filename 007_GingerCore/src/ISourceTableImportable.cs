using System.Data;

namespace GingerCore
{
    /// <summary>
    /// Takes rows from a table mapped onto its import fields.
    /// </summary>
    public interface ISourceTableImportable
    {
        bool AllowImport { get; }

        DataFieldSet GetDataFieldsForImport();

        void Import(DataTable sourceTable);
    }
}
